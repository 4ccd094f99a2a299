using System;

namespace sd.util.time
{
    public static class TimeHelper
    {
        /// <summary>
        /// Platform times are Unix seconds; both fall on the same day of the local calendar.
        /// </summary>
        public static bool IsTheSameLocalDay(long t1, long t2)
        {
            return DateTimeOffset.FromUnixTimeSeconds(t1).ToLocalTime().Date == DateTimeOffset.FromUnixTimeSeconds(t2).ToLocalTime().Date;
        }
    }
}
