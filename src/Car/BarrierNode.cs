using System.Collections.Generic;

namespace Car
{
    /// <summary>
    /// Lane choice for a row of coloured barriers: a lane is passable when its colour matches the
    /// car or the lane is empty (NONE).
    /// </summary>
    public class BarrierNode : BaseAINode
    {
        List<int> passableLane = new List<int>();
        LevelSection.BarrierBallItem item;

        public BarrierNode(LevelSection.BarrierBallItem item)
        {
            this.item = item;
            this.z = item.z;
        }

        /// <summary>
        /// Returns the same list object on every call, refilled each time; callers must copy it if
        /// they keep it.
        /// </summary>
        public override List<int> GetPassableLane(ColorState color, LevelSection.LaneType laneType)
        {
            passableLane.Clear();
            if (Utils.IsSameColor(color, item.leftState) || item.leftState == ColorState.NONE)
                passableLane.Add(0);
            if (Utils.IsSameColor(color, item.midState) || item.midState == ColorState.NONE)
                passableLane.Add(1);
            if (Utils.IsSameColor(color, item.rightState) || item.rightState == ColorState.NONE)
                passableLane.Add(2);
            // A fourth lane index is only added for L4 layouts.
            if (laneType == LevelSection.LaneType.L4)
                if (Utils.IsSameColor(color, item.rightMost) || item.rightMost == ColorState.NONE)
                    passableLane.Add(3);
            return passableLane;
        }
    }
}
