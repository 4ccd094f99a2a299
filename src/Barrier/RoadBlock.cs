/*
 * On contact, reports a block collision to the game manager's car; with no manager instance the
 * contact is ignored.
 */
using UnityEngine;
using Zenritix.Unity;
using Control;

namespace Barrier
{
    public class RoadBlock : AbsBarrier
    {
        protected override void Collide(Collider other)
        {
            if (SingletonScript<GameManager>.Instance)
            {
                SingletonScript<GameManager>.Instance.Car.OnCollideBlock();
            }
        }

    }
}
