/*
 * List and array extensions: in-place random shuffles driven by UnityEngine.Random, and Last,
 * which reads the final element of a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace player.Util
{
    public static class ArrayHelper
    {
        public static void Shuffle<T>(this List<T> list)
        {
            // Swaps each slot, last to first, with a random index up to it, in place.
            for (int i = list.Count - 1; i >= 0; --i)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }

        public static void Shuffle<T>(this T[] arr)
        {
            // Same pass as the list version: the integer Random.Range excludes its upper bound, so
            // i + 1 lets a slot swap with itself.
            for (int i = arr.Length - 1; i >= 0; --i)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = arr[i];
                arr[i] = arr[j];
                arr[j] = temp;
            }
        }

        public static T Last<T>(this List<T> list)
        {
            // An empty list gives index -1, which throws ArgumentOutOfRangeException.
            return list[list.Count - 1];
        }
    }

}
