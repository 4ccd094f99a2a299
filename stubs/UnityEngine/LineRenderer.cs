// Stand-in for the Unity engine (UnityEngine): LineRenderer, a line through points (holds its points, colours and widths)
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] points = new Vector3[0];
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1f, endWidth = 1f;
        public bool useWorldSpace = true, loop;

        public int positionCount
        {
            get => points.Length;
            set { Vector3[] p = points; System.Array.Resize(ref p, value); points = p; }
        }

        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) => System.Array.Copy(positions, points, System.Math.Min(positions.Length, points.Length));
        public int GetPositions(Vector3[] positions) { int n = System.Math.Min(positions.Length, points.Length); System.Array.Copy(points, positions, n); return n; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }
}
