/*
 * Lists fourteen row types, each with its path Data/<type name>, and Generate merges each type's
 * JSON rows into its SQLite table. For each type it creates the table, indexes the stored rows by
 * DataId, builds an object from every JSON row by setting the fields its keys name, and then
 * inserts or upgrades.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;
using UnityEngine;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Excel;

/// <summary>
/// The game's tables, each filled from the JSON array at Resources/Data/&lt;table&gt;. A row new in
/// the data is inserted; a row already stored takes only its Column(Upgrade = true) values from the
/// data, so the player's unlock and complete state stays.
/// </summary>
public class SpeedCarGenerator : Generator
{
    public override List<GenerateInfo> GetGenerateInfos()
    {
        Type[] types = { typeof(ClassicLevel), typeof(SpeedLevel), typeof(WordLevel), typeof(LevelInfo), typeof(CarConfig),
            typeof(RoadConfig), typeof(RoadTailConfig), typeof(TailConfig), typeof(RoadTailColor), typeof(BarrierConfig),
            typeof(SpecialBarrierConfig), typeof(ChangeConfig), typeof(SpeedUpConfig), typeof(GoldItem) };
        List<GenerateInfo> infos = new List<GenerateInfo>();
        foreach (Type type in types)
        {
            infos.Add(new GenerateInfo(type, "Data/" + type.Name));
        }
        return infos;
    }

    public override void Generate(IOrm sqliteHelper, List<GenerateInfo> generateInfos)
    {
        foreach (GenerateInfo info in generateInfos)
        {
            sqliteHelper.CreateTable(info.type);
            Dictionary<string, object> stored = new Dictionary<string, object>();
            foreach (object item in sqliteHelper.SelectAll(info.type))
            {
                // If two stored rows share a DataId, the later one is kept.
                stored[((IDataItem<string>)item).DataId] = item;
            }

            JsonData datas = JsonMapper.ToObject(Resources.Load<TextAsset>(info.path).text);
            for (int i = 0; i < datas.Count; i++)
            {
                object item = Activator.CreateInstance(info.type);
                // Each JSON key must be the name of a public field of the type.
                foreach (string name in datas[i].Keys)
                {
                    JsonData d = datas[i][name];
                    // The JSON value is first unboxed to its own kind, then converted to the
                    // field's type with the invariant culture: a JSON 3 becomes 3f in a float
                    // field, and the string "1.5" becomes 1.5 in a double field.
                    object value = d.IsString ? (string)d : d.IsBoolean ? (bool)d : d.IsDouble ? (double)d : d.IsLong ? (long)d : (object)(int)d;
                    FieldInfo field = info.type.GetField(name);
                    field.SetValue(item, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                }

                object old;
                if (stored.TryGetValue(((IDataItem<string>)item).DataId, out old))
                {
                    bool changed = false;
                    // Only fields marked as Upgrade columns are compared, by boxed value equality.
                    foreach (FieldInfo field in info.type.GetFields())
                    {
                        ColumnAttribute column = field.GetCustomAttribute<ColumnAttribute>();
                        if (column != null && column.Upgrade && !Equals(field.GetValue(old), field.GetValue(item)))
                        {
                            field.SetValue(old, field.GetValue(item));
                            changed = true;
                        }
                    }
                    // A stored row is written back only when at least one Upgrade column differed.
                    if (changed)
                        sqliteHelper.Update(old);
                }
                else
                {
                    // A new row takes every value from the JSON.
                    sqliteHelper.Insert(item);
                }
            }
        }
    }
}
