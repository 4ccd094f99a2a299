/*
 * Tweens a UISprite's fillAmount linearly from from to to. If there is no sprite on the object,
 * reads return 0 and writes are dropped.
 */
using UnityEngine;
[AddComponentMenu("NGUI/Tween/Tween Progress")]
public class TweenProgress : UITweener
{
	public float from;
	public float to;

	UISprite sprite;

	void Awake()
	{
		sprite = GetComponent<UISprite>();
	}

	public float offset
	{
		get
		{
			return sprite == null ? 0f : sprite.fillAmount;
		}
		set
		{
			if (sprite != null)
				sprite.fillAmount = value;
		}
	}

	override protected void OnUpdate(float factor, bool isFinished)
	{
		offset = from * (1f - factor) + to * factor;
	}
}
