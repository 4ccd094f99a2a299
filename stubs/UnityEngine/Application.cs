// Stand-in for the Unity engine (UnityEngine): Application (not Android; the host sets persistentDataPath) and RuntimePlatform
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "save");
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static string loadedLevelName { get; set; } = "";
    }
}
