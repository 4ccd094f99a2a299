/*
 * On contact, triggers the game manager's car speed-up when a manager instance exists.
 */
using UnityEngine;
using Zenritix.Unity;
using Control;

public class SpeedUp : AbsBarrier
{
    protected override void Collide(Collider other)
    {
        if (SingletonScript<GameManager>.Instance)
        {
            SingletonScript<GameManager>.Instance.Car.OnSpeedUp();
        }
    }

}
