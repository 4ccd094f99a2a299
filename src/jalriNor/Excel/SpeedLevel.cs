/*
 * ORM row for one speed level, keyed by id. It has the same layout as ClassicLevel but no gift
 * icon. Equality compares ids only, and DataId is an unstored alias of id.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{
    [Serializable]
    public class SpeedLevel : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;
        [Column(Upgrade = true)]
        public int levelIndex;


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
        /// The argument must be a SpeedLevel, or the cast throws before the ids are compared.
        /// </summary>
        public override bool Equals(object obj) {
            return
                this.id.Equals(((SpeedLevel)obj).id);
        }

        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { this.id = value; } }

    }

}
