/*
 * A SplineUser whose overrides only call the base versions, so it adds no behavior of its own.
 */
using UnityEngine;

namespace Dreamteck.Splines
{
    public class BlankUser : SplineUser
    {
        private void Start()
        {

        }

        protected override void LateRun()
        {
            base.LateRun();
        }

        protected override void Build()
        {
            base.Build();
        }

        protected override void PostBuild()
        {
            base.PostBuild();
        }
    }
}
