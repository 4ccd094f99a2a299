// Stand-in for the Unity engine (UnityEngine): Light (holds its colour, lights nothing)
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color = Color.white;
    }
}
