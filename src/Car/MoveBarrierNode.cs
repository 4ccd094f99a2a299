using UnityEngine;


namespace Car
{
	/// <summary>
	/// Keeps its item only to take its z position for the AI.
	/// </summary>
	public class MoveBarrierNode : BaseAINode
	{
		private LevelSection.MoveBallItem item;
		
		public MoveBarrierNode(LevelSection.MoveBallItem item)
		{
			this.item = item;
			z = item.z;
		}
	}

}
