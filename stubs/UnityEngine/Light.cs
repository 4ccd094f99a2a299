// Stand-in for the Unity engine (UnityEngine): Light (holds its colour and intensity, lights nothing)
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f, range = 10f, spotAngle = 30f;
    }
}
