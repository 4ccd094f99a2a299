/*
 * ORM row describing one classic level, keyed by id. The columns marked Upgrade hold the level's
 * design data. The controllers cast gameMode to Control.GameMode and split levelInfo on commas
 * into clip names. firstStart and complete are plain fields with no column attribute.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{
    [Serializable]
    public class ClassicLevel : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;
        [Column(Upgrade = true)]
        public int levelIndex;

        [Column(Upgrade = true)]
        public int giftIcon;

        [Column(Upgrade = true)]
        public string name;     // 名称

        [Column(Upgrade = true)]
        public string levelInfo;// 关卡信息：clip,clip,clip...

        /// <summary>
        ///     是否第一次进入该关卡
        /// </summary>
        public bool firstStart;
        
        // 是否通关
        public bool complete;

        [Column(Upgrade = true)]
        public string target;   // 任务

        [Column(Upgrade = true)]
        public string tip;      // 小贴士

        [Column(Upgrade = true)]
        public int gameMode;    // 游戏模式

        [Column(Upgrade = true)]
        public int maxScore;    // 最大得分
        [Column(Upgrade = true)]
        public float maxTime;   // 持续时间

        /// <summary>
        /// Two levels are equal when their ids match. The argument must be a ClassicLevel, or the
        /// cast throws.
        /// </summary>
        public override bool Equals(object obj) {
            return
                this.id.Equals(((ClassicLevel)obj).id);
        }

        /// <summary>
        /// DataId is excluded from the table and just reads and writes id.
        /// </summary>
        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { this.id = value; } }

    }

}
