/*
 * Test helpers that reproduce a report run of one instance. Args builds the option list for
 * Property.Parse; Logo creates the logo image on first use; Format copies Property into the
 * ReportFormatData the reports start with. Instance gathers data only for the features in
 * Property.SelectedFeature, then calls the report's Output* methods in a fixed order and records
 * each one that returned true. All of these read the static Property, so they rely on the last
 * Parse call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ReportCreater.Tests
{
    /// <summary>
    /// Runs one instance's report the way ReportCreater.Create does once CheckLicense has passed:
    /// ArchiveDb → ReportDataCreater → MhtmlReport or ExcelReport, every Output* in Create's order, FinishOutput if any
    /// section had data. Property must have been filled by Property.Parse first.
    /// </summary>
    internal static class ReportRun
    {
        /// <summary>
        /// The executable path comes first, and one "-f:" entry follows the base options for each
        /// feature. Callers may remove or add entries before parsing.
        /// </summary>
        public static List<string> Args(string server, string outputFolder, string outputType, params string[] features)
        {
            // CommentTemplate.xml is looked up beside the program assembly.
            string bin = Path.GetDirectoryName(typeof(Property).Assembly.Location);
            var args = new List<string>
            {
                typeof(Property).Assembly.Location, "-l:x", "-m:0", "-d:x", "-template:" + Path.Combine(bin, "CommentTemplate.xml"),
                "-logo:" + Logo, "-font:IPAGothic", "-sampling_interval:60", "-chart_delimit",
                "-server:" + server, "-password_plane:" + ArchiveServer.Password, "-user:" + ArchiveServer.User,
                "-output_type:" + outputType, "-output_folder:" + outputFolder, "-i:101",
                "-output_month:202401", "-output_period_s:20240101", "-output_period_e:20240131",
            };
            args.AddRange(features.Select(f => "-f:" + f));
            return args;
        }

        /// <summary>A blank logo image.</summary>
        public static string Logo
        {
            get
            {
                // The fixed name in the temp folder means the 120×40 blank PNG is created once and
                // reused by later calls and runs.
                string path = Path.Combine(Path.GetTempPath(), "ReportCreaterTestsLogo.png");
                if (!File.Exists(path))
                {
                    using (var bmp = new Bitmap(120, 40)) bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                }
                return path;
            }
        }

        public static ReportFormatData Format(MachineInfo machine)
        {
            var f = new ReportFormatData();
            // A null machine, as used for the outline report, gives an empty machine name.
            f.MachineName = machine != null ? machine.MachineName : "";
            // The type is always Windows, and the report is never marked as an evaluation version.
            f.MachineType = ReportFormatData.InstanceType.Windows;
            f.IssueMonth = Property.OutputMonth;
            f.StartDate = Property.OutputPeriodStart;
            f.EndDate = Property.OutputPeriodEnd;
            f.MachineInfo = machine;
            f.EvaluationVersion = false;
            f.LogoFile = Property.LogoImageFile;
            f.FontName = Property.FontName;
            // Each colour is stored as its 32-bit ARGB value.
            f.ColorText = Property.ColorText.ToArgb(); f.ColorBack = Property.ColorBack.ToArgb();
            f.ColorTitleText = Property.ColorTitleText.ToArgb(); f.ColorTitleBack = Property.ColorTitleBack.ToArgb();
            f.ColorCaptionText = Property.ColorCaptionText.ToArgb(); f.ColorCaptionBack = Property.ColorCaptionBack.ToArgb();
            f.ColorTableHeaderText = Property.ColorTableHeaderText.ToArgb(); f.ColorTableHeaderBack = Property.ColorTableHeaderBack.ToArgb();
            f.ColorTableText = Property.ColorTableText.ToArgb(); f.ColorTableBackOdd = Property.ColorTableBackOdd.ToArgb();
            f.ColorTableBackEven = Property.ColorTableBackEven.ToArgb(); f.ColorTableLine = Property.ColorTableLine.ToArgb();
            f.ColorTableBackWarning = Property.ColorTableBackWarning.ToArgb();
            f.ColorCommentText = Property.ColorCommentText.ToArgb(); f.ColorCommentBack = Property.ColorCommentBack.ToArgb();
            f.ColorChartLine = Property.ColorChartLine.ToArgb(); f.ColorChartFore1 = Property.ColorChartFore1.ToArgb();
            f.ColorChartFore2 = Property.ColorChartFore2.ToArgb(); f.ColorChartBack1 = Property.ColorChartBack1.ToArgb();
            f.ColorChartBack2 = Property.ColorChartBack2.ToArgb(); f.ColorLineChartLine = Property.ColorLineChartLine.ToArgb();
            f.ColorLineChartFore1 = Property.ColorLineChartFore1.ToArgb(); f.ColorLineChartFore2 = Property.ColorLineChartFore2.ToArgb();
            f.ColorLineChartBack1 = Property.ColorLineChartBack1.ToArgb(); f.ColorLineChartBack2 = Property.ColorLineChartBack2.ToArgb();
            f.ColorBarChartLine = Property.ColorBarChartLine.ToArgb(); f.ColorBarChartBack1 = Property.ColorBarChartBack1.ToArgb();
            f.ColorBarChartBack2 = Property.ColorBarChartBack2.ToArgb();
            return f;
        }

        private static ReportBase NewReport(string file)
        {
            // Only the MHTML output type gets MhtmlReport. Every other type, including the PDF and
            // XLS ones, goes to ExcelReport.
            if (Property.OutputType == Properties.Resources.MHTML)
                return new MhtmlReport(Path.GetDirectoryName(file), Path.GetFileName(file));
            return new ExcelReport(Path.GetDirectoryName(file), Path.GetFileName(file));
        }

        /// <summary>Writes the report of one instance to file; returns which sections had data, by Output* name.</summary>
        public static HashSet<string> Instance(ArchiveDb db, string instanceId, string file, out AllReportData all)
        {
            // Features are matched by exact name.
            var f = Property.SelectedFeature;
            var data = new ReportDataCreater(db);
            DateTime s = Property.OutputPeriodStart, e = Property.OutputPeriodEnd;
            MachineInfo machine = db.GetMachineInfo(instanceId);

            // A feature that is not selected leaves its data null. Its Output* call then returns
            // false, which is how a two-feature run ends with two names.
            ReportSummaryData summary = f.Contains("NodeInstanceSummary") ? data.CreateReportSummaryData(machine, s, e) : null;
            ReportCheckuComparison comparison = f.Contains("NodeCheckupComparison") ? data.CreateCheckupComparison(machine, s, e) : null;
            WatchValueString valueString = null;
            List<ReportDetailData> detail = null;
            if (f.Contains("NodeGraph"))
            {
                // The same valueString goes to CreateReportDetailData and later to OutputDetail.
                valueString = new WatchValueString();
                detail = data.CreateReportDetailData(machine, s, e, valueString);
            }
            List<MachineBasicInfo> basic = f.Contains("NodeBasicInfo") ? data.CreateMachineBasicInfoList(machine, s, e) : null;
            List<DeviceInfo> devices = null;
            List<SoftwareInfo> software = null;
            if (Property.DiffDeviceSoftware)
            {
                // In diff mode, one call produces both lists. A list whose feature was not chosen
                // is then dropped.
                if (f.Contains("NodeDevice") || f.Contains("NodeSoftware")) data.CreateDeviceSoftwareDiff(machine.InstanceId, s, e, out devices, out software);
                if (!f.Contains("NodeDevice")) devices = null;
                if (!f.Contains("NodeSoftware")) software = null;
            }
            else
            {
                if (f.Contains("NodeDevice")) devices = data.CreateDeviceInfoList(machine, s, e);
                if (f.Contains("NodeSoftware")) software = data.CreateSoftwareInfoList(machine, s, e);
            }
            LineChart cpu = null, memory = null, io = null, network = null;
            List<ProcessDetailInfoList> processes = null;
            // One call fills all four process charts and the per-process list.
            if (f.Contains("NodeProcessDetail")) data.CreateProcessDetailDataList(machine, s, e, out cpu, out memory, out io, out network, out processes);
            SQLServerInfoList sqlServer = f.Contains("NodeSqlServer") ? data.CreateSqlServerReport(machine, s, e) : null;
            List<DiskQuotaDomainInfo> quotaDomain = null, quotaDomainLast = null;
            List<DiskQuotaUserInfo> quotaUser = null, quotaUserLast = null;
            if (f.Contains("NodeDiskQuota"))
            {
                // Both lists for the period are sorted. The previous period, from
                // GetLastTimesPeriod, is then loaded for comparison.
                data.CreateDiskQuotaInfoList(machine, s, e, out quotaDomain, out quotaUser);
                quotaDomain.Sort();
                quotaUser.Sort();
                DateTime ls, le;
                data.GetLastTimesPeriod(s, e, out ls, out le);
                data.CreateDiskQuotaInfoList(machine, ls, le, out quotaDomainLast, out quotaUserLast);
            }
            List<EventLogData> events = null;
            // Event logs are chosen by NodeEventLogSummary for all logs, or one at a time by
            // "__Name__", e.g. "__System__".
            if (f.Any(k => Regex.IsMatch(k, @"^__(.+)__$") || k == "NodeEventLogSummary"))
            {
                events = new List<EventLogData>();
                foreach (string log in db.GetEventLogNameList(s, e))
                {
                    // A log is skipped unless all logs are selected or this log's own "__Name__"
                    // feature is.
                    if (!f.Contains("NodeEventLogSummary") && !f.Contains("__" + log + "__")) continue;
                    List<EventLogInfo> infos = null;
                    List<EventLogNum> nums = data.GetEventLogNumList(machine, log, s, e, ref infos);
                    List<EventErrorLogInfo> errors = data.GetEventErrorLogList(machine, log, s, e, ref infos);
                    // A log with no counted entries gets no section entry.
                    if (nums.Count > 0) events.Add(new EventLogData(log, nums, errors));
                }
            }
            List<EventLogDetail> security = f.Contains("NodeEventLogDetail") ? data.CreateEventLogDetail(machine, "Security", s, e) : null;

            // AllReportData carries only the machine, summary, devices and software, the parts
            // OutputWholeSummary is given.
            all = new AllReportData();
            all.MachineInfo = machine;
            all.SummaryData = summary;
            all.DeviceInfoList = devices;
            all.SoftwareInfoList = software;

            var had = new HashSet<string>();
            ReportBase report = NewReport(file);
            // StartOutput comes before every Output* call.
            report.StartOutput(Format(machine));
            if (report.OutputSummary(summary)) had.Add("OutputSummary");
            if (report.OutputCheckupComparison(comparison)) had.Add("OutputCheckupComparison");
            if (report.OutputDetail(detail, Property.OutputDetailDelimit, valueString)) had.Add("OutputDetail");
            if (report.OutputMachineBasicInfo(basic)) had.Add("OutputMachineBasicInfo");
            if (Property.DiffDeviceSoftware)
            {
                if (report.OutputDiffDeviceSoftware(devices, software)) had.Add("OutputDiffDeviceSoftware");
            }
            else
            {
                if (report.OutputDevice(devices)) had.Add("OutputDevice");
                if (report.OutputSoftware(software)) had.Add("OutputSoftware");
            }
            if (report.OutputProcessDetail(cpu, memory, io, network, processes)) had.Add("OutputProcessDetail");
            // Each SQL Server service is written in turn. Last month's info is matched by
            // ServiceName, and the table details by index; ElementAtOrDefault yields null when a
            // list is shorter. With no services, one call with all nulls still runs.
            if (sqlServer != null && sqlServer.DataList.Count > 0)
            {
                for (int i = 0; i < sqlServer.DataList.Count; i++)
                {
                    SqlServerInfo last = sqlServer.DataListLast.FirstOrDefault(x => x.ServiceName == sqlServer.DataList[i].ServiceName);
                    if (report.OutputSqlServer(sqlServer.DataList[i], last,
                        sqlServer.TableDetailsList.ElementAtOrDefault(i), sqlServer.TableDetailsListLast.ElementAtOrDefault(i),
                        sqlServer.TableDetailsListBeforeLast.ElementAtOrDefault(i))) had.Add("OutputSqlServer");
                }
            }
            else if (report.OutputSqlServer(null, null, null, null, null)) had.Add("OutputSqlServer");
            if (report.OutputDiskQuota(quotaDomain, quotaUser, quotaDomainLast, quotaUserLast)) had.Add("OutputDiskQuota");
            if (report.OutputEventLog(events)) had.Add("OutputEventLog");
            if (report.OutputEventLogDetail(security)) had.Add("OutputEventLogDetail");
            // FinishOutput is called only when at least one section had data.
            if (had.Count > 0) report.FinishOutput();
            return had;
        }
    }
}
