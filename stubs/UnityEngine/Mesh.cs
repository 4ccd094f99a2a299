// Stand-in for the Unity engine (UnityEngine): Mesh, vertex and triangle arrays with real normals and bounds recalculation
namespace UnityEngine
{
    public class Mesh : Object
    {
        /// <summary>
        /// These setters keep the given array and the getters return that same array, so editing a
        /// returned array changes the mesh at once; Unity copies the array on both get and set.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }

        internal Mesh Copy() => new Mesh
        {
            name = name, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(),
            uv = (Vector2[])uv.Clone(), colors = (Color[])colors.Clone(), triangles = (int[])triangles.Clone(),
            bounds = bounds
        };

        public void Clear(bool keepVertexLayout = true)
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
            bounds = new Bounds();
        }
        /// <summary>
        /// In Unity this is only a hint for frequent GPU updates, so an empty body changes no mesh
        /// data.
        /// </summary>
        public void MarkDynamic() { }

        public void RecalculateBounds()
        {
            Vector3[] v = vertices;
            if (v.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Vector3 min = v[0], max = v[0];
            foreach (Vector3 p in v)
            {
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            Vector3[] v = vertices, n = new Vector3[v.Length];
            int[] t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 f = Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]);
                n[t[i]] += f;
                n[t[i + 1]] += f;
                n[t[i + 2]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }
}
