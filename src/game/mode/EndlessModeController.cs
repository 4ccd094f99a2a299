/*
 * Runs the endless mode. It shows its in-game page alone, picks each next map at random from
 * levelPrefabs, and passes every game event to the base class's endless handling.
 */
using UnityEngine;
using Zenritix.Unity.UI;

namespace game.mode
{
    //无尽模式
    public class EndlessModeController : AbsGameModeController
    {
        public static EndlessModeController Instance;

        public GameObject[] levelPrefabs;

        protected override void Awake()
        {
            base.Awake();
            // The last controller to run Awake becomes Instance.
            Instance = this;
        }

        public override void ShowInGameUI()
        {
            // Closes every form first, so the endless page is the only one open.
            UIManager.Instance.CloseAll();
            UIManager.Instance.Show("PageInGameEndless");
        }

        public override GameObject GetNextMapPrefab()
        {
            // Integer Random.Range excludes its upper bound, so with 3 prefabs the index is 0, 1
            // or 2.
            return levelPrefabs[Random.Range(0, levelPrefabs.Length)];
        }

        public override void OnNotify(GameEvent ent)
        {
            OnEndlessNotify(ent);
        }
    }
}
