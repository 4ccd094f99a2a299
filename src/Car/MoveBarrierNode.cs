using UnityEngine;


namespace Car
{
	/// <summary>
	/// Keeps its item to take its z position and colour for the AI.
	/// </summary>
	public class MoveBarrierNode : BaseAINode
	{
		private LevelSection.MoveBallItem item;
		
		public MoveBarrierNode(LevelSection.MoveBallItem item)
		{
			this.item = item;
			z = item.z;
		}

		private System.Collections.Generic.List<int> passableLane = new System.Collections.Generic.List<int>();

		/// <summary>
		/// The ball sweeps across the whole road, so every lane is passable when its colour
		/// matches the car (or it is NONE) and none otherwise. The list is reused on every call.
		/// </summary>
		public override System.Collections.Generic.List<int> GetPassableLane(ColorState color, LevelSection.LaneType laneType)
		{
			passableLane.Clear();
			if (Utils.IsSameColor(color, item.ColorState) || item.ColorState == ColorState.NONE)
			{
				int lanes = laneType == LevelSection.LaneType.L4 ? 4 : 3;
				for (int i = 0; i < lanes; i++)
					passableLane.Add(i);
			}
			return passableLane;
		}
	}

}
