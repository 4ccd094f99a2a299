// Stand-in for the Unity engine (UnityEngine): Time, scaled game time (follows timeScale) and unscaled time, both driven by EngineHost.Frame
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;

        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledTime => (float)unscaledNow;
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup => (float)unscaledNow;
        public static int frameCount { get; internal set; }

        internal static void Clear()
        {
            now = unscaledNow = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
