/*
 * Generates a closed Bezier ellipse in the XY plane from points at top, left, bottom and right, in
 * counterclockwise order, plus a fifth copy of the first to close it.
 */
using UnityEngine;
using Dreamteck.Splines;

namespace Dreamteck.Splines.Primitives{
	public class Ellipse : SplinePrimitive {
	

		public float xRadius = 1f;
		public float yRadius = 1f;

		public Ellipse()
		{
			
		}

		protected override void Generate()
		{
			base.Generate();
			type = Spline.Type.Bezier;
			closed = true;
			CreatePoints(5, SplinePoint.Type.SmoothMirrored);
			points[0].position = Vector3.up * yRadius;
			// The factor 2(√2−1)/1.5 equals 4(√2−1)/3, about 0.552, the quarter-circle handle
			// length per unit of radius.
			points[0].SetTangentPosition(points[0].position+Vector3.right*2f*(Mathf.Sqrt(2f)-1f)/1.5f*xRadius);
			points[1].position = Vector3.left*xRadius;
			points[1].SetTangentPosition(points[1].position+Vector3.up*2f*(Mathf.Sqrt(2f)-1f)/1.5f*yRadius);
			points[2].position = Vector3.down*yRadius;
			points[2].SetTangentPosition(points[2].position+Vector3.left*2f*(Mathf.Sqrt(2f)-1f)/1.5f*xRadius);
			points[3].position = Vector3.right*xRadius;
			points[3].SetTangentPosition(points[3].position+Vector3.down*2f*(Mathf.Sqrt(2f)-1f)/1.5f*yRadius);
			points[4] = points[0];
		}
	}
}
