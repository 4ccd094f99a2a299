/*
 * AI node for a speed item at the item's z. Its passable lanes are the item's lane flags: left,
 * mid and right as lanes 0 to 2, and right_most as lane 3 only on four-lane roads.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Car
{
	public class SpeedNode : BaseAINode
	{
		private LevelSection.SpeedItem item;

		public SpeedNode(LevelSection.SpeedItem item)
		{
			this.item = item;
			z = item.z;
		}

		private List<int> passableLane = new List<int> ();

		public override System.Collections.Generic.List<int> GetPassableLane(ColorState color, LevelSection.LaneType laneType)
		{
			passableLane.Clear ();
			if (item.left)
			{
				passableLane.Add(0);
			}
			if (item.mid)
			{
				passableLane.Add(1);
			}
			if (item.right)
			{
				passableLane.Add(2);
			}
			if (laneType == LevelSection.LaneType.L4 && item.right_most)
			{
				passableLane.Add(3);
			}

			return passableLane;
		}
	}

}
