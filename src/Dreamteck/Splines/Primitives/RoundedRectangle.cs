/*
 * Generates a closed Bezier rectangle of the given size with elliptical corners in the XY plane.
 * Eight points mark where each straight edge meets a corner, running clockwise from the upper part
 * of the left edge, and a ninth repeats the first. Each point sets only the handle that points
 * into its corner arc: tangent2 on even points, tangent on odd ones.
 */
using UnityEngine;
using Dreamteck.Splines;


namespace Dreamteck.Splines.Primitives
{
	public class RoundedRectangle : SplinePrimitive {
	

		public Vector2 size = Vector2.one;
		public float xRadius = 0.25f;
		public float yRadius = 0.25f;

		public RoundedRectangle()
		{
			
		}

		protected override void Generate()
		{
			base.Generate();
			type = Spline.Type.Bezier;
			closed = true;
			CreatePoints(9, SplinePoint.Type.Broken);
			// smallSize is the straight part of each edge; size (1,1) with radii 0.25 gives
			// (0.5,0.5), so point 0 sits at (−0.5, 0.25).
			Vector2 smallSize = size - new Vector2(xRadius, yRadius)*2f;
			points[0].SetPosition(Vector3.up/2f*smallSize.y + Vector3.left/2f*size.x);
			points[1].SetPosition(Vector3.up/2f*size.y + Vector3.left/2f*smallSize.x);
			points[2].SetPosition(Vector3.up/2f*size.y + Vector3.right/2f*smallSize.x);
			points[3].SetPosition(Vector3.up/2f*smallSize.y + Vector3.right/2f*size.x);
			points[4].SetPosition(Vector3.down/2f*smallSize.y + Vector3.right/2f*size.x);
			points[5].SetPosition(Vector3.down/2f*size.y + Vector3.right/2f*smallSize.x);
			points[6].SetPosition(Vector3.down/2f*size.y + Vector3.left/2f*smallSize.x);
			points[7].SetPosition(Vector3.down/2f*smallSize.y + Vector3.left/2f*size.x);

			// Doubling the radius turns 2(√2−1)/3 into the quarter-circle factor 4(√2−1)/3, about
			// 0.552 per unit of radius.
			float horizTangent = 2f*(Mathf.Sqrt(2f)-1f)/3f*xRadius*2f;
			float vertTangent = 2f*(Mathf.Sqrt(2f)-1f)/3f*yRadius*2f;

			points[0].SetTangent2Position(points[0].position+Vector3.up*vertTangent);
			points[1].SetTangentPosition(points[1].position+Vector3.left*horizTangent);
			points[2].SetTangent2Position(points[2].position+Vector3.right*horizTangent);
			points[3].SetTangentPosition(points[3].position+Vector3.up*vertTangent);
			points[4].SetTangent2Position(points[4].position+Vector3.down*vertTangent);
			points[5].SetTangentPosition(points[5].position+Vector3.right*horizTangent);
			points[6].SetTangent2Position(points[6].position+Vector3.left*horizTangent);
			points[7].SetTangentPosition(points[7].position+Vector3.down*vertTangent);
			points[8] = points[0];
		}
	}
}
