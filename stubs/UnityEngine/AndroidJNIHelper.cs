// Stand-in for the Unity engine (UnityEngine): AndroidJNIHelper (only its debug switch)
namespace UnityEngine
{
    public static class AndroidJNIHelper
    {
        public static bool debug;
    }
}
