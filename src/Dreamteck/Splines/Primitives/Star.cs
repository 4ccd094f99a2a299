/*
 * Generates a closed star in the XY plane: sides·2 points alternating between radius and
 * radius·depth, evenly spaced from −X around Z, plus a copy of the first; 5 sides give 10 points
 * 36° apart.
 */
using UnityEngine;
using Dreamteck.Splines;

namespace Dreamteck.Splines.Primitives
{
	public class Star : SplinePrimitive {
	

		public float radius = 1f;
		public float depth = .5f;
		public int sides = 5;

		public Star()
		{
			
		}

		protected override void Generate()
		{
			base.Generate();
			type = Spline.Type.Linear;
			closed = true;
			CreatePoints(sides*2+1, SplinePoint.Type.SmoothMirrored);
			float outDepth = radius*depth;
			for(int i = 0; i < sides*2; i++){
				float procent = (float)i/(float)(sides*2);
				Vector3 position = Quaternion.AngleAxis(180+360*procent, Vector3.forward)*Vector3.right*((i%2 == 0) ? radius : outDepth);
				points[i].SetPosition(position);
			}
			points[points.Length-1] = points[0];
		}
	}

}
