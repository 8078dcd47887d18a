/*
 * Tests the figures ReportDataCreater derives from the ArchiveServer fixture's archive for SRV01
 * (id 101) over one month: summary states, the three-month comparison, sampled detail charts, the
 * value limit on watch logs, event-log counts and disk-quota sums. The constructor parses options
 * into the static Property first, so the data calls run with those settings. The expected numbers
 * follow the fixture's CPU pattern of 20 % at night and 50 % in working hours, each plus day % 7.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ReportCreater.Tests
{
    /// <summary>
    /// The rules the report sections rest on, computed by ReportDataCreater from the archive of ArchiveServer.
    /// </summary>
    public class DataRuleTests : IClassFixture<ArchiveServer>
    {
        /// <summary>
        /// The report period that every test here passes to ReportDataCreater.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 1, 1), End = new DateTime(2024, 1, 31);
        private readonly ArchiveDb db;
        private readonly ReportDataCreater data;
        private readonly MachineInfo machine;

        public DataRuleTests(ArchiveServer server)
        {
            // Property is static state. A rejected option list fails the fixture before any test
            // body runs.
            Assert.True(Property.Parse(ReportRun.Args(server.Server, "/tmp", Properties.Resources.MHTML, "NodeInstanceSummary").ToArray()));
            db = server.Connect();
            data = new ReportDataCreater(db);
            // Instance 101 is the machine whose figures the tests below check.
            machine = db.GetMachineInfo("101");
        }

        [Fact]
        public void SummaryStateFollowsTheTemplateRanges()
        {
            ReportSummaryData summary = data.CreateReportSummaryData(machine, Start, End);
            // Single throws unless exactly one CPU watch exists.
            WatchInfo cpu = summary.watchInfoList.Single(w => w.WatchKind == "CPU");
            var builder = new CommentBuilder();
            // January's CPU average is 34.15 %: within [30, 60) of the shipped template, so Good.
            WatchSummary s = new WatchSummary { ValueAvarage = 34.15, ValueMax = 56 };
            // 34.15 lies within [30, 60), so GetState picks Good. ValueMax 56 does not change the
            // state.
            Assert.Equal(CommentTemplateState.Good, builder.GetState(cpu, s));
            Assert.StartsWith("CPU使用率：平均 34.15%", builder.GetCommentString(cpu, s));
            // One Bad item makes the outline Bad, whatever else there is.
            Assert.Equal(CommentTemplateState.Bad, builder.GetOutlineState(3, 1, 1, 1));
        }

        [Fact]
        public void CheckupComparisonHasThreeMonths()
        {
            // Both periods are derived from Start and End.
            ReportCheckuComparison comparison = data.CreateCheckupComparison(machine, Start, End);
            Assert.NotNull(comparison.ReportSummaryDataBeforeLast);
            // BeforeLast starts two months before Start, and Last ends the day before Start.
            Assert.Equal(new DateTime(2023, 11, 1), comparison.ReportSummaryDataBeforeLast.StartDate);
            Assert.Equal(new DateTime(2023, 12, 31), comparison.ReportSummaryDataLast.EndDate);
            // 20 % at night, 50 % from 9 to 18 h, plus day % 7: 34.15 % in a 30-day or 31-day month
            Assert.Equal(34.15, comparison.ReportSummaryDataBeforeLast.CpuDiagnosis.SummaryData.ValueAvarage, 2);
        }

        [Fact]
        public void DetailChartIsSampledByTheInterval()
        {
            // 1440 minutes is one day, so each chart point averages one day's hourly values.
            Property.SamplingInterval = 1440;
            List<ReportDetailData> detail = data.CreateReportDetailData(machine, Start, End, new WatchValueString());
            ReportDetailData cpu = detail.Single(d => d.watchInfo.WatchKind == "CPU");
            // There are 31 days and so 31 points. On the first day, day % 7 is 1, which gives (15
            // × 21 + 9 × 51) / 24 = (315 + 459) / 24 = 32.25.
            Assert.Equal(31, cpu.lineChartDataList.Count);
            // 1 January: 15 h at 21 %, 9 h at 51 %
            Assert.Equal((15 * 21 + 9 * 51) / 24.0, cpu.lineChartDataList[0].Value, 6);
            // The summary counts raw hourly values, not sampled points: 31 × 24 = 744.
            Assert.Equal(744, cpu.watchSummary.ValueCount);
        }

        [Fact]
        public void WatchLogKeepsOnlyValuesUpToTheLimit()
        {
            // The limit (a NIC's band width for its traffic watches): working hours carry 30 more, so only the 15 other hours of each day stay.
            WatchInfo cpu = db.GetWatchInfoList(101)[0];
            // Night values are 20 to 26, all within the limit 30. Working-hour values are at least
            // 50, so they are dropped.
            var low = db.GetWatchLogRecList(cpu, Start, End, 30);
            Assert.Equal(31 * 15, low.Count);
            Assert.All(low, r => Assert.True(r.ArchiveWatchValue <= 30));
        }

        [Fact]
        public void EventLogsAreCountedBySourceAndType()
        {
            List<EventLogInfo> infos = null;
            // infos starts null. The same variable goes by ref to both calls, as in
            // ReportRun.Instance.
            List<EventLogNum> nums = data.GetEventLogNumList(machine, "System", Start, End, ref infos);
            Assert.Equal(10u, nums.Single(n => n.Source == "Disk").Error);
            Assert.Equal(10u, nums.Single(n => n.Source == "Service Control Manager").Information);
            EventErrorLogInfo error = data.GetEventErrorLogList(machine, "System", Start, End, ref infos).Single();
            Assert.Equal(11, error.EventId);
            Assert.Equal(10u, error.Count);
            // DateTimeFirst and DateTimeLast are the first and last times error 11 occurred in the
            // period.
            Assert.Equal(new DateTime(2024, 1, 2, 3, 0, 0), error.DateTimeFirst);
            Assert.Equal(new DateTime(2024, 1, 29, 3, 0, 0), error.DateTimeLast);
        }

        [Fact]
        public void DiskQuotaSumsUsersPerDomainAndDisk()
        {
            List<DiskQuotaDomainInfo> domains;
            List<DiskQuotaUserInfo> users;
            Assert.True(data.CreateDiskQuotaInfoList(machine, Start, End, out domains, out users));
            DiskQuotaDomainInfo corp = domains.Single();
            Assert.Equal("CORP", corp.Domain);
            // The domain total is the sum of its users. With 200 MiB for user2, the other user has
            // 100 MiB.
            Assert.Equal(300UL * 1024 * 1024, corp.DiskSpaceUsed);
            Assert.Equal(2, users.Count);
            Assert.Equal(200UL * 1024 * 1024, users.Single(u => u.User.EndsWith("user2")).DiskSpaceUsed);
        }
    }
}
