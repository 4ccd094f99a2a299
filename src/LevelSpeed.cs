/*
 * A barrier carrying a speed value; its contact handler does nothing.
 */
using UnityEngine;

public class LevelSpeed : AbsBarrier
{
    public float speed;

    protected override void Collide(Collider other)
    {
    }
}
