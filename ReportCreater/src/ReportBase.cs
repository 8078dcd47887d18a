/*
 * Common base of the MHTML and Excel report writers: it fixes the section methods ReportCreater
 * drives and shares formatting helpers. A per-machine report receives StartOutput, then the
 * Output* section calls in a fixed order, each with null data when its feature is unselected, then
 * FinishOutput; the outline report receives StartOutput, OutputWholeSummary and FinishOutput. The
 * helpers turn byte counts into prefixed text, map the three standard event log names to display
 * names, and build per-source bar data whose segment labels come from the shared comment template.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ReportCreater
{
    /// <summary>
    /// レポート出力の基底クラス（MHTML / Excel）
    /// ReportCreater は StartOutput、各 Output*、FinishOutput の順に呼び出す。
    /// Output* は出力するデータがあれば true を返す。
    /// </summary>
    internal abstract class ReportBase
    {
        /// <summary>
        /// コメントテンプレート
        /// </summary>
        protected CommentBuilder Comment = new CommentBuilder();

        /// <summary>
        /// Receives layout, colours and machine data before any section; for the outline report
        /// MachineInfo is null and MachineName is empty.
        /// </summary>
        public abstract void StartOutput(ReportFormatData reportFormatData);
        /// <summary>
        /// ReportCreater calls every Output* method even for unselected features, passing null data
        /// and ignoring the result, so implementations must accept null.
        /// </summary>
        public abstract bool OutputSummary(ReportSummaryData reportSummaryData);
        public abstract bool OutputCheckupComparison(ReportCheckuComparison reportCheckupComparison);
        /// <summary>
        /// OutputDelimit comes from Property.OutputDetailDelimit, and the WatchValueString is the
        /// one the data creator filled for this machine.
        /// </summary>
        public abstract bool OutputDetail(List<ReportDetailData> reportDetailDataList, bool OutputDelimit, WatchValueString reportWatchValueString);
        public abstract bool OutputMachineBasicInfo(List<MachineBasicInfo> reportMachineBasicInfoList);
        public abstract bool OutputDiffDeviceSoftware(List<DeviceInfo> reportDeviceInfoList, List<SoftwareInfo> reportSoftwareInfoList);
        public abstract bool OutputDevice(List<DeviceInfo> reportDeviceInfoList);
        public abstract bool OutputSoftware(List<SoftwareInfo> reportSoftwareInfoList);
        public abstract bool OutputProcessDetail(LineChart chartCpu, LineChart chartMemory, LineChart chartIo, LineChart chartNetwork, List<ProcessDetailInfoList> processDetailInfoListList);
        public abstract bool OutputSqlServer(SqlServerInfo sqlServerInfo, SqlServerInfo sqlServerInfoLast, SqlServerTableDetails sqlServerTableDetails, SqlServerTableDetails sqlServerTableDetailsLast, SqlServerTableDetails sqlServerTableDetailsBeforeLast);
        public abstract bool OutputDiskQuota(List<DiskQuotaDomainInfo> diskQuotaDomainInfoList, List<DiskQuotaUserInfo> diskQuotaUserInfoList, List<DiskQuotaDomainInfo> diskQuotaDomainInfoListLast, List<DiskQuotaUserInfo> diskQuotaUserInfoListLast);
        public abstract bool OutputEventLog(List<EventLogData> eventLogDataList);
        public abstract bool OutputEventLogDetail(List<EventLogDetail> eventLogDetailList);
        /// <summary>
        /// ReportCreater calls this on every cancel exit after StartOutput and after a report with
        /// data, but not when no section reported data.
        /// </summary>
        public abstract void FinishOutput();
        public abstract bool OutputWholeSummary(List<AllReportData> allReportDataList);

        /// <summary>
        /// バイト数を 1024 単位の接頭語（K, M, G…）付きの文字列にする（単位記号は呼び出し側で付ける）
        /// </summary>
        protected static string GetSystemUnitsValueWithSiPrefix(ulong value)
        {
            // One step per 1024; the last prefix E is enough because ulong's maximum is about 16
            // E, so the loop bound never cuts a value short.
            string[] prefixes = { "", "K", "M", "G", "T", "P", "E" };
            double v = value;
            int i = 0;
            while (v >= 1024 && i < prefixes.Length - 1)
            {
                v /= 1024;
                i++;
            }
            // Below 1024 the number is printed whole, otherwise with one decimal in the current
            // culture: 1000 stays 1000, 1536 gives 1.5K and 1048576 gives 1.0M.
            return (i == 0 ? v.ToString("0") : v.ToString("0.0")) + prefixes[i];
        }

        /// <summary>
        /// イベントログ名を表示名にする
        /// </summary>
        protected string GetDisplayLogName(string logName)
        {
            // Any other log name is shown unchanged.
            switch (logName)
            {
                case "Application": return "アプリケーション";
                case "Security": return "セキュリティ";
                case "System": return "システム";
                default: return logName;
            }
        }

        /// <summary>
        /// イベントログ集計の積み上げ棒グラフのデータ（ソースごと）
        /// </summary>
        protected List<BarChartData> CreateEventLogBarChartData(EventLogData eventLogData)
        {
            List<BarChartData> barChartDataList = new List<BarChartData>();
            // Running total of the events of the sources already turned into bars.
            uint eventLogNumAll = 0;

            foreach (EventLogNum eventLogNum in eventLogData.EventLogNumList)
            {
                BarChartData barChartData = new BarChartData(eventLogNum.Source);
                // Outside the Stacked type, each bar starts with an unlabelled, fully transparent
                // segment as tall as that total, so each source is shifted past the ones before
                // it: source sums 5, 3 and 4 give offsets 0, 5 and 8.
                if (Property.EventlogChartType != "Stacked")
                {
                    barChartData.AddValue("", eventLogNumAll, Color.FromArgb(0));
                }
                // Segment labels are read from the EventLogSummary template, so every bar has the
                // same seven coloured segments in the same order.
                barChartData.AddValue(Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "ItemNameCritical"), eventLogNum.Critical, Color.Crimson);
                barChartData.AddValue(Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "ItemNameError"), eventLogNum.Error, Color.IndianRed);
                barChartData.AddValue(Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "ItemNameWarning"), eventLogNum.Warning, Color.Yellow);
                barChartData.AddValue(Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "ItemNameInformation"), eventLogNum.Information, Color.LightBlue);
                barChartData.AddValue(Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "ItemNameVerbose"), eventLogNum.Verbose, Color.Blue);
                barChartData.AddValue(Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "ItemNameFailureAudit"), eventLogNum.FailureAudit, Color.Purple);
                barChartData.AddValue(Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "ItemNameSuccessAudit"), eventLogNum.SuccessAudit, Color.Green);

                barChartDataList.Add(barChartData);
                // Added only after the bar is built, so the first source starts at offset 0.
                eventLogNumAll += eventLogNum.GetSum();
            }
            return barChartDataList;
        }
    }
}
