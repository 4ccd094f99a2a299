// Stand-in for the Unity engine (UnityEngine): Handheld, device functions (Vibrate does nothing)
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
