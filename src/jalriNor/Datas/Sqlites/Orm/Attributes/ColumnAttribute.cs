using System;

namespace jalriNor.Datas.Sqlites.Orm.Attributes
{
    /// <summary>
    /// Marks a row field: the primary key, a value the data refreshes (Upgrade), or no column (Ignore).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool Upgrade { get; set; }
        public bool Ignore { get; set; }
    }
}
