// Stand-in for the Unity engine (UnityEngine): ParticleSystem (holds its play state and settings, emits nothing)
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_EnableEmission = true;
        private bool playing, paused;

        public float startLifetime = 5f, startSpeed = 5f, startSize = 1f;
        public Color startColor = Color.white;

        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing && !paused;
        public bool isEmitting => isPlaying && m_EnableEmission;
        public int particleCount => 0;
        public bool enableEmission { get => m_EnableEmission; set => m_EnableEmission = value; }
        public EmissionModule emission => new EmissionModule(this);

        public void Play(bool withChildren = true) => Each(withChildren, p => { p.playing = true; p.paused = false; });
        public void Stop(bool withChildren = true) => Each(withChildren, p => { p.playing = false; p.paused = false; });
        public void Pause(bool withChildren = true) => Each(withChildren, p => p.paused = p.playing);
        public void Clear(bool withChildren = true) { }
        public void Emit(int count) { }

        private void Each(bool withChildren, System.Action<ParticleSystem> act)
        {
            if (!withChildren)
            {
                act(this);
                return;
            }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) => this.ps = ps;
            public bool enabled { get => ps.m_EnableEmission; set => ps.m_EnableEmission = value; }
        }
    }
}
