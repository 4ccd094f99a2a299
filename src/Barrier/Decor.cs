/*
 * A barrier that ignores contact. Its Reset returns the first child to zero local position and
 * rotation, and sets the position of any SimpleSplinePositioner on the object to -100.
 */
using UnityEngine;
using Dreamteck.Splines;

namespace Barrier
{
    public class Decor : AbsBarrier
    {
        /// <summary> for animation </summary>
        Transform child;

        void Awake()
        {
            child = transform.GetChild(0);
        }

        protected override void Collide(Collider other)
        {
        }

        public override void Reset()
        {
            base.Reset();
            // Skipped when Awake has not stored a child.
            if (child)
            {
                child.localPosition = Vector3.zero;
                child.localEulerAngles = Vector3.zero;
            }
            var pos2 = GetComponent<SimpleSplinePositioner>();
            if (pos2)
            {
                pos2._position = -100;
            }
        }
    }
}
