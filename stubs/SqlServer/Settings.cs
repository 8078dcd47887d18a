// Part of the stand-in for Microsoft SQL Server (see Program.cs): its settings, from the command line or
// the environment, and the SQLite files it serves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public class Settings
    {
        public int Port = 1433;
        public string User;
        public string Password;
        public bool Verbose;
        string defaultDatabase;
        readonly Dictionary<string, string> catalogs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly List<KeyValuePair<string, string>> initScripts = new List<KeyValuePair<string, string>>();

        public static Settings Parse(string[] args)
        {
            Settings settings = new Settings();
            string port = Environment.GetEnvironmentVariable("SQLSTANDIN_PORT");
            if (!string.IsNullOrEmpty(port))
            {
                settings.Port = int.Parse(port, CultureInfo.InvariantCulture);
            }
            settings.User = Environment.GetEnvironmentVariable("SQLSTANDIN_USER");
            settings.Password = Environment.GetEnvironmentVariable("SQLSTANDIN_PASSWORD");
            string db = Environment.GetEnvironmentVariable("SQLSTANDIN_DB");
            if (!string.IsNullOrEmpty(db))
            {
                settings.AddDatabase(db);
            }

            for (int i = 0; i < args.Length; i++)
            {
                string name = args[i];
                if (name == "--verbose")
                {
                    settings.Verbose = true;
                    continue;
                }
                if (i + 1 >= args.Length)
                {
                    throw new ArgumentException("missing value of " + name);
                }
                string value = args[++i];
                switch (name)
                {
                    case "--port":
                        settings.Port = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--user":
                        settings.User = value;
                        break;
                    case "--password":
                        settings.Password = value;
                        break;
                    case "--db":
                        settings.AddDatabase(value);
                        break;
                    case "--init":
                        settings.initScripts.Add(Split(value));
                        break;
                    default:
                        throw new ArgumentException("unknown option " + name);
                }
            }
            if (string.IsNullOrEmpty(settings.User) || settings.Password == null)
            {
                throw new ArgumentException("the user and password that may log in must be set (--user, --password)");
            }
            if (settings.defaultDatabase == null && settings.catalogs.Count == 0)
            {
                throw new ArgumentException("no database file set (--db)");
            }
            return settings;
        }

        /// <summary>"Catalog=path" or "path"; a drive-less path holds no '=' before its first '/'.</summary>
        static KeyValuePair<string, string> Split(string value)
        {
            int equals = value.IndexOf('=');
            int slash = value.IndexOf('/');
            if (equals > 0 && (slash < 0 || equals < slash))
            {
                return new KeyValuePair<string, string>(value.Substring(0, equals), value.Substring(equals + 1));
            }
            return new KeyValuePair<string, string>(null, value);
        }

        void AddDatabase(string value)
        {
            KeyValuePair<string, string> pair = Split(value);
            if (pair.Key == null)
            {
                defaultDatabase = Path.GetFullPath(pair.Value);
            }
            else
            {
                catalogs[pair.Key] = Path.GetFullPath(pair.Value);
            }
        }

        /// <summary>The file that serves a catalog, or null when none does.</summary>
        public string DatabaseFile(string catalog)
        {
            string path;
            // A catalog with no file of its own, or an empty catalog name, is served from the
            // default file, which is null when no --db without a catalog was given. SQL Server
            // instead refuses a login to a database it does not have.
            if (!string.IsNullOrEmpty(catalog) && catalogs.TryGetValue(catalog, out path))
            {
                return path;
            }
            return defaultDatabase;
        }

        public static SqliteConnection OpenDatabase(string path, bool create = false)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = path;
            builder.Mode = create ? SqliteOpenMode.ReadWriteCreate : SqliteOpenMode.ReadWrite;
            builder.DefaultTimeout = 30;
            builder.Pooling = false;
            SqliteConnection connection = new SqliteConnection(builder.ToString());
            connection.Open();
            return connection;
        }

        public void RunInitScripts()
        {
            foreach (KeyValuePair<string, string> script in initScripts)
            {
                string path = script.Key == null ? defaultDatabase : DatabaseFile(script.Key);
                if (path == null)
                {
                    throw new ArgumentException("no database for " + script.Value);
                }
                using (SqliteConnection connection = OpenDatabase(path, true))
                using (SqliteTransaction transaction = connection.BeginTransaction())
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    command.CommandText = SqlRewriter.Rewrite(File.ReadAllText(script.Value));
                    command.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
        }
    }
}
