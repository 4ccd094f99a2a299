/*
 * Generates an open straight polyline of segments+1 evenly spaced points along the rotated forward
 * axis.
 */
using UnityEngine;
using Dreamteck.Splines;

namespace Dreamteck.Splines.Primitives
{
	public class Line : SplinePrimitive {
	

		public bool mirror = true;
		public float length = 1f;
		public int segments = 1;
	

		public Line()
		{

		}

		protected override void Generate()
		{
			base.Generate();
			type = Spline.Type.Linear;
			closed = false;
			CreatePoints(segments+1, SplinePoint.Type.SmoothMirrored);
			Quaternion rot = Quaternion.Euler(rotation);
			Vector3 endDirection = rot*Vector3.forward;
			Vector3 startPos = Vector3.zero;
			// With mirror the line is centred on the origin: length 2 and 2 segments put points at
			// −1, 0 and 1 along the direction.
			if(mirror){
				startPos = -endDirection*length*.5f;
			}
			for(int i = 0; i < points.Length; i++){
				points[i].position = startPos+endDirection*length*((float)i/(float)(points.Length-1));
			}
		}
	}
}
