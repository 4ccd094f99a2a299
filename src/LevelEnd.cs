/*
 * A barrier type whose contact handler is empty, so touching it does nothing.
 */
using UnityEngine;
using Barrier;

public class LevelEnd : AbsBarrier
{
    protected override void Collide(Collider other)
    {
    }

}
