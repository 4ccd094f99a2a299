/*
 * Lays out one level road section along a spline. It turns serialized per-item lists (barrier
 * balls, color changers, moving balls, speed pads, road blocks, gas and coins) into scene objects
 * taken from ResourcesMgr as the car gets close, and hands them back once the car is past. PreLoad
 * must run first. It samples the spline, may swap red and yellow in endless mode, builds one
 * LevelItemUpdate per list, adds AI nodes in race mode, places the start, end and speed objects,
 * and preloads the first decor maps. After that, Update polls the car's distance along this
 * section, loads decor and items ahead of it and releases what lies behind.
 */
using System;
using System.Collections.Generic;
using Car;
using Control;
using DG.Tweening;
using Dreamteck.Splines;
using Level;
using SdExtension.UnityExtension;
using Zenritix.Unity;
using Zenritix.Unity.GameObjects;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity.GameObjects;

/// <summary>
/// Road items and decor are parented to this section and held on its spline by a
/// SimpleSplinePositioner, using a distance along the road plus a sideways lane offset.
/// </summary>
public class LevelSection : SimpleSplineUser
{
    /// <summary>
    /// The lane layout picks the sideways offsets used in this class: L3 places barriers at -2, 0
    /// and 2, while L4 uses -3, -1, 1 and 3 and adds a fourth, right-most slot.
    /// </summary>
    public enum LaneType
    {
        L3,
        L4
    }

#region 关卡数据结构

	/// <summary>
	/// One row of up to four colored barrier balls at distance z. The GameObject fields are filled
	/// when the row is loaded and released together once the car has passed it.
	/// </summary>
	[Serializable]
    public class BarrierBallItem: LevelSection.IRecycleObj<LevelSection.BarrierBallItem>
    {
		[HideInInspector]
		public GameObject barrierBallLeft;
		[HideInInspector]
		public GameObject barrierBallMid;
		[HideInInspector]
		public GameObject barrierBallRight;
        [HideInInspector]
        public GameObject barrierRightMost;
        /// <summary>
        /// pos and dir are cached only by the UpdateRoad context menu; loading places objects
        /// through the spline positioner instead.
        /// </summary>
        [HideInInspector]
        public Vector3 pos;
        [HideInInspector]
        public Vector3 dir;
        [HideInInspector]
        public GameObject objArrow;
		/// <summary>
		/// A state of ColorState.NONE means that lane gets no ball. rightMost is only built on L4
		/// roads.
		/// </summary>
		public ColorState leftState;
		public ColorState midState;
		public ColorState rightState;
        public ColorState rightMost;
        /// <summary>
        /// Asks for an extra arrow object next to BLUE balls on L3 roads, and only while the
        /// tutorial flag is unset (see LoadArrow).
        /// </summary>
        public bool arrow = false;
        public float z;

        /// <summary>
        /// Clears the object slots before a load, so slots whose state is NONE stay null and
        /// SetMissEnable skips them.
        /// </summary>
        public void Reset()
        {
            barrierBallLeft = barrierBallRight = barrierBallMid = barrierRightMost = null;
        }

		/// <summary>
		/// Releases the row only once the car is more than PassReleaseDis beyond z, and returns
		/// true so the caller knows it is done; otherwise it keeps its objects and returns false.
		/// </summary>
		public override bool Release(float carDis)
		{
			if(carDis > z + GameConfig.PassReleaseDis)
			{
                ResourcesMgr.Instance.ReleaseObj(barrierBallLeft);
                ResourcesMgr.Instance.ReleaseObj(barrierBallMid);
                ResourcesMgr.Instance.ReleaseObj(barrierBallRight);
                ResourcesMgr.Instance.ReleaseObj(barrierRightMost);
                ResourcesMgr.Instance.ReleaseObj(objArrow);
				return true;
			}
			return false;
		}
        
        /// <summary>
        /// Orders rows by ascending z, so a sorted list runs from the start of the road to the end.
        /// Equal distances compare as 0.
        /// </summary>
        public override int CompareTo(BarrierBallItem other)
        {
            if (this.z > other.z)
			{
				return 1;
			}
			else if (this.z < other.z)
			{
				return -1;
			}
			return 0;
        }
    }
    
    /// <summary>
    /// A single ball at distance z and sideways offset x that animates across the road. It is
    /// reused both for colored moving buckets and for coins.
    /// </summary>
    [Serializable]
    public class MoveBallItem : LevelSection.IRecycleObj<LevelSection.MoveBallItem>
    {
		[HideInInspector]
		public GameObject moveBall;
		public ColorState ColorState;
		public float x;
		public float z;
		/// <summary>
		/// isLeft and speed are handed to MoveAnimation.Play. Speed 0 is replaced by
		/// GameConfig.Default_Move_Speed at load time, and that value is written back into the
		/// item.
		/// </summary>
		public bool isLeft;
		[HideInInspector]
		public Vector3 pos;
        [HideInInspector]
		public Vector3 dir;
        public float speed = 4.5f;
        

		/// <summary>
		/// Stops the ball's MoveAnimation before handing the object back, so a reused object does
		/// not keep moving from its last use. The check covers items whose ball was never created.
		/// </summary>
		public override bool Release(float carDis)
		{
			if(carDis > z + GameConfig.PassReleaseDis)
			{
                if (moveBall)
                {
                    moveBall.GetComponentInChildren<MoveAnimation>().Stop();
                }
                ResourcesMgr.Instance.ReleaseObj(moveBall);
				return true;
			}
			return false;
		}
        
        public override int CompareTo(MoveBallItem other)
        {
            if (this.z > other.z)
			{
				return 1;
			}
			else if (this.z < other.z)
			{
				return -1;
			}
			return 0;
        }
    }
    
    /// <summary>
    /// Speed pads at distance z. Each bool switches on one lane, and right_most only takes effect
    /// on L4 roads.
    /// </summary>
    [Serializable]
    public class SpeedItem : LevelSection.IRecycleObj<LevelSection.SpeedItem>
    {
		public bool left;
		public bool mid;
		public bool right;
        public bool right_most;
        public float z;
		[HideInInspector]
		public Vector3 pos;
		[HideInInspector]
		public Vector3 dir;
		[HideInInspector]
		public GameObject speedLeft;
		[HideInInspector]
		public GameObject speedMid;
		[HideInInspector]
		public GameObject speedRight;
        [HideInInspector]
        public GameObject speedRightMost;
        public float speedUp = 5f;
        public float speedUpTime = 2f;

        
		/// <summary>
		/// Same rule as the other items: once the car is more than PassReleaseDis beyond z, all
		/// four pad slots are released together and true is returned.
		/// </summary>
		public override bool Release(float carDis)
		{
			if(carDis > z + GameConfig.PassReleaseDis)
			{
                ResourcesMgr.Instance.ReleaseObj(speedLeft);
				ResourcesMgr.Instance.ReleaseObj(speedMid);
				ResourcesMgr.Instance.ReleaseObj(speedRight);
                ResourcesMgr.Instance.ReleaseObj(speedRightMost);
				return true;
			}
			return false;
		}
        
        public override int CompareTo(SpeedItem other)
        {
            if (this.z > other.z)
			{
				return 1;
			}
			else if (this.z < other.z)
			{
				return -1;
			}
			return 0;
        }

        /// <summary>
        /// Nulls the pad slots before a load, so lanes left off stay null.
        /// </summary>
        public void Reset()
        {
            speedLeft = speedMid = speedRight = speedRightMost = null;
        }
    }
    
    /// <summary>
    /// Common base for every level item, so LevelItemUpdate can sort items by CompareTo and ask
    /// each one to Release itself for a given car distance.
    /// </summary>
    public abstract class IRecycleObj<T> : System.IComparable<T>
    {
        public abstract bool Release(float carDis);
        public abstract int CompareTo(T other);
    }

    /// <summary>
    /// A color-change gate at distance z. Unlike the other items, it keeps an isLoaded flag so
    /// LoadChange does not build it twice.
    /// </summary>
    [Serializable]
	public class BarrierChangeItem : LevelSection.IRecycleObj<LevelSection.BarrierChangeItem>
	{
		[HideInInspector]
		public bool isLoaded;
		[HideInInspector]
		public GameObject barrierChange;
		public ColorState change;
		public float z;
		[HideInInspector]
		public Vector3 pos;
		[HideInInspector]
		public Vector3 dir;
		/// <summary>
		/// Clears isLoaded on every call, whether or not the car is far enough past z for the
		/// object to be released.
		/// </summary>
		public override bool Release(float carDis)
		{
			isLoaded = false;
			if(carDis > z + GameConfig.PassReleaseDis)
			{
                ResourcesMgr.Instance.ReleaseObj(barrierChange);
				return true;
			}
			return false;
		}
		public override int CompareTo(BarrierChangeItem other)
		{
			if(z > other.z)
			{
				return 1;
			}
			else if(z < other.z)
			{
				return -1;
			}
			return 0;
		}

    }


    public enum BlockType
    {
        Fence,
    }

    /// <summary>
    /// A road block at distance z. p0 to p5 mark six sideways slots, and the first pair of adjacent
    /// true slots picks the block layout in LoadRoadBlocks.
    /// </summary>
    [Serializable]
    public class RoadBlockItem : LevelSection.IRecycleObj<LevelSection.RoadBlockItem>
    {
        public BlockType type;
        public float z;
        public bool p0;
        public bool p1;
        public bool p2;
        public bool p3;
        public bool p4;
        public bool p5;

        /// <summary>
        /// Holds every object created for this block so Release can return them all and then clear
        /// the list.
        /// </summary>
        [HideInInspector]
        public List<GameObject> blocks = new List<GameObject>(6);

        public ColorState color = ColorState.RED;

        public override bool Release(float carDis)
        {
            if (carDis > z + GameConfig.PassReleaseDis)
            {
                for (int i = 0; i < blocks.Count; i++)
                {
                    ResourcesMgr.Instance.ReleaseObj(blocks[i]);
                }
                blocks.Clear();
                return true;
            }
            return false;
        }
        public override int CompareTo(RoadBlockItem other)
        {
            if (this.z > other.z)
            {
                return 1;
            }
            else if (this.z < other.z)
            {
                return -1;
            }
            return 0;
        }
    }

    /// <summary>
    /// 加载的装饰物
    /// </summary>
    public class LoadedDecorItem
    {
        public GameObject go;
        /// <summary>
        /// The spline distance where the decor was placed. ReleasePassedItems frees it once the car
        /// is 10 units beyond this.
        /// </summary>
        public float distance;

        public LoadedDecorItem(GameObject go, float distance)
        {
            this.go = go;
            this.distance = distance;
        }
    }

    #endregion

	public float roadLength = 1200;

	/// <summary>
	/// Serialized level data, one list per item kind. listGas reuses the barrier row type and
	/// listCoins reuses the moving ball type, so each gets its own loader below.
	/// </summary>
	public List<BarrierBallItem> listBuckets;

	public List<BarrierChangeItem> listChanges;

	public List<MoveBallItem> listMoveBuckets;
    
	public List<SpeedItem> listSpeed;

    public List<RoadBlockItem> listBlocks;

    public List<BarrierBallItem> listGas;

	public List<MoveBallItem> listCoins;

    /// <summary>
    /// Passed to the LevelSpeed component's speed in LoadLevelSpeed.
    /// </summary>
    public float roadSpeed = 50;

    public LaneType laneType = LaneType.L3;

    /// <summary>
    /// Filled only in race mode by InitAINode, then sorted.
    /// </summary>
    public List<BaseAINode> aiNodes = new List<BaseAINode>();

    /// <summary>
    /// One updater per list. They stay null until PreLoad, which is why ReleasePassedItems checks
    /// each one before use.
    /// </summary>
    private LevelItemUpdate<BarrierBallItem> barrierBallUpdate;
    private LevelItemUpdate<BarrierChangeItem> changeUpdate;
    private LevelItemUpdate<MoveBallItem> moveBallUpdate;
    private LevelItemUpdate<SpeedItem> speedUpdate;
    private LevelItemUpdate<RoadBlockItem> roadBlockUpdate;
    private LevelItemUpdate<MoveBallItem> coinsUpdate;
    private LevelItemUpdate<BarrierBallItem> gasUpdate;

    /// <summary>
    /// Decor objects in the order they were loaded. They are released by distance in
    /// ReleasePassedItems and recolored by SetBuildingColor.
    /// </summary>
    private LinkedList<LoadedDecorItem> loadedDecorItems = new LinkedList<LoadedDecorItem>();

    private GameObject levelSpeed;
    private GameObject levelEnd;
    private GameObject levelStart;
    private GameObject endPoint;

    /// <summary>
    /// The decor map picked at random in PreLoad. Every later LoadDecor call reuses it, so the
    /// whole section keeps one map theme.
    /// </summary>
    private int decorIdx = 0;
    /// <summary>
    /// Two map lengths of decor are loaded at the start, and Update keeps the map one ahead of the
    /// car's current map loaded.
    /// </summary>
    private const int PreLoadDecorMapNum = 2;
    private const float LEFT_OFFSET = -2f;
    private const float RIGHT_OFFSET = 2f;
    /// <summary>
    /// Marks which decor map slots along the road are already built. With 100 entries, slot indices
    /// 0 to 99 are accepted and others are ignored.
    /// </summary>
    private bool[] loadedDecorMap = new bool[100];

    /// <summary>
    /// Gates Update, so loading and releasing only run when updateAcc.Update returns true rather
    /// than on every frame.
    /// </summary>
    private TimeAcc updateAcc = new TimeAcc(0.2f, false);

    private void Awake()
    {
    	computer = GetComponent<SplineComputer>();
    }
    
    /// <summary>
    /// Prepares the section before play. InitSample runs ahead of every step that places objects on
    /// the spline. The color swap comes before the updaters and AI nodes are built, so both see the
    /// swapped colors.
    /// </summary>
    public void PreLoad()
    {
        InitSample();
        if (GameManager.Instance.gameMode == GameMode.Endless)
        {
            SwapRedYellowColor();
        }
        InitRecycleItemUpdate();
        InitAINode();
        LoadLevelStart();
        LoadLevelEnd();
        LoadLevelSpeed();

        // Clears the decor slot marks so a section that is prepared again rebuilds its decor.
        for (int i = 0; i < loadedDecorMap.Length; i++)
        {
            loadedDecorMap[i] = false;
        }

        // 随机一个地图
        decorIdx = DecorManager.Instance.RandomIdx(laneType);
        for (int i = 0; i < PreLoadDecorMapNum; i++)
        {
            LoadDecor(i);
        }

        // With car distance 0, only items whose z is within LOAD_DISTANCE of the road start are
        // built now; the rest wait for Update.
        DoLoadItems();
    }

    /// <summary>
    /// Each updater wraps the list instance as it is now, so the lists must be final, colors
    /// swapped included, before this runs.
    /// </summary>
    private void InitRecycleItemUpdate()
    {
        barrierBallUpdate = new LevelItemUpdate<BarrierBallItem>(listBuckets);
        changeUpdate = new LevelItemUpdate<BarrierChangeItem>(listChanges);
        moveBallUpdate = new LevelItemUpdate<MoveBallItem>(listMoveBuckets);
        speedUpdate = new LevelItemUpdate<SpeedItem>(listSpeed);
        roadBlockUpdate = new LevelItemUpdate<RoadBlockItem>(listBlocks);
		coinsUpdate = new LevelItemUpdate<MoveBallItem>(listCoins);
        gasUpdate = new LevelItemUpdate<BarrierBallItem>(listGas);
    }

    /// <summary>
    /// 随机红黄色
    /// </summary>
    private void SwapRedYellowColor()
    {
        // Range(0, 100) gives 0 to 99, and 0 to 50 count as a swap, so about 51 times in 100 the
        // colors are swapped. Buckets, changers and moving balls are swapped; gas, coins and speed
        // pads are not.
        bool isSwap = UnityEngine.Random.Range(0, 100) <= 50;
        if (!isSwap)
        {
            return;
        }

        for (var i = 0; i < listBuckets.Count; i++)
        {
            var item = listBuckets[i];
            item.leftState = SwapColor(item.leftState);
            item.midState = SwapColor(item.midState);
            item.rightState = SwapColor(item.rightState);
            item.rightMost = SwapColor(item.rightMost);
        }

        for (var i = 0; i < listChanges.Count; i++)
        {
            var item = listChanges[i];
            item.change = SwapColor(item.change);
        }

        for (var i = 0; i < listMoveBuckets.Count; i++)
        {
            var item = listMoveBuckets[i];
            item.ColorState = SwapColor(item.ColorState);
        }
    }

    /// <summary>
    /// Swaps red and yellow, including their special variants. Every other color comes back
    /// unchanged.
    /// </summary>
    private ColorState SwapColor(ColorState color)
    {
        switch (color)
        {
            case ColorState.RED: return ColorState.YELLOW;
            case ColorState.YELLOW: return ColorState.RED;
            case ColorState.RED_SPECIAL: return ColorState.YELLOW_SPECIAL;
            case ColorState.YELLOW_SPECIAL: return ColorState.RED_SPECIAL;
            default: return color;
        }
    }

    /// <summary>
    /// Only in race mode, one BarrierNode per barrier row and one SpeedNode per speed pad item are
    /// added, and then the combined list is sorted.
    /// </summary>
    private void InitAINode()
    {
        if (GameManager.Instance.gameMode == GameMode.Race)
        {
            for (int i = 0; i < listBuckets.Count; i++)
            {
                aiNodes.Add(new BarrierNode(listBuckets[i]));
            }
            for (int i = 0; i < listSpeed.Count; i++)
            {
                aiNodes.Add(new SpeedNode(listSpeed[i]));
            }
            aiNodes.Sort();
        }
    }

    // 加载起点图标
    private void LoadLevelStart()
    {
        // Places the start piece at 0 percent along the spline, with no rotation.
        DoLoadLevelEndNew(out levelStart, 0f, 0);
    }

    // 加载节点
    public void LoadEndPoint()
    {
        // Puts the end marker 15 units before the end of the road. PlaceBarrier sets it at
        // distance 0 first, then the positioner's distance is overwritten with RoadDistance - 15.
        endPoint = ResourcesMgr.Instance.GetObj("EndPoint");
        Transform bg = endPoint.transform.GetChild(0);
        bg.ZeroLocalPosRot();

        PlaceBarrier(endPoint, 0, 0);

        var spliner = endPoint.GetComponent<SimpleSplinePositioner>();
        spliner.user = this;
        spliner.mode = SplinePositioner.Mode.Distance;
        spliner.position = RoadDistance - 15f;
    }

    /// <summary>
    /// 按照索引加载装饰地图
    /// </summary>
    /// <param name="index"></param>
    private void LoadDecor(int index)
    {
        // Gives up without marking the slot when building decor is turned off, the index is out of
        // range, there is no DecorManager, or the slot is already built.
        if (!Release.loadRoadBuilding)
        {
            return;
        }
        if (index < 0 || index >= loadedDecorMap.Length)
        {
            return;
        }
        if (DecorManager.Instance == null)
        {
            return;
        }
        if (loadedDecorMap[index]) // 已经加载了
        {
            return;
        }

        // The slot is marked before building, so Update, which asks for the same index on each
        // tick while the car stays in one map, builds it only once.
        loadedDecorMap[index] = true;
        DecorMap decorMap = DecorManager.Instance.GetMap(decorIdx, laneType);

        float roadDistance = RoadDistance;
        for (int i = 0; i < decorMap.list.Count; i++)
        {
            DecorInfo info = decorMap.list[i];
            if (info.distance > GameConfig.DecorMapLength) // iOS上切分地图有问题，导致超出范围的地图加载不出来
            {
                continue;
            }

            // Each map is GameConfig.DecorMapLength long, so map index 2 puts a piece whose own
            // distance is d at 2 * DecorMapLength + d along this road.
            float toDistance = index*GameConfig.DecorMapLength + info.distance;
            // Decor past the end of this road is dropped, so a short road keeps only the part of
            // the map that fits.
            if (toDistance >= roadDistance) // 装饰物小于地图长度，这个用于开场地图
            {
                continue;
            }
            GameObject goDecor = ResourcesMgr.Instance.GetObj(info.name);
            PlaceBarrier(goDecor, toDistance, 0);
            Transform decorRoot = goDecor.transform.GetChild(0);

            SimpleSplinePositioner spliner = goDecor.GetComponent<SimpleSplinePositioner>();
            spliner.mode = SplinePositioner.Mode.Distance;
            spliner.user = this;
            spliner.position = toDistance;
            // The building shader scales come from the car's current color and are set on the
            // first renderer only. SetBuildingColor later updates every renderer.
            Vector3 buildingScale = ThemeColorConfig.Instance.GetBuildingColorScale(GameManager.Instance.Car.apperance.ColorState);
            
            Renderer modelRenderer = goDecor.GetComponentInChildren<Renderer>();
            modelRenderer.GetMaterial().SetFloat("_FirstScale", buildingScale.x);
            modelRenderer.GetMaterial().SetFloat("_SecondScale", buildingScale.y);
            modelRenderer.GetMaterial().SetFloat("_ThirdScale", buildingScale.z);

            if (decorRoot)
            {
                // The sideways and height placement comes from the map data, while the distance
                // along the road comes from the positioner, so the local z is zeroed.
                info.position.z = 0f;
                decorRoot.localPosition = info.position;
                decorRoot.localEulerAngles = info.rotaion;
                decorRoot.localScale = info.scale;
            }

            // 缓存
            loadedDecorItems.AddLast(new LinkedListNode<LoadedDecorItem>(new LoadedDecorItem(goDecor, toDistance)));
        }
    }

    /// <summary>
    /// Runs every loader with the same car distance. Each one builds the items within
    /// GameConfig.LOAD_DISTANCE ahead of that distance.
    /// </summary>
    private void DoLoadItems(float carDistance = 0)
    {
        // 加载陷阱球
        LoadBarrierBall(carDistance);
        // 加载改变颜色球
        LoadChange(carDistance);
        // 加载移动球
        LoadMoveBall(carDistance);
        // 加载加速带
        LoadSpeed(carDistance);
        // 加载障碍物
        LoadRoadBlocks(carDistance);
        // 加载补给球球
        LoadGas(carDistance);
        LoadCoins(carDistance);
    }

    /// <summary>
    /// Gas uses only the left, mid and right slots at the L3 offsets, whatever the lane type, so
    /// barrierRightMost stays null after Reset. The miss child of every gas ball is switched off.
    /// </summary>
    private void LoadGas(float carDistance)
    {
        gasUpdate.Load((item) =>
        {
            if (item.z - carDistance > GameConfig.LOAD_DISTANCE)
                return false;
            item.Reset();
			string name;
            if (Utils.IsNormalColor(item.leftState))
            {
                name = Utils.GetGasName(item.leftState);
                item.barrierBallLeft = CreateBarrierOnRoad(name, item.z, LEFT_OFFSET);
            }
            if (Utils.IsNormalColor(item.midState))
            {
                name = Utils.GetGasName(item.midState);
                item.barrierBallMid = CreateBarrierOnRoad(name, item.z, 0f);
            }
            if (Utils.IsNormalColor(item.rightState))
            {
                name = Utils.GetGasName(item.rightState);
                item.barrierBallRight = CreateBarrierOnRoad(name, item.z, RIGHT_OFFSET);
            }
            SetMissEnable(item.barrierBallLeft, false, false);
            SetMissEnable(item.barrierBallMid, false, false);
            SetMissEnable(item.barrierBallRight, false, false);
            SetMissEnable(item.barrierRightMost, false, false);
            return true;
        });
    }

	/// <summary>
	/// Coins always use the "coin" resource at the item's x offset and animate across the full road
	/// width.
	/// </summary>
	private void LoadCoins(float carDistance)
	{
		coinsUpdate.Load((item) =>
			{
				if(item.z - carDistance > GameConfig.LOAD_DISTANCE)
					return false;
                item.moveBall = CreateBarrierOnRoad("coin", item.z, item.x);
                // The animated part is the first child, or, when there is more than one child, the
                // child named "item". This matches how PlaceBarrier chooses what to offset.
                Transform animRoot = item.moveBall.transform.GetChild(0);
                if (item.moveBall.transform.childCount > 1)
                {
                    animRoot = item.moveBall.transform.Find("item");
                }
				MoveAnimation animation = animRoot.gameObject.AddMissingComponent<MoveAnimation>();
                if (item.speed == 0f)
                {
                    item.speed = GameConfig.Default_Move_Speed;
                }
				animation.Play(item.isLeft, item.speed, GetRoadWidth());
				return true;
			});
	}

    /// <summary>
    /// 加载加速音效
    /// </summary>
    private void LoadLevelSpeed()
    {
        // The speed object is a plain child of the section, half a unit up, and not placed on the
        // spline.
        levelSpeed = ResourcesMgr.Instance.GetObj(Utils.GetLevelSpeedName(), Utils.GetLevelSpeedPath(), true);
        levelSpeed.transform.SetParent(this.transform);
        levelSpeed.transform.localPosition = new Vector3(0, 0.5f, 0);
        levelSpeed.transform.localEulerAngles = Vector3.zero;
        var comp = levelSpeed.GetComponentInChildren<LevelSpeed>();
        comp.speed = roadSpeed;
    }
    /// <summary>
    /// 加载结束点
    /// </summary>
    private void LoadLevelEnd()
    {
        DoLoadLevelEndNew(out levelEnd, 1f, 180f);
    }

    /// <summary>
    /// Builds the start or end piece. The resource name comes from the road_config string without
    /// its first four characters, so road_config must be at least four characters long.
    /// </summary>
    private void DoLoadLevelEndNew(out GameObject reference, float percent, float y)
    {
        string road_config = Singleton<GameContext>.Instance.road_config;
        // Because reference is the levelStart or levelEnd field itself, the field is already set
        // when SetRoadColor runs at the end, so the new piece gets colored too.
        var roadName = string.Format("duanqiao_{0}", road_config.Substring(4));
        var roadPath = string.Format("Prefabs/Other/{0}", roadName);
        reference = ResourcesMgr.Instance.GetObj(roadName, roadPath, true);
        Transform groud = reference.transform.GetChild(0);
        groud.localEulerAngles = new Vector3(0, y, 0);

        if (laneType == LaneType.L3)
        {
            groud.localScale = Vector3.one;
        }
        else
        {
            // L4 roads are wider (half width 3.375 against 2.25), so the piece is stretched to 1.4
            // on x.
            groud.localScale = new Vector3(1.4f, 1f, 1f);
        }
        PlaceBarrier(reference, 0, 0);

        var spliner = reference.GetComponent<SimpleSplinePositioner>();
        spliner.user = this;
        // Percent mode places the start at 0 (the spline start) and the end at 1 (the spline end).
        // The end is turned 180 degrees.
        spliner.mode = SplinePositioner.Mode.Percent;
        spliner.position = percent;

        // The piece shares the road's material so its skin matches the section.
        groud.renderer.sharedMaterial = base.renderer.GetMaterial();

        SetRoadColor(base.renderer.GetMaterial().color);
    }

    /// <summary>
    /// 加载陷阱球
    /// </summary>
    /// <param name="curCarDistance"></param>
    private void LoadBarrierBall(float curCarDistance = 0)
    {
        // Counts the lanes that have a ball. On L3 the rightMost state is ignored, since its
        // branch also requires L4.
        barrierBallUpdate.Load((item) =>
        {
            if (item.z - curCarDistance > GameConfig.LOAD_DISTANCE)
                return false;
            item.Reset();
            int count = 0;
            if (item.leftState != ColorState.NONE)
            {
                count++;
                // L3 uses the -2, 0 and 2 offsets and may add an arrow; L4 uses -3, -1 and 1, plus
                // 3 for the right-most lane, and never adds arrows.
                if (laneType == LaneType.L3)
                {
                    item.barrierBallLeft = CreateBarrierOnRoad(Utils.GetBarrierName(item.leftState), item.z, LEFT_OFFSET);
                    LoadArrow(item.leftState, item, LEFT_OFFSET);
                }
                else
                {
                    item.barrierBallLeft = CreateBarrierOnRoad(Utils.GetBarrierName(item.leftState), item.z, -3f);
                }
            }
            if (item.midState != ColorState.NONE)
            {
                count++;
                if (laneType == LaneType.L3)
                {
                    item.barrierBallMid = CreateBarrierOnRoad(Utils.GetBarrierName(item.midState), item.z, 0);
                    LoadArrow(item.midState, item);
                }
                else
                {
                    item.barrierBallMid = CreateBarrierOnRoad(Utils.GetBarrierName(item.midState), item.z, -1f);
                }
            }
            if (item.rightState != ColorState.NONE)
            {
                count++;
                if (laneType == LaneType.L3)
                {
                    item.barrierBallRight = CreateBarrierOnRoad(Utils.GetBarrierName(item.rightState), item.z, RIGHT_OFFSET);
                    LoadArrow(item.rightState, item, RIGHT_OFFSET);
                }
                else
                {
                    item.barrierBallRight = CreateBarrierOnRoad(Utils.GetBarrierName(item.rightState), item.z, 1f);
                }
            }
            if(item.rightMost != ColorState.NONE && laneType == LaneType.L4)
            {
                count++;
                item.barrierRightMost = CreateBarrierOnRoad(Utils.GetBarrierName(item.rightMost), item.z, 3f);
            }
            // When only one lane has a ball, its miss object is switched on with avoidScore set.
            // Example: only mid is RED, so count is 1 and barrierBallMid gets active=true and
            // avoidScore=true.
            if (count == 1)  // 只有一种shit类型
            {
                SetMissEnable(item.barrierBallLeft, true, true);
                SetMissEnable(item.barrierBallMid, true, true);
                SetMissEnable(item.barrierBallRight, true, true);
                SetMissEnable(item.barrierRightMost, true, true);
            }
            else if (count > 1)
            {
                // With several balls, every miss object is switched off first. Only balls of a
                // special color get it back on, and then with avoidScore false. Example: left
                // RED_SPECIAL and right BLUE gives count 2, so only the left miss is on.
                SetMissEnable(item.barrierBallLeft, false, false);
                SetMissEnable(item.barrierBallMid, false, false);
                SetMissEnable(item.barrierBallRight, false, false);
                SetMissEnable(item.barrierRightMost, false, false);
                if (Utils.IsSpecialColor(item.leftState))
                {
                    SetMissEnable(item.barrierBallLeft, true, false);
                }
                if (Utils.IsSpecialColor(item.midState))
                {
                    SetMissEnable(item.barrierBallMid, true, false);
                }
                if (Utils.IsSpecialColor(item.rightState))
                {
                    SetMissEnable(item.barrierBallRight, true, false);
                }
                if (Utils.IsSpecialColor(item.rightMost))
                {
                    SetMissEnable(item.barrierRightMost, true, false);
                }
            }
            return true;
        });
    }

    /// <summary>
    /// The arrow is placed at the ball's distance and lane offset, but only when the row asks for
    /// it, the color is BLUE and tutor_finished is false.
    /// </summary>
    private void LoadArrow(ColorState color, BarrierBallItem item, float offsetX = 0)
    {
        if (item.arrow && color == ColorState.BLUE
            && !Singleton<GameContext>.Instance.tutor_finished)
        {
            item.objArrow = CreateBarrierOnRoad("jiantou", item.z, offsetX);
        }
    }


    /// <summary>
    /// Activates the whole object, then sets the active state and avoidScore of its first
    /// SpecialMiss child. A null object is skipped, which lets callers pass empty lane slots.
    /// </summary>
    private void SetMissEnable(GameObject obj, bool active, bool avoidScore)
    {
        if(obj == null)
        {
            return;
        }

        obj.SetActiveRecursively(true);
        var miss = obj.GetComponentInChildren<SpecialMiss>();
        if(miss)
        {miss.gameObject.SetActive(active);
        miss.avoidScore = avoidScore;}
    }

    /// <summary>
    /// Parents a bucket to the section at BARRIER_HEIGHT plus the given offset and turns it to face
    /// dir, instead of using a spline positioner.
    /// </summary>
    private GameObject CreateBarrierBucket(ColorState color, Vector3 dir, Vector3 offset)
    {
        var res_name = Utils.GetBarrierName(color);
        var go = ResourcesMgr.Instance.GetObj(res_name);
        go.transform.parent = this.transform;
        Vector3 pos = new Vector3(0, GameConfig.BARRIER_HEIGHT, 0) + offset;
        go.transform.localPosition = pos;
        go.transform.forward = dir;
        return go;
    }

    /// <summary>
    /// Gets an object by resource ID, activates it all, and places it at distance along the spline,
    /// offset sideways by offsetX.
    /// </summary>
    private GameObject CreateBarrierOnRoad(string resID, float distance, float offsetX = 0)
    {
        GameObject go = ResourcesMgr.Instance.GetObj(resID);
        go.SetActiveRecursively(true);
        SpecialMiss miss = go.GetComponentInChildren<SpecialMiss>();

        PlaceBarrier(go, distance, offsetX);
        return go;
    }

    /// <summary>
    /// The lane offset goes on the first child's local x (or on the "item" child when there are
    /// several), and its y and z are kept. The root follows the spline through a positioner, which
    /// is added if missing.
    /// </summary>
    private void PlaceBarrier(GameObject obj, float distance, float offsetX)
    {
        obj.transform.parent = transform;
        if (obj.transform.childCount > 0)
        {
            var child = obj.transform.GetChild(0);
            if (obj.transform.childCount > 1)
            {
                child = obj.transform.Find("item");
            }
            var pos = child.localPosition;
            child.localPosition = new Vector3(offsetX, pos.y, pos.z);
        }
        var spliner = NGUITools.AddMissingComponent<SimpleSplinePositioner>(obj);
        spliner.mode = SplinePositioner.Mode.Distance;
        spliner.user = this;
        spliner.SetDistance(distance);
    }

    /// <summary>
    /// 加载颜色改变
    /// </summary>
    /// <param name="curCarDistance"></param>
    private void LoadChange(float curCarDistance = 0)
    {
        // The isLoaded check keeps a gate that was already built from being built again. A gate
        // with color NONE is still marked loaded and reported as handled.
        changeUpdate.Load((item) =>
        {
            if (item.isLoaded || item.z - curCarDistance > GameConfig.LOAD_DISTANCE)
                return false;
            if (item.change != ColorState.NONE)
            {
                var resName = Utils.GetChangeName(item.change);
                // L4 roads use the gate resource named with a "4" suffix, for the wider road.
                if (laneType == LaneType.L4)
                {
                    resName += "4";
                }
                item.barrierChange = CreateBarrierOnRoad(resName, item.z);
            }
            item.isLoaded = true;
            return true;
        });
    }

    /// <summary>
    /// 加载移动球
    /// </summary>
    /// <param name="curCarDistance"></param>
    private void LoadMoveBall(float curCarDistance = 0)
    {
        moveBallUpdate.Load((item) =>
        {
            if (item.z - curCarDistance > GameConfig.LOAD_DISTANCE)
                return false;
			if(item.ColorState != ColorState.NONE)
			{
                item.moveBall = CreateBarrierOnRoad(Utils.GetBarrierName(item.ColorState), item.z, item.x);
                // A moving bucket always has its miss object on with avoidScore set, whatever the
                // colors nearby.
                BarrierBucket bucket = item.moveBall.GetComponentInChildren<BarrierBucket>();
                if (bucket.miss)
                {
                    bucket.miss.gameObject.SetActive(true);
                    bucket.miss.avoidScore = true;
                }
                Transform animRoot = item.moveBall.transform.GetChild(0);
                if (item.moveBall.transform.childCount > 1)
                {
                    animRoot = item.moveBall.transform.Find("item");
                }
                MoveAnimation animation = animRoot.gameObject.AddMissingComponent<MoveAnimation>();
                if (item.speed == 0f)
                {
                    item.speed = GameConfig.Default_Move_Speed;
                }
                animation.Play(item.isLeft, item.speed, GetRoadWidth());
			}
            return true;
        });
    }

    /// <summary>
    /// 加载加速带
    /// </summary>
    /// <param name="curCarDistance"></param>
    private void LoadSpeed(float curCarDistance = 0)
    {
        // L3 pads sit at -2.1, 0 and 2.1. L4 pads sit at -3.3, -1.1 and 1.1, plus 3.3 for
        // right_most.
        speedUpdate.Load((item) =>
        {
            float off = 2.1f;
            if (item.z - curCarDistance > GameConfig.LOAD_DISTANCE)
                return false;
            item.Reset();
            if (item.left)
            {
                if (laneType == LaneType.L3)
                {
                    item.speedLeft = CreateBarrierOnRoad(Utils.GetSpeedUp(), item.z, -off);
                }
                else
                {
                    item.speedLeft = CreateBarrierOnRoad(Utils.GetSpeedUp(), item.z, -3.3f);
                }
            }
            if (item.mid)
            {
                if (laneType == LaneType.L3)
                {
                    item.speedMid = CreateBarrierOnRoad(Utils.GetSpeedUp(), item.z, 0);
                }
                else
                {
                    item.speedMid = CreateBarrierOnRoad(Utils.GetSpeedUp(), item.z, -1.1f);
                }
            }
            if (item.right)
            {
                if (laneType == LaneType.L3)
                {
                    item.speedRight = CreateBarrierOnRoad(Utils.GetSpeedUp(), item.z, off);
                }
                else
                {
                    item.speedRight = CreateBarrierOnRoad(Utils.GetSpeedUp(), item.z, 1.1f);
                }
            }
            if (item.right_most && laneType == LaneType.L4)
            {
                item.speedRightMost = CreateBarrierOnRoad(Utils.GetSpeedUp(), item.z, 3.3f);
            }
            return true;
        });
    }

    /// <summary>
    /// 加载路障碍物
    /// </summary>
    /// <param name="carDistance"></param>
    private void LoadRoadBlocks(float carDistance = 0)
    {
        // One buffer is shared by every item in this load pass and is overwritten per item before
        // it is read.
        bool[] posArr = new bool[6];
        roadBlockUpdate.Load(item =>
        {
            // Here the check uses >= where the other loaders use >, so a block exactly
            // LOAD_DISTANCE ahead is not loaded yet.
            if (item.z - carDistance >= GameConfig.LOAD_DISTANCE)
            {
                return false;
            }
            posArr[0] = item.p0;
            posArr[1] = item.p1;
            posArr[2] = item.p2;
            posArr[3] = item.p3;
            posArr[4] = item.p4;
            posArr[5] = item.p5;
            item.blocks.Clear();
            // Finds the first pair of adjacent true slots. Example: p2 and p3 true gives 2; p1, p2
            // and p3 true gives 1, because the search stops at the first pair.
            int midIdx = -1;
            // 有两个两个连续的1.
            for (int i = 0; i <= 4; i++)
            {
                if (posArr[i] && posArr[i + 1])
                {
                    midIdx = i;
                    break;
                }
            }
            // No adjacent pair leaves midIdx at -1. The error is logged and the loop still runs.
            if (midIdx == -1)
            {
                Debug.LogError("检查LevelSection，障碍物设置错误！");
            }

            DecorMap decorMap = BlockManager.Instance.Get(midIdx);
            for (int i = 0; i < decorMap.list.Count; i++)
            {
                DecorInfo info = decorMap.list[i];
                GameObject go = ResourcesMgr.Instance.GetObj(info.name);

                // Each piece of the layout takes its sideways offset from the layout data and its
                // road distance from the block's z.
                PlaceBarrier(go, item.z, info.position.x);
                Transform decorRoot = go.transform.GetChild(0);
                if (decorRoot)
                {
                    decorRoot.localEulerAngles = info.rotaion;
                    decorRoot.localScale = info.scale;
                }
                item.blocks.Add(go);
            }

            return true;
        });
    }

	private void Update()
	{
        // Skips this tick unless updateAcc says to run, and later also skips while the car is not
        // playing.
        if (!updateAcc.Update())
        {
            return;
        }
        CarManager car = GameManager.Instance.Car;
		if (!car.IsPlaying)
		{
			return;
		}
        MyFollower f = car.follower;
        // Only acts while the car's follower is on this section's spline, so two sections do not
        // both respond to one car distance.
        if (f.HasSplineUser && f.UserTransform == transform)
        {
			float carDis = car.follower.curDistance;
            // The car's current map index plus PreLoadDecorMapNum - 1 keeps one map ahead loaded.
            // Example: a car 2.5 map lengths in gives (int)2.5 = 2, so map 3 is requested.
            LoadDecor((int)(carDis / GameConfig.DecorMapLength) + PreLoadDecorMapNum - 1); // - 1:数组下标
            UpdateLoadLevelItems(carDis);
            // Items are released only while the follower is auto-following. UpdateLoadLevelItems
            // makes the same check for loading.
            if (f.autoFollow)
            {
                ReleasePassedItems(carDis);
            }
        }
	}

    /// <summary>
    /// Public entry for loading by distance. It runs only when the car and its follower exist, the
    /// follower is on this section, and autoFollow is on.
    /// </summary>
    public void UpdateLoadLevelItems(float carDistance = 0)
	{
        CarManager car = GameManager.Instance.Car;
        if (!car || !car.follower)
        {
            return;
        }
        MyFollower f = car.follower;
        if (!f.HasSplineUser || f.UserTransform != transform || !f.autoFollow)
        {
            return;
        }
        DoLoadItems(carDistance);
	}
	/// <summary>
	/// Each updater releases its own passed items. Decor is handled here with a fixed margin of 10
	/// units instead of GameConfig.PassReleaseDis.
	/// </summary>
	public void ReleasePassedItems(float carDistance)
	{
		const float releaseDistancePast = 10f;
        if (barrierBallUpdate != null)
            barrierBallUpdate.Release(carDistance);
        if (changeUpdate != null)
            changeUpdate.Release(carDistance);
        if (moveBallUpdate != null)
            moveBallUpdate.Release(carDistance);
        if (speedUpdate != null)
            speedUpdate.Release(carDistance);
        if (roadBlockUpdate != null)
            roadBlockUpdate.Release(carDistance);
        if (gasUpdate != null)
            gasUpdate.Release(carDistance);
        if (coinsUpdate != null)
            coinsUpdate.Release(carDistance);

        // Decor to free is collected first and removed after the loop, because changing a
        // LinkedList while enumerating it makes the enumerator throw.
        List<LoadedDecorItem> releasedItems = new List<LoadedDecorItem>();
        var iter = loadedDecorItems.GetEnumerator();
        while (iter.MoveNext())
        {
            LoadedDecorItem item = iter.Current;
            // Decor at distance 300 stays loaded until the car reaches 310.
            if (carDistance < item.distance + releaseDistancePast)
            {
                continue;
            }

            ResourcesMgr.Instance.ReleaseObj(item.go);
            releasedItems.Add(item);
        }

        for (int i = 0; i < releasedItems.Count; i++)
        {
            loadedDecorItems.Remove(releasedItems[i]);
        }
    }

    /// <summary>
    /// Frees the start, end, end point and speed objects, then clears the start, end and speed
    /// references.
    /// </summary>
    public void ReleaseAllBarrierItems()
    {
        ResourcesMgr.Instance.ReleaseObj(levelSpeed);
        ResourcesMgr.Instance.ReleaseObj(levelEnd);
        ResourcesMgr.Instance.ReleaseObj(levelStart);
        ResourcesMgr.Instance.ReleaseObj(endPoint);
        levelSpeed = levelEnd = levelStart = null;

        // 给一个最大值
        ReleasePassedItems(int.MaxValue);
    }

    /// <summary>
    /// Sets the three building scale values on every renderer of every loaded decor piece.
    /// </summary>
    public void SetBuildingColor(Vector3 buildingScale)
    {
        var iter = loadedDecorItems.GetEnumerator();
        while (iter.MoveNext())
        {
            LoadedDecorItem item = iter.Current;
            Renderer[] renderers = item.go.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].GetMaterial().SetFloat("_FirstScale", buildingScale.x);
                renderers[i].GetMaterial().SetFloat("_SecondScale", buildingScale.y);
                renderers[i].GetMaterial().SetFloat("_ThirdScale", buildingScale.z);
            }
        }
    }

    /// <summary>
    /// Colors the section's own material and the first renderer of the start and end pieces, where
    /// they exist.
    /// </summary>
    public void SetRoadColor(Color color)
    {
        base.renderer.GetMaterial().color = color;

        if (levelStart)
            levelStart.GetComponentInChildren<Renderer>().GetMaterial().color = color;
        if (levelEnd)
            levelEnd.GetComponentInChildren<Renderer>().GetMaterial().color = color;
    }

    /// <summary>
    /// Editor-only helper. It caches a position and direction from SplineRoad at each item's z for
    /// four lists: buckets, changes, moving buckets and speed pads.
    /// </summary>
    [ContextMenu("Update Road")]
	public void UpdateRoad()
	{
		SplineRoad road = GetComponent<SplineRoad>();
		for (int i = 0; i < listBuckets.Count; i++)
		{
			var item = listBuckets[i];
			item.pos = road.GetPosition(item.z);
			item.dir = road.GetDirection(item.z);
		}
		for (int i = 0; i < listChanges.Count; i++)
		{
			var item = listChanges[i];
			item.pos = road.GetPosition(item.z);
			item.dir = road.GetDirection(item.z);
		}
		for (int i = 0; i < listMoveBuckets.Count; i++)
		{
			var item = listMoveBuckets[i];
			item.pos = road.GetPosition(item.z);
			item.dir = road.GetDirection(item.z);
		}
		for (int i = 0; i < listSpeed.Count; i++)
		{
			var item = listSpeed[i];
			item.pos = road.GetPosition(item.z);
			item.dir = road.GetDirection(item.z);
		}
	}

    [ContextMenu("InitSample")]
    public void ContextInitSample()
    {
        InitSample();
    }

    /// <summary>
    /// Editor helper that loads every item at once. With car distance int.MaxValue, item.z -
    /// carDistance is always negative and so never above LOAD_DISTANCE.
    /// </summary>
    [ContextMenu("加载障碍物")]
    public void LoadLevelItem()
	{
        InitSample();
        ResourcesMgr.Instance.Init();
		DoLoadItems(int.MaxValue);
	}

    /// <summary>
    /// The new material takes the road's current color and is shared by the start and end pieces.
    /// The section's own renderer is left unchanged here.
    /// </summary>
    public void SetRoadSkin(Material material)
    {
        material.color = base.renderer.GetMaterial().color;

        if (levelStart)
        {
            var renderer = levelStart.GetComponentInChildren<Renderer>();
            renderer.sharedMaterial = material;
        }
        if (levelEnd)
        {
            var renderer = levelEnd.GetComponentInChildren<Renderer>();
            renderer.sharedMaterial = material;
        }
    }

    /// <summary>
    /// Half width is 2.25 for L3 and 2.25 * 3 / 2 = 3.375 for L4.
    /// </summary>
    public float GetHalfRoadWidth()
    {
        if (laneType == LaneType.L3)
        {
            return GetHalfL3Width();
        }
        else
        {
            return GetHalfL3Width()*3/2;
        }
    }

    public float GetHalfL3Width()
    {
        return 2.25f;
    }

    /// <summary>
    /// The full width is 4.5 for L3 and 6.75 for L4. It is the travel range handed to
    /// MoveAnimation.Play for moving balls and coins.
    /// </summary>
    public float GetRoadWidth()
    {
        return GetHalfRoadWidth()*2;
    }
}
