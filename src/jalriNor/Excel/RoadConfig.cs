/*
 * A road skin row with key id, sort order, material path mPath and an unlock flag.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{
    /// <summary>
    /// A road skin; mPath is its material.
    /// </summary>
    [Serializable]
    public class RoadConfig : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        /// <summary>
        /// The Upgrade mark sets sort and mPath apart from unlock, which carries none.
        /// </summary>
        [Column(Upgrade = true)]
        public int sort;

        [Column(Upgrade = true)]
        public string mPath;

        /// <summary>
        /// A bool is stored as an INTEGER column, 0 or 1.
        /// </summary>
        public bool unlock;

        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }
    }
}
