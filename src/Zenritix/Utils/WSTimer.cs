/*
 * Holds the platform time captured at login and answers questions about it. A value of zero means
 * no server time has arrived yet.
 */
using System;
using UnityEngine;
using jalriNor.Cs;
using sd.util.time;

namespace Zenritix.Utils
{
    public class WSTimer
    {
        public static long loginPlatTime = 0;

        public static bool IsGetServerTime()
        {
            return loginPlatTime > 0L;
        }

        /// <summary>
        /// Compares against GameContext.last_login_time. DataManager.UpdateDailyBonus overwrites
        /// that field, so this returns true at most once per local day if it is called first.
        /// </summary>
        public static bool IsFirstLoginToday()
        {
            return !TimeHelper.IsTheSameLocalDay(loginPlatTime, GameContext.Instance.last_login_time); 
        }

        /// <summary>
        /// Example: 3725 seconds with num 3 gives "01:02:05". Any other num gives "02:05", and the
        /// hours are dropped.
        /// </summary>
        public static string TickFormat(long seconds, int num)
        {
            TimeSpan ts = new TimeSpan(0, 0, (int)seconds);
            
            if (num == 3)
            {
                return (24 * ts.Days + ts.Hours).ToString().PadLeft(2, '0') + ":" + ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
            }
            else if (num == 2)
            {
                return ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
            }
            return ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
        }


    }
}
