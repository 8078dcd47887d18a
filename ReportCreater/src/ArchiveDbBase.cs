/*
 * Wraps one database connection. The constructor builds a DbAccessor from the given settings and
 * opens it at once. The read-only properties and SetCommandTimeout pass straight through to that
 * accessor, and Cleannup closes it, also when called from the finalizer. Equality against an
 * ArchiveDb compares all six connection settings.
 */
using System;
#region Supress warnings

#pragma warning disable 0219

#endregion

namespace ReportCreater 
{
    /// <summary>
    /// Archward Lite Report creater
    /// </summary>
    public class ArchiveDbBase : IEquatable<ArchiveDb> 
    {
        public delegate void ArchiveAsyncCallback(params object[] args);
        /// <summary>
        /// Set only in the constructor, and every member reads through it without a null check.
        /// </summary>
        protected DbAccessor dbAccessor;

        public string ServerName {
            get{ return dbAccessor.ServerName; }
        }
        public string DbName {
            get{ return dbAccessor.DbName; }
        }
        public string UserId {
            get{ return dbAccessor.UserId; }
        }
        public string Password {
            get{ return dbAccessor.Password; }
        }
        /// <summary>
        /// Encrypts with a new Crypt on every read; the result is not cached.
        /// </summary>
        public string PasswordCryptogram {
            get { return new Crypt().Encrypt(dbAccessor.Password); }
        }
        public int ConnectTimeout {
            get { return dbAccessor.ConnectTimeout; }
        }
        public int CommandTimeout {
            get { return dbAccessor.CommandTimeout; }
        }

        public ArchiveDbBase(string serverName, string dbName, string userId, string password, int connectTimeout, int commandTimeout)
        {
            dbAccessor = new DbAccessor(serverName, dbName, userId, password, connectTimeout, commandTimeout);
            // The connection opens here, so a failing Open propagates out of the constructor.
            dbAccessor.Open();
        }

        ~ArchiveDbBase()
        {
            Cleannup();
        }

        /// <summary>
        /// An explicit implementation, so it is reached only through an IEquatable&lt;ArchiveDb&gt;
        /// reference. All six settings, the plain password included, must match.
        /// </summary>
        bool IEquatable<ArchiveDb>.Equals(ArchiveDb other)
        {
            if (other == null) {
                return false;
            }
            return this.ServerName == other.ServerName
                && this.DbName == other.DbName
                && this.UserId == other.UserId
                && this.Password == other.Password
                && this.ConnectTimeout == other.ConnectTimeout
                && this.CommandTimeout == other.CommandTimeout;
        }

        public void SetCommandTimeout(int commandTimeout)
        {
            dbAccessor.SetCommandTimeout(commandTimeout);
        }

        public bool IsConnected()
        {
            return dbAccessor.Connected;
        }

        public void Cleannup()
        {
            try {
                // Any exception is swallowed, so this can run from the finalizer or more than
                // once. That includes the case where the constructor threw before dbAccessor was
                // assigned.
                dbAccessor.Close();
            }
            catch (Exception) {
            }
        }

        public string ToEscapeString(string inputString)
        {
            // Doubles each single quote for use inside a SQL string literal, so it's becomes
            // it''s; a null input throws.
            return inputString.Replace("'", "''");
        }

    }
}
