/*
 * Tweens the relativeSize of a UIStretch on the same object linearly between from and to.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Stretch")]
public class TweenStretch : UITweener {
	public Vector2 from;
	public Vector2 to;

	UIStretch stretch;

	public System.Action onUpdate;
	void Awake () { stretch = GetComponent<UIStretch>(); }

	public Vector2 offset
	{
		get
		{
			return stretch == null ? Vector2.zero : stretch.relativeSize;
		}
		set
		{
			if (stretch != null)
				stretch.relativeSize = value;
		}
	}
	
	override protected void OnUpdate(float factor, bool isFinished)
	{ 
		offset = from * (1f - factor) + to * factor;

		// Runs after the new size is applied, so the callback sees the updated value.
		if(onUpdate != null)
			onUpdate();
	}
}
