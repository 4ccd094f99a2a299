// Stand-in for NGUI: UITweener (runs over its duration in Update, then onFinished) and the TweenAlpha/TweenScale tweens
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI's UITweener, there is no start delay. The only easing methods are Linear and
/// BounceIn, while NGUI also has EaseIn, EaseOut, EaseInOut and BounceOut.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public enum Method { Linear, BounceIn }

    public Style style = Style.Once;
    public Method method = Method.Linear;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mFactor = Mathf.Clamp01(mFactor);
            mDirection = -mDirection;
        }
        if (style == Style.Once && (duration <= 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            // Disabled before the callbacks, as NGUI does, so a callback may restart the tween.
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    void Sample(float factor, bool isFinished)
    {
        if (method == Method.BounceIn)
        {
            factor = BounceLogic(factor);
        }
        OnUpdate(factor, isFinished);
    }

    static float BounceLogic(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    public void ResetToBeginning()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void Play(bool forward = true)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float a = from + (to - from) * factor;
        var widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = a;
            return;
        }
        var panel = GetComponent<UIPanel>();
        if (panel != null)
            panel.alpha = a;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}
