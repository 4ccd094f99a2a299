using System.Collections.Generic;

namespace Level
{
    /// <summary>
    /// Road block layouts from Config/BlockMap: entry i blocks the slots i and i+1 of the six across
    /// the road.
    /// </summary>
    public class BlockManager : jalriNor.Cs.Singleton<BlockManager>
    {
        private List<DecorMap> layouts = DecorMap.Load("Config/BlockMap");

        public DecorMap Get(int midIdx)
        {
            return layouts[midIdx];
        }
    }
}
