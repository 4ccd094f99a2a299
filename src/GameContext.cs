/*
 * Keeps game state as key-value pairs in two stores: typed in-memory dictionaries, which last only
 * as long as this object, and Unity PlayerPrefs, which persist between runs. Named properties wrap
 * the string-constant keys, and each one reads or writes through either GetKv/SetKv (memory) or
 * GetKvPref/SetKvPref (PlayerPrefs). Every set, in either store, then calls three per-key listener
 * lists in turn: typed (old and new value), object-typed, and key-only. The constructor seeds
 * persisted defaults only where a key is absent, but it resets the in-memory counters every time.
 * A separate table maps keys to answer delegates for the Ask calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using jalriNor.Cs;

public class GameContext : Singleton<GameContext>
{
    #region PlayerPrefs
    /// <summary>
    /// Persisted as a string, because SetKvPref and GetKvPref with a default route long
    /// (TypeCode.Int64) through PlayerPrefs.SetString and GetString.
    /// </summary>
    public const string LAST_LOGIN_TIME = "last_login_time";

    /// <summary>
    /// The field initializers below run before this body, so the dictionaries and listener tables
    /// exist when the Set calls here use them and fire their listeners. Each persisted key is
    /// written only when PlayerPrefs lacks it, so saved player values survive a new instance.
    /// </summary>
    public GameContext()
    {
        // Every persisted key uses the same guard. Dropping it would overwrite saved progress with
        // defaults each time the object is created.
        if (!this.ContainsKvPref(LAST_LOGIN_TIME))
        {
            this.SetKvPref<long>(LAST_LOGIN_TIME, 0L);
        }

        if (!this.ContainsKvPref(SETTING_MUSIC))
        {
            this.SetKvPref<bool>(SETTING_MUSIC, true);
        }

        if (!this.ContainsKvPref(SETTING_SOUND))
        {
            this.SetKvPref<bool>(SETTING_SOUND, true);
        }

        if (!this.ContainsKvPref(SETTING_NOTIFY))
        {
            this.SetKvPref<bool>(SETTING_NOTIFY, true);
        }

        if (!this.ContainsKvPref(SETTING_SHOCK))
        {
            this.SetKvPref<bool>(SETTING_SHOCK, true);
        }

        if (!this.ContainsKvPref(BARRIER_CONFIG))
        {
            this.SetKvPref<string>(BARRIER_CONFIG, "barrier1");
        }

        if (!this.ContainsKvPref(SPECIAL_CONFIG))
        {
            this.SetKvPref<string>(SPECIAL_CONFIG, "barrierSpecial1");
        }

        if (!this.ContainsKvPref(CHANGE_CONFIG))
        {
            this.SetKvPref<string>(CHANGE_CONFIG, "change1");
        }

        if (!this.ContainsKvPref(SPEEDUP_CONFIG))
        {
            this.SetKvPref<string>(SPEEDUP_CONFIG, "speedUp1");
        }

        if (!this.ContainsKvPref(ROAD_CONFIG))
        {
            this.SetKvPref<string>(ROAD_CONFIG, "road1");
        }

        if (!this.ContainsKvPref(CAR_CONFIG))
        {
            this.SetKvPref<string>(CAR_CONFIG, "car1");
        }

        if (!this.ContainsKvPref(TAIL_CONFIG))
        {
            this.SetKvPref<string>(TAIL_CONFIG, "tail1");
        }

        if (!this.ContainsKvPref(GOLD_COUNT))
        {
            // The starting coin and life amounts come from GameConfig. The gold_count and
            // life_count getters fall back to 0, so these seeded values take effect only through
            // this write.
            this.SetKvPref<int>(GOLD_COUNT, GameConfig.InitCoin);
        }

        if (!this.ContainsKvPref(LIFE_COUNT))
        {
            this.SetKvPref<int>(LIFE_COUNT, GameConfig.InitLife);
        }

        if (!this.ContainsKvPref(ADFREE))
        {
            this.SetKvPref<bool>(ADFREE, false);
        }

        // The in-memory counters are set with no presence check, so every new instance starts them
        // at zero. This is the same list of values that ResetKv writes.
        this.SetKv<int>(SPANNER_COUNT, 0);
        this.SetKv<int>(HAMMER_COUNT, 0);
        this.SetKv<int>(TOOLKIT_COUNT, 0);
        this.SetKv<int>(SCREW_COUNT, 0);
        this.SetKv<int>(SCREWDRIVER_COUNT, 0);
        this.SetKv<int>(NUT_COUNT, 0);
        this.SetKv<int>(SPRAY_COUNT, 0);

        this.SetKv<int>(BOX_COUNT, 0);
        this.SetKv<int>(WORD_COUNT, 0);
        this.SetKv<int>(LEVEL_SCORE, 0);
        // The circle counter starts at 1, not 0, here, in ResetKv and in the level_circle getter's
        // default.
        this.SetKv<int>(LEVEL_CIRCLE, 1);

        if (!this.ContainsKvPref(ENDLESS_BEST_SCORE))
        {
            this.SetKvPref<int>(ENDLESS_BEST_SCORE, 0);
        }

        if (!this.ContainsKvPref(ENDLESS_BEST_CIRCLE))
        {
            this.SetKvPref<int>(ENDLESS_BEST_CIRCLE, 0);
        }

        if (!this.ContainsKvPref(DAILY_COUNT))
        {
            this.SetKvPref<int>(DAILY_COUNT, 0);
        }

        if (!this.ContainsKvPref(CLAIMED_COUNT))
        {
            this.SetKvPref<int>(CLAIMED_COUNT, 0);
        }

        if (!this.ContainsKvPref(REVIVE_COUNT))
        {
            this.SetKvPref<int>(REVIVE_COUNT, 0);
        }

        if (!this.ContainsKvPref(CLASSIC_COMPLETE_COUNT))
        {
            this.SetKvPref<int>(CLASSIC_COMPLETE_COUNT, 0);
        }

        if (!this.ContainsKvPref(LEVEL_FINISH_COUNT))
        {
            this.SetKvPref<int>(LEVEL_FINISH_COUNT, 0);
        }

        if (!this.ContainsKvPref(LOGIN_FINISH_COUNT))
        {
            this.SetKvPref<int>(LOGIN_FINISH_COUNT, 0);
        }

        if (!this.ContainsKvPref(RATE))
        {
            this.SetKvPref<bool>(RATE, false);
        }

        if (!this.ContainsKvPref(LOGIN_COUNT))
        {
            this.SetKvPref<int>(LOGIN_COUNT, 0);
        }

        // Defaults to true, unlike the other flags, and ClearData restores true as well.
        if (!this.ContainsKvPref(DAILY_FIRST_COMPLETE))
        {
            this.SetKvPref<bool>(DAILY_FIRST_COMPLETE, true);
        }

        if (!this.ContainsKvPref(TUTOR_FINISHED))
        {
            this.SetKvPref<bool>(TUTOR_FINISHED, false);
        }
    }

    public void Hehe()
    {

    }

    /// <summary>
    /// Rewrites the persisted keys to the same defaults the constructor seeds, then resets the
    /// in-memory counters through ResetKv. Each write fires that key's listeners. TUTOR_FINISHED is
    /// not in this list, so its stored value stays as it was.
    /// </summary>
    public void ClearData()
    {
        this.SetKvPref<long>(LAST_LOGIN_TIME, 0L);
        this.SetKvPref<bool>(SETTING_MUSIC, true);
        this.SetKvPref<bool>(SETTING_SOUND, true);
        this.SetKvPref<bool>(SETTING_NOTIFY, true);
        this.SetKvPref<bool>(SETTING_SHOCK, true);

        this.SetKvPref<string>(BARRIER_CONFIG, "barrier1");
        this.SetKvPref<string>(SPECIAL_CONFIG, "barrierSpecial1");
        this.SetKvPref<string>(CHANGE_CONFIG, "change1");
        this.SetKvPref<string>(SPEEDUP_CONFIG, "speedUp1");
        this.SetKvPref<string>(ROAD_CONFIG, "road1");
        this.SetKvPref<string>(CAR_CONFIG, "car1");
        this.SetKvPref<string>(TAIL_CONFIG, "tail1");
        
        this.SetKvPref<int>(GOLD_COUNT, GameConfig.InitCoin);
        this.SetKvPref<int>(LIFE_COUNT, GameConfig.InitLife);
        this.SetKvPref<bool>(ADFREE,false);
        this.SetKvPref<int>(ENDLESS_BEST_SCORE, 0);
        this.SetKvPref<int>(ENDLESS_BEST_CIRCLE, 0);
        this.SetKvPref<int>(DAILY_COUNT, 0);
        this.SetKvPref<int>(CLAIMED_COUNT, 0);
        this.SetKvPref<int>(REVIVE_COUNT, 0);
        this.SetKvPref<int>(CLASSIC_COMPLETE_COUNT, 0);
        this.SetKvPref<int>(LEVEL_FINISH_COUNT, 0);
        this.SetKvPref<int>(LOGIN_FINISH_COUNT, 0);
        this.SetKvPref<bool>(RATE, false);
        this.SetKvPref<int>(LOGIN_COUNT, 0);
        this.SetKvPref<bool>(DAILY_FIRST_COMPLETE, true);

        // Runs after the persisted writes, so listeners on memory keys see the reset only once the
        // PlayerPrefs values have been restored.
        this.ResetKv();
    }

    /// <summary>
    /// Stored as a string. For example, setting 12345 writes "12345", and reading converts it back
    /// with Convert.ChangeType, defaulting to "0" when the key is absent.
    /// </summary>
    public long last_login_time
    {
        get
        {
            return this.GetKvPref<long>(LAST_LOGIN_TIME, 0L);
        }

        set
        {
            this.SetKvPref<long>(LAST_LOGIN_TIME, value);
        }
    }
    #endregion

    /// <summary>
    /// These constants serve both as PlayerPrefs key names and as in-memory dictionary keys.
    /// Listener tables are keyed by the same strings, so a key shared between the stores would
    /// share its listeners.
    /// </summary>
    public const string SETTING_MUSIC = "setting_music";
    public const string SETTING_SOUND = "setting_sound";
    public const string SETTING_NOTIFY = "setting_notify";
    public const string SETTING_SHOCK = "setting_shock";

    public const string BARRIER_CONFIG = "barrier_config";
    public const string SPECIAL_CONFIG = "special_config";
    public const string CHANGE_CONFIG = "change_config";
    public const string SPEEDUP_CONFIG = "speedUp_config";
    public const string ROAD_CONFIG = "road_config";
    public const string CAR_CONFIG = "car_config";
    public const string TAIL_CONFIG = "tail_config";

    public const string GOLD_COUNT = "gold_count";
    public const string LIFE_COUNT = "life_count";
    public const string ADFREE = "adFree";
    public const string SPANNER_COUNT = "spanner_count";
    public const string HAMMER_COUNT = "hammer_count";
    public const string TOOLKIT_COUNT = "toolkit_count";
    public const string SCREW_COUNT = "screw_count";
    public const string SCREWDRIVER_COUNT = "screwdriver_count";
    public const string NUT_COUNT = "nut_count";
    public const string SPRAY_COUNT = "spray_count";
    public const string BOX_COUNT = "box_count";
    public const string WORD_COUNT = "word_count";
    public const string LEVEL_SCORE = "level_score";
    public const string LEVEL_CIRCLE = "level_circle";
    public const string ENDLESS_BEST_SCORE = "endless_best_score";
    public const string ENDLESS_BEST_CIRCLE = "endless_best_circle";
    public const string DAILY_COUNT = "daily_count";
    public const string CLAIMED_COUNT = "claimed_count";
    public const string REVIVE_COUNT = "revive_count";
    public const string CLASSIC_COMPLETE_COUNT = "classic_complete_count";
    public const string LEVEL_FINISH_COUNT = "level_finish_count";
    public const string LOGIN_FINISH_COUNT = "login_finish_count";
    public const string RATE = "rate";
    public const string LOGIN_COUNT = "login_count";
    public const string DAILY_FIRST_COMPLETE = "daily_first_complete";
    public const string TUTOR_FINISHED = "tutor_finished";

    /// <summary>
    /// Falls back to true when the key is absent. This matches the constructor seed, so reads
    /// before and after seeding agree.
    /// </summary>
    public bool setting_music
    {
        get
        {
            return this.GetKvPref<bool>(SETTING_MUSIC,true);
        }

        set
        {
            this.SetKvPref<bool>(SETTING_MUSIC, value);
        }
    }

    public bool setting_sound
    {
        get
        {
            return this.GetKvPref<bool>(SETTING_SOUND,true);
        }

        set
        {
            this.SetKvPref<bool>(SETTING_SOUND, value);
        }
    }

    public bool setting_notify
    {
        get
        {
            return this.GetKvPref<bool>(SETTING_NOTIFY,true);
        }

        set
        {
            this.SetKvPref<bool>(SETTING_NOTIFY, value);
        }
    }

    public bool setting_shock
    {
        get
        {
            return this.GetKvPref<bool>(SETTING_SHOCK,true);
        }

        set
        {
            this.SetKvPref<bool>(SETTING_SHOCK, value);
        }
    }

    /// <summary>
    /// The fallback string equals the constructor's seed and ClearData's reset value. Change all
    /// three together to keep them consistent.
    /// </summary>
    public string barrier_config
    {
        get
        {
            return this.GetKvPref<string>(BARRIER_CONFIG, "barrier1");
        }

        set
        {
            this.SetKvPref<string>(BARRIER_CONFIG, value);
        }
    }

    public string special_config
    {
        get
        {
            return this.GetKvPref<string>(SPECIAL_CONFIG, "barrierSpecial1");
        }

        set
        {
            this.SetKvPref<string>(SPECIAL_CONFIG, value);
        }
    }

    public string change_config
    {
        get
        {
            return this.GetKvPref<string>(CHANGE_CONFIG, "change1");
        }

        set
        {
            this.SetKvPref<string>(CHANGE_CONFIG, value);
        }
    }

    public string speedup_config
    {
        get
        {
            return this.GetKvPref<string>(SPEEDUP_CONFIG, "speedUp1");
        }

        set
        {
            this.SetKvPref<string>(SPEEDUP_CONFIG, value);
        }
    }

    public string road_config
    {
        get
        {
            return this.GetKvPref<string>(ROAD_CONFIG, "road1");
        }

        set
        {
            this.SetKvPref<string>(ROAD_CONFIG, value);
        }
    }

    public string car_config
    {
        get
        {
            return this.GetKvPref<string>(CAR_CONFIG, "car1");
        }

        set
        {
            this.SetKvPref<string>(CAR_CONFIG, value);
        }
    }

    public string tail_config
    {
        get
        {
            return this.GetKvPref<string>(TAIL_CONFIG, "tail1");
        }

        set
        {
            this.SetKvPref<string>(TAIL_CONFIG, value);
        }
    }
    /// <summary>
    /// The fallback is 0, not GameConfig.InitCoin, so a key deleted outside this class reads as
    /// zero coins until ClearData or a new seed runs.
    /// </summary>
    public int gold_count
    {
        get
        {
            return this.GetKvPref<int>(GOLD_COUNT,0);
        }

        set
        {
            this.SetKvPref<int>(GOLD_COUNT, value);
        }
    }

    public int life_count
    {
        get
        {
            return this.GetKvPref<int>(LIFE_COUNT,0);
        }

        set
        {
            this.SetKvPref<int>(LIFE_COUNT, value);
        }
    }

    /// <summary>
    /// 广告去除
    /// </summary>
    public bool adfree
    {
        get
        {
            return this.GetKvPref<bool>(ADFREE,false);
        }

        set
        {
            this.SetKvPref<bool>(ADFREE, value);
        }
    }

    /// <summary>
    /// 闯关-扳手
    /// </summary>
    public int spanner_count
    {
        // This value lives only in memory, through GetKv/SetKv. It is lost when the object goes
        // away, and it is zeroed by the constructor and ResetKv.
        get
        {
            return this.GetKv<int>(SPANNER_COUNT,0);
        }

        set
        {
            this.SetKv<int>(SPANNER_COUNT, value);
        }
    }

    /// <summary>
    /// 闯关-锤头
    /// </summary>
    public int hammer_count
    {
        get
        {
            return this.GetKv<int>(HAMMER_COUNT,0);
        }

        set
        {
            this.SetKv<int>(HAMMER_COUNT, value);
        }
    }

    /// <summary>
    /// 闯关-螺丝刀
    /// </summary>
    public int toolkit_count
    {
        get
        {
            return this.GetKv<int>(TOOLKIT_COUNT,0);
        }

        set
        {
            this.SetKv<int>(TOOLKIT_COUNT, value);
        }
    }

    /// <summary>
    /// 闯关-螺丝（胶水）
    /// </summary>
    public int screw_count
    {
        get
        {
            return this.GetKv<int>(SCREW_COUNT,0);
        }

        set
        {
            this.SetKv<int>(SCREW_COUNT, value);
        }
    }

    /// <summary>
    /// 闯关-螺丝刀帽
    /// </summary>
    public int screwdriver_count
    {
        get
        {
            return this.GetKv<int>(SCREWDRIVER_COUNT,0);
        }

        set
        {
            this.SetKv<int>(SCREWDRIVER_COUNT, value);
        }
    }

    /// <summary>
    /// 闯关-螺母
    /// </summary>
    public int nut_count
    {
        get
        {
            return this.GetKv<int>(NUT_COUNT,0);
        }

        set
        {
            this.SetKv<int>(NUT_COUNT, value);
        }
    }

    /// <summary>
    /// 闯关-除锈清洗剂
    /// </summary>
    public int spray_count
    {
        get
        {
            return this.GetKv<int>(SPRAY_COUNT,0);
        }

        set
        {
            this.SetKv<int>(SPRAY_COUNT, value);
        }
    }

    /// <summary>
    /// 工具箱
    /// </summary>
    public int box_count
    {
        get
        {
            return this.GetKv<int>(BOX_COUNT,0);
        }

        set
        {
            this.SetKv<int>(BOX_COUNT, value);
        }
    }

    /// <summary>
    /// 词汇
    /// </summary>
    public int word_count
    {
        get
        {
            return this.GetKv<int>(WORD_COUNT,0);
        }

        set
        {
            this.SetKv<int>(WORD_COUNT, value);
        }
    }

    /// <summary>
    /// 闯关积分
    /// </summary>
    public int level_score
    {
        get
        {
            return this.GetKv<int>(LEVEL_SCORE,0);
        }

        set
        {
            this.SetKv<int>(LEVEL_SCORE, value);
        }
    }

    /// <summary>
    /// 闯关积分圈数
    /// </summary>
    public int level_circle
    {
        // GetKv with a default stores that default when the key is missing, so the first read here
        // inserts 1 into the int dictionary.
        get
        {
            return this.GetKv<int>(LEVEL_CIRCLE,1);
        }

        set
        {
            this.SetKv<int>(LEVEL_CIRCLE, value);
        }
    }

    /// <summary>
    /// 无尽模式最好成绩
    /// </summary>
    public int endless_best_score
    {
        // Persisted, unlike level_score, which only holds the value for the current run.
        get
        {
            return this.GetKvPref<int>(ENDLESS_BEST_SCORE,0);
        }

        set
        {
            this.SetKvPref<int>(ENDLESS_BEST_SCORE, value);
        }
    }

    /// <summary>
    /// 最好成绩圈数
    /// </summary>
    public int endless_best_circle
    {
        get
        {
            return this.GetKvPref<int>(ENDLESS_BEST_CIRCLE,0);
        }

        set
        {
            this.SetKvPref<int>(ENDLESS_BEST_CIRCLE, value);
        }
    }

    /// <summary>
    /// 每日挑战完成数
    /// </summary>
    public int daily_count
    {
        get
        {
            return this.GetKvPref<int>(DAILY_COUNT,0);
        }

        set
        {
            this.SetKvPref<int>(DAILY_COUNT, value);
        }
    }

    /// <summary>
    /// 已领工具数
    /// </summary>
    public int claimed_count
    {
        get
        {
            return this.GetKvPref<int>(CLAIMED_COUNT,0);
        }

        set
        {
            this.SetKvPref<int>(CLAIMED_COUNT, value);
        }
    }

    /// <summary>
    /// 继续挑战计数
    /// </summary>
    public int revive_count
    {
        get
        {
            return this.GetKvPref<int>(REVIVE_COUNT,0);
        }

        set
        {
            this.SetKvPref<int>(REVIVE_COUNT, value);
        }
    }

    /// <summary>
    /// 普通模式完成计数
    /// </summary>
    public int classic_complete_count
    {
        get
        {
            return this.GetKvPref<int>(CLASSIC_COMPLETE_COUNT,0);
        }

        set
        {
            this.SetKvPref<int>(CLASSIC_COMPLETE_COUNT, value);
        }
    }

    /// <summary>
    /// 闯关模式完成计数
    /// </summary>
    public int level_finish_count
    {
        get
        {
            return this.GetKvPref<int>(LEVEL_FINISH_COUNT,0);
        }

        set
        {
            this.SetKvPref<int>(LEVEL_FINISH_COUNT, value);
        }
    }

    /// <summary>
    /// 连续登陆奖励完成计数
    /// </summary>
    public int login_finish_count
    {
        get
        {
            return this.GetKvPref<int>(LOGIN_FINISH_COUNT,0);
        }

        set
        {
            this.SetKvPref<int>(LOGIN_FINISH_COUNT, value);
        }
    }
    
    /// <summary>
    /// review 评价
    /// </summary>
    public bool rate
    {
        get
        {
            return this.GetKvPref<bool>(RATE,false);
        }

        set
        {
            this.SetKvPref<bool>(RATE, value);
        }
    }

    /// <summary>
    /// 累计登陆
    /// </summary>
    public int login_count
    {
        get
        {
            return this.GetKvPref<int>(LOGIN_COUNT,0);
        }
        set
        {
            this.SetKvPref<int>(LOGIN_COUNT, value);
        }
    }

    /// <summary>
    /// 每日首次完成，首次打开闯关提示
    /// </summary>
    public bool daily_first_complete
    {
        get
        {
            return this.GetKvPref<bool>(DAILY_FIRST_COMPLETE, true);
        }

        set
        {
            this.SetKvPref<bool>(DAILY_FIRST_COMPLETE, value);
        }
    }

    /// <summary>
    /// 新手引导已完成
    /// </summary>
    public bool tutor_finished
    {
        get
        {
            return this.GetKvPref<bool>(TUTOR_FINISHED, false);
        }

        set
        {
            this.SetKvPref<bool>(TUTOR_FINISHED, value);
        }
    }

    /// <summary>
    /// Each SetKv call here fires that key's listeners. Subscribers therefore get one notification
    /// per counter, with the previous value as old and 0 (or 1 for LEVEL_CIRCLE) as new.
    /// </summary>
    public void ResetKv()
    {
        this.SetKv<int>(SPANNER_COUNT, 0);
        this.SetKv<int>(HAMMER_COUNT, 0);
        this.SetKv<int>(TOOLKIT_COUNT, 0);
        this.SetKv<int>(SCREW_COUNT, 0);
        this.SetKv<int>(SCREWDRIVER_COUNT, 0);
        this.SetKv<int>(NUT_COUNT, 0);
        this.SetKv<int>(SPRAY_COUNT, 0);

        this.SetKv<int>(BOX_COUNT, 0);
        this.SetKv<int>(WORD_COUNT, 0);
        this.SetKv<int>(LEVEL_SCORE, 0);
        this.SetKv<int>(LEVEL_CIRCLE, 1);
    }

    #region key-value memory
    /// <summary>
    /// Maps a System.Type to a Dictionary&lt;string, T&gt; for that T. Keys are partitioned by
    /// value type, so the same key name can hold an int and a bool independently.
    /// </summary>
    protected Hashtable kvDictTable = new Hashtable();

    /// <summary>
    /// Creates the dictionary for T on first use and stores it, so later calls with the same T
    /// return the same instance.
    /// </summary>
    public Dictionary<string, T> GetDict<T>()
    {
        Dictionary<string, T> result = null;
        if (kvDictTable.ContainsKey(typeof(T)))
        {
            result = kvDictTable[typeof(T)] as Dictionary<string, T>;
        }
        else
        {
            result = new Dictionary<string, T>();
            kvDictTable.Add(typeof(T), result);
        }
        return result;
    }

    /// <summary>
    /// The argument is used only to infer T, so callers can write GetDict(value) without naming the
    /// type.
    /// </summary>
    public Dictionary<string, T> GetDict<T>(T t)
    {
        return GetDict<T>();
    }

    /// <summary>
    /// Unlike the generic form, this never creates a dictionary. It returns null for a type that no
    /// GetDict&lt;T&gt; call has registered yet.
    /// </summary>
    public IDictionary GetDict(Type type)
    {
        if (kvDictTable.ContainsKey(type))
        {
            return kvDictTable[type] as IDictionary;
        }
        return null;
    }

    /// <summary>
    /// As a side effect, this creates an empty dictionary for T if none existed, through
    /// GetDict&lt;T&gt;.
    /// </summary>
    public bool ContainsKey<T>(string key)
    {
        Dictionary<string, T> dict = GetDict<T>();
        return dict.ContainsKey(key);
    }

    /// <summary>
    /// Per-key caches for GetMethodInfo and GetMethodName. Entries are never removed, so the first
    /// decision made for a key stays even if that key later holds another type.
    /// </summary>
    protected Dictionary<string, MethodInfo> methodInfoDict = new Dictionary<string, MethodInfo>();
    protected Dictionary<string, string> methodNameDict = new Dictionary<string, string>();

    /// <summary>
    /// Resolves a key to a reflected getter. A public property of that name comes first, then the
    /// cache, then the memory dictionaries in the order int, float, bool, string, then PlayerPrefs
    /// probes, with GetKvPref&lt;bool&gt; as the final fallback.
    /// </summary>
    public MethodInfo GetMethodInfo(string key)
    {
        MethodInfo resultMethodInfo = null;

        PropertyInfo pInfo = null;
        Type type = this.GetType();
        // This lookup is done on every call and its result is not cached, so property names take
        // priority over any cached or stored key.
        pInfo = type.GetProperty(key);
        if (pInfo != null)
        {
            resultMethodInfo = pInfo.GetGetMethod();
            return resultMethodInfo;
        }

        // A cache hit skips all probing, including the PlayerPrefs reads below.
        if (methodInfoDict.TryGetValue(key, out resultMethodInfo))
        {
            return resultMethodInfo;
        }

        // Each ContainsKey probe creates an empty dictionary for its type if none exists, so a
        // miss still leaves behind a dictionary for int, float, bool and string.
        if (this.ContainsKey<int>(key))
        {
            // The type array selects the one-argument GetKv<T>(string), not the overload that
            // takes a default, before it is closed over the found type.
            MethodInfo genericMethodInfo = this.GetType().GetMethod("GetKv", new Type[] { typeof(string) });
            resultMethodInfo = genericMethodInfo.MakeGenericMethod(typeof(int));
            methodInfoDict[key] = resultMethodInfo;
            return resultMethodInfo;
        }

        if (this.ContainsKey<float>(key))
        {
            MethodInfo genericMethodInfo = this.GetType().GetMethod("GetKv", new Type[] { typeof(string) });
            resultMethodInfo = genericMethodInfo.MakeGenericMethod(typeof(float));
            methodInfoDict[key] = resultMethodInfo;
            return resultMethodInfo;
        }

        if (this.ContainsKey<bool>(key))
        {
            MethodInfo genericMethodInfo = this.GetType().GetMethod("GetKv", new Type[] { typeof(string) });
            resultMethodInfo = genericMethodInfo.MakeGenericMethod(typeof(bool));
            methodInfoDict[key] = resultMethodInfo;
            return resultMethodInfo;
        }

        if (this.ContainsKey<string>(key))
        {
            MethodInfo genericMethodInfo = this.GetType().GetMethod("GetKv", new Type[] { typeof(string) });
            resultMethodInfo = genericMethodInfo.MakeGenericMethod(typeof(string));
            methodInfoDict[key] = resultMethodInfo;
            return resultMethodInfo;
        }

        // Reads with a sentinel default. A value that differs from it is taken to mean the key
        // holds an int. Bools saved by SetKvPref are stored as ints 1 or 0, so they resolve here
        // to GetKvPref<int>.
        int innerInt = -1234;
        int innerIntResult = this.GetKvPref<int>(key, innerInt);
        if (innerIntResult != innerInt)
        {
            MethodInfo genericMethodInfo = this.GetType().GetMethod("GetKvPref", new Type[] { typeof(string) });
            resultMethodInfo = genericMethodInfo.MakeGenericMethod(typeof(int));
            methodInfoDict[key] = resultMethodInfo;
            return resultMethodInfo;
        }

        // A key counts as a float only when the value read exceeds the sentinel by more than 0.1.
        // For example, a stored 2.5 gives 2.5 - (-1234.5677) ≈ 1237.07, so it passes.
        float innerFloat = -1234.5677F;
        float innerFloatResult = this.GetKvPref<float>(key, innerFloat);
        if (innerFloatResult - innerFloat > 0.1F)
        {
            MethodInfo genericMethodInfo = this.GetType().GetMethod("GetKvPref", new Type[] { typeof(string) });
            resultMethodInfo = genericMethodInfo.MakeGenericMethod(typeof(float));
            methodInfoDict[key] = resultMethodInfo;
            return resultMethodInfo;
        }

        // Longs saved by SetKvPref are PlayerPrefs strings, so a key like LAST_LOGIN_TIME resolves
        // here to GetKvPref<string>.
        string innerString = "justTestKey";
        string innerStringResult = this.GetKvPref<string>(key, innerString);
        if (innerStringResult != innerString)
        {
            MethodInfo genericMethodInfo = this.GetType().GetMethod("GetKvPref", new Type[] { typeof(string) });
            resultMethodInfo = genericMethodInfo.MakeGenericMethod(typeof(string));
            methodInfoDict[key] = resultMethodInfo;
            return resultMethodInfo;
        }

        // Reached when no probe matched, which includes keys that exist nowhere. Such a key is
        // cached as bool from then on.
        MethodInfo genericMethodInfo2 = this.GetType().GetMethod("GetKvPref", new Type[] { typeof(string) });
        resultMethodInfo = genericMethodInfo2.MakeGenericMethod(typeof(bool));
        methodInfoDict[key] = resultMethodInfo;
        return resultMethodInfo;
    }

    /// <summary>
    /// Follows the same probe order as GetMethodInfo but returns a label string instead of
    /// reflection data. It has no property check, so property names resolve by their stored values
    /// only.
    /// </summary>
    public string GetMethodName(string key)
    {
        string resultMethodName = string.Empty;

        if (methodNameDict.TryGetValue(key, out resultMethodName))
        {
            return resultMethodName;
        }

        // As in GetMethodInfo, each memory probe creates an empty dictionary for its type when
        // none exists.
        if (this.ContainsKey<int>(key))
        {
            resultMethodName = "GetKv<int>";
            methodNameDict[key] = resultMethodName;
            return resultMethodName;
        }

        if (this.ContainsKey<float>(key))
        {
            resultMethodName = "GetKv<float>";
            methodNameDict[key] = resultMethodName;
            return resultMethodName;
        }

        if (this.ContainsKey<bool>(key))
        {
            resultMethodName = "GetKv<bool>";
            methodNameDict[key] = resultMethodName;
            return resultMethodName;
        }

        if (this.ContainsKey<string>(key))
        {
            resultMethodName = "GetKv<string>";
            methodNameDict[key] = resultMethodName;
            return resultMethodName;
        }

        int innerInt = -1234;
        int innerIntResult = this.GetKvPref<int>(key, innerInt);
        if (innerIntResult != innerInt)
        {
            resultMethodName = "GetKvPref<int>";
            methodNameDict[key] = resultMethodName;
            return resultMethodName;
        }

        float innerFloat = -1234.5677F;
        float innerFloatResult = this.GetKvPref<float>(key, innerFloat);
        if (innerFloatResult - innerFloat > 0.1F)
        {
            resultMethodName = "GetKvPref<float>";
            methodNameDict[key] = resultMethodName;
            return resultMethodName;
        }

        string innerString = "justTestKey";
        string innerStringResult = this.GetKvPref<string>(key, innerString);
        if (innerStringResult != innerString)
        {
            resultMethodName = "GetKvPref<string>";
            methodNameDict[key] = resultMethodName;
            return resultMethodName;
        }

        // Labels and caches a key found in neither store as "GetKvPref<bool>".
        resultMethodName = "GetKvPref<bool>";
        methodNameDict[key] = resultMethodName;
        return resultMethodName;
    }

    /// <summary>
    /// Caches, per key, a reader delegate chosen by GetValue. The delegate is then reused without
    /// re-probing.
    /// </summary>
    protected Dictionary<string, Func<string, System.IComparable>> methodDict = new Dictionary<string, Func<string, System.IComparable>>();

    /// <summary>
    /// Returns the key's current value as IComparable, boxed for value types. The probe runs only
    /// once; after that, each call invokes the cached reader, so it returns fresh values but always
    /// from the store and type chosen first.
    /// </summary>
    public System.IComparable GetValue(string key)
    {
        Func<string, System.IComparable> tempFunc = null;
        System.IComparable result = null;
        // A cached reader is invoked anew, so values changed since the first call are seen.
        if(methodDict.TryGetValue(key, out tempFunc))
        {
            result = tempFunc(key);
            return result;
        }
        if (this.ContainsKey<int>(key))
        {
            // The one-argument GetKv stores default(T) for a missing key. Here the key already
            // exists, so the read does not add anything.
            tempFunc = (k) =>
            {
                return this.GetKv<int>(k);
            };
            methodDict[key] = tempFunc;
            result = tempFunc(key);
            return result;
        }

        if (this.ContainsKey<float>(key))
        {
            tempFunc = (k) =>
            {
                return this.GetKv<float>(k);
            };
            methodDict[key] = tempFunc;
            result = tempFunc(key);
            return result;
        }

        if (this.ContainsKey<bool>(key))
        {
            tempFunc = (k) =>
            {
                return this.GetKv<bool>(k);
            };
            methodDict[key] = tempFunc;
            result = tempFunc(key);
            return result;
        }

        if (this.ContainsKey<string>(key))
        {
            tempFunc = (k) =>
            {
                return this.GetKv<string>(k);
            };
            methodDict[key] = tempFunc;
            result = tempFunc(key);
            return result;
        }

        // The same sentinel probes as GetMethodInfo. A bool saved with SetKvPref is therefore
        // returned as the int 1 or 0.
        int innerInt = -1234;
        int innerIntResult = this.GetKvPref<int>(key, innerInt);
        if (innerIntResult != innerInt)
        {
            tempFunc = (k) =>
            {
                return this.GetKvPref<int>(k);
            };
            methodDict[key] = tempFunc;
            result = tempFunc(key);
            return result;
        }

        float innerFloat = -1234.5677F;
        float innerFloatResult = this.GetKvPref<float>(key, innerFloat);
        if (innerFloatResult - innerFloat > 0.1F)
        {
            tempFunc = (k) =>
            {
                return this.GetKvPref<float>(k);
            };
            methodDict[key] = tempFunc;
            result = tempFunc(key);
            return result;
        }

        string innerString = "justTestKey";
        string innerStringResult = this.GetKvPref<string>(key, innerString);
        if (innerStringResult != innerString)
        {
            tempFunc = (k) =>
            {
                return this.GetKvPref<string>(k);
            };
            methodDict[key] = tempFunc;
            result = tempFunc(key);
            return result;
        }

        // Fallback for keys found in neither store. An absent key reads as false, because GetInt
        // returns 0 and the bool branch compares it to 1.
        tempFunc = (k) =>
        {
            return this.GetKvPref<bool>(k);
        };
        methodDict[key] = tempFunc;
        result = tempFunc(key);
        return result;
    }

    /// <summary>
    /// 设置内存存储值，可以触发事件
    /// </summary>
    /// <param name="messages">可选额外参数</param> 
    public void SetKv<T>(string key, T value, params object[] messages)
    {
        // A key not yet in the dictionary reports default(T) as its old value to listeners.
        T oldValue = default(T);
        Dictionary<string, T> dict = GetDict<T>();
        if (dict.ContainsKey(key))
        {
            oldValue = dict[key];
        }
        // The value is stored before any listener runs, so listeners that read the key through
        // GetKv see the new value.
        dict[key] = value;

        // Listeners
        List<Action<string, T, T, object[]>> tempListeners = GetListeners<T>(key);
        // Iterating from the end lets a listener unregister itself during the call without
        // skipping the others. Exceptions here are not caught: the value is already stored, but
        // any listeners left to run are skipped and the exception reaches the caller.
        for (int i = tempListeners.Count - 1; i >= 0; --i)
        {
            tempListeners[i](key, oldValue, value, messages);
        }

        //object内置监听
        List<Action<string, object, object, object[]>> objListeners = GetObjListeners(key);
        // Gets the same old and new values, boxed to object, after all typed listeners have run.
        for (int i = objListeners.Count - 1; i >= 0; --i)
        {
            objListeners[i](key, oldValue, value, messages);
        }
        //key监听
        List<Action<string, object[]>> keyListeners = GetKeyListeners(key);
        for (int i = keyListeners.Count - 1; i >= 0; --i)
        {
            // Exceptions from key-only listeners are swallowed, so one failing handler does not
            // stop the rest. SetKvPref does not do this.
            try
            {
                keyListeners[i](key, messages);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Read-modify-write. GetKv stores default(T) for a missing key first, so editFunc receives 0,
    /// false or null. For example, SetKv&lt;int&gt;(BOX_COUNT, n =&gt; n + 1) on an absent key
    /// stores 1.
    /// </summary>
    public void SetKv<T>(string key, Func<T, T> editFunc, params object[] messages)
    {
        T oldValue = GetKv<T>(key);
        T newValue = editFunc(oldValue);
        SetKv<T>(key, newValue, messages);
    }

    public T GetKv<T>(string key)
    {
        return GetKv<T>(key, default(T));
    }

    /// <summary>
    /// When the key is missing, defValue is both returned and written into the dictionary. A later
    /// ContainsKey&lt;T&gt; then returns true, and a read without a default returns defValue
    /// instead of default(T).
    /// </summary>
    public T GetKv<T>(string key, T defValue)
    {
        T value = defValue;
        Dictionary<string, T> dict = GetDict<T>();
        if (dict.ContainsKey(key))
        {
            value = dict[key];
        }
        else
        {
            dict[key] = value;
        }
        return value;
    }

    /// <summary>
    /// 读取一个PlayerPrefs存储key是否存在
    /// </summary>
    public bool ContainsKvPref(string key)
    {
        // Only checks PlayerPrefs. It says nothing about the in-memory dictionaries.
        return PlayerPrefs.HasKey(key);
    }
    #endregion  

    #region key-value persistence
    /// <summary>
    /// Writes by TypeCode. Strings are written as strings, int as int, float as float, bool as int
    /// 1/0, and long as its ToString text. For other types nothing is written, yet the listeners
    /// below still fire.
    /// </summary>
    public void SetKvPref<T>(string key, T value, params object[] messages)
    {
        // The old value comes from the one-argument GetKvPref, which has no Int64 case. For long
        // keys, listeners therefore always get 0 as the old value.
        T oldValue = GetKvPref<T>(key);
        // A null string value fails at value.ToString() before anything is stored.
        switch (Type.GetTypeCode(typeof(T)))
        {
            case TypeCode.String:
                {
                    PlayerPrefs.SetString(key, value.ToString());
                    break;
                }
            case TypeCode.Int32:
                {
                    PlayerPrefs.SetInt(key, (int)Convert.ChangeType(value, typeof(int)));
                    break;
                }
            case TypeCode.Single:
                {
                    PlayerPrefs.SetFloat(key, (float)Convert.ChangeType(value, typeof(float)));
                    break;
                }
            case TypeCode.Boolean:
                {
                    // Writing as 1 or 0 is what lets the bool read in GetKvPref treat 1 as true
                    // and any other stored int as false.
                    PlayerPrefs.SetInt(key, (bool)Convert.ChangeType(value, typeof(bool)) == true ? 1 : 0);
                    break;
                }

            // Stored as text because PlayerPrefs has no 64-bit integer setter. SetInt would not
            // hold values beyond the int range.
            case TypeCode.Int64:
                {
                    PlayerPrefs.SetString(key, value.ToString());
                    break;
                }
        }

        // Listeners
        List<Action<string, T, T, object[]>> tempListeners = GetListeners<T>(key);
        // The listener tables are shared with SetKv, so a listener registered on a key fires for
        // writes to either store under that name.
        for (int i = tempListeners.Count - 1; i >= 0; --i)
        {
            tempListeners[i](key, oldValue, value, messages);
        }

        //object内置监听
        List<Action<string, object, object, object[]>> objListeners = GetObjListeners(key);
        for (int i = objListeners.Count - 1; i >= 0; --i)
        {
            objListeners[i](key, oldValue, value, messages);
        }
        //key监听
        List<Action<string, object[]>> keyListeners = GetKeyListeners(key);
        // Unlike SetKv, exceptions here are not caught, so a failing key-only listener stops the
        // rest and reaches the caller.
        for (int i = keyListeners.Count - 1; i >= 0; --i)
        {
            keyListeners[i](key, messages);
        }
    }

    /// <summary>
    /// This overload takes no messages, so listeners get an empty messages array. A missing key
    /// passes default(T) to editFunc, as the one-argument read returns it.
    /// </summary>
    public void SetKvPref<T>(string key, Func<T, T> editFunc)
    {
        T oldValue = GetKvPref<T>(key);
        T newValue = editFunc(oldValue);
        SetKvPref<T>(key, newValue);
    }

    /// <summary>
    /// Reads without a caller default, so absent keys give PlayerPrefs' own defaults ("" , 0, 0f),
    /// converted to T.
    /// </summary>
    public T GetKvPref<T>(string key)
    {
        T result = default(T);
        switch (Type.GetTypeCode(typeof(T)))
        {
            case TypeCode.String:
                {
                    result = (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T));
                    break;
                }
            case TypeCode.Int32:
                {
                    result = (T)Convert.ChangeType(PlayerPrefs.GetInt(key), typeof(T));
                    break;
                }
            case TypeCode.Single:
                {
                    result = (T)Convert.ChangeType(PlayerPrefs.GetFloat(key), typeof(T));
                    break;
                }
            case TypeCode.Boolean:
                {
                    // Only a stored 1 reads as true. For example, a key holding 2 reads as false.
                    result = (T)Convert.ChangeType(PlayerPrefs.GetInt(key) == 1, typeof(T));
                    break;
                }
            // Long and every other type fall here and return default(T). A persisted long can
            // therefore only be read through the overload that takes a default.
            default:
                {
                    break;
                }
        }
        return result;
    }

    /// <summary>
    /// Passes defValue to PlayerPrefs as the fallback, converted to that store's type, and converts
    /// the result back to T.
    /// </summary>
    public T GetKvPref<T>(string key, T defValue)
    {
        T result = default(T);
        switch (Type.GetTypeCode(typeof(T)))
        {
            case TypeCode.String:
                {
                    // defValue.ToString() is called even when the key exists, so a null default
                    // throws.
                    result = (T)Convert.ChangeType(PlayerPrefs.GetString(key, defValue.ToString()), typeof(T));
                    break;
                }
            case TypeCode.Int32:
                {
                    result = (T)Convert.ChangeType(PlayerPrefs.GetInt(key, (int)Convert.ChangeType(defValue, typeof(int))), typeof(T));
                    break;
                }
            case TypeCode.Single:
                {
                    result = (T)Convert.ChangeType(PlayerPrefs.GetFloat(key, (float)Convert.ChangeType(defValue, typeof(float))), typeof(T));
                    break;
                }
            case TypeCode.Boolean:
                {
                    // A true default becomes 1 and a false default becomes 0 in the int fallback,
                    // and the same "== 1" rule is not applied here. Convert.ChangeType turns any
                    // nonzero stored int into true.
                    result = (T)Convert.ChangeType(PlayerPrefs.GetInt(key, (bool)Convert.ChangeType(defValue, typeof(bool)) == true ? 1 : 0), typeof(T));
                    break;
                }
            // Parses the stored string with Convert.ChangeType. For example, "12345" becomes
            // 12345L, and a default of 0 becomes the fallback text "0".
            case TypeCode.Int64:
                {
                    result = (T)Convert.ChangeType(PlayerPrefs.GetString(key, defValue.ToString()), typeof(T));
                    break;
                }
        }
        return result;
    }
    #endregion

    #region Kv-listener
    //key-value
    public void RegisterKvListener<T>(string key, Action<string, T, T, object[]> listener)
    {
        // The Contains check keeps one copy of each delegate per key, so registering the same
        // handler twice still calls it once per set.
        List<Action<string, T, T, object[]>> keyListeners = GetListeners<T>(key);
        if (!keyListeners.Contains(listener))
        {
            keyListeners.Add(listener);
        }
    }

    public void UnregisterKvListener<T>(string key, Action<string, T, T, object[]> listener)
    {
        List<Action<string, T, T, object[]>> keyListeners = GetListeners<T>(key);
        if (keyListeners.Contains(listener))
        {
            keyListeners.Remove(listener);
        }
    }

    /// <summary>
    /// Maps a key string to one List of typed listeners. Each key holds a list for a single T at a
    /// time.
    /// </summary>
    protected Hashtable kvListeners = new Hashtable();

    /// <summary>
    /// Returns the list for this key and T, creating it when absent, so callers can add to it
    /// directly.
    /// </summary>
    public List<Action<string, T, T, object[]>> GetListeners<T>(string key)
    {
        List<Action<string, T, T, object[]>> keyListeners = null;
        if (kvListeners.ContainsKey(key))
        {
            // If the stored list was made for a different T, this test fails and the list is
            // replaced below. For example, an int listener on "x" is dropped the first time "x" is
            // set or looked up as bool.
            if (kvListeners[key] is List<Action<string, T, T, object[]>>)
            {
                keyListeners = kvListeners[key] as List<Action<string, T, T, object[]>>;
            }
        }
        else
        {
            keyListeners = new List<Action<string, T, T, object[]>>();
            kvListeners[key] = keyListeners;
        }
        // Reached when the key was absent or held a list of another type.
        if (keyListeners == null)
        {
            keyListeners = new List<Action<string, T, T, object[]>>();
            kvListeners[key] = keyListeners;
        }
        return keyListeners;
    }

    //object
    public void RegisterObjListener(string key, Action<string, object, object, object[]> listener)
    {
        // Object listeners take boxed old and new values, so one handler can serve keys of any
        // value type.
        List<Action<string, object, object, object[]>> keyListeners = GetObjListeners(key);
        if (!keyListeners.Contains(listener))
        {
            keyListeners.Add(listener);
        }
    }

    public void UnregisterObjListener(string key, Action<string, object, object, object[]> listener)
    {
        List<Action<string, object, object, object[]>> keyListeners = GetObjListeners(key);
        if (keyListeners.Contains(listener))
        {
            keyListeners.Remove(listener);
        }
    }

    /// <summary>
    /// Object listeners are kept apart from the typed table, so they are unaffected by the type
    /// replacement in GetListeners.
    /// </summary>
    protected Dictionary<string, List<Action<string, object, object, object[]>>> objListeners = new Dictionary<string, List<Action<string, object, object, object[]>>>();

    /// <summary>
    /// Creates and stores an empty list for an unknown key, so every key that is set ends up with
    /// an entry here.
    /// </summary>
    public List<Action<string, object, object, object[]>> GetObjListeners(string key)
    {
        List<Action<string, object, object, object[]>> keyListeners = null;
        if (objListeners.ContainsKey(key))
        {
            keyListeners = objListeners[key];
        }
        else
        {
            keyListeners = new List<Action<string, object, object, object[]>>();
            objListeners[key] = keyListeners;
        }
        if (keyListeners == null)
        {
            keyListeners = new List<Action<string, object, object, object[]>>();
            objListeners[key] = keyListeners;
        }
        return keyListeners;
    }

    //key
    public void RegisterKeyListener(string key, Action<string, object[]> listener)
    {
        List<Action<string, object[]>> keyListeners = GetKeyListeners(key);
        if (!keyListeners.Contains(listener))
        {
            keyListeners.Add(listener);
        }
    }

    public void UnregisterKeyListener(string key, Action<string, object[]> listener)
    {
        List<Action<string, object[]>> keyListeners = GetKeyListeners(key);
        if (keyListeners.Contains(listener))
        {
            keyListeners.Remove(listener);
        }
    }

    protected Dictionary<string, List<Action<string, object[]>>> keyListeners = new Dictionary<string, List<Action<string, object[]>>>();

    /// <summary>
    /// Returns the key-only listener list for this key, creating an empty one for an unknown key.
    /// </summary>
    public List<Action<string, object[]>> GetKeyListeners(string key)
    {
        // This local hides the field of the same name, so the field is reached through this.
        List<Action<string, object[]>> keyListeners = null;
        if (this.keyListeners.ContainsKey(key))
        {
            keyListeners = this.keyListeners[key];
        }
        else
        {
            keyListeners = new List<Action<string, object[]>>();
            this.keyListeners[key] = keyListeners;
        }
        return keyListeners;
    }
    #endregion

    #region bidirectional

    /// <summary>
    /// Maps a key of any type to a single answer delegate, stored as object. Ask must use the same
    /// delegate type that was added.
    /// </summary>
    protected Hashtable anwserFuncs = new Hashtable();

    /// <summary>
    /// Only the first delegate for a key is kept, and later adds are ignored. Call RemoveAnwser
    /// first to replace one.
    /// </summary>
    public void AddAnwser<TKey, TInput, TResult>(TKey key, Func<TInput, TResult> anwserFunc)
    {
        if (!anwserFuncs.ContainsKey(key))
        {
            anwserFuncs[key] = anwserFunc;
        }
    }

    /// <summary>
    /// Forwards with TKey fixed to int. Boxed int keys compare by value in the Hashtable, so both
    /// forms reach the same entry.
    /// </summary>
    public void AddAnwser<TInput, TResult>(int key, Func<TInput, TResult> anwserFunc)
    {
        AddAnwser<int, TInput, TResult>(key, anwserFunc);
    }

    public void AddAnwser<TKey, TResult>(TKey key, Func<TResult> anwserFunc)
    {
        if (!anwserFuncs.ContainsKey(key))
        {
            anwserFuncs[key] = anwserFunc;
        }
    }

    public void AddAnwser<TResult>(int key, Func<TResult> anwserFunc)
    {
        AddAnwser<int, TResult>(key, anwserFunc);
    }

    /// <summary>
    /// Removing a key that is not present does nothing.
    /// </summary>
    public void RemoveAnwser<TKey>(TKey key)
    {
        anwserFuncs.Remove(key);
    }

    public void RemoveAnwser(int key)
    {
        RemoveAnwser<int>(key);
    }

    /// <summary>
    /// Returns default(TResult) when no delegate is registered for the key.
    /// </summary>
    public TResult Ask<TKey, TInput, TResult>(TKey key, TInput input)
    {
        TResult result = default(TResult);
        // The Hashtable indexer returns null for a missing key, which is how the default-result
        // case is detected without ContainsKey.
        if (anwserFuncs[key] != null)
        {
            // The stored delegate must be exactly Func<TInput, TResult>. Otherwise the as-cast
            // yields null, and calling it throws NullReferenceException.
            Func<TInput, TResult> func = anwserFuncs[key] as Func<TInput, TResult>;
            result = func(input);
        }
        return result;
    }

    public TResult Ask<TInput, TResult>(int key, TInput input)
    {
        return Ask<int, TInput, TResult>(key, input);
    }

    /// <summary>
    /// Variant for parameterless answers, registered through AddAnwser with Func&lt;TResult&gt;.
    /// The same rules apply: a missing key gives default(TResult), and a mismatched delegate type
    /// makes the call throw.
    /// </summary>
    public TResult Ask<TKey, TResult>(TKey key)
    {
        TResult result = default(TResult);
        if (anwserFuncs[key] != null)
        {
            Func<TResult> func = anwserFuncs[key] as Func<TResult>;
            result = func();
        }
        return result;
    }

    public TResult Ask<TResult>(int key)
    {
        return Ask<int, TResult>(key);
    }

    #endregion
}
