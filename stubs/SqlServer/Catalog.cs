// Stand-in for SQL Server: master's list of databases (sysdatabases), one SQLite file per database.
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public class Catalog
    {
        public readonly string DataFolder;
        private readonly string masterFile;

        public Catalog(string dataFolder)
        {
            DataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            masterFile = Path.Combine(dataFolder, "master.mdf");
            using (SqliteConnection master = Open(masterFile))
            {
                Execute(master, "CREATE TABLE IF NOT EXISTS sysdatabases (name TEXT PRIMARY KEY COLLATE NOCASE, filename TEXT)");
                // Only master and msdb are listed here, whereas SQL Server's catalog also holds
                // model and tempdb.
                foreach (string name in new[] { "master", "msdb" })
                {
                    string file = Path.Combine(dataFolder, name + ".mdf");
                    using (Open(file)) { }
                    Execute(master, "INSERT OR IGNORE INTO sysdatabases (name, filename) VALUES (@name, @file)", name, file);
                }
            }
        }

        /// <summary>The database's file and its name as created, or null when there is no such database.</summary>
        public string FileOf(string name, out string canonicalName)
        {
            canonicalName = null;
            using (SqliteConnection master = Open(masterFile))
            using (SqliteCommand command = new SqliteCommand("SELECT name, filename FROM sysdatabases WHERE name = @name", master))
            {
                command.Parameters.AddWithValue("@name", name);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read()) return null;
                    canonicalName = reader.GetString(0);
                    return reader.GetString(1);
                }
            }
        }

        public string FileOf(string name)
        {
            string canonicalName;
            return FileOf(name, out canonicalName);
        }

        public void Add(string name, string file)
        {
            using (SqliteConnection master = Open(masterFile))
                Execute(master, "INSERT INTO sysdatabases (name, filename) VALUES (@name, @file)", name, file);
        }

        /// <summary>Opens (and creates) a database file; stored procedures live in its sys_procedures table.</summary>
        public static SqliteConnection Open(string file)
        {
            SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
            connection.Open();
            Execute(connection, "CREATE TABLE IF NOT EXISTS sys_procedures (name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT)");
            return connection;
        }

        private static void Execute(SqliteConnection connection, string sql, params string[] values)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                if (values.Length > 0)
                {
                    command.Parameters.AddWithValue("@name", values[0]);
                    command.Parameters.AddWithValue("@file", values[1]);
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
