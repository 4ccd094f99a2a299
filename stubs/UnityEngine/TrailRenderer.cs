// Stand-in for the Unity engine (UnityEngine): TrailRenderer, a trail behind a moving object (holds its settings, draws nothing)
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float time = 5f, startWidth = 1f, endWidth = 1f, minVertexDistance = 0.1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool emitting = true, autodestruct;

        public void Clear() { }
    }
}
