// Stand-in for the Unity engine (UnityEngine): SystemInfo, facts about the device (fixed values of a plain host)

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
    }
}
