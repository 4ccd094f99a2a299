// Stand-in for Dreamteck Splines: SplinePrimitive, the base of the shape generators in Primitives/
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplinePrimitive
    {
        public Vector3 rotation = Vector3.zero;
        protected Spline.Type type = Spline.Type.Bezier;
        protected bool closed;
        protected SplinePoint[] points = new SplinePoint[0];

        protected virtual void Generate()
        {
        }

        protected void CreatePoints(int count, SplinePoint.Type type)
        {
            points = new SplinePoint[count];
            for (int i = 0; i < count; i++)
            {
                points[i] = new SplinePoint(Vector3.zero);
                points[i].type = type;
            }
        }
    }
}
