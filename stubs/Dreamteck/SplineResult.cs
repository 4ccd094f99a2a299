// Stand-in for Dreamteck Splines: SplineResult, one evaluated sample of a spline
using UnityEngine;

namespace Dreamteck.Splines
{
    /// <summary>
    /// This has no color or size, which Dreamteck's SplineResult carries. So Lerp and CopyFrom
    /// handle only position, direction, normal and percent.
    /// </summary>
    public class SplineResult
    {
        public Vector3 position = Vector3.zero;
        public Vector3 direction = Vector3.forward;
        public Vector3 normal = Vector3.up;
        public double percent;

        public Quaternion rotation
        {
            get { return Quaternion.LookRotation(direction, normal); }
        }

        public SplineResult()
        {
        }

        public SplineResult(SplineResult source)
        {
            CopyFrom(source);
        }

        public void CopyFrom(SplineResult source)
        {
            position = source.position;
            direction = source.direction;
            normal = source.normal;
            percent = source.percent;
        }

        public static SplineResult Lerp(SplineResult a, SplineResult b, double t)
        {
            SplineResult result = new SplineResult();
            Lerp(a, b, t, result);
            return result;
        }

        public static void Lerp(SplineResult a, SplineResult b, double t, SplineResult target)
        {
            float f = (float)t;
            target.position = Vector3.Lerp(a.position, b.position, f);
            target.direction = Vector3.Lerp(a.direction, b.direction, f).normalized;
            target.normal = Vector3.Lerp(a.normal, b.normal, f).normalized;
            target.percent = a.percent + (b.percent - a.percent) * t;
        }
    }
}
