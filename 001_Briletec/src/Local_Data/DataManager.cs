/*
 * Each row type gets one shared static instance whose methods open their own SQLite connection and
 * dispose it before returning, so no connection or transaction spans two calls. CreateDB must make
 * the tables first; the reads and writes do not create them.
 */
using Briletec.DependencyServices;
using Briletec.Helper;
using SQLite;
using System;
using System.Collections.Generic;

namespace Briletec.Local_Data
{
    /// <summary>
    /// One per row type; every call opens the database file that the repositories share.
    /// </summary>
    public class DataManager<T> : IDataManager where T : new()
    {
        public static DataManager<T> Instance { get; } = new DataManager<T>();

        public SQLiteConnection GetConnection()
        {
            return new SQLiteConnection(Constants.DatabasePath, Constants.Flags);
        }

        public void CreateDB(Type[] tables)
        {
            using (var db = GetConnection())
                db.CreateTables(CreateFlags.None, tables);
        }

        /// <summary>
        /// An empty table gives default(T), and SQLite decides which row comes first.
        /// </summary>
        public T Get()
        {
            using (var db = GetConnection())
                return db.Table<T>().FirstOrDefault();
        }

        public List<T> GetAll()
        {
            using (var db = GetConnection())
                return db.Table<T>().ToList();
        }

        public void InsertOrReplace(T item)
        {
            using (var db = GetConnection())
                db.InsertOrReplace(item);
        }

        /// <summary>
        /// These are plain inserts, so a row whose primary key already exists throws instead of
        /// replacing.
        /// </summary>
        public void InsertAll(List<T> items)
        {
            using (var db = GetConnection())
                db.InsertAll(items);
        }

        public void DeleteAll()
        {
            using (var db = GetConnection())
                db.DeleteAll<T>();
        }
    }
}
