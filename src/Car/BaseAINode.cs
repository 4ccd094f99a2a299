/*
 * Abstract AI node ordered by its z value, so sorting a collection of nodes puts lower z first;
 * subclasses report the passable lanes for a color and lane type.
 */
namespace Car {
	public abstract class BaseAINode : System.IComparable<BaseAINode> {
		public float z;

		public abstract System.Collections.Generic.List<int> GetPassableLane (ColorState color, LevelSection.LaneType laneType);

		protected BaseAINode () {
		
		}

		/// <summary>
		/// Nodes with equal z return 0, so their relative order after an unstable sort is
		/// unspecified.
		/// </summary>
		public int CompareTo(BaseAINode other) {
			if (this.z > other.z) {
				return 1;
			} else if (this.z < other.z) {
				return -1;
			} else {
				return 0;
			}
		}
	}
}
