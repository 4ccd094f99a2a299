/*
 * Switches the target sprite's name from from to to once the factor reaches 0.5, and always sets
 * it to to when finished.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Sprite")]
public class TweenSprite : UITweener
{
	public UISprite target;
	public string from;
	public string to;
	
	override protected void OnUpdate (float factor, bool isFinished) 
	{ 
		if(isFinished)
			{
				target.spriteName = to;
			}
		else if(factor < 0.5f)
			{
				target.spriteName = from;
			}
		else
			{
				target.spriteName = to;
			}
	}
}
