/*
 * Places its transform at one fixed point on a path, read either as a distance or as a fraction of
 * the total length, depending on mode. Both setters store the raw value in _position and then go
 * through DoSetDistance, so percent mode is turned into a distance first.
 */
using UnityEngine;

namespace Dreamteck.Splines
{
    public class SimpleSplinePositioner : SimpleSplineUser
    {
        public float _position;
        private SplineResult result = new SplineResult();
        public SplinePositioner.Mode mode = SplinePositioner.Mode.Distance;
        public float position
        {
            get
            {
                return _position;
            }
            set
            {
                // Only a changed value moves the object; assigning the same value again does
                // nothing.
                if (value != _position)
                {
                    _position = value;
                    if (mode == SplinePositioner.Mode.Distance)
                    {
                        SetDistance(_position);
                    }
                    else
                    {
                        SetPercent(_position);
                    }
                }
            }
        }

        public void SetDistance(float distance)
        {
            // _position is written directly rather than through the property, so setting it here
            // never re-enters the setter.
            this._position = distance;
            DoSetDistance(distance);
        }

        public void SetPercent(float percent)
        {
            this._position = percent;

            // Fraction of the measured length: with RoadDistance 200, a percent of 0.25 is placed
            // at distance 50.
            DoSetDistance(RoadDistance * percent);
        }

        private void DoSetDistance(float distance)
        {
            result = EvaluateWithDistance(distance);
            transform.position = result.position;
            transform.forward = result.direction;
            transform.rotation = result.rotation;
        }

        private void DoSet(float percent)
        {
            result = Evaluate(percent);
            transform.position = result.position;
            transform.forward = result.direction;
            transform.rotation = result.rotation;
        }

        /// <summary>
        /// 加载位置
        /// </summary>
        [ContextMenu("加载位置")]
        public void UpdatePosition()
        {
            // Resampling first keeps RoadDistance current; _position is read in the current mode.
            InitSample();
            if (mode == SplinePositioner.Mode.Distance)
            {
                SetDistance(_position);
            }
            else
            {
                SetPercent(_position);
            }
        }
    }
}
