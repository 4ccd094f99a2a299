/*
 * Holds a list of timed events; Schedule and ScheduleOnFrameUpdate add one and return it so the
 * caller can Cancel it. An unpaused Update runs every live event from a snapshot and then drops
 * those cancelled or handled, so an event added during a callback first runs on the next Update.
 * Clear cancels each event and then empties the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Util
{
    /// <summary>
    /// Runs its timed events each frame and drops those cancelled or handled.
    /// </summary>
    public class TimeScheduler
    {
        private readonly List<ITimeEvent> events = new List<ITimeEvent>();

        public bool IsPause { get; set; }

        /// <summary>
        /// Calls onTick(time, times) every interval of unscaled time, time counting 1..times, then
        /// onFinished; a Cancel before the end calls onCancel instead.
        /// </summary>
        public ITimeEvent Schedule(float interval, int times, Action<int, int> onTick, Action onCancel, Action onFinished)
        {
            return Add(new RepeatTimeEvent(interval, times, onTick, onCancel, onFinished));
        }

        public ITimeEvent ScheduleOnFrameUpdate(OnFrameTimeEvent.OnFrameUpdate onFrameUpdate)
        {
            return Add(new OnFrameTimeEvent(onFrameUpdate));
        }

        private ITimeEvent Add(ITimeEvent timeEvent)
        {
            events.Add(timeEvent);
            return timeEvent;
        }

        public void Clear()
        {
            // Each Cancel may run an onCancel callback, so a copy is walked.
            foreach (ITimeEvent timeEvent in events.ToArray())
            {
                timeEvent.Cancel();
            }
            events.Clear();
        }

        public void Update()
        {
            if (IsPause)
            {
                return;
            }
            foreach (ITimeEvent timeEvent in events.ToArray())
            {
                // An event cancelled by an earlier callback in this frame is skipped.
                if (!timeEvent.IsCancel && !timeEvent.IsHandled)
                {
                    timeEvent.Update();
                }
            }
            events.RemoveAll(e => e.IsCancel || e.IsHandled);
        }

        private class RepeatTimeEvent : ITimeEvent
        {
            private readonly float interval;
            private readonly int times;
            private readonly Action<int, int> onTick;
            private readonly Action onCancel;
            private readonly Action onFinished;
            private float elapse;
            private int time;

            public RepeatTimeEvent(float interval, int times, Action<int, int> onTick, Action onCancel, Action onFinished)
            {
                this.interval = interval;
                this.times = times;
                this.onTick = onTick;
                this.onCancel = onCancel;
                this.onFinished = onFinished;
            }

            public bool IsCancel { get; private set; }
            public bool IsHandled { get; private set; }

            public void Update()
            {
                if (IsCancel || IsHandled)
                {
                    return;
                }
                // Unscaled time keeps ticking at timeScale 0, but nothing accumulates while the
                // scheduler is paused, since Update is not called then.
                elapse += Time.unscaledDeltaTime;
                // A long frame fires every tick it covers.
                while (elapse >= interval && time < times && !IsCancel)
                {
                    // Subtracting keeps the remainder: with an interval of 1 s, a 2.5 s frame
                    // gives two ticks and leaves 0.5 s.
                    elapse -= interval;
                    time++;
                    if (onTick != null)
                    {
                        onTick(time, times);
                    }
                }
                // With times 0 the event finishes on its first Update without any tick.
                if (time >= times && !IsCancel)
                {
                    // Set before onFinished, so a Cancel from inside onFinished does nothing.
                    IsHandled = true;
                    if (onFinished != null)
                    {
                        onFinished();
                    }
                }
            }

            public void Cancel()
            {
                // Once finished or cancelled this does nothing, so onCancel and onFinished never
                // both run; a Cancel made from onTick stops the ticks and keeps onFinished from
                // running.
                if (!IsCancel && !IsHandled)
                {
                    IsCancel = true;
                    if (onCancel != null)
                    {
                        onCancel();
                    }
                }
            }
        }
    }
}
