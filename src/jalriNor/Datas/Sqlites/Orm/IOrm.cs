using System;
using System.Collections;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// The store a Generator fills: one table per row class, named after it.
    /// </summary>
    public interface IOrm
    {
        /// <summary>
        /// Creates the table of the row class unless it exists.
        /// </summary>
        void CreateTable(Type type);

        IList SelectAll(Type type);

        void Insert(object item);

        void Update(object item);
    }
}
