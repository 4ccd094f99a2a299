using System;
using System.Collections.Generic;

namespace Level
{
    /// <summary>
    /// Walks a section's item list in z order: Load creates the items the car nears, Release frees
    /// those it has passed. A released item loads again on a later lap, which starts when the car's
    /// distance goes back.
    /// </summary>
    public class LevelItemUpdate<T> where T : LevelSection.IRecycleObj<T>
    {
        private List<T> items;
        private List<T> loaded = new List<T>();
        private int next;
        private float lastDistance;

        public LevelItemUpdate(List<T> items)
        {
            this.items = items;
            items.Sort();
        }

        /// <summary>
        /// Offers the items not yet loaded, in order, until the loader returns false (too far ahead).
        /// </summary>
        public void Load(Func<T, bool> loader)
        {
            for (; next < items.Count; next++)
            {
                T item = items[next];
                if (loaded.Contains(item))
                {
                    continue;
                }
                if (!loader(item))
                {
                    return;
                }
                loaded.Add(item);
            }
        }

        /// <summary>
        /// Asks the loaded items to release and forgets those that did.
        /// </summary>
        public void Release(float carDistance)
        {
            if (carDistance < lastDistance)
            {
                next = 0;
            }
            lastDistance = carDistance;
            loaded.RemoveAll(item => item.Release(carDistance));
        }
    }
}
