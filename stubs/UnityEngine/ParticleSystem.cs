// Stand-in for the Unity engine (UnityEngine): ParticleSystem (holds its settings, emits nothing)
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_EnableEmission = true;
        public Color startColor = Color.white;
        public bool enableEmission { get => m_EnableEmission; set => m_EnableEmission = value; }

        public void Play(bool withChildren = true) { }
        public void Stop(bool withChildren = true) { }
    }
}
