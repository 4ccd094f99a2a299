/*
 * Tweens an orthographic camera's size through its inverse, so from and to are reciprocal sizes.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Tween/Tween Camera Scale")]
public class TweenCameraScale : UITweener
{
	public Camera mCamera;
	public float from;
	public float to;

	private void Awake()
	{
		mCamera = GetComponent<Camera>();
	}

	public float offset
	{
		get
		{
			if (mCamera != null)
			{
				if (mCamera.orthographicSize > 0)
				{
					return 1f / (mCamera.orthographicSize);
				}
				else
				{
					return 0f;
				}

			}
			else
			{
				return 0f;
			}
		}
		set
		{
			if (mCamera != null)
			{
				if (value > 0f)
					mCamera.orthographicSize = 1f / (value);
				else
					mCamera.orthographicSize = 0f;
			}
		}
	}

	override protected void OnUpdate(float factor, bool isFinished)
	{
		// Halfway from 0.2 to 0.5 gives 0.35, so the size becomes about 2.857. A value at or below
		// zero sets the size to 0.
		offset = from * (1f - factor) + to * factor;
	}
}
