/*
 * A colour-change gate skin row whose only stored column is its text key, id.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Excel
{
    /// <summary>
    /// A colour-change gate skin.
    /// </summary>
    [Serializable]
    public class ChangeConfig : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        /// <summary>
        /// DataId is a property and Columns reads only fields, so it is never a column.
        /// </summary>
        [Column(Ignore = true)]
        public virtual string DataId { get { return id; } set { id = value; } }
    }
}
