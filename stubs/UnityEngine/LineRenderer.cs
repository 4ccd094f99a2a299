// Stand-in for the Unity engine (UnityEngine): LineRenderer, a line through points (holds its points and colours)
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] points = new Vector3[0];
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount
        {
            get => points.Length;
            set { Vector3[] p = points; System.Array.Resize(ref p, value); points = p; }
        }

        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }
}
