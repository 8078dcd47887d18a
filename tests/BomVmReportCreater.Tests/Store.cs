/*
 * Opens a SQLite file through P/Invoke to seed the test stores. The constructor opens the file and
 * begins a transaction. Exec runs SQL text, and Run prepares one statement, binds its values by
 * position and steps it once. Dispose commits and closes, so every write between construction and
 * Dispose lands in that single transaction. FindUp locates repository files such as the schema
 * script.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace BomVmReportCreater.Tests
{
  /// <summary>A SQLite file written through libsqlite3 with bound values.</summary>
  internal sealed class Store : IDisposable
  {
    const string Lib = "libsqlite3.so.0";
    [DllImport(Lib, CharSet = CharSet.Unicode)] static extern int sqlite3_open16(string file, out IntPtr db);
    [DllImport(Lib)] static extern int sqlite3_exec(IntPtr db, string sql, IntPtr callback, IntPtr arg, IntPtr err);
    [DllImport(Lib, CharSet = CharSet.Unicode)] static extern int sqlite3_prepare16_v2(IntPtr db, string sql, int bytes, out IntPtr stmt, IntPtr tail);
    [DllImport(Lib, CharSet = CharSet.Unicode)] static extern int sqlite3_bind_text16(IntPtr stmt, int index, string value, int bytes, IntPtr destructor);
    [DllImport(Lib)] static extern int sqlite3_bind_int64(IntPtr stmt, int index, long value);
    [DllImport(Lib)] static extern int sqlite3_bind_double(IntPtr stmt, int index, double value);
    [DllImport(Lib)] static extern int sqlite3_step(IntPtr stmt);
    [DllImport(Lib)] static extern int sqlite3_finalize(IntPtr stmt);
    [DllImport(Lib)] static extern int sqlite3_close(IntPtr db);

    readonly IntPtr _db;

    public Store(string path)
    {
      Assert.Equal(0, sqlite3_open16(path, out _db));
      // The transaction stays open across all later inserts until Dispose commits it, so the many
      // inserts of the seeding loops are not committed one by one.
      Exec("BEGIN");
    }

    public void Exec(string sql)
    {
      Assert.Equal(0, sqlite3_exec(_db, sql, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero));
    }

    public void Run(string sql, params object[] values)
    {
      IntPtr stmt;
      Assert.Equal(0, sqlite3_prepare16_v2(_db, sql, -1, out stmt, IntPtr.Zero));
      // SQLite parameters are 1-based. Values bind by type: a string as text, a double as double,
      // and anything else is unboxed as long, so an int argument throws InvalidCastException.
      for (int i = 0; i < values.Length; i++)
      {
        // A destructor of -1 is SQLITE_TRANSIENT, so SQLite copies the text before the marshalled
        // string is released.
        if (values[i] is string)
          sqlite3_bind_text16(stmt, i + 1, (string)values[i], -1, new IntPtr(-1));
        else if (values[i] is double)
          sqlite3_bind_double(stmt, i + 1, (double)values[i]);
        else
          sqlite3_bind_int64(stmt, i + 1, (long)values[i]);
      }
      // Each statement is an insert expected to complete in a single step.
      Assert.Equal(101 /* SQLITE_DONE */, sqlite3_step(stmt));
      sqlite3_finalize(stmt);
    }

    public void Dispose()
    {
      Exec("COMMIT");
      sqlite3_close(_db);
    }

    /// <summary>A file of the repository, found from the test's folder upwards.</summary>
    public static string FindUp(string relative)
    {
      // Walks from the test binary's folder up to the file system root and returns the first
      // match. A file found nowhere throws FileNotFoundException.
      for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
      {
        string path = Path.Combine(dir.FullName, relative);
        if (File.Exists(path))
          return path;
      }
      throw new FileNotFoundException(relative);
    }
  }
}
