using UnityEngine;
using Zenritix.Unity;

public class FpsMonitor : SingletonScript<FpsMonitor>
{
    public UILabel label;

    /// <summary>
    /// 累积帧率
    /// </summary>
    public float _accum = 0f; // FPS accumulated over the interval
    /// <summary>
    /// 累积帧数
    /// </summary>
    public int _frames = 0; // Frames drawn over the interval
    /// <summary>
    /// 还剩余时间
    /// </summary>
    public float _timeLeft; // Left time for current interval
    /// <summary>
    /// 更新完一次的时间
    /// </summary>
    public float _updateInterval = 1; // How often should the number be updated

    // Use this for initialization
    void Start()
    {
        _timeLeft = _updateInterval;
    }

    // Update is called once per frame
    void Update()
    {
        // Without a label, or with the debug UI off, nothing accumulates and the interval does not
        // advance.
        if (null == label || !Release.openUIDebug)
        {
            return;
        }
        _timeLeft -= Time.unscaledDeltaTime;
        // Adds this frame's rate in real time, which a pause (timeScale 0) does not stop. At
        // 0.02 s per frame that adds 50.
        _accum += 1f / Time.unscaledDeltaTime;
        ++_frames;

        // Interval ended - update label text and start new interval
        if (_timeLeft <= 0.0)
        {
            // The label shows the mean of the per-frame rates over about one _updateInterval, with
            // one decimal.
            float fps = _accum / _frames;
            label.text = string.Format("{0:F1}", fps);
            // Restarts the interval. Any overshoot past zero is dropped.
            _timeLeft = _updateInterval;
            _accum = 0.0f;
            _frames = 0;
        }
    }
}
