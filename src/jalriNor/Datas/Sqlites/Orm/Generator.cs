/*
 * Abstract contract: a subclass supplies a list of GenerateInfo entries and then generates from
 * them through an IOrm instance.
 */
using System.Collections.Generic;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Cs;

namespace jalriNor.Datas.Sqlites.Orm
{
    public abstract class Generator
    {
        #region 方法
        public abstract List<GenerateInfo> GetGenerateInfos();

        public abstract void Generate(IOrm sqliteHelper, List<GenerateInfo> generateInfos);
        #endregion

    }
}
