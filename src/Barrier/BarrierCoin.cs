/*
 * On contact, hands a coin to the game manager's car when a manager instance exists, then moves
 * the parent to GameConfig.MAX_POS.
 */
using UnityEngine;
using Zenritix.Unity;
using Control;

namespace Barrier
{
    public class BarrierCoin : AbsBarrier
    {
        protected override void Collide(Collider other)
        {
            if (SingletonScript<GameManager>.Instance)
            {
                SingletonScript<GameManager>.Instance.Car.OnCoin();
            }
            transform.parent.localPosition = GameConfig.MAX_POS;
        }
    }
}
