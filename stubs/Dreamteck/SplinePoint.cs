// Stand-in for Dreamteck Splines: SplinePoint, a control point (tangent is the handle in, tangent2 the handle out, both absolute)
using UnityEngine;

namespace Dreamteck.Splines
{
    [System.Serializable]
    public struct SplinePoint
    {
        public enum Type { SmoothMirrored, Broken, SmoothFree }

        public Type type;
        public Vector3 position;
        public Vector3 tangent;
        public Vector3 tangent2;
        public Vector3 normal;
        public Color color;
        public float size;

        public SplinePoint(Vector3 position)
        {
            type = Type.SmoothMirrored;
            this.position = position;
            tangent = position;
            tangent2 = position;
            normal = Vector3.up;
            color = Color.white;
            size = 1f;
        }

        public void SetPosition(Vector3 pos)
        {
            tangent = tangent + (pos - position);
            tangent2 = tangent2 + (pos - position);
            position = pos;
        }

        public void SetTangentPosition(Vector3 pos)
        {
            tangent = pos;
            tangent2 = Opposite(pos, tangent2);
        }

        public void SetTangent2Position(Vector3 pos)
        {
            tangent2 = pos;
            tangent = Opposite(pos, tangent);
        }

        // The other handle once one is set: mirrored, kept at its own length (free) or left (broken).
        private Vector3 Opposite(Vector3 set, Vector3 other)
        {
            if (type == Type.Broken)
            {
                return other;
            }
            Vector3 back = position - set;
            if (type == Type.SmoothFree)
            {
                back = back.normalized * Vector3.Distance(other, position);
            }
            return position + back;
        }
    }
}
