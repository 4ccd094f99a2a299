// Stand-in for the Unity engine (UnityEngine): AudioClip, a sound asset (no samples; a blank placeholder has length 0)
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }
}
