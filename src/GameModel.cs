/*
 * Serves game configuration and progress rows from a SQLite-backed ORM model named SpeedCar.db, as
 * a scene singleton. Awake builds the nested Model. Every query method after that calls
 * model.SelectAll for one row type and scans the result in order: lookups return the first row
 * whose id or levelIndex matches, or null, and counters tally rows flagged complete or unlock. The
 * Check methods set isCheck and write each changed row back with model.Update. Nothing is cached
 * in this class, so each call runs a fresh SelectAll (the skin totals run two), and every method
 * depends on Awake having created model first.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenritix.Debug;
using Zenritix;
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites;
using Zenritix.Unity;
using jalriNor.Excel;


/// <summary>
/// 游戏数据模型
/// </summary>
public class GameModel : SingletonScript<GameModel>
{
    /// <summary>
    /// 数据生成器
    /// </summary>
    private static Generator sGenerator;
    /// <summary>
    /// 模型
    /// </summary>
    public Model model;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // Created after base.Awake. When GameModel is first reached through Instance, AddComponent
        // runs this Awake at once, so model is ready by the time Instance returns.
        model = new Model();
    }

    /// <summary>
    /// Returns the tail_color flag of the first RoadTailColor row whose id equals road_id. An id
    /// with no row falls through to true, so such a road is treated as light.
    /// </summary>
    public bool GetTailColorIsLight(string road_id)
    {
        var roadTailColors = model.SelectAll<RoadTailColor>();
        for (int i = 0; i < roadTailColors.Count; i++)
        {
            if (roadTailColors[i].id == road_id)
            {
                return roadTailColors[i].tail_color;
            }
        }

        return true;
    }

    /// <summary>
    /// A first-match scan by id; an unknown id gives null, so callers must check the result before
    /// using it. The getters below for special barriers, changes and speed-ups scan their own row
    /// types the same way.
    /// </summary>
    public BarrierConfig GetBarrier(string id)
    {
        var barriers = model.SelectAll<BarrierConfig>();
        for (int i = 0; i < barriers.Count; i++)
        {
            if (barriers[i].id.Equals(id))
            {
                return barriers[i];
            }
        }
        return null;
    }
    /// <summary>
    /// SpecialBarrierConfig is a separate row type from BarrierConfig, so an id held by one is not
    /// found by the other's getter.
    /// </summary>
    public SpecialBarrierConfig GetSpecialBarrier(string id)
    {
        var barriers = model.SelectAll<SpecialBarrierConfig>();
        for (int i = 0; i < barriers.Count; i++)
        {
            if (barriers[i].id.Equals(id))
            {
                return barriers[i];
            }
        }
        return null;
    } 
    public ChangeConfig GetChange(string id)
    {
        var changes = model.SelectAll<ChangeConfig>();
        for (int i = 0; i < changes.Count; i++)
        {
            if (changes[i].id.Equals(id))
            {
                return changes[i];
            }
        }
        return null;
    }

    public SpeedUpConfig GetSpeedUp(string id)
    {
        var speedups = model.SelectAll<SpeedUpConfig>();
        for (int i = 0; i < speedups.Count; i++)
        {
            if (speedups[i].id.Equals(id))
            {
                return speedups[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取关卡数据
    /// </summary>
    /// <returns></returns>
    public List<ClassicLevel> GetClassicLevels()
    {
        // Returns the SelectAll result as is; this method applies no filtering or ordering.
        return model.SelectAll<ClassicLevel>();
    }
    /// <summary>
    /// 获取经典总数量
    /// </summary>
    /// <returns></returns>
    public int GetMaxClassicCount()
    {
        return model.SelectAll<ClassicLevel>().Count;
    }
    /// <summary>
    /// 已经通过经典数量
    /// </summary>
    /// <returns></returns>
    public int GetCurClassicCount()
    {
        // Counts rows whose complete flag is set. For example, three ClassicLevel rows flagged
        // true, false, true give 2. The speed and word counters below use the same scan.
        var levels = model.SelectAll<ClassicLevel>();
        int count = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].complete)
                count++;
        }

        return count;
    }
    /// <summary>
    /// 速度总数量
    /// </summary>
    /// <returns></returns>
    public int GetMaxSpeedCount()
    {
        return model.SelectAll<SpeedLevel>().Count;
    }
    /// <summary>
    /// 已经通过速度数量
    /// </summary>
    /// <returns></returns>
    public int GetCurSpeedCount()
    {
        var levels = model.SelectAll<SpeedLevel>();
        int count = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].complete)
                count++;
        }

        return count;
    }

    /// <summary>
    /// 文字总数量
    /// </summary>
    /// <returns></returns>
    public int GetMaxWordCount()
    {
        return model.SelectAll<WordLevel>().Count;
    }
    /// <summary>
    /// 已经通过文字数量
    /// </summary>
    /// <returns></returns>
    public int GetCurWordCount()
    {
        var levels = model.SelectAll<WordLevel>();
        int count = 0;
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].complete)
                count++;
        }

        return count;
    }

    /// <summary>
    /// 总关卡数
    /// </summary>
    /// <returns></returns>
    public int GetMaxLevelCount()
    {
        // Overall level progress counts classic levels only; speed and word levels are not added
        // in.
        return GetMaxClassicCount();
    }
    /// <summary>
    /// 当前关卡数
    /// </summary>
    /// <returns></returns>
    public int GetCurLevelCount()
    {
        return GetCurClassicCount();
    }
    /// <summary>
    /// 车辆总数量
    /// </summary>
    /// <returns></returns>
    public int GetMaxCarCount()
    {
        return model.SelectAll<CarConfig>().Count;
    }
    /// <summary>
    /// 车辆解锁数量
    /// </summary>
    /// <returns></returns>
    public int GetCurCarCount()
    {
        var items = model.SelectAll<CarConfig>();
        int count = 0;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].unlock)
                count++;
        }

        return count;
    }
    /// <summary>
    /// 轨迹总数量
    /// </summary>
    /// <returns></returns>
    public int GetMaxRoadTailCount()
    {
        return model.SelectAll<RoadTailConfig>().Count;
    }
    /// <summary>
    /// 轨迹解锁数量
    /// </summary>
    /// <returns></returns>
    public int GetCurRoadTailCount()
    {
        var items = model.SelectAll<RoadTailConfig>();
        int count = 0;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].unlock)
                count++;
        }

        return count;
    }

    /// <summary>
    /// 皮肤总数量
    /// </summary>
    /// <returns></returns>
    public int GetMaxSkinCount()
    {
        // The skin total is cars plus road tails and leaves out TailConfig rows. For example, 5
        // cars and 4 road tails give 9.
        return GetMaxCarCount() + GetMaxRoadTailCount();
    }
    /// <summary>
    /// 皮肤解锁数量
    /// </summary>
    /// <returns></returns>
    public int GetCurSkinCount()
    {
        // In the same way, unlocked skins are unlocked cars plus unlocked road tails; 2 and 3 give
        // 5.
        return GetCurCarCount() + GetCurRoadTailCount();
    }
    /// <summary>
    /// 获取关卡数据
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public LevelInfo GetLevel(string levelId)
    {
        var levels = model.SelectAll<LevelInfo>();
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].id.Equals(levelId))
            {
                return levels[i];
            }
        }
        return null;
    }

    /// <summary>
    /// id is a position in the SelectAll result, not a value matched against an id field, so 0
    /// yields the first row returned.
    /// </summary>
    public GoldItem GetGoldItem(int id)
    {
        var items = model.SelectAll<GoldItem>();
        return items[id];

    }

    /// <summary>
    /// 获取轨迹数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public TailConfig GetTail(string id)
    {
        var items = model.SelectAll<TailConfig>();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].id.Equals(id))
            {
                return items[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 获取车辆数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public CarConfig GetCar(string id)
    {
        var items = model.SelectAll<CarConfig>();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].id.Equals(id))
            {
                return items[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获取路面数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public RoadConfig GetRoad(string id)
    {
        var roads = model.SelectAll<RoadConfig>();
        for (int i = 0; i < roads.Count; i++)
        {
            if (roads[i].id.Equals(id))
            {
                return roads[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取经典关卡数据
    /// </summary>
    /// <param name="levelIndex"></param>
    /// <returns></returns>
    public ClassicLevel GetClassicLevel(int levelIndex)
    {
        // Matches the levelIndex field, not the list position, so stored rows may come back in any
        // order or with gaps in their indexes.
        var levels = model.SelectAll<ClassicLevel>();
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].levelIndex == levelIndex)
            {
                return levels[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 检查世界的新车子
    /// </summary>
    public void CheckCar()
    {
        // Marks every unlocked car that is not yet seen as seen and saves each changed row with
        // model.Update. After this, HasCarUncheck returns false until some car is unlocked with
        // isCheck still false.
        var items = model.SelectAll<CarConfig>();

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (item.unlock && !item.isCheck)
            {
                item.isCheck = true;
                model.Update<CarConfig>(item);
            }
        }
    }

    /// <summary>
    /// 检查是否存在全新的车子
    /// </summary>
    /// <returns></returns>
    public bool HasCarUncheck()
    {
        // Stops at the first unlocked car whose isCheck is false. An empty table gives false.
        var items = model.SelectAll<CarConfig>();

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (item.unlock && !item.isCheck)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 检查是否存在全新的轨迹
    /// </summary>
    /// <returns></returns>
    public bool HasRoadTailUncheck()
    {
        var items = model.SelectAll<RoadTailConfig>();

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (item.unlock && !item.isCheck)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The same marking pass as CheckCar, but for road tails. Its result is false on every path, so
    /// it tells the caller nothing about what changed.
    /// </summary>
    public bool CheckRoadTail()
    {
        var items = model.SelectAll<RoadTailConfig>();

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (item.unlock && !item.isCheck)
            {
                item.isCheck = true;
                model.Update<RoadTailConfig>(item);
            }
        }

        return false;
    }

    /// <summary>
    /// Covers TailConfig rows, which HasSkinUncheck does not consult.
    /// </summary>
    public bool HasTailUncheck()
    {
        var items = model.SelectAll<TailConfig>();

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (item.unlock && !item.isCheck)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 检查是否有全新皮肤
    /// </summary>
    /// <returns></returns>
    public bool HasSkinUncheck()
    {
        // Short-circuits: when a new car exists, the road tail rows are not queried.
        return HasCarUncheck() || HasRoadTailUncheck();
    }

    /// <summary>
    /// The same levelIndex scan as GetClassicLevel, applied to SpeedLevel rows; GetWordLevel below
    /// does the same for WordLevel rows.
    /// </summary>
    public SpeedLevel GetSpeedLevel(int levelIndex)
    {
        var levels = model.SelectAll<SpeedLevel>();
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].levelIndex == levelIndex)
            {
                return levels[i];
            }
        }
        return null;
    }

    public WordLevel GetWordLevel(int levelIndex)
    {
        var levels = model.SelectAll<WordLevel>();
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].levelIndex == levelIndex)
            {
                return levels[i];
            }
        }
        return null;
    }

    /// <summary>
    /// ORM model bound to the SpeedCar.db database name. Its generator is shared through
    /// GameModel's static field.
    /// </summary>
    public class Model : SqliteOrmModel
    {
        protected override string GetDbName()
        {
            return "SpeedCar.db";
        }

        protected override Generator NewGenerator()
        {
            // Created on the first request and stored statically, so every Model instance,
            // including ones built by later GameModel Awakes, reuses the same SpeedCarGenerator.
            if (GameModel.sGenerator == null)
            {
                GameModel.sGenerator = new SpeedCarGenerator();
            }
            return GameModel.sGenerator;
        }
    }
}
