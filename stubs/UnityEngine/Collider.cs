// Stand-in for the Unity engine (UnityEngine): Collider and BoxCollider (oriented world boxes for EngineHost's trigger check; no forces)
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t is not null; t = t.parentT)
                    foreach (var c in t.go.components)
                        if (c is Rigidbody rb && !rb.destroyed)
                            return rb;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal void WorldBox(out Vector3 min, out Vector3 max, out Vector3[] axes)
        {
            var t = transform;
            var c = t.TransformPoint(center);
            var h = size * 0.5f;
            var ax = t.TransformPoint(center + new Vector3(h.x, 0f, 0f)) - c;
            var ay = t.TransformPoint(center + new Vector3(0f, h.y, 0f)) - c;
            var az = t.TransformPoint(center + new Vector3(0f, 0f, h.z)) - c;
            var e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            min = c - e;
            max = c + e;
            axes = new[] { ax, ay, az };
        }

        /// <summary>
        /// Whether two boxes, given as centres and half-axis vectors, overlap: no separating axis
        /// among their faces and edge pairs, as Unity tests rotated boxes (a bounding-box test
        /// alone widens a box turned on a curve).
        /// </summary>
        internal static bool Overlap(Vector3 ca, Vector3[] a, Vector3 cb, Vector3[] b)
        {
            var d = cb - ca;
            foreach (var n in a)
                if (Separates(n, d, a, b))
                    return false;
            foreach (var n in b)
                if (Separates(n, d, a, b))
                    return false;
            foreach (var u in a)
                foreach (var v in b)
                    if (Separates(Vector3.Cross(u, v), d, a, b))
                        return false;
            return true;
        }

        // Whether the boxes' shadows on n, centres d apart, do not meet.
        private static bool Separates(Vector3 n, Vector3 d, Vector3[] a, Vector3[] b)
        {
            float r = 0f;
            foreach (var h in a) r += Mathf.Abs(Vector3.Dot(h, n));
            foreach (var h in b) r += Mathf.Abs(Vector3.Dot(h, n));
            return Mathf.Abs(Vector3.Dot(d, n)) > r * 1.0001f;
        }
    }
}
