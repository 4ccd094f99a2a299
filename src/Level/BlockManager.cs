using System.Collections.Generic;

namespace Level
{
    /// <summary>
    /// Road block layouts from Config/BlockMap: entry i blocks the slots i and i+1 of the six across
    /// the road.
    /// </summary>
    public class BlockManager
    {
        private static BlockManager instance;

        public static BlockManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BlockManager();
                }
                return instance;
            }
        }

        private List<DecorMap> layouts = DecorMap.Load("Config/BlockMap");

        public DecorMap Get(int midIdx)
        {
            return layouts[midIdx];
        }
    }
}
