namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// A table row, known by its id.
    /// </summary>
    public interface IDataItem<TKey>
    {
        TKey DataId { get; set; }
    }
}
