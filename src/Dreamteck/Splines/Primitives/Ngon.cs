/*
 * Generates a closed regular polygon in the XY plane: sides points on a circle of radius, starting
 * at +X and stepping 360/sides degrees about Z, plus a last point repeating the first.
 */
using UnityEngine;
using Dreamteck.Splines;

namespace Dreamteck.Splines.Primitives
{
	public class Ngon : SplinePrimitive {
	

		public float radius = 1f;
		public int sides = 3;

		public Ngon()
		{
			
		}

		protected override void Generate()
		{
			base.Generate();
			type = Spline.Type.Linear;
			closed = true;
			CreatePoints(sides+1, SplinePoint.Type.SmoothMirrored);
			for(int i = 0; i < sides; i++){
				float procent = (float)i/(float)(sides);
				Vector3 position = Quaternion.AngleAxis(360*procent, Vector3.forward)*Vector3.right*radius;
				points[i].SetPosition(position);
			}
			points[points.Length-1] = points[0];
		}
	}
}
