using UnityEngine;

/// <summary>
/// Interval clock: Update() is true each time the interval has passed since the last true or Reset.
/// </summary>
public class TimeAcc
{
    private readonly float interval;
    private readonly bool ignoreTimeScale;
    private float last;

    public TimeAcc(float interval, bool ignoreTimeScale)
    {
        this.interval = interval;
        this.ignoreTimeScale = ignoreTimeScale;
        last = Now;
    }

    private float Now
    {
        get { return ignoreTimeScale ? Time.unscaledTime : Time.time; }
    }

    public bool Update()
    {
        if (Now - last < interval)
        {
            return false;
        }
        last = Now;
        return true;
    }

    public void Reset()
    {
        last = Now;
    }
}
