/*
 * Generates an open Bezier spiral in the XY plane that advances along Z: iterations·4+1 points,
 * each a quarter turn and stretch/4 further than the last. Radius goes from startRadius to
 * endRadius by the value of curve at each point's fraction of the way.
 */
using UnityEngine;
using Dreamteck.Splines;

namespace Dreamteck.Splines.Primitives
{
	public class Spiral : SplinePrimitive {
	

		public float startRadius = 1f;
		public float endRadius = 1f;
		public float stretch = 1f;
		public int iterations = 3;
		public AnimationCurve curve = new AnimationCurve();

		public Spiral()
		{
			
		}

		protected override void Generate()
		{
			base.Generate();
			type = Spline.Type.Bezier;
			closed = false;
			CreatePoints(iterations*4+1, SplinePoint.Type.SmoothMirrored);
			float diff = Mathf.Abs(endRadius - startRadius);
			float mult = diff/Mathf.Max(Mathf.Abs(endRadius), Mathf.Abs(startRadius));
			float multSign = 1f;
			if(endRadius > startRadius) multSign = -1f;
			float rot = 0f;
			float dist = 0f;
			for(int i = 0; i <= iterations*4; i++){
				float procent = curve.Evaluate((float)i/(float)(iterations*4));
				float radius = Mathf.Lerp(startRadius, endRadius, procent);
				Quaternion rotation = Quaternion.AngleAxis(rot, Vector3.forward);
				points[i].position = rotation*Vector3.up/2f*radius + Vector3.forward*dist;
				Quaternion tanRotation = Quaternion.identity;
				// Handles tilt about Z by up to 14.4° scaled by mult; start 1 and end 0.5 give
				// mult 0.5. A shrinking spiral tilts most at its end, a growing one most at its
				// start, the other way.
				if(multSign > 0) tanRotation = Quaternion.AngleAxis(Mathf.Lerp(0f, 14.4f, mult*procent), Vector3.forward);
				else tanRotation = Quaternion.AngleAxis(Mathf.Lerp(0f, -14.4f, (1f-procent)*mult), Vector3.forward);
				points[i].tangent = points[i].position + ((tanRotation*rotation)*Vector3.right*radius - Vector3.forward*stretch/4f)*2f*(Mathf.Sqrt(2f)-1f)/3f;
				points[i].tangent2 = points[i].position - (points[i].tangent - points[i].position);
				dist += stretch/4f;
				rot += 90f;
			}
		}
	}
}
