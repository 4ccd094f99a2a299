// Stand-in for the Unity engine (UnityEngine): Transform, the hierarchy and local/world position, rotation and scale
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT is null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? lr : parentT.rotation * lr; }
            set { lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Multiplies the scales component by component and ignores parent rotation, whereas
        /// Unity's lossyScale takes a rotated parent's non-uniform scale into account.
        /// </summary>
        public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return parentT is null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT is not null)
                p = parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (p - lp), ls);
        }

        // Component-wise a / b, 0 where b is 0.
        private static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public Vector3 TransformDirection(Vector3 d)
        {
            return rotation * d;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            Translate(new Vector3(x, y, z), relativeTo);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                lr = lr * q;
            else
                rotation = q * rotation;
        }

        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            Rotate(new Vector3(x, y, z), relativeTo);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f)
                rotation = Quaternion.LookRotation(d, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT))
                return;
            for (var t = p; t is not null; t = t.parentT)
                if (ReferenceEquals(t, this))
                    return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = Div(ws, p is null ? Vector3.one : p.lossyScale);
            }
            EngineHost.SyncTree(go);
        }

        /// <summary>Moves this transform under p (null: to the top) and nothing else: no pose kept, no scripts told.</summary>
        internal void Link(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parentT is not null)
                    t = t.parentT;
                return t;
            }
        }

        public int childCount => children.Count;

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
        /// throws its own exception.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform found = null;
                foreach (var c in t.children)
                {
                    if (c.name == part)
                    {
                        found = c;
                        break;
                    }
                }
                if (found is null)
                    return null;
                t = found;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
