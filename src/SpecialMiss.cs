/*
 * Reports the car passing through it to the car as a miss, with this object's color and avoidScore
 * flag.
 */
using UnityEngine;

public class SpecialMiss : AbsBarrier {

    public ColorState color;
    public bool avoidScore = false;
	protected override void Collide(Collider other)
	{
        if (Control.GameManager.Instance)
        {
            Control.GameManager.Instance.Car.OnMiss(color, avoidScore);
        }
	}

    private void Reset()
    {
        avoidScore = false;
    }
}
