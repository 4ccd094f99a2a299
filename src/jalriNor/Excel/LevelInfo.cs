using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{
    /// <summary>
    /// A word level section; path1 is its view.
    /// </summary>
    [Serializable]
    public class LevelInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string path1;

        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }
    }
}
