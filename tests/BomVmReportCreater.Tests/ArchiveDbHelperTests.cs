using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BomVmCommon;
using Xunit;

namespace BomVmReportCreater.Tests
{
  /// <summary>
  /// ArchiveDbHelper (Local mode) and ArchiveDb's password calls, through the BomHelperWrap.dll stand-in
  /// on a store made from stubs/BomHelperWrap/BomHelperWrap.sql: one ESX host and two VMs.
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
        db.Run(inv, "", T1, "hardware.memorySize", "1024");
        db.Run(inv, "vm-3", T1, "config.name", "old");
        db.Run(inv, "", T2, "config.name", "esx01");
        db.Run(inv, "", T2, "hardware.memorySize", "2048");
        db.Run(inv, "vm-1", T2, "config.name", "web, \"01\"");
        db.Run(inv, "vm-2", T2, "config.name", "db02");
        db.Run(inv, "vm-2", T2, "guest.net.0.ipAddress.0", null);
        const string perf = "INSERT INTO VmPerfDetail(Target, CounterID, Instance, DateTime, Value) VALUES (?, ?, ?, ?, ?)";
        foreach (var target in new[] { "", "vm-1", "vm-2" })
          for (int i = 0; i < 3; i++)
          {
            db.Run(perf, target, 5L, "", T1 + 20 * i, 10.5 * (i + 1));
            db.Run(perf, target, 0x1004bL, "", T1 + 20 * i, 100.0);
          }
      }
    }

    public void Dispose()
    {
      Directory.Delete(_dir, true);
    }

    static DateTime At(long time_t)
    {
      return new DateTime(1970, 1, 1).AddSeconds(time_t).ToLocalTime();
    }

    [Fact]
    public void GetTargets_ListsHostAndVmsOfTheNewestSnapshot()
    {
      using (var db = new ArchiveDbHelper(Instance))
      {
        var targets = db.GetTargets();
        Assert.Equal(new[] { "|esx01", "vm-1|web, \"01\"", "vm-2|db02" }, targets.Select(t => t.Name + "|" + t.DisplayName));
      }
    }

    [Fact]
    public void GetInventoryLastTime_TakesTheNewestSnapshotUpToTheEnd()
    {
      using (var db = new ArchiveDbHelper(Instance))
      {
        var all = db.GetInventoryLastTime();
        Assert.Equal(new[] { "", "vm-1", "vm-2" }, all.Keys.OrderBy(k => k));
        Assert.Equal("2048", all[""]["hardware.memorySize"].Value);
        Assert.Equal(At(T2), all[""]["hardware.memorySize"].Time);
        Assert.Equal("", all["vm-2"]["guest.net.0.ipAddress.0"].Value);

        var host = db.GetInventoryLastTime(new List<string> { "" }, At(T2 - 1));
        Assert.Equal(new[] { "" }, host.Keys);
        Assert.Equal("1024", host[""]["hardware.memorySize"].Value);
      }
    }

    [Fact]
    public void GetPerformanceTimelines_ReturnsSamplesAndBucketAverages()
    {
      using (var db = new ArchiveDbHelper(Instance))
      {
        var raw = db.GetPerformanceTimelines(new List<string> { "vm-1" });
        Assert.Equal(2, raw.Count);
        var cpu = raw[new ArchiveDb.CounterKey("vm-1", 5UL, "")];
        Assert.Equal(new[] { At(T1), At(T1 + 20), At(T1 + 40) }, cpu.Select(v => v.Time));
        Assert.Equal(new[] { 10.5, 21.0, 31.5 }, cpu.Select(v => v.Value));

        // sampling 3600 s and two counters: one averaged point per target and counter
        var sampled = db.GetPerformanceTimelines(null, new List<ulong> { 5, 0x1004b }, new List<string> { "" }, At(T1), At(T1 + 60), 3600);
        Assert.Equal(6, sampled.Count);
        var hostCpu = Assert.Single(sampled[new ArchiveDb.CounterKey("", 5UL, "")]);
        Assert.Equal(21.0, hostCpu.Value);
        Assert.Equal(At(T1 / 3600 * 3600), hostCpu.Time);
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

    [Fact]
    public void EncryptString_DecryptString_RoundTripAndRefuseForeignText()
    {
      string crypt, plain;
      const string password = "p@ss word\"日本";
      Assert.True(ArchiveDb.EncryptString(password, out crypt));
      Assert.NotEqual(password, crypt);
      Assert.True(ArchiveDb.DecryptString(crypt, out plain));
      Assert.Equal(password, plain);

      Assert.False(ArchiveDb.DecryptString("plaintext", out plain));
    }
  }
}
