namespace Util
{
    /// <summary>
    /// A timed event that a TimeScheduler updates each frame until it is cancelled or handled.
    /// </summary>
    public interface ITimeEvent
    {
        bool IsCancel { get; }
        bool IsHandled { get; }
        void Update();
        void Cancel();
    }
}
