using System;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// A table to generate: its row class and the resource path of its data.
    /// </summary>
    public class GenerateInfo
    {
        public Type type;
        public string path;

        public GenerateInfo(Type type, string path)
        {
            this.type = type;
            this.path = path;
        }
    }
}
