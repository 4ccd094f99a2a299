/*
 * Sweeps the object's local x back and forth across a road width, reversing at each edge, while y
 * and z stay pinned at zero.
 */
using UnityEngine;

public class MoveAnimation : AbsAnimation {

	public bool isLeft = false;
	public float speed = 4.5f;

	public float roadWidth;
	void Update()
	{
		if (isPlaying){
			
			var pX = transform.localPosition.x;
			if(isLeft)
			{
				pX = pX - Time.deltaTime * speed;
				if(pX <= -roadWidth / 2f)
				{
					pX = -roadWidth / 2f;
					isLeft = false;
				}
			}
			else
			{
				pX = pX + Time.deltaTime * speed;
				if(pX >= roadWidth / 2f)
				{
					pX = roadWidth / 2f;
					isLeft = true;
				}
			}
			transform.localPosition = new Vector3(pX,0,0);

		}
	}

	/// <summary>
	/// Resets the speed to 4.5 and the width to GameConfig.MOVE_WIDTH but keeps the current
	/// direction. That gives edges at ±2.25 and about one second per crossing.
	/// </summary>
	public override void Play ()
	{
		isPlaying = true;
		speed = 4.5f;
		roadWidth = GameConfig.MOVE_WIDTH;
	}



	//  播放一段移动动画,指定移动方向，移动速度，以及移动的直线长度
	public void Play(bool isLeft,float speed, float roadWidth)
	{
		this.isLeft = isLeft;
		this.speed = speed;
		isPlaying = true;
		this.roadWidth = roadWidth;
	}

	public override void Stop ()
	{
		isPlaying = false;
		transform.localPosition = Vector3.zero;
	}


}
