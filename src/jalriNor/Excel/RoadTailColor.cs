using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{
    /// <summary>
    /// Whether the tail on a road (id = road id) takes the light colours.
    /// </summary>
    [Serializable]
    public class RoadTailColor : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public bool tail_color;

        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }
    }
}
