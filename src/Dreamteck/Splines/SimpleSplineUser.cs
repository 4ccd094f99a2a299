/*
 * Samples a path into an array of points and answers position lookups along it, either by
 * travelled distance or by fraction. A user either samples its own SplineComputer or forwards
 * samples, length and lookups to another SimpleSplineUser; setting one of the two links clears the
 * other. InitSample fills the sample array, the total length and a cumulative distance table. It
 * must run before distance lookups on a user that samples itself, either in Awake when autoSample
 * is set or by hand. Distance results are kept in a dictionary keyed by the exact float distance,
 * which is cleared on resampling and on destruction.
 */
using System.Collections.Generic;
using UnityEngine;
using brinenor.unity.extension;

namespace Dreamteck.Splines
{
    public class SimpleSplineUser : BaseMonoBehaviour
    {
        public bool autoSample = false;
        [SerializeField] private float _totDistance = 0f;

        [SerializeField] protected SplineComputer _computer;
        [SerializeField] private SimpleSplineUser _user;

        /// <summary>
        /// Cumulative length up to each sample: travedDistance[i] is the path length from sample 0
        /// to sample i, so it never decreases and its last entry equals the total length.
        /// </summary>
        private float[] travedDistance;
        public bool useCached = true;
        Dictionary<float, SplineResult> cachedDistance = new Dictionary<float, SplineResult>();
        SplineResult[] _samples;

        public float RoadDistance
        {
            get
            {
                if (user)
                {
                    return user.RoadDistance;
                }
                return _totDistance;
            }
        }

        public SplineResult[] samples
        {
            get
            {
                if (user != null)
                {
                    return user.samples;
                }
                return _samples;
            }
        }

        public SplineComputer computer
        {
            get
            {
                // Looks for a SplineComputer on this object or its children first, then on its
                // parents, and keeps whatever it finds.
                if (_computer == null)
                {
                    _computer = GetComponentInChildren<SplineComputer>();
                }

                if (_computer == null)
                {
                    _computer = GetComponentInParent<SplineComputer>();
                }
                return _computer;
            }
            set
            {
                _computer = value;
                _user = null;
            }
        }

        public SimpleSplineUser user
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
                _computer = null;
            }
        }

        protected virtual void Awake()
        {
            if (autoSample)
            {
                InitSample();
            }
        }

        public void InitSample()
        {
            if (!user && computer)
            {
                // Samples the whole range from 0 to 1 into _samples.
                computer.Evaluate(ref _samples, 0, 1);
            }
            else if (user && !computer)
            {
                user.InitSample();
            }

            _totDistance = CalculateLength();
            cachedDistance.Clear();

            // Built from the samples property, so a forwarding user measures the samples of the
            // user it forwards to.
            travedDistance = new float[samples.Length];
            travedDistance[0] = 0;
            for (int t = 1; t < samples.Length; t++)
            {
                travedDistance[t] = travedDistance[t-1] + Vector3.Distance(samples[t].position, samples[t-1].position);
            }
        }


        public float CalculateLength()
        {
            if (user)
            {
                return user.CalculateLength();
            }
            float length = 0f;
            for (int i = 1; i < samples.Length; i++)
            {
                length += Vector3.Distance(samples[i-1].position, samples[i].position);
            }
            return length;
        }

        public SplineResult EvaluateWithDistance(float distance)
        {
            SplineResult result = null;
            if (useCached)
            {
                // The lookup uses the distance as passed, while the store below uses the clamped
                // value, so hits come only from exact repeats of an in-range float.
                cachedDistance.TryGetValue(distance, out result);
                if (result != null)
                {
                    return result;
                }
            }

            distance = Mathf.Clamp(distance, 0, RoadDistance);

            if (user != null)
            {
                return user.EvaluateWithDistance(distance);
            }

            if (distance >= RoadDistance)
            {
                return new SplineResult(samples[samples.Length-1]);
            }
            if(samples.Length == 0)
            {
                return new SplineResult();
            }
            if (samples.Length == 1)
            {
                return new SplineResult(samples[0]);
            }
            result = new SplineResult(samples[0]);

            int startIndex = 0;
            int stopIndex = travedDistance.Length - 1;

            bool found = false;
            int resultIndex = 0;
            while (startIndex <= stopIndex)
            {
                // Binary search over travedDistance; on a miss the loop leaves startIndex on the
                // first entry greater than the distance.
                int middle = startIndex + (stopIndex - startIndex) / 2;
                if (distance == travedDistance[middle])
                {
                    found = true;
                    resultIndex = middle;
                    break;
                }

                if (distance < travedDistance[middle])
                    stopIndex = middle - 1;
                else
                    startIndex = middle + 1;
            }

            if (found)
            {
                result = samples[resultIndex];
            }
            else
            {
                var d = travedDistance[startIndex];
                if (d < distance)
                {
                    startIndex += 1;
                    d = travedDistance[startIndex];
                }

                // Worked case: a table of [0, 2, 5] and a distance of 3 leave startIndex at 2, so
                // d is 5, total is 3, dd is 2 and percent is 1 - 2/3, about 0.33 of the way from
                // sample 1 to sample 2.
                var total = travedDistance[startIndex] - travedDistance[startIndex - 1];

                var dd = d - distance;

                double percent = 1d - dd / total;

                SplineResult.Lerp(samples[startIndex - 1], samples[startIndex], percent, result);
            }

            if (useCached)
            {
                cachedDistance[distance] = result;
            }
            return result;
        }

        protected virtual void OnDestroy()
        {
            cachedDistance.Clear();
        }

        public SplineResult Evaluate(float percent)
        {
            if (user != null)
            {
                return user.Evaluate(percent);
            }

            if(samples.Length == 0)
            {
                return new SplineResult();
            }

            if (samples.Length == 1)
            {
                return new SplineResult(samples[0]);
            }

            percent = (float) DMath.Clamp01(percent);

            // Fraction lookup treats the samples as evenly spaced: with 5 samples, a percent of
            // 0.6 gives index floor(2.4) = 2 and tempPercent 0.4, a blend of samples 2 and 3.
            int index = GetSampleIndex(percent);
            double tempPercent = (samples.Length - 1) * percent - index;

            // At percent 1 the index is the last sample and tempPercent is 0, so no blend is done
            // and a copy of that sample is returned.
            if (tempPercent > 0.0 && index < samples.Length - 1)
            {
                return SplineResult.Lerp(this.samples[index], this.samples[index + 1], tempPercent);
            }
            return new SplineResult(this.samples[index]);
        }

        public int GetSampleIndex(double percent)
        {
            return DMath.FloorInt(percent * (this.samples.Length - 1));
        }


    }
}
