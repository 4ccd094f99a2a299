// Stand-in for the Unity engine (UnityEngine): Application (not Android; the host sets persistentDataPath) and RuntimePlatform
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "save");
        public static string loadedLevelName { get; set; } = "";
    }
}
