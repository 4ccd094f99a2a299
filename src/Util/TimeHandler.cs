/*
 * Holds one default scheduler and one scheduler per page type, created on the first Active call
 * for that type. Active unpauses it and can cancel its pending events first; UnActive pauses it,
 * which freezes its events without cancelling them. Each frame the default runs first, then every
 * page scheduler.
 */
using System.Collections.Generic;

namespace Util
{
    /// <summary>
    /// Frame-driven timers: Default, plus one scheduler per page type that runs only while the
    /// page type is active.
    /// </summary>
    public class TimeHandler : Zenritix.Unity.SingletonScript<TimeHandler>
    {
        private readonly TimeScheduler defaultScheduler = new TimeScheduler();
        private readonly Dictionary<System.Type, TimeScheduler> pageSchedulers = new Dictionary<System.Type, TimeScheduler>();

        public TimeScheduler Default
        {
            get { return defaultScheduler; }
        }

        public void Active(System.Type pageType, bool clearTimeEvent)
        {
            TimeScheduler scheduler;
            if (!pageSchedulers.TryGetValue(pageType, out scheduler))
            {
                scheduler = new TimeScheduler();
                pageSchedulers[pageType] = scheduler;
            }
            if (clearTimeEvent)
            {
                scheduler.Clear();
            }
            scheduler.IsPause = false;
        }

        /// <summary>
        /// A page type never activated is ignored.
        /// </summary>
        public void UnActive(System.Type pageType)
        {
            TimeScheduler scheduler;
            if (pageSchedulers.TryGetValue(pageType, out scheduler))
            {
                scheduler.IsPause = true;
            }
        }

        private void Update()
        {
            defaultScheduler.Update();
            // Copying the values keeps the loop valid if an event callback calls Active for a new
            // page type.
            foreach (TimeScheduler scheduler in new List<TimeScheduler>(pageSchedulers.Values))
            {
                scheduler.Update();
            }
        }
    }
}
