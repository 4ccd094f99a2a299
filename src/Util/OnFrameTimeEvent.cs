/*
 * Per-frame timer event: unless paused or cancelled, each Update adds the frame's scaled delta
 * time to a running total and passes that total to the callback. IsHandled is always false, so the
 * event never finishes on its own; only Cancel stops it.
 */
namespace Util
{
    /// <summary>
    /// 每帧执行的
    /// </summary>
    public class OnFrameTimeEvent : ITimeEvent
    {
        public delegate void OnFrameUpdate(float accTime);

        OnFrameUpdate onFrameUpdate;
        float elapseTime = 0;

        bool isCancel = false;
        public bool IsCancel
        {
            get
            {
                return this.isCancel;
            }
        }
        public bool IsHandled
        {
            get
            {
                return false;
            }
        }

        public bool IsPause { get; private set; }

        public OnFrameTimeEvent(OnFrameUpdate onFrameUpdate)
        {
            this.onFrameUpdate = onFrameUpdate;
            isCancel = false;
            elapseTime = 0;
            IsPause = false;
        }

        public void Update()
        {
            // Frames with zero deltaTime, such as while timeScale is 0, are skipped, so the
            // elapsed total freezes with the game clock just as it does while paused.
            if (IsPause || IsCancel || IsHandled || UnityEngine.Time.deltaTime == 0)
            {
                return;
            }
            elapseTime += UnityEngine.Time.deltaTime;
            if (onFrameUpdate != null)
            {
                onFrameUpdate( elapseTime);
            }
        }

        public void Cancel()
        {
            this.isCancel = true;
        }

        public void Pause()
        {
            this.IsPause = true;
        }

        public void Resume()
        {
            this.IsPause = false;
        }
    }
}
