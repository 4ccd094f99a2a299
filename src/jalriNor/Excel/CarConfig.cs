using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{
    /// <summary>
    /// A car skin. type "gold" is bought for unlockCount gold; any other type names the GameContext
    /// counter that unlocks it at unlockCount.
    /// </summary>
    [Serializable]
    public class CarConfig : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public int sort;

        [Column(Upgrade = true)]
        public string path;

        [Column(Upgrade = true)]
        public string type;

        [Column(Upgrade = true)]
        public string unlockContext;

        [Column(Upgrade = true)]
        public int unlockCount;

        public bool unlock;

        public bool isCheck;

        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }
    }
}
