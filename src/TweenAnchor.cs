using UnityEngine;

/// <summary>
/// Tweens its UIAnchor's relativeOffset from "from" to "to".
/// </summary>
public class TweenAnchor : UITweener
{
    public bool useBezier;
    public Vector2 from;
    public Vector2 to;

    UIAnchor anchor;

    override protected void OnUpdate(float factor, bool isFinished)
    {
        if (anchor == null)
            anchor = GetComponent<UIAnchor>();
        if (anchor != null)
            anchor.relativeOffset = from * (1f - factor) + to * factor;
    }
}
