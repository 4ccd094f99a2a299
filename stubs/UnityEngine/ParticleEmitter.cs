// Stand-in for the Unity engine (UnityEngine): ParticleEmitter, the legacy particle component (holds emit, emits nothing)
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }
}
