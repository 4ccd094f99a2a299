using System.Collections.Generic;
using UnityEngine;

namespace Car
{
    /// <summary>
    /// Race driver: before each node ahead, moves the car off a lane it cannot pass to the nearest
    /// lane it can.
    /// </summary>
    public class CarAI : MonoBehaviour
    {
        public CarManager car;
        List<BaseAINode> nodes = new List<BaseAINode>();
        BaseAINode movedFor;
        ColorState movedColor;

        public void SetAINodes(List<BaseAINode> aiNodes)
        {
            nodes = aiNodes ?? new List<BaseAINode>();
            movedFor = null;
        }

        void Update()
        {
            if (car == null)
                car = GetComponent<CarManager>();
            if (!car || !car.IsPlaying || !car.curLevelSection)
                return;
            // Nodes are sorted by z; the first one past the car is the next to pass.
            float dis = car.follower.curDistance;
            BaseAINode next = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].z > dis)
                {
                    next = nodes[i];
                    break;
                }
            }
            // A change gate before the node changes the colour, so the node is looked at again.
            ColorState color = car.apperance.ColorState;
            if (next == null || (next == movedFor && color == movedColor))
                return;
            LevelSection section = car.curLevelSection;
            List<int> lanes = next.GetPassableLane(color, section.laneType);
            int lane = CurLane(section);
            if (lanes.Count == 0 || lanes.Contains(lane))
                return;
            int best = lanes[0];
            for (int i = 1; i < lanes.Count; i++)
            {
                if (Mathf.Abs(lanes[i] - lane) < Mathf.Abs(best - lane))
                    best = lanes[i];
            }
            movedFor = next;
            movedColor = color;
            car.SetCarLane(best);
        }

        // The lane whose centre (as SetCarLane places it) is nearest to the car.
        int CurLane(LevelSection section)
        {
            int count = section.laneType == LevelSection.LaneType.L3 ? 3 : 4;
            float step = section.GetRoadWidth() / (count - 1);
            int lane = Mathf.RoundToInt((car.carTrans.localPosition.x + section.GetHalfRoadWidth()) / step);
            return Mathf.Clamp(lane, 0, count - 1);
        }
    }
}
