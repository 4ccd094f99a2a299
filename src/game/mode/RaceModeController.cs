/*
 * Race mode uses a single map prefab and fixes the mode to Race. It ignores game events. Each time
 * the road end is reached, it passes the current section's AI nodes to the car's CarAI. On exit it
 * removes the CarAI from the car.
 */
using Car;
using Control;
using Zenritix.Unity;
using Zenritix.Unity.UI;
using UnityEngine;
using jalriNor.Unity.GameObjects;
using UnityEngine.SceneManagement;
using game.mode;
using jalriNor.Excel;

namespace game.mode{
    //赛车模式
    public class RaceModeController : AbsGameModeController {
#region Fields
        public static RaceModeController Instance;

        public GameObject[] levelPrefabs;

#endregion

#region Methods

        protected override void Awake() {
            // Instance is set before base.Awake, so it is already available while the base setup
            // runs.
            Instance = this;
            base.Awake();
        }

        public override void Exit() {
            base.Exit();
            GameManager.Instance.Car.gameObject.RemoveComponent<CarAI>();
        }

        public override void ShowInGameUI() {
            UIManager.Instance.CloseAll();
            UIManager.Instance.Show("PageInGameRace",true);
        }

        protected override void PrepareEnter(ClassicLevel level = null) {
            base.PrepareEnter(level);
            gameMode = Control.GameMode.Race;
        }

        public override void OnRoadEndReach() {
            base.OnRoadEndReach();
            var car = GameManager.Instance.Car;
            // The car must already have a CarAI component here, and curLevelSection must be set,
            // or this call fails.
            car.GetComponent<CarAI>().SetAINodes(
                    car.curLevelSection.aiNodes
                );
        }

        protected override void FinishedEnter(ClassicLevel level) {
            base.FinishedEnter(level);
        }

        public override GameObject GetNextMapPrefab() {
            // The same first prefab is used for every map segment.
            return levelPrefabs[0];
        }

        public override void OnNotify(GameEvent ent) {
        }
#endregion
    }
}
