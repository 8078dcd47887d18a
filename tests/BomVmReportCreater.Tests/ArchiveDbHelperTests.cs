/*
 * Builds a SQLite store in a temp folder named by BOMHELPER_STORE_DIR and reads it back through
 * ArchiveDbHelper, which opens the store file named after its instance id. The store holds two
 * inventory snapshots, T1 and an hour later T2. GetTargets must list only the host and VMs of T2,
 * and an instance with no store yields null plus an error message.
 */
using System;
using System.IO;
using System.Linq;
using BomVmCommon;
using Xunit;

namespace BomVmReportCreater.Tests
{
  /// <summary>
  /// ArchiveDbHelper (Local mode) through the BomHelperWrap.dll stand-in on a store made from
  /// stubs/BomHelperWrap/BomHelperWrap.sql: the targets of the newest snapshot (a name that CSV must quote)
  /// and the error of a missing store.
  /// </summary>
  public class ArchiveDbHelperTests : IDisposable
  {
    const string Instance = "vmtest";
    const long T1 = 1700000000, T2 = T1 + 3600;
    readonly string _dir = Path.Combine(Path.GetTempPath(), "bomstore-" + Guid.NewGuid().ToString("N"));

    public ArchiveDbHelperTests()
    {
      Directory.CreateDirectory(_dir);
      Environment.SetEnvironmentVariable("BOMHELPER_STORE_DIR", _dir);
      using (var db = new Store(Path.Combine(_dir, Instance + ".db")))
      {
        db.Exec(File.ReadAllText(Store.FindUp("stubs/BomHelperWrap/BomHelperWrap.sql")));
        const string inv = "INSERT INTO VmInventory(Target, DateTime, PropertyName, Value) VALUES (?, ?, ?, ?)";
        db.Run(inv, "", T1, "config.name", "esx01");
        // vm-3 exists only in the older snapshot, so its absence from the result shows that only
        // T2 is read.
        db.Run(inv, "vm-3", T1, "config.name", "old");
        db.Run(inv, "", T2, "config.name", "esx01");
        db.Run(inv, "vm-1", T2, "config.name", "web, \"01\"");
        db.Run(inv, "vm-2", T2, "config.name", "db02");
      }
    }

    public void Dispose()
    {
      Directory.Delete(_dir, true);
    }

    [Fact]
    public void GetTargets_ListsHostAndVmsOfTheNewestSnapshot()
    {
      using (var db = new ArchiveDbHelper(Instance))
      {
        var targets = db.GetTargets();
        // The host is the row with an empty target name. The display name containing a comma and
        // quotes comes back unchanged.
        Assert.Equal(new[] { "|esx01", "vm-1|web, \"01\"", "vm-2|db02" }, targets.Select(t => t.Name + "|" + t.DisplayName));
      }
    }

    [Fact]
    public void Query_OnAMissingStore_ReturnsNullWithTheMessage()
    {
      using (var db = new ArchiveDbHelper("nosuchinstance"))
      {
        Assert.Null(db.GetTargets());
        Assert.False(string.IsNullOrEmpty(db.LastErrorMessage));
      }
    }
  }
}
