// Stand-in for Dreamteck Splines: SplineComputer, the component holding a spline's points (local to its transform) and sampling it in world space
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplineComputer : MonoBehaviour
    {
        public enum Space { World, Local }

        [SerializeField] private SplinePoint[] points = new SplinePoint[0];
        [SerializeField] private Spline.Type type = Spline.Type.Hermite;
        [SerializeField] private int sampleRate = 10;

        public int pointCount
        {
            get { return points.Length; }
        }

        public SplinePoint GetPoint(int index, Space space = Space.World)
        {
            SplinePoint p = points[index];
            if (space == Space.World)
            {
                p.position = transform.TransformPoint(p.position);
                p.tangent = transform.TransformPoint(p.tangent);
                p.tangent2 = transform.TransformPoint(p.tangent2);
                p.normal = transform.rotation * p.normal;
            }
            return p;
        }

        // sampleRate samples per span, at even percents, clipped to [from, to].
        public void Evaluate(ref SplineResult[] samples, double from, double to)
        {
            Spline spline = new Spline(type);
            spline.points = new SplinePoint[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                spline.points[i] = GetPoint(i);
            }
            int last = System.Math.Max(points.Length - 1, 1) * sampleRate;
            int first = DMath.FloorInt(from * last);
            int count = (int)System.Math.Ceiling(to * last) - first + 1;
            if (samples == null || samples.Length != count)
            {
                samples = new SplineResult[count];
            }
            for (int i = 0; i < count; i++)
            {
                if (samples[i] == null)
                {
                    samples[i] = new SplineResult();
                }
                spline.Evaluate(samples[i], System.Math.Clamp((double)(first + i) / last, from, to));
            }
        }
    }
}
