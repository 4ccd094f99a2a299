// Stand-in for the Unity engine (UnityEngine): AudioSource (holds its clip, volume and play state, sounds nothing; a non-looping clip stops after its length, a clip of no length plays until stopped)
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        private bool playing, paused;
        private float startedAt, pausedAt;

        public float time
        {
            get => playing ? (paused ? pausedAt : Time.unscaledTime) - startedAt : 0f;
            set => startedAt = (paused ? pausedAt : Time.unscaledTime) - value;
        }

        public bool isPlaying
        {
            get
            {
                if (playing && !paused && !loop && clip != null && clip.length > 0f && time >= clip.length)
                {
                    playing = false;
                }
                return playing && !paused;
            }
        }

        public void Play()
        {
            playing = clip != null;
            paused = false;
            startedAt = Time.unscaledTime;
        }
        public void Stop() => playing = paused = false;

        public void Pause()
        {
            if (playing && !paused)
            {
                paused = true;
                pausedAt = Time.unscaledTime;
            }
        }
    }
}
