/*
 * On contact, passes this barrier's ColorState to the game manager's car as a colour change, when
 * a manager instance exists.
 */
using UnityEngine;
using Zenritix.Unity;
using Control;

public class BarrierChange : AbsBarrier
{
    public ColorState ColorState;

    protected override void Collide(Collider other)
    {
        if (SingletonScript<GameManager>.Instance)
        {
            SingletonScript<GameManager>.Instance.Car.OnChangeColor(ColorState);
        }
    }

    static int lastBarrierID;
}
