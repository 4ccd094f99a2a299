/*
 * Generates a closed Bezier capsule outline in the XY plane: two half-circle caps of width radius
 * centred at ±height/2, joined by straight sides. Six control points run counterclockwise from the
 * upper right, and a seventh repeats the first to close the loop.
 */
using UnityEngine;
using Dreamteck.Splines;

namespace Dreamteck.Splines.Primitives
{
	public class Capsule : SplinePrimitive {
	

		public float radius = 1f;
		public float height = 2f;

		public Capsule()
		{
			
		}

		protected override void Generate()
		{
			base.Generate();
			type = Spline.Type.Bezier;
			closed = true;
			CreatePoints(7, SplinePoint.Type.SmoothMirrored);
			points[0].position = Vector3.right/2f*radius+Vector3.up*height*0.5f;
			// Handle length 2(√2−1)/3·radius is the usual quarter-circle factor 4(√2−1)/3 for the
			// caps' radius of radius/2; with radius 1 it is about 0.276.
			points[0].SetTangentPosition(points[0].position+Vector3.down*2f*(Mathf.Sqrt(2f)-1f)/3f*radius);

			points[1].position = Vector3.up/2f*radius+Vector3.up*height*0.5f;
			points[1].SetTangentPosition(points[1].position+Vector3.right*2f*(Mathf.Sqrt(2f)-1f)/3f*radius);

			points[2].position = Vector3.left/2f*radius+Vector3.up*height*0.5f;
			points[2].SetTangentPosition(points[2].position+Vector3.up*2f*(Mathf.Sqrt(2f)-1f)/3f*radius);

			points[3].position = Vector3.left/2f*radius+Vector3.down*height*0.5f;
			points[3].SetTangentPosition(points[3].position+Vector3.up*2f*(Mathf.Sqrt(2f)-1f)/3f*radius);

			points[4].position = Vector3.down/2f*radius+Vector3.down*height*0.5f;
			points[4].SetTangentPosition(points[4].position+Vector3.left*2f*(Mathf.Sqrt(2f)-1f)/3f*radius);

			points[5].position = Vector3.right/2f*radius+Vector3.down*height*0.5f;
			points[5].SetTangentPosition(points[5].position+Vector3.down*2f*(Mathf.Sqrt(2f)-1f)/3f*radius);

			points[6] = points[0];
		}
	}
}
