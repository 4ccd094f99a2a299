// Stand-in for the Unity engine (UnityEngine): SystemInfo, facts about the device (fixed values of a plain host)
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
        public static bool supportsRenderTextures => true;
        public static string deviceModel => "StandIn";
        public static string deviceName => Environment.MachineName;
        public static string deviceUniqueIdentifier => "standin-device";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
    }
}
