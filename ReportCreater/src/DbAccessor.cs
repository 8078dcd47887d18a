/*
 * Wraps SQL Server access through System.Data.SqlClient, using SQL authentication built from the
 * credentials and timeouts given to the constructor. Synchronous queries and non-queries share one
 * connection that is opened on first use. Each asynchronous query opens its own connection, which
 * is kept in a list until its completion callback closes it. One lock serialises command creation
 * and list changes, and Close shuts both kinds of connection, including from the finalizer.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;

namespace ReportCreater
{
    public class DbAccessor
    {

        /// <summary>
        /// Receives the reader of a finished asynchronous query together with the extra arguments
        /// passed to ExecuteQuery; the reader is closed as soon as the callback returns.
        /// </summary>
        public delegate void SqlCallback(SqlDataReader sqlDataReader, params object[] sqlCallbackArgs);
        /// <summary>
        /// Bundles the callback, its arguments and the command as the state object of
        /// BeginExecuteReader, so CallbackSqlAsync can end the right command and reach its
        /// connection.
        /// </summary>
        class SqlAsyncInfo
        {
            public SqlCallback SqlCallback
            {
                get;
                private set;
            }
            public object[] SqlCallbackArgs
            {
                get;
                private set;
            }
            public SqlCommand SqlCommand
            {
                get;
                private set;
            }
            public SqlAsyncInfo(SqlCallback sqlCallback, SqlCommand sqlCommand, params object[] sqlCallbackArgs)
            {
                SqlCallback = sqlCallback;
                SqlCallbackArgs = sqlCallbackArgs;
                SqlCommand = sqlCommand;
            }
        }

        /// <summary>
        /// Guards command creation on the shared connection and every change to
        /// ConnectionAsyncList, which the completion callback touches from another thread.
        /// </summary>
        private object SqlSyncRoot;
        /// <summary>
        /// Connections opened for pending asynchronous queries; CallbackSqlAsync removes and closes
        /// each one, or Close closes them all at once.
        /// </summary>
        private List<SqlConnection> ConnectionAsyncList;
        /// <summary>
        /// Shared connection for synchronous work; it is null until first use and reset to null by
        /// Close.
        /// </summary>
        private SqlConnection ConnectionSync;

        /// <summary>
        /// Reflects only the shared synchronous connection; asynchronous connections are not
        /// considered.
        /// </summary>
        public bool Connected
        {
            get
            {
                return ConnectionSync != null && ConnectionSync.State == ConnectionState.Open;
            }
        }

        public string ServerName
        {
            get;
            private set;
        }

        public string DbName
        {
            get;
            private set;
        }

        public string UserId
        {
            get;
            private set;
        }

        public string Password
        {
            get;
            private set;
        }

        public int ConnectTimeout
        {
            get;
            private set;
        }

        public int CommandTimeout
        {
            get;
            private set;
        }

        public DbAccessor(string serverName, string dbName, string userId, string password, int connectTimeout, int commandTimeout)
        {
            SqlSyncRoot = new object();
            ConnectionAsyncList = new List<SqlConnection>();
            ConnectionSync = null;
            ServerName = serverName;
            DbName = dbName;
            UserId = userId;
            Password = password;
            ConnectTimeout = connectTimeout;
            CommandTimeout = commandTimeout;
        }

        ~DbAccessor()
        {
            Close();
        }

        public SqlDataReader ExecuteQuery(string sql)
        {
            return ExecuteQuery(sql, null, null);
        }
        /// <summary>
        /// With no callback, runs on the shared connection and returns the open reader, which the
        /// caller must close; MultipleActiveResultSets in the connection string lets several such
        /// readers stay open at once. With a callback, opens a fresh connection, starts the query
        /// and returns null at once, and the results arrive later through CallbackSqlAsync.
        /// </summary>
        public SqlDataReader ExecuteQuery(string sql, SqlCallback sqlCallback, params object[] sqlCallbackArgs)
        {
            SqlDataReader ret = null;
            if (sqlCallback == null)
            {
                lock (SqlSyncRoot)
                {
                    SqlCommand command = new SqlCommand(sql, GetDbConnectionSync());
                    command.CommandTimeout = CommandTimeout;
                    Logger.Debug("SQL sync : {0}", sql);
                    ret = command.ExecuteReader();
                }
            }
            else
            {
                lock (SqlSyncRoot)
                {
                    SqlCommand command = new SqlCommand(sql, GetDbConnectionAsync());
                    command.CommandTimeout = CommandTimeout;
                    Logger.Debug("SQL async({1}) : {0}", sql, command.GetHashCode());
                    // The command travels inside SqlAsyncInfo so the callback can call
                    // EndExecuteReader on it and close its connection.
                    command.BeginExecuteReader(CallbackSqlAsync, new SqlAsyncInfo(sqlCallback, command, sqlCallbackArgs));
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs the statement inside a transaction on the shared connection and returns the
        /// affected row count; if execution throws, Commit is skipped and disposing the transaction
        /// rolls it back.
        /// </summary>
        public int ExecuteNonQuery(string sql)
        {
            int ret = 0;
            lock (SqlSyncRoot)
            {
                using (SqlTransaction t = GetDbConnectionSync().BeginTransaction())
                {
                    // GetDbConnectionSync returns the same connection the transaction started on
                    // because it is already open. The command must also be given the transaction,
                    // since SqlClient refuses commands on a connection with a pending local
                    // transaction otherwise.
                    SqlCommand command = new SqlCommand(sql, GetDbConnectionSync());
                    command.CommandTimeout = CommandTimeout;
                    command.Transaction = t;
                    Logger.Debug("SQL nonquery : {0}", sql);
                    ret = command.ExecuteNonQuery();
                    t.Commit();
                }
            }
            return ret;
        }

        /// <summary>
        /// Opens the shared connection eagerly so connection errors surface here rather than on the
        /// first query.
        /// </summary>
        public void Open()
        {
            GetDbConnectionSync();
        }

        /// <summary>
        /// Each stage has its own catch, so a failure while closing asynchronous connections still
        /// lets the shared one close. When ConnectionSync is already null, the exception in the
        /// second stage is swallowed, so repeated calls do no harm.
        /// </summary>
        public void Close()
        {
            try
            {
                foreach (var conn in ConnectionAsyncList)
                {
                    conn.Close();
                }
                ConnectionAsyncList.Clear();
            }
            catch (Exception)
            {
            }

            try
            {
                ConnectionSync.Close();
                ConnectionSync = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Affects only commands created afterwards.
        /// </summary>
        public void SetCommandTimeout(int commandTimeout)
        {
            CommandTimeout = commandTimeout;
        }

        /// <summary>
        /// Runs on the completion thread. It ends the query and hands the reader to the callback,
        /// then closes the reader and the connection in separate guarded steps, so errors from
        /// EndExecuteReader or the callback are logged and cleanup still happens.
        /// </summary>
        private void CallbackSqlAsync(IAsyncResult result)
        {
            SqlAsyncInfo info = (SqlAsyncInfo)result.AsyncState;
            SqlDataReader ret = null;
            try
            {
                Logger.Debug("SQL async({0}) end", info.SqlCommand.GetHashCode());
                ret = info.SqlCommand.EndExecuteReader(result);
                info.SqlCallback(ret, info.SqlCallbackArgs);
            }
            catch (Exception ex)
            {
                Logger.Error("{0}", ex.ToString());
            }
            try
            {
                // ret stays null when EndExecuteReader threw, and the resulting exception is
                // ignored.
                ret.Close();
            }
            catch { }
            try
            {
                lock (SqlSyncRoot)
                {
                    // Removal takes the lock because ExecuteQuery may be adding connections at the
                    // same time.
                    ConnectionAsyncList.Remove(info.SqlCommand.Connection);
                }
                info.SqlCommand.Connection.Close();
            }
            catch { }
        }

        /// <summary>
        /// Called only inside the lock in ExecuteQuery, which protects the list addition.
        /// </summary>
        private SqlConnection GetDbConnectionAsync()
        {
            string connectionString = GetDbConnectionAsyncString(ServerName, DbName, UserId, Password, ConnectTimeout);
            SqlConnection ret = new SqlConnection(connectionString);
            ret.Open();
            ConnectionAsyncList.Add(ret);
            return ret;
        }

        /// <summary>
        /// Builds and opens a new connection whenever the current one is missing or not Open, for
        /// example after Close or a broken link.
        /// </summary>
        private SqlConnection GetDbConnectionSync()
        {
            if (ConnectionSync == null || ConnectionSync.State != ConnectionState.Open)
            {
                string connectionString = GetDbConnectionSyncString(ServerName, DbName, UserId, Password, ConnectTimeout);
                ConnectionSync = new SqlConnection(connectionString);
                ConnectionSync.Open();
            }
            return ConnectionSync;
        }

        private static string GetDbConnectionString(string serverName, string dbName, int connectTimeout)
        {
            return string.Format("Integrated Security=SSPI;Data Source={0};Initial Catalog={1};Persist Security Info=true;MultipleActiveResultSets=true;Connection Timeout={2};", serverName, dbName, connectTimeout);
        }

        /// <summary>
        /// Uses the same SQL authentication settings as the synchronous string; placeholders 2 and
        /// 3 carry the user and password, and 4 carries the connect timeout in seconds.
        /// </summary>
        private static string GetDbConnectionAsyncString(string serverName, string dbName, string userId, string password, int connectTimeout)
        {
            return string.Format("Integrated Security=false;Data Source={0};Initial Catalog={1};Persist Security Info=true;MultipleActiveResultSets=true;Connection Timeout={4};User={2};Password={3};", serverName, dbName, userId, password,connectTimeout);
        }

        private static string GetDbConnectionSyncString(string serverName, string dbName, string userId, string password, int connectTimeout)
        {
            return string.Format("Integrated Security=false;Data Source={0};Initial Catalog={1};Persist Security Info=true;MultipleActiveResultSets=true;Connection Timeout={4};User={2};Password={3};", serverName, dbName, userId, password, connectTimeout);
        }
    }
}
