/*
 * Extension methods that split a string on one separator character and trim each piece.
 */
using UnityEngine;
using System;
namespace player.Util
{
    public static class StringHelper
    {

        /// <summary>
        /// Bad entries are logged and left as 0. Example: "1, x,3" gives [1,0,3].
        /// </summary>
        public static int[] Split2IntegerArray(this string str, char separater)
        {
            string[] ss = str.Split(separater);
            int[] result = new int[ss.Length];
            for (int i = 0; i < ss.Length; i++)
            {
                try
                {
                    result[i] = int.Parse(ss[i].Trim());
                }
                catch (Exception e) {
                    Debug.LogError(string.Format("Split2IntegerArray error : {0}",ss[i]));    
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the integer version, a bad entry throws, and parsing uses the current culture's
        /// number format.
        /// </summary>
        public static float[] Split2FloatArray(this string str, char separater)
        {
            string[] ss = str.Split(separater);
            float[] result = new float[ss.Length];
            for (int i = 0; i < ss.Length; i++)
            {
                result[i] = float.Parse(ss[i].Trim());
            }
            return result;
        }

        /// <summary>
        /// Empty pieces are kept, so "a,,b" gives three entries.
        /// </summary>
        public static string[] Split2StringTrim(this string str, char separater)
        {
            string[] strs = str.Split(separater);
            for (int i = 0; i < strs.Length; i++)
            {
                strs[i] = strs[i].Trim();
            }
            return strs;
        }
    }
}
