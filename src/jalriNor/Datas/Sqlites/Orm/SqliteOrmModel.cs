/*
 * Stores row classes in a SQLite file and builds every SQL statement by reflection over the row
 * class: Columns picks the fields, Quote wraps the names, and Execute binds each field as a $name
 * parameter. The constructor opens one connection that all later calls share, then passes this
 * object as the IOrm to the subclass's Generator, inside a single transaction. SelectAll rebuilds
 * objects by matching each reader column to the same field array by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;
using UnityEngine;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// A SQLite file in the data folder with one table per row class. A table's columns are the
    /// class's public fields, except those marked Column(Ignore = true); rows come back in the order
    /// they were inserted.
    /// </summary>
    public abstract class SqliteOrmModel : IOrm
    {
        private SqliteConnection connection;

        /// <summary>
        /// Opens the file and lets the generator create and refresh the tables.
        /// </summary>
        protected SqliteOrmModel()
        {
            // Does nothing if the folder already exists. It makes sure SQLite can create the file
            // there.
            Directory.CreateDirectory(Application.persistentDataPath);
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            // GetDbName and NewGenerator run inside this base constructor, before the subclass
            // constructor body, so overrides must not depend on fields that constructor sets.
            builder.DataSource = Path.Combine(Application.persistentDataPath, GetDbName());
            connection = new SqliteConnection(builder.ToString());
            connection.Open();
            Generator generator = NewGenerator();
            // All of the generation commits at once. If Generate throws, the transaction is
            // disposed without Commit and its changes are rolled back.
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                generator.Generate(this, generator.GetGenerateInfos());
                transaction.Commit();
            }
        }

        protected abstract string GetDbName();

        protected abstract Generator NewGenerator();

        public List<T> SelectAll<T>()
        {
            List<T> items = new List<T>();
            foreach (object item in ((IOrm)this).SelectAll(typeof(T)))
            {
                // The cast requires T to be the row class itself or one of its bases.
                items.Add((T)item);
            }
            return items;
        }

        /// <summary>
        /// Writes every column of the row whose primary key matches the item's.
        /// </summary>
        public void Update<T>(T item)
        {
            FieldInfo[] fields = Columns(item.GetType());
            // Takes the first field marked IsPrimaryKey as the key for the WHERE clause.
            FieldInfo key = Array.Find(fields, f =>
            {
                ColumnAttribute column = f.GetCustomAttribute<ColumnAttribute>();
                return column != null && column.IsPrimaryKey;
            });
            // For RoadConfig this gives UPDATE "RoadConfig" SET "id" = $id, "sort" = $sort,
            // "mPath" = $mPath, "unlock" = $unlock WHERE "id" = $id, with the columns in the order
            // reflection returns them.
            Execute("UPDATE " + Quote(item.GetType().Name) + " SET " + string.Join(", ", Array.ConvertAll(fields, f => Quote(f.Name) + " = $" + f.Name))
                + " WHERE " + Quote(key.Name) + " = $" + key.Name, item, fields);
        }

        IList IOrm.SelectAll(Type type)
        {
            FieldInfo[] fields = Columns(type);
            List<object> items = new List<object>();
            using (SqliteCommand command = connection.CreateCommand())
            {
                // The SELECT lists the columns in the same order as fields, so reader index i
                // matches fields[i]. ORDER BY rowid returns the rows in insertion order.
                command.CommandText = "SELECT " + string.Join(", ", Array.ConvertAll(fields, f => Quote(f.Name)))
                    + " FROM " + Quote(type.Name) + " ORDER BY rowid";
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Activator.CreateInstance needs a public parameterless constructor on the
                        // row class.
                        object item = Activator.CreateInstance(type);
                        for (int i = 0; i < fields.Length; i++)
                        {
                            // A NULL column leaves the field at its default. Otherwise the SQLite
                            // value is converted to the field type; for example, an INTEGER 1 read
                            // as a long becomes true for a bool, or 1 for an int.
                            if (!reader.IsDBNull(i))
                                fields[i].SetValue(item, Convert.ChangeType(reader.GetValue(i), fields[i].FieldType, CultureInfo.InvariantCulture));
                        }
                        items.Add(item);
                    }
                }
            }
            return items;
        }

        void IOrm.CreateTable(Type type)
        {
            List<string> columns = new List<string>();
            foreach (FieldInfo field in Columns(type))
            {
                ColumnAttribute column = field.GetCustomAttribute<ColumnAttribute>();
                Type t = field.FieldType;
                // Strings become TEXT, float and double become REAL, and every other type, such as
                // int or bool, becomes INTEGER. CarConfig, for example, gets "id" TEXT PRIMARY KEY
                // and "sort" INTEGER.
                columns.Add(Quote(field.Name) + (t == typeof(string) ? " TEXT" : t == typeof(float) || t == typeof(double) ? " REAL" : " INTEGER")
                    + (column != null && column.IsPrimaryKey ? " PRIMARY KEY" : ""));
            }
            // With IF NOT EXISTS an existing table is left unchanged, so fields added to the class
            // later do not become columns in it.
            Execute("CREATE TABLE IF NOT EXISTS " + Quote(type.Name) + " (" + string.Join(", ", columns) + ")", null, null);
        }

        void IOrm.Insert(object item)
        {
            FieldInfo[] fields = Columns(item.GetType());
            // The insert writes every column, including the key, so a duplicate primary key makes
            // SQLite reject it and ExecuteNonQuery throw.
            Execute("INSERT INTO " + Quote(item.GetType().Name) + " (" + string.Join(", ", Array.ConvertAll(fields, f => Quote(f.Name)))
                + ") VALUES (" + string.Join(", ", Array.ConvertAll(fields, f => "$" + f.Name)) + ")", item, fields);
        }

        void IOrm.Update(object item)
        {
            // Calls the generic Update with T as object. The table and columns come from the
            // item's runtime type, not from T.
            Update(item);
        }

        /// <summary>
        /// Runs the statement with the item's columns as the parameters $field.
        /// </summary>
        private void Execute(string sql, object item, FieldInfo[] fields)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                // CREATE TABLE passes a null item, so it binds no parameters.
                if (item != null)
                {
                    foreach (FieldInfo field in fields)
                    {
                        // The parameter names match the $name placeholders built in the SQL. A
                        // null field is bound as DBNull, which stores NULL.
                        command.Parameters.AddWithValue("$" + field.Name, field.GetValue(item) ?? DBNull.Value);
                    }
                }
                command.ExecuteNonQuery();
            }
        }

        private static FieldInfo[] Columns(Type type)
        {
            // Only public instance fields count, so properties and private fields are never
            // columns. A field without a Column attribute is a column.
            return Array.FindAll(type.GetFields(BindingFlags.Public | BindingFlags.Instance), f =>
            {
                ColumnAttribute column = f.GetCustomAttribute<ColumnAttribute>();
                return column == null || !column.Ignore;
            });
        }

        private static string Quote(string name)
        {
            // Wraps the name in double quotes so it is read as an identifier, which lets a field
            // named "type" work as a column name.
            return "\"" + name + "\"";
        }
    }
}
