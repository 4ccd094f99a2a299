// Stand-in for the Unity engine (UnityEngine): AudioClip, a sound asset (no samples; a blank placeholder has length 0)
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;
        public int samples => (int)(length * frequency);
    }
}
