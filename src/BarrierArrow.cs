/*
 * On collision, moves the whole barrier group to GameConfig.MAX_POS, which takes it out of play.
 */
using UnityEngine;

public class BarrierArrow : AbsBarrier {
	protected override void Collide (Collider other)
	{
		transform.parent.localPosition = GameConfig.MAX_POS;
	}
}
