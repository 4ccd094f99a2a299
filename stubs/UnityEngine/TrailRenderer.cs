// Stand-in for the Unity engine (UnityEngine): TrailRenderer, a trail behind a moving object (holds its settings, draws nothing)
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white, endColor = Color.white;
    }
}
