/*
 * Base for game modes: it owns the list of loaded road maps, the score and elapsed time, and the
 * win and fail checks tied to them. Enter tears down any previous run through Exit, lets the
 * subclass set up through PrepareEnter, spawns two maps, places the car on the first road, applies
 * the start color and then calls FinishedEnter. Reaching a road's end appends one more map, drops
 * the front one and moves the car to the new front road. Subclasses supply the next map prefab,
 * the in-game UI and event handling, and can use OnEndlessNotify for the shared scoring rules.
 */
using System.Collections;
using System.Collections.Generic;
using brinenor.unity.extension;
using Control;
using UnityEngine;
using Zenritix.Unity;
using Zenritix.Unity.GameObjects;
using Game;
using jalriNor.Excel;
using DG.Tweening;
using Dreamteck.Splines;

namespace game.mode
{
    public abstract class AbsGameModeController : BaseMonoBehaviour
    {
        [EnumLabelAttribute("游戏模式", 1, 2, 3, 4, 5)]
        public GameMode gameMode = GameMode.Endless;

        /// <summary>
        /// The front node is the road the car is on, and new maps are appended at the tail.
        /// </summary>
        [HideInInspector]
        public LinkedList<Map> loadedMap = new LinkedList<Map>();

        /// <summary>
        /// Only the first map generated after Enter preloads its level section and fires
        /// OnLoadMapFinished at once; later maps get both in OnRoadEndReach when they become the
        /// front.
        /// </summary>
        protected bool isFirstMap = true;

        /*********** 分数相关变量 ************/
		public bool running = false;

        public float gameTime = 0f;
        public int MissionScore;
        public float MissionTime;
        protected int AddScore = 1;
		
        /// <summary>
        /// Any nonzero assignment also sends a floatScore message carrying AddScore, not the
        /// assigned value; setting 0 sends nothing, and TimeCircle never sends it.
        /// </summary>
        public int Score
        {
            get { return score; }
            set
            {
                SetScore(value);
                if (value != 0 && gameMode != GameMode.TimeCircle)
                    MessageCenter.SendMessage("floatScore", new KeyValuesUpdate("count", AddScore));
            }
        }

        /// <summary>
        /// Copies the score into GameContext and, in score modes, calls OnWin when the score
        /// reaches MissionScore; OnEndlessNotify calls it directly to skip the setter's message.
        /// </summary>
        private void SetScore(int value)
        {
            score = value;
            GameContext.Instance.level_score = score;

            if (IsScoreMode())
            {
                if (Score >= MissionScore)
                {
                    SingletonScript<GameManager>.Instance.OnWin();
                }
            }
        }

        public float GameTime
        {
            get { return gameTime; }
            // In TimeCircle and TimeScore, every assignment at or past MissionTime calls
            // OnFail(true).
            set
            {
                gameTime = value;
                if (IsTimeMode())
                {
                    if (GameTime >= MissionTime)
                    {
                        Debug.Log(gameMode + " ; time out: " + GameTime + ", " + MissionTime);
                        SingletonScript<GameManager>.Instance.OnFail(true);
                    }
                }
            }
        }

        /// <summary>
        /// TimeCircle and TimeScore are also time modes, so in them the score can win and the clock
        /// can fail the same run.
        /// </summary>
        public bool IsScoreMode()
        {
            return gameMode == GameMode.Red ||
                gameMode == GameMode.Yellow ||
                gameMode == GameMode.Blue ||
                gameMode == GameMode.Change ||
                gameMode == GameMode.NoLimitScore ||
                gameMode == GameMode.TimeCircle ||
                gameMode == GameMode.TimeScore||
                gameMode == GameMode.Gas;
        }

        public bool IsTimeMode()
        {
            return gameMode == GameMode.TimeCircle || gameMode == GameMode.TimeScore;
        }


        private int score = 0;

        /*********** Score相关变量 ************/

        public abstract void ShowInGameUI();

        /// <summary>
        /// Read through GameManager on each access; "if (Car)" uses Unity's object test, so a
        /// destroyed car also counts as absent.
        /// </summary>
        public CarManager Car
        {
            get { return SingletonScript<GameManager>.Instance.Car; }
        }


        protected virtual void Awake()
        {
            // The mode object outlives scene loads, which is why Update checks that this is
            // GameManager's current mode before counting time.
            DontDestroyOnLoad(gameObject);
        }

        public void Enter(ClassicLevel level = null)
        {
            // Exit runs first, so a repeated Enter destroys the previous run's maps before
            // building new ones.
            Exit();

            running = true;
            isFirstMap = true;
            PrepareEnter(level);
			// 生成关卡
			GenerateMap(GetNextMapPrefab());
            // GenerateMap ignores a null prefab, so a subclass that returns null here leaves fewer
            // maps in the list.
            GenerateMap(GetNextMapPrefab());
			
            // 重置玩家位置
            if (Car)
            {
                Car.Reset();
                // Needs at least one loaded map, or First is null and this throws.
                Car.CurSplineComputer = loadedMap.First.Value.Road;
                Car.follower.SetDistance(12f);
                Car.Speed = GameConfig.MinSpeed;
                Car.apperance.Reset();

                // Coming from launch, the car is placed and reset but not started.
                if (!GlobalData.Instance.isFromLaunch)
                    Car.Play();
            }

            // 变色
            ColorState state = GetInitCarColor(level);
            // Theme and car take the same start color, blue unless a subclass overrides
            // GetInitCarColor.
            SingletonScript<ColorThemeManager>.Instance.SetTheme(state);
            if (Car)
                Car.apperance.ChangeColorState(state);

            // Runs last, so a subclass sees the maps, car and colors already set.
            FinishedEnter(level);
		}
		
        protected virtual ColorState GetInitCarColor(ClassicLevel level)
        {
            return ColorState.BLUE;
        }

		protected virtual void PrepareEnter(ClassicLevel level = null)
		{
            if (level != null)
            {
                // With no level, the current gameMode is kept.
                gameMode = (GameMode)level.gameMode;
            }
            // The limits are raised to their maximums before Score and GameTime are zeroed, so
            // those resets cannot trigger OnWin or OnFail through the setters.
            MissionScore = int.MaxValue;
            MissionTime = float.MaxValue;
            Score = 0;
            GameTime = 0;
            ResetAddScore();
		}

        /// <summary>
        /// Sets the per-hit score back to 1; OnEndlessNotify calls this on a miss to end a streak
        /// of special hits.
        /// </summary>
        public void ResetAddScore()
        {
            switch (gameMode)
            {
                case GameMode.Red:
                case GameMode.Yellow:
                case GameMode.Blue:
                case GameMode.Change:
                case GameMode.TimeCircle:
                    AddScore = 1;
                    break;
                default:
                    AddScore = 1;
                    break;
            }
        }

        protected virtual void FinishedEnter(ClassicLevel level)
		{
		}

        /// <summary>
        /// 重置玩家位置
        /// </summary>
        protected void ResetCar()
        {
            // Same placement as in Enter, but starts at distance 10 and leaves the appearance and
            // color alone.
            if (Car)
            {
                Car.Reset();
                Car.CurSplineComputer = loadedMap.First.Value.Road;
                Car.follower.SetDistance(10f);
                Car.Speed = GameConfig.MinSpeed;
                if (!GlobalData.Instance.isFromLaunch)
                    Car.Play();
            }         
        }
		
		public virtual void Exit()
		{
            // Clearing running first stops Update from counting game time during teardown.
            running = false;

            List<Map> maps = new List<Map>();
            foreach (var map in loadedMap)
            {
                maps.Add(map);
                // Each map releases its barrier items and pooled object before its GameObject is
                // destroyed.
                map.Release();
            }

            for (int i = 0; i < maps.Count; ++i)
            {
                Destroy(maps[i].gameObject);
            }

            // Destroy takes effect at the end of the frame, but the list is emptied now, so code
            // that runs next sees no maps.
            loadedMap.Clear();
            maps.Clear();

            if (preloadCoroutine != null)
            {
                StopCoroutine(preloadCoroutine);
                preloadCoroutine = null;
            }
		}

        /// <summary>
        /// 玩家是否正常达到关卡终点（正常指的是不是拦拦虎打掉的，正常的话就可以计分）
        /// </summary>
        public virtual void OnRoadEndReach()
        {
            // The tail map is appended before the front is removed, so the list keeps two maps:
            // [A, B] becomes [A, B, C] and then [B, C], and B becomes the car's road.
            GenerateMap(GetNextMapPrefab());
            Map map = GetNextMap();
            // The new front is preloaded here because GenerateMap preloads only the first map
            // after Enter.
            map.LevelSection.PreLoad();
            OnLoadMapFinished(map);
            Car.CurSplineComputer = map.Road;
            // The car's spline is switched before the fly-over starts.
            Car.behavior.FlyToNextRoad();
        }

        private Map GetNextMap()
        {
            if (seqDestroyMap != null)
            {
                seqDestroyMap.Kill();
                seqDestroyMap = null;
            }
            // Destruction is delayed half a second, but the node is removed at once; at least two
            // maps are needed, or the returned First is null.
            StartCoroutine(DestoryMapC(loadedMap.First.Value.gameObject));
            loadedMap.RemoveFirst();
            return loadedMap.First.Value;
        }

        private IEnumerator DestoryMapC(GameObject obj)
        {
            // After the delay, the map's barrier items are released and the object is destroyed.
            yield return new WaitForSeconds(0.5f);
            LevelSection levelSection = obj.GetComponentInChildren<LevelSection>();
            levelSection.ReleaseAllBarrierItems();
            GameObject.Destroy(obj);
        }

        public void SetMapColor(Vector3 buildingScale, Color roadColor)
        {
            // Only maps loaded now are recolored; maps appended later keep their prefab colors.
            foreach (Map map in loadedMap)
            {
                LevelSection levelSection = map.GetComponentInChildren<LevelSection>();
                levelSection.SetBuildingColor(buildingScale);
                levelSection.SetRoadColor(roadColor);
            }
        }

        DG.Tweening.Sequence seqDestroyMap;
        DG.Tweening.Sequence seqPreload;
        /// <summary>
        /// Returning null makes GenerateMap add nothing.
        /// </summary>
        public abstract GameObject GetNextMapPrefab();

        public void GenerateMap(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            // The map is created at the origin and AddMapToLast then moves it after the last map;
            // the first map stays at the origin.
            obj = Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
            obj.SetActiveRecursively(true);
            NGUITools.SetLayer(obj, LayerMask.NameToLayer("map"));

            LevelSection levelSection = obj.GetComponentInChildren<LevelSection>();
            Map map = obj.GetComponent<Map>();
            // The whole map goes to the "map" layer first and only the road is then moved to "up",
            // so this order matters.
            map.Road.gameObject.layer = LayerMask.NameToLayer("up");

            // The road skin comes from the current road config before the map joins the list, so
            // SetRoadSkin is only needed for maps that are already loaded.
            map.SetRoadSkin(GameContext.Instance.road_config);

            AddMapToLast(loadedMap, map);
            map.Init();
            if (isFirstMap)
            {
                isFirstMap = false;
                levelSection.PreLoad();
                OnLoadMapFinished(map);
            }
        }


        protected virtual void OnLoadMapFinished(Map map)
        {
        }

        /// <summary>
        /// The new map goes 150 units past the end of the last road, along its final segment
        /// flattened to the ground, and 10 units lower. E.g. last points (0,0,90) and (0,0,100)
        /// place it at (0,-10,250). The direction is normalized before y is zeroed, so a sloped
        /// segment gives a shorter offset: a normalized (0,0.6,0.8) yields 120 units. The last road
        /// needs at least two points.
        /// </summary>
        public static void AddMapToLast(LinkedList<Map> loadedMap, Map map)
        {
            if (loadedMap.Count == 0)
            {
                loadedMap.AddLast(map);
                return;
            }
            SplineComputer lastRoad = loadedMap.Last.Value.Road;
            SplinePoint lastPoint = lastRoad.GetPoint(lastRoad.pointCount - 1, SplineComputer.Space.World);
            map.transform.position = lastPoint.position;

            SplinePoint lastPoint2 = lastRoad.GetPoint(lastRoad.pointCount - 2, SplineComputer.Space.World);
            Vector3 v1 = lastPoint.position - lastPoint2.position;

            Vector3 mapDir = v1.normalized;
            mapDir.y = 0;
            map.transform.position += mapDir * 150;
            map.transform.position += Vector3.down * 10;
            loadedMap.AddLast(map);
        }


        private Coroutine preloadCoroutine;

        IEnumerator PreLoadLevelC(LevelSection section, Map map)
        {
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return new WaitForSeconds(2);
            section.PreLoad();
            OnLoadMapFinished(map);
        }

        public abstract void OnNotify(GameEvent ent);

        /// <summary>
        /// Special hits raise AddScore before adding it, and plain color hits add the current
        /// AddScore, so special, special, blue adds 2, 3 and 3. A miss resets AddScore to 1.
        /// </summary>
        protected virtual void OnEndlessNotify(GameEvent ent)
        {
            switch (ent)
            {
                case GameEvent.CollideSpecialRed:
                case GameEvent.CollideSpecialYellow:
                case GameEvent.CollideSpecialBlue:
                    AddScore++;
                    Score += AddScore;
                    MessageCenter.SendMessage("special", new KeyValuesUpdate("count", AddScore));
                    break;
                case GameEvent.CollideRed:
                case GameEvent.CollideYellow:
                case GameEvent.CollideBlue:
                    Score += AddScore;
                    break;
                case GameEvent.CollideCoin:
                    DataManager.Instance.AddGold(1);
                    break;
                case GameEvent.CollideScoreEmtpy:
                    // Calls SetScore directly, so the setter's AddScore message is not sent; a
                    // floatScore of exactly 1 is sent instead.
                    SetScore(Score + 1);
                    MessageCenter.SendMessage("floatScore", new KeyValuesUpdate("count", 1));
                    break;
                case GameEvent.Miss:
                    ResetAddScore();
                    MessageCenter.SendMessage("miss", new KeyValuesUpdate("miss", null));
                    break;
                case GameEvent.OnFail:
                    break;
                case GameEvent.OnNewRoad:
                    // Only Endless speeds the car up on a new road, but the circle count rises in
                    // every mode.
                    if (gameMode == GameMode.Endless)
                    {
                        Car.AddSpeed(GameConfig.LevelUpAddSpeed);
                    }
                    GameContext.Instance.level_circle++;
                    break;
            }
        }

        /// <summary>
        /// Reapplies the current road config to every loaded map, e.g. after road_config changes.
        /// </summary>
        public void SetRoadSkin()
        {
            foreach (Map map in loadedMap)
            {
                map.SetRoadSkin(GameContext.Instance.road_config);
            }
        }

        void Update()
        {
            // Time counts only while the car is playing, the mode is running and this is
            // GameManager's current mode.
            if (Car && Car.IsPlaying && running && this == SingletonScript<GameManager>.Instance.currentGameMode)
            {
                GameTime += Time.deltaTime;
            }
        }

    }
}
