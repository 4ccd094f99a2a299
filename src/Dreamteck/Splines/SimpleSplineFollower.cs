/*
 * Moves its own transform along a path each frame while autoFollow is on, using the distance
 * lookup it inherits from SimpleSplineUser. Update adds speed times frame time to curDistance and
 * places the object at that point. It raises onMidReached once at the halfway mark and
 * onEndReached when the end is reached. Restart and SetDistance reset or jump the travelled
 * distance, and midCall keeps the halfway callback from repeating.
 */
using UnityEngine;
using System;

namespace Dreamteck.Splines
{
    public class SimpleSplineFollower : SimpleSplineUser
    {
        public float speed = 50f;
        public float curDistance;
        public Action onEndReached;
        public Action onMidReached;

        public bool autoFollow;
        /// <summary>
        /// Set when onMidReached fires; only Restart clears it, so the halfway callback runs once
        /// per run.
        /// </summary>
        bool midCall;

        protected SplineResult result = new SplineResult();

        public bool HasSplineUser
        {
            get
            {
                return _computer || user;
            }
        }

        public Transform UserTransform
        {
            get
            {
                if (user)
                {
                    return user.transform;
                }
                if (computer)
                {
                    return computer.transform;
                }
                return null;
            }
        }
        // Update is called once per frame
        void Update()
        {
            if (!HasSplineUser || !autoFollow)
            {
                return;
            }

            UpdatePosition();
        }

        protected virtual void UpdatePosition()
        {
            if (!autoFollow || !HasSplineUser)
            {
                return;
            }

            // Once the distance has passed the end, the follower stops advancing, so later frames
            // do nothing.
            if (curDistance > RoadDistance)
            {
                return;
            }
            curDistance += Time.deltaTime * speed;
            Move(curDistance);

            if (curDistance >= RoadDistance && onEndReached != null)
            {
                onEndReached();
            }

            // Halfway test by doubling: with RoadDistance 100, a curDistance of 50 gives 100 >=
            // 100 and fires.
            if(!midCall && curDistance * 2 >= RoadDistance && onMidReached != null)
            {
                midCall = true;
                onMidReached();
            }
        }

        private void Move(float distance)
        {
            distance = Mathf.Clamp(distance, 0, RoadDistance);
            result = EvaluateWithDistance(distance);
            transform.position = result.position;
            transform.forward = result.direction;
            transform.rotation = result.rotation;
        }

        public void Restart()
        {
            curDistance = 0;
            // Only the stored result goes back to the first sample; the transform stays where it
            // is until the next Move.
            result.CopyFrom(samples[0]);
            midCall = false;
        }

        public void SetDistance(float distance)
        {
            curDistance = distance;
            // The same distance lookup as Move, so the next frame goes on from here.
            result = EvaluateWithDistance(distance);
            transform.position = result.position;
            transform.forward = result.direction;
            transform.rotation = result.rotation;
        }
    }
}
