/*
 * Runs classic levels. PrepareEnter copies the level's mode, target score and time limit, and
 * splits its comma-separated levelInfo into clip names. GetNextMapPrefab hands out those clips in
 * a loop, matching each to a prefab by name. The single-colour modes also choose the car's
 * starting colour. OnNotify sends each game event to the handler for the current mode, and every
 * handler except the endless ones adds one point for its scoring event. The static Instance is set
 * in Awake.
 */
using System.Collections.Generic;
using DG.Tweening;
using player;
using Zenritix.Unity;
using Zenritix.Unity.GameObjects;
using Zenritix.Unity.UI;
using UnityEngine;
using Util;
using jalriNor.Unity;
using jalriNor.Excel;

namespace game.mode{
    //经典模式
    public class ClassicModeController : AbsGameModeController {
#region Fields
        /// <summary>
        /// Holds the most recently awakened controller.
        /// </summary>
        public static ClassicModeController Instance;
        private int levelIdx = 0;

        private ClassicLevel level;

        public GameObject[] levelPrefabs;

        private List<string> levelName = new List<string>();
#endregion
#region Methods

        protected override void Awake() {
            base.Awake();
            Instance = this;
        }

        /// <summary>
        /// The Blue, Red and Yellow modes start the car in their own colour. Every other mode uses
        /// the base choice.
        /// </summary>
        protected override ColorState GetInitCarColor(ClassicLevel level) {
            Control.GameMode gameMode = (Control.GameMode)level.gameMode;
            switch (gameMode) {
                case Control.GameMode.Blue:
                    return ColorState.BLUE;
                case Control.GameMode.Red:
                    return ColorState.RED;
                case Control.GameMode.Yellow:
                    return ColorState.YELLOW;
                default:
                    return base.GetInitCarColor(level);
            }
        }

        protected override void PrepareEnter(ClassicLevel level = null) {
            base.PrepareEnter(level);
            this.level = level;
            gameMode = (Control.GameMode)level.gameMode;
            // The target score and time limit come straight from the level row.
            MissionScore = level.maxScore;
            MissionTime = level.maxTime;
            levelIdx = 0;
            if (level == null) {
                Debug.LogError("parm ClassicLevel is null");
            }
            // Cleared so that clip names from the previous level do not carry over.
            levelName.Clear();
            var levels = player.Util.StringHelper.Split2StringTrim(level.levelInfo, ',');
            for (int i = 0; i < levels.Length; i++) {
                levelName.Add(levels[i]);
            }
        }

        protected override void FinishedEnter(ClassicLevel level) {
            base.FinishedEnter(level);
            //调整车子速度
            Car.Speed = loadedMap.First.Value.GetComponentInChildren<LevelSection>().roadSpeed;
        }

        protected override void OnLoadMapFinished(Map map) {
            base.OnLoadMapFinished(map);
            // TimeCircle loads an end point on every map section as it finishes loading.
            if (level.gameMode == (int)Control.GameMode.TimeCircle) {
                var section = map.GetLevelSection();
                section.LoadEndPoint();
            }
        }

        public override void ShowInGameUI() {
            UIManager.Instance.CloseAll();
            UIManager.Instance.Show("PageInGameClassic", level);
        }

        /// <summary>
        /// Works round-robin: with three names, calls return name 0, 1, 2, then 0 again. A name
        /// with no matching prefab falls back to the first prefab. An empty name list makes the
        /// index lookup throw.
        /// </summary>
        public override GameObject GetNextMapPrefab() {
            string levelName = this.levelName[levelIdx];
            levelIdx = (levelIdx + 1) % this.levelName.Count;
            GameObject prefab = levelPrefabs[0];
            for (int i = 0; i < levelPrefabs.Length; i++) {
                if (levelPrefabs[i].name == levelName) {
                    prefab = levelPrefabs[i];
                    break;
                }
            }
            return prefab;
        }

        /// <summary>
        /// A mode not listed here, such as Race, ignores every event.
        /// </summary>
        public override void OnNotify(GameEvent ent) {
            switch (gameMode) {
                    case Control.GameMode.Change:
                        OnChangeMode(ent);
                    break;
                    case Control.GameMode.Red:
                        OnRedMode(ent);
                    break;
                case Control.GameMode.Blue:
                    OnBlueMode(ent);
                    break;
                case Control.GameMode.Yellow:
                    OnYellowMode(ent);
                    break;
                    case Control.GameMode.TimeCircle:
                        OnTimeCircleMode(ent);
                    break;
                    case Control.GameMode.TimeScore:
                        OnTimeScoreMode(ent);
                    break;
                    case Control.GameMode.NoLimitScore:
                        OnNoLimitScoreMode(ent);
                    break;
                    case Control.GameMode.Gas:
                        OnGasMode(ent);
                    break;
            }
        }

        /// <summary>
        /// Each gas collision adds one point.
        /// </summary>
        void OnGasMode(GameEvent ent) {
            switch (ent) {
                 case GameEvent.CollideGas:
                    Score++;
                    break;
            }
        }

        /// <summary>
        /// A special red collision scores the same as a normal one. The yellow and blue handlers
        /// follow the same pattern.
        /// </summary>
        void OnRedMode(GameEvent ent) {
            switch (ent) {
                case GameEvent.CollideRed:
                case GameEvent.CollideSpecialRed:
                    Score++;
                    break;
            }
        }

        void OnYellowMode(GameEvent ent) {
            switch (ent) {
                case GameEvent.CollideYellow:
                case GameEvent.CollideSpecialYellow:
                    Score++;
                    break;
            }
        }

        void OnBlueMode(GameEvent ent) {
            switch (ent) {
                case GameEvent.CollideBlue:
                case GameEvent.CollideSpecialBlue:
                    Score++;
                    break;
            }
        }

        void OnChangeMode(GameEvent ent) {
            switch (ent) {
                     // In Change mode, a point is scored only when a colour change lands.
                     case GameEvent.ChangeColorLanded:
                    Score++;
                    break;
            }
        }

        void OnTimeCircleMode(GameEvent ent) {
            switch (ent) {
                    // Each end point reached adds one point. OnLoadMapFinished loads these end
                    // points for this mode.
                    case GameEvent.OnEndPoint:
                        Score++;
                    break;
            }
        }

        /// <summary>
        /// The endless modes leave scoring to the shared base handler.
        /// </summary>
        void OnNoLimitScoreMode(GameEvent ent) {
            OnEndlessNotify(ent);
        }

        void OnTimeScoreMode(GameEvent ent) {
            OnEndlessNotify(ent);
        }
#endregion
    }
}
