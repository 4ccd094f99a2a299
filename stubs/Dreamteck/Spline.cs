// Stand-in for Dreamteck Splines: Spline, the curve through its points (percent i/(n-1) at point i)
using UnityEngine;

namespace Dreamteck.Splines
{
    public class Spline
    {
        // Hermite is the Catmull-Rom curve through the points; BSpline is the uniform cubic B-spline, pinned to the end points.
        public enum Type { Hermite, BSpline, Bezier, Linear }

        public SplinePoint[] points = new SplinePoint[0];
        public Type type;

        public Spline(Type type)
        {
            this.type = type;
        }

        public double GetPointPercent(int pointIndex)
        {
            return points.Length > 1 ? (double)pointIndex / (points.Length - 1) : 0.0;
        }

        public Vector3 EvaluatePosition(double percent)
        {
            SplineResult result = new SplineResult();
            Evaluate(result, percent);
            return result.position;
        }

        public void Evaluate(SplineResult result, double percent)
        {
            percent = DMath.Clamp01(percent);
            result.percent = percent;
            int n = points.Length;
            if (n < 2)
            {
                result.position = n == 1 ? points[0].position : Vector3.zero;
                result.direction = Vector3.forward;
                result.normal = Vector3.up;
                return;
            }
            double f = percent * (n - 1);
            int i = System.Math.Min(DMath.FloorInt(f), n - 2);
            float t = (float)(f - i), u = 1f - t;
            Vector3 a = points[i].position, b = points[i + 1].position, c1, c2;
            // Each span as a cubic Bezier a, c1, c2, b.
            if (type == Type.Bezier)
            {
                c1 = points[i].tangent2;
                c2 = points[i + 1].tangent;
            }
            else if (type == Type.Linear)
            {
                c1 = a + (b - a) / 3f;
                c2 = b + (a - b) / 3f;
            }
            else
            {
                // Past the ends a mirrored point, so the curve starts and ends on the end points.
                Vector3 prev = i > 0 ? points[i - 1].position : a * 2f - b;
                Vector3 next = i < n - 2 ? points[i + 2].position : b * 2f - a;
                if (type == Type.BSpline)
                {
                    Vector3 start = (prev + a * 4f + b) / 6f, end = (a + b * 4f + next) / 6f;
                    c1 = (a * 2f + b) / 3f;
                    c2 = (a + b * 2f) / 3f;
                    a = start;
                    b = end;
                }
                else
                {
                    c1 = a + (b - prev) / 6f;
                    c2 = b - (next - a) / 6f;
                }
            }
            result.position = a * (u * u * u) + c1 * (3f * u * u * t) + c2 * (3f * u * t * t) + b * (t * t * t);
            Vector3 d = (c1 - a) * (u * u) + (c2 - c1) * (2f * u * t) + (b - c2) * (t * t);
            if (d.sqrMagnitude < 1e-12f)
            {
                d = b - a;
            }
            result.direction = d.normalized;
            Vector3 normal = Vector3.Lerp(points[i].normal, points[i + 1].normal, t);
            result.normal = normal.sqrMagnitude < 1e-12f ? Vector3.up : normal.normalized;
        }

        public float CalculateLength(double from, double to)
        {
            int steps = System.Math.Max(1, (int)System.Math.Ceiling(System.Math.Abs(to - from) * (points.Length - 1) * 20));
            float length = 0f;
            Vector3 last = EvaluatePosition(from);
            for (int s = 1; s <= steps; s++)
            {
                Vector3 p = EvaluatePosition(from + (to - from) * s / steps);
                length += Vector3.Distance(last, p);
                last = p;
            }
            return length;
        }
    }
}
