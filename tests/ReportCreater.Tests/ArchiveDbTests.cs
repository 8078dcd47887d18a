using System;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace ReportCreater.Tests
{
    /// <summary>
    /// ArchiveDb's queries as the report reads them, on the archive database of ArchiveServer (SQL Server stand-in).
    /// </summary>
    public class ArchiveDbTests : IClassFixture<ArchiveServer>
    {
        private readonly ArchiveServer server;

        public ArchiveDbTests(ArchiveServer server)
        {
            this.server = server;
        }

        [Fact]
        public void MachineInfoAndWatchesOfAnInstance()
        {
            ArchiveDb db = server.Connect();
            try
            {
                MachineInfo machine = db.GetMachineInfo("101");
                Assert.Equal(101, machine.InstanceId);
                Assert.Equal("SRV01_BOM", machine.InstanceName);
                Assert.True(machine.SupportReport);
                Assert.Equal("SRV01", machine.MachineName);
                Assert.Equal("Microsoft Windows Server 2019 Standard", machine.OsName);
                Assert.Equal("Intel(R) Xeon(R) CPU", machine.CpuName);
                Assert.Equal(8388608L, machine.VisibleMemorySize);
                Assert.Equal(12582912L, machine.VirtualMemorySize);
                Assert.Null(db.GetMachineInfo("999"));

                var watches = db.GetWatchInfoList(101);
                Assert.Equal(new[] { 301, 302, 303, 304, 305 }, watches.Select(w => w.WatchSetupId));
                Assert.All(watches, w => Assert.True(w.WatchOn));
                Assert.Equal("CPU使用率", watches[0].WatchName);
                Assert.Equal("% Processor Time", watches[0].WatchValueName);
                Assert.Equal(80UL, watches[0].WatchIntY);
                Assert.Equal(1UL, watches[0].WatchScale);
            }
            finally
            {
                db.Cleannup();
            }
        }

        [Fact]
        public void WatchLogOfAPeriodUpToTheEndOfItsLastDayAndUnderTheThreshold()
        {
            ArchiveDb db = server.Connect();
            try
            {
                WatchInfo cpu = db.GetWatchInfoList(101)[0];
                var all = db.GetWatchLogRecList(cpu, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), long.MaxValue);
                Assert.Equal(31 * 24, all.Count);
                Assert.Equal(new DateTime(2024, 1, 1, 0, 0, 0), all.First().ArchiveWatchTime);
                Assert.Equal(new DateTime(2024, 1, 31, 23, 0, 0), all.Last().ArchiveWatchTime);

                // Working hours carry 30 more: only the 15 other hours of each day stay at or under 30.
                var low = db.GetWatchLogRecList(cpu, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), 30);
                Assert.Equal(31 * 15, low.Count);
                Assert.All(low, r => Assert.True(r.ArchiveWatchValue <= 30));
            }
            finally
            {
                db.Cleannup();
            }
        }

        [Fact]
        public void EventsOfOneLogWithTheirExactTimes()
        {
            ArchiveDb db = server.Connect();
            try
            {
                Assert.Equal(new[] { "Security", "System" }, db.GetEventLogNameList(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31)));

                var events = db.GetEventLogList(101, "System", new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
                Assert.Equal(20, events.Count);
                Assert.All(events, e => Assert.Equal("System", e.LogName));
                EventLogInfo first = events.OrderBy(e => e.Time).First();
                Assert.Equal(new DateTime(2024, 1, 2, 3, 0, 0), first.Time);
                Assert.Equal(11L, first.EventId);
                Assert.Empty(db.GetEventLogList(101, "System", new DateTime(2023, 12, 1), new DateTime(2023, 12, 31)));
            }
            finally
            {
                db.Cleannup();
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAtConnect()
        {
            var ex = Assert.Throws<SqlException>(() => new ArchiveDb(server.Server, "BOMArchive", ArchiveServer.User, "wrong", 15, 300));
            Assert.Equal(18456, ex.Number);
        }
    }
}
