/*
 * On contact, hands this gas's colour to the game manager's car when a manager instance exists,
 * then moves the parent to GameConfig.MAX_POS.
 */
using UnityEngine;
using Zenritix.Unity;
using Control;

namespace Barrier
{
    public class Gas : AbsBarrier
    {
        public ColorState color;

        protected override void Collide(Collider other)
        {
            if (SingletonScript<GameManager>.Instance)
            {
                SingletonScript<GameManager>.Instance.Car.OnCollideGas(color);
            }
            transform.parent.localPosition = GameConfig.MAX_POS;
        }

    }

}
