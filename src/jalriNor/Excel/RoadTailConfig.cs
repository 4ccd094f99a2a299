/*
 * Road-tail skin row stored through the ORM and keyed by id. Its data columns are marked for
 * upgrade, and DataId is excluded as a column.
 */
using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;


namespace jalriNor.Excel {
    [Serializable]
    public class RoadTailConfig:IDataItem<string> {

        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public int sort;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string iconName;

        [Column(Upgrade = true)]
        public string roadID;

        [Column(Upgrade = true)]
        public string tailID;

        [Column(Upgrade = true)]
        public string type;

        [Column(Upgrade = true)]
        public string unlockContext;

        /// <summary>
        /// These two fields carry no Column attribute. RewardManager sets unlock and saves it
        /// through the model's Update.
        /// </summary>
        public bool unlock;
        public bool isCheck;

        [Column(Upgrade = true)]
        public int unlockCount;

        [Column(Ignore = true)]
        public virtual string DataId {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Equality uses id only. The cast throws InvalidCastException for an object of another
        /// type.
        /// </summary>
        public override bool Equals(object obj) {
            return this.id.Equals(((RoadTailConfig)obj).id);
        }
    }
}
