/*
 * Bounces the object vertically, starting at firstSpeed and slowing under gravity g, until a
 * rebound falls below minSpeed.
 */
using UnityEngine;

public class JumpAnimation : AbsAnimation {

	public float g = 9.8f;
	public float groundY = 0.5f;
	public float minSpeed = 1f;
	private float curSpeed;
	public float decayRatio = 0.5f;
	public float firstSpeed = 10;

	public override void Play ()
	{
		isPlaying = true;
		curSpeed = firstSpeed;
	}
	
	public override void Stop ()
	{
		isPlaying = false;
		curSpeed = 0;
	}

	void Update()
	{
		if (isPlaying) {
			var pY = gameObject.transform.position.y;
			pY = pY + Time.deltaTime * curSpeed;
			if(pY <= groundY)
			{
				pY = groundY;
				if(curSpeed <= 0)
				{
					// Each landing reflects the downward speed scaled by decayRatio. With the
					// defaults of 10 and 0.5, the rebounds come out near 5, 2.5 and 1.25, then
					// about 0.6, which is under minSpeed 1, so the bounce stops.
					curSpeed = -curSpeed * decayRatio;
					if(curSpeed <= minSpeed)
					{
						Stop();

					}
				}
			}
			gameObject.transform.position = new Vector3(gameObject.transform.position.x,pY,gameObject.transform.position.z);
			curSpeed = curSpeed - g*Time.deltaTime;
		}
	}

}
