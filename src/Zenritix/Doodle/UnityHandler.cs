using System;
using Zenritix.Unity;

namespace Zenritix.Doodle
{
    /// <summary>
    /// Receiver of the native side. There is none here: no video is ever ready or closed, and no
    /// ad-free time is reported.
    /// </summary>
    public class UnityHandler : SingletonScript<UnityHandler>
    {
        public Action onVideoReady;
        public Action onVideoClosed;

        public bool IsAdsTime()
        {
            return false;
        }
    }
}
