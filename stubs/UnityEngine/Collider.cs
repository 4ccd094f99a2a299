// Stand-in for the Unity engine (UnityEngine): Collider and BoxCollider (world boxes for EngineHost's trigger check; no forces)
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

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                WorldBox(out var min, out var max);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            var t = transform;
            var c = t.TransformPoint(center);
            var h = size * 0.5f;
            var ax = t.TransformPoint(center + new Vector3(h.x, 0f, 0f)) - c;
            var ay = t.TransformPoint(center + new Vector3(0f, h.y, 0f)) - c;
            var az = t.TransformPoint(center + new Vector3(0f, 0f, h.z)) - c;
            var e = new Vector3(Abs(ax.x) + Abs(ay.x) + Abs(az.x), Abs(ax.y) + Abs(ay.y) + Abs(az.y), Abs(ax.z) + Abs(ay.z) + Abs(az.z));
            min = c - e;
            max = c + e;
        }

        private static float Abs(float f)
        {
            return f < 0f ? -f : f;
        }
    }
}
