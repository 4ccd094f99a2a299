// Stand-in for Dreamteck Splines: SplineUser, the component base of spline users (BlankUser)
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SplineUser : MonoBehaviour
    {
        protected virtual void LateRun()
        {
        }

        protected virtual void Build()
        {
        }

        protected virtual void PostBuild()
        {
        }
    }
}
