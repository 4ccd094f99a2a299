/*
 * Reads both lane types' maps once, when the singleton is built, and serves them by lane type and
 * index.
 */
using System.Collections.Generic;

namespace Level
{
    /// <summary>
    /// The decor maps of each lane type, from Config/DecorMap ({ "L3": [maps], "L4": [maps] }).
    /// </summary>
    public class DecorManager : jalriNor.Cs.Singleton<DecorManager>
    {
        private Dictionary<LevelSection.LaneType, List<DecorMap>> maps = new Dictionary<LevelSection.LaneType, List<DecorMap>>();

        public DecorManager()
        {
            maps[LevelSection.LaneType.L3] = DecorMap.Load("Config/DecorMap", "L3");
            maps[LevelSection.LaneType.L4] = DecorMap.Load("Config/DecorMap", "L4");
        }

        public int RandomIdx(LevelSection.LaneType laneType)
        {
            // The int upper bound is exclusive: with 5 maps this gives 0 to 4, each a valid index
            // for GetMap of the same lane type.
            return UnityEngine.Random.Range(0, maps[laneType].Count);
        }

        public DecorMap GetMap(int decorIdx, LevelSection.LaneType laneType)
        {
            return maps[laneType][decorIdx];
        }
    }
}
