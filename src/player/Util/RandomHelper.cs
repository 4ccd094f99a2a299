/*
 * Random picks: an index drawn in proportion to integer weights, and a point inside a rectangle.
 */
using System;
using UnityEngine;

namespace player.Util
{
    public class RandomHelper
    {
        public struct Result<T>
        {
            public T value;
            public int index;

            public Result(T value, int index)
            {
                this.value = value;
                this.index = index;
            }
        }


        /// <summary>
        /// Draws rnd from 0 up to but not including the total, then returns the first index whose
        /// running sum exceeds it. For weights 1 and 3, rnd 0 gives 0 and rnd 1 to 3 give 1, so an
        /// entry with zero weight is never picked.
        /// </summary>
        public static int RandomWeights(int[] weights)
        {
            int total = 0;
            for (int i = 0; i < weights.Length; ++i)
            {
                total += weights[i];
            }

            int rnd = UnityEngine.Random.Range(0, total);
            int acc = 0;
            for (int i = 0; i < weights.Length; ++i)
            {
                acc += weights[i];
                if (acc > rnd)
                {
                    return i;
                }
            }

            return weights.Length - 1;
        }

        /// <summary>
        /// Each axis is drawn separately with the float Range between the two corners.
        /// </summary>
        public static Vector2 Range2D(Vector2 bottomLeft, Vector2 upperRight)
        {
            return new Vector2(UnityEngine.Random.Range(bottomLeft.x, upperRight.x), UnityEngine.Random.Range(bottomLeft.y, upperRight.y));
        }
    }
}
