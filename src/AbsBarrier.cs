/*
 * Lets a group of barriers react to the car only once. On the first trigger from a collider tagged
 * "Car", it flags every barrier under the same parent, including itself, and then runs the
 * subclass Collide. Reset clears only this barrier's own flag.
 */
using UnityEngine;
using Zenritix.Unity.GameObjects;

/// <summary>
/// 障碍物
/// </summary>
public abstract class AbsBarrier : RecycleObj {
	public bool isTrigger = false;
	public AbsBarrier[] barriers;

	protected void Awake()
	{
		barriers = transform.parent.GetComponentsInChildren<AbsBarrier>();
	}
	

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Car" && !isTrigger){
			isTrigger = true;
			if(barriers != null)
			{
				for(int i = 0 ;i < barriers.Length;i ++)
				{
					barriers[i].isTrigger = true;
				}
			}
			Collide(other);
		}
	}
	
	protected abstract void Collide (Collider other);

	public override void Reset ()
	{
		isTrigger = false;
	}
}
