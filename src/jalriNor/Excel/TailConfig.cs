using System;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Excel;

namespace jalriNor.Excel
{ 
/// <summary>
/// 拖尾配置
/// </summary>
[Serializable]
public class TailConfig : IDataItem<string>
{
	/// <summary>
	/// 编号
	/// </summary>
	[Column(IsPrimaryKey = true)]
	public string id;
	/// <summary>
	/// 排序（客户端不用管）
	/// </summary>
	[Column(Upgrade = true)]
	public int sort;
	/// <summary>
	/// 名称
	/// </summary>
	[Column(Upgrade = true)]
	public string name;
	/// <summary>
	/// 拖尾路径
	/// </summary>
	[Column(Upgrade = true)]
	public string path;

	/// <summary>
	/// Upgrade columns are refreshed from the table data; unlock and isCheck carry no Column
	/// attribute and hold per-player state.
	/// </summary>
	[Column(Upgrade = true)]
	public string uiPath;

	[Column(Upgrade = true)]
	public string iconName;
	/// <summary>
	/// 解锁类型
	/// </summary>
	[Column(Upgrade = true)]
	public string type;
	/// <summary>
	/// 解锁条件
	/// </summary>
	[Column(Upgrade = true)]
	public string unlockContext;
	/// <summary>
	/// 是否已解锁
	/// </summary>
	public  bool unlock;
	public bool isCheck;
	/// <summary>
	/// 需要解锁的案件数量
	/// </summary>
	[Column(Upgrade = true)]
	public int unlockCount;


	public override bool Equals(object obj)
	{
		// Compares by id only and throws for null or a non-TailConfig argument. GetHashCode is not
		// overridden to match, so hash-based collections may not treat equal ids as the same key.
		return id.Equals(((TailConfig)obj).id);
	}

	/// <summary>
	/// Ignored by the ORM because it only mirrors id, which is already the primary key.
	/// </summary>
	[Column(Ignore = true)]
	public  virtual string DataId {
			get
			{
				return id;
			}
			set
			{
				this.id = value;
			}
		}
}
}
