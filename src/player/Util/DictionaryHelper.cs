/*
 * Extensions for integer-valued dictionaries: incrementing counts, and keeping the smallest or
 * greatest value seen for each key.
 */
using System;
using System.Collections.Generic;

namespace player.Util
{
    public static class DictionaryHelper
    {
        /// <summary>
        /// A missing key is set to defaultValue rather than inc: PlusValue(k, 5) on an empty
        /// dictionary stores 1, and a second call makes it 6.
        /// </summary>
        public static void PlusValue<T>(this Dictionary<T, int> self, T key, int inc, int defaultValue = 1)
        {
            if (self.ContainsKey(key))
            {
                self[key] += inc;
            }
            else
            {
                self[key] = defaultValue;
            }
        }

        public static void UpdateSmallerValue<T>(this Dictionary<T, int> self, T key, int newValue)
        {
            self.UpdateValue(key, newValue, (l, r) => { return r - l; });
        }

        public static void UpdateGreaterValue<T>(this Dictionary<T, int> self, T key, int newValue)
        {
            self.UpdateValue(key, newValue, (l, r) => { return l - r; });
        }

        /// <summary>
        /// Replaces the stored value only when comparison(old, new) is negative, and a missing key
        /// always takes the new value. With r - l, old 10 and new 4 give -6, so 4 is stored and the
        /// minimum is kept.
        /// </summary>
        public static void UpdateValue<T>(this Dictionary<T, int> self, T key, int newValue, Comparison<int> comparison)
        {
            if (self.ContainsKey(key))
            {
                var oldValue = self[key];
                if (comparison(oldValue, newValue) < 0)
                {
                    self[key] = newValue;
                }
            }
            else
            {
                self[key] = newValue;
            }
        }
    }
}
