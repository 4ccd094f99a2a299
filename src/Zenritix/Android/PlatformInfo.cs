using UnityEngine;

namespace Zenritix.Android
{
    public static class PlatformInfo
    {
        /// <summary>
        /// True only on an Android device, where the native calls exist.
        /// </summary>
        public static bool IS_USE_ANDROID
        {
            get { return Application.platform == RuntimePlatform.Android; }
        }
    }
}
