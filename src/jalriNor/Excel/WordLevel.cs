/*
 * Describes one word level record stored through the Sqlite ORM. It is keyed by id, and its level
 * id list and item counts are marked with Upgrade columns.
 */
using Zenritix.Debug;
using UnityEngine;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using System;

namespace jalriNor.Excel
{
	[Serializable]
	public class WordLevel : IDataItem<string>{
		/// <summary>
		/// The primary key, also exposed through DataId.
		/// </summary>
		[Column(IsPrimaryKey = true)]
		public string id;

        [Column(Upgrade = true)]
        public int levelIndex;//逻辑顺序关卡Id

		[Column(Upgrade = true)]
		public string name;

		/// <summary>
		/// Comma-separated ids, in the format that WordLevelManager.InitLevels splits.
		/// </summary>
		[Column(Upgrade = true)]
		public string levelInfo;//多个LevelInfo，Id用','分割配置

		/// <summary>
		/// These two flags carry no Column attribute, unlike the configured fields.
		/// </summary>
		public bool firstStart;
		public bool complete;

		[Column(Upgrade = true)]
		public int gameMode;

		[Column(Upgrade = true)]
		public int spannerCount;

		[Column(Upgrade = true)]
		public int hammerCount;

		[Column(Upgrade = true)]
		public int toolkitCount;

		[Column(Upgrade = true)]
		public int screwCount;

		[Column(Upgrade = true)]
		public int screwdriverCount;

		[Column(Upgrade = true)]
		public int nutCount;

		[Column(Upgrade = true)]
		public int sprayCount;

		[Column(Upgrade = true)]
		public int boxCount;

		/// <summary>
		/// Equality depends on id alone, and obj must be a WordLevel or the cast throws.
		/// </summary>
		public override bool Equals(object obj)
		{
			return id.Equals(((WordLevel)obj).id);
		}

		/// <summary>
		/// gets the Data ID
		/// </summary>
		[Column(Ignore=true)]
		public virtual string DataId
		{
			get{ return id; }
			set{ id = value; }
		}
	}

}
