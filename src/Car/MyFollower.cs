/*
 * A spline follower that also tilts a child car body toward the turn. Each position update first
 * eases carTrans's local rotation toward the target set on the previous update. After the base
 * move, it compares the yaw with the last update to pick dir, and dir sets the next yaw target of
 * 0 or ±5 degrees.
 */
using UnityEngine;
using Dreamteck.Splines;

namespace Car
{
	public class MyFollower : SimpleSplineFollower {

		public Transform carTrans;

		public enum DirEnum
		{
			Forward,
			Left,
			Right
		}

		public DirEnum dir;

		float offset;

		Vector3 euler = Vector3.zero;

		float lastY;

		void Awake()
		{
			if (carTrans == null)
			{
				BoxCollider bc = transform.GetComponentInChildren<BoxCollider>();
				if (bc)
				{
					carTrans = bc.transform;
				}
			}
		}

		protected override void UpdatePosition()
		{
			// Eases 10% of the remaining way per update; for example, going from 0 toward 5
			// degrees of yaw gives about 0.5 degrees after one update.
			carTrans.transform.localRotation = Quaternion.Slerp(carTrans.transform.localRotation, Quaternion.Euler(euler), 0.1f);
			
			base.UpdatePosition();

			// Yaw changes under 0.01 degrees count as straight; otherwise a rising yaw means right
			// (+5) and a falling yaw means left (-5), measured the short way across 0/360.
			float turn = Mathf.DeltaAngle(lastY, transform.eulerAngles.y);
			if (Mathf.Abs(turn) < 0.01f)
			{
				dir = DirEnum.Forward;
			}
			else
			{
				dir = DirEnum.Forward;
				if (turn > 0)
				{
					dir = DirEnum.Right;
				}
				else if (turn < 0)
				{
					dir = DirEnum.Left;
				}
			}
			lastY = transform.eulerAngles.y;

			euler.x = euler.z = 0;
			switch (dir)
			{
					case DirEnum.Forward:
						euler.y = 0;
						break;
					case DirEnum.Left:
						euler.y = -5;
						break;
					case DirEnum.Right:
						euler.y = 5;
						break;
			}
		}
	}
}
