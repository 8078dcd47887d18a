/*
 * Fills the checkup comparison page of an MHTML report by rewriting the shared htmlMain template
 * in place. Bracketed placeholders are replaced with text from the Comment templates and with
 * average and maximum figures taken from three summaries: before last, last and current. The same
 * figures are collected into two lists of six chart bars, one for server load (CPU, memory,
 * virtual memory, disk stress, per-disk usage) and one for per-NIC traffic and error rows. Each
 * chart is drawn at full size and as a thumbnail, its PNG files are copied into workingDirectory
 * and attached to mhtmlMessage, and the page is registered through AddMenuItem. With no comparison
 * data, the marked comparison block is cut from the template instead and the method returns false.
 */
namespace ReportCreater
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Mhtml レポート
    /// </summary>
    internal partial class MhtmlReport : ReportBase
    {
        /// <summary>CheckupComparison 出力</summary>
        /// <param name="reportComparison">比較データ</param>
        /// <returns>出力した場合 true</returns>
        public override bool OutputCheckupComparison(ReportCheckuComparison reportComparison)
        {
            // A null argument means there is nothing to compare. The whole comparison block is cut
            // out of the template so that none of its placeholders are left behind, and false is
            // returned. No chart is drawn, no file is copied and no menu item is added on this
            // path.
            if (reportComparison == null)
            {
                // Singleline lets the dot match line breaks, so the block may span many template
                // lines. The lazy .*? stops at the first END marker after the START marker, and
                // Match finds only the first such block. Any later START/END pair in the template
                // is left untouched.
                Regex regex = new Regex("(<!-- COMPARISON_START -->.*?<!-- COMPARISON_END -->)", RegexOptions.Singleline);
                Match m = regex.Match(htmlMain);
                if (m.Success)
                {
                    // Group 1 wraps the whole pattern, so its length equals the full match length.
                    // Removing that many characters from m.Index deletes exactly the block,
                    // including both markers. If the markers are absent, htmlMain is left as it
                    // was and false is still returned.
                    string matchStr = m.Groups[1].Value;
                    int matchIndex = m.Index;
                    htmlMain = htmlMain.Remove(matchIndex, matchStr.Length);
                }
                return false;
            }

            // Mhtml Titleを置換
            string titleStr = "[CHECKUPCOMPARISON_TITLE]";
            // IndexOf, Remove and Insert replace only the first occurrence of the title
            // placeholder. Any second copy in the template stays as it is, unlike the later
            // placeholders, which go through Replace and change every occurrence.
            int titleIndex = htmlMain.IndexOf(titleStr);
            if (titleIndex > -1)
            {
                htmlMain = htmlMain.Remove(titleIndex, titleStr.Length);
                htmlMain = htmlMain.Insert(titleIndex, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "Title"));
            }

            // テーブルヘッダ書き変え速度向上のため、ループ前に置換しておく
            htmlMain = htmlMain.Replace("[SUMMARY_HEADEREXAMINATIONITEM]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationItem"));
            htmlMain = htmlMain.Replace("[CHECKUPCOMPARISON_HEADERAVERAGE]", Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"));
            htmlMain = htmlMain.Replace("[CHECKUPCOMPARISON_HEADERMAX]", Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"));
            // The three representative date strings are written as given. The same strings also
            // start the bar labels built below, so the table headers and the chart captions show
            // the same dates.
            htmlMain = htmlMain.Replace("[CHECKUPCOMPARISON_REPRESENTATIVEDATEBEFORELAST]", reportComparison.RepresentativeDateBeforeLast);
            htmlMain = htmlMain.Replace("[CHECKUPCOMPARISON_REPRESENTATIVEDATELAST]", reportComparison.RepresentativeDateLast);
            htmlMain = htmlMain.Replace("[CHECKUPCOMPARISON_REPRESENTATIVEDATECURRENT]", reportComparison.RepresentativeDateCurrent);
            htmlMain = htmlMain.Replace("[SERVER_DIAGNOSIS]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "ServerDiagnosis"));
            htmlMain = htmlMain.Replace("[NETWORK_DIAGNOSIS]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NetworkDiagnosis"));

            // バーチャート描画
            string strTargetTemp = null;
            // The six server bars always follow the same order: 0 and 1 are before-last average
            // and maximum, 2 and 3 are last, 4 and 5 are current. Every AddValue below relies on
            // these indexes. Each label is the date, a newline, then the header word in brackets,
            // for example a date line followed by the average header in parentheses.
            List<BarChartData> dataList1 = new List<BarChartData>();
            dataList1.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateBeforeLast, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
            dataList1.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateBeforeLast, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));
            dataList1.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateLast, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
            dataList1.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateLast, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));
            dataList1.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateCurrent, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
            dataList1.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateCurrent, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));
            // A second list with the same six labels and the same index meaning collects the
            // network figures. It is kept apart so the network chart is drawn separately from the
            // server-load chart.
            List<BarChartData> dataList2 = new List<BarChartData>();
            dataList2.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateBeforeLast, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
            dataList2.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateBeforeLast, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));
            dataList2.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateLast, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
            dataList2.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateLast, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));
            dataList2.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateCurrent, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
            dataList2.Add(new BarChartData(string.Format("{0}\n({1})", reportComparison.RepresentativeDateCurrent, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));

            // 2019- CPU - S
            htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEMNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CpuItemName"));
            // strTargetTemp holds the series name for the current section. The same string labels
            // the chart segment and is passed to GetCheckupComparisonColorFromString to choose
            // that segment's colour, so a section's value across all six bars is drawn under one
            // name and colour lookup.
            strTargetTemp = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CpuItemShortName");
            // Each period is shown only when its summary exists and has CPU data. Otherwise both
            // of that period's cells get &nbsp and nothing is added to its two bars, so those bars
            // have fewer segments. That changes the divisor used later when the bars are scaled.
            if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.CpuDiagnosis != null)
            {
                // The format 0.00\% escapes the percent sign, so it prints as a literal character
                // and the value is not multiplied by a hundred. A stored 12.5 prints as 12.50%;
                // without the backslash it would print as 1250.00%.
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_AVERAGE_DATEBEFORELAST]", reportComparison.ReportSummaryDataBeforeLast.CpuDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_MAX_DATEBEFORELAST]", reportComparison.ReportSummaryDataBeforeLast.CpuDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
                // Before-last figures go to bars 0 and 1. The average goes to the average bar and
                // the maximum to the maximum bar, under the CPU short name, as segments stacked
                // with the other sections added below.
                dataList1[0].AddValue(strTargetTemp, reportComparison.ReportSummaryDataBeforeLast.CpuDiagnosis.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[1].AddValue(strTargetTemp, reportComparison.ReportSummaryDataBeforeLast.CpuDiagnosis.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_AVERAGE_DATEBEFORELAST]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_MAX_DATEBEFORELAST]", "&nbsp");
            }
            // The last period follows the same rule but fills bars 2 and 3. A missing last summary
            // blanks only its own two cells and leaves the other periods untouched.
            if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.CpuDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_AVERAGE_DATELAST]", reportComparison.ReportSummaryDataLast.CpuDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_MAX_DATELAST]", reportComparison.ReportSummaryDataLast.CpuDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
                dataList1[2].AddValue(strTargetTemp, reportComparison.ReportSummaryDataLast.CpuDiagnosis.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[3].AddValue(strTargetTemp, reportComparison.ReportSummaryDataLast.CpuDiagnosis.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_AVERAGE_DATELAST]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_MAX_DATELAST]", "&nbsp");
            }
            // The current period fills bars 4 and 5. The current summary is null-checked here,
            // although the disk and NIC sections further down read it without a check.
            if (reportComparison.ReportSummaryDataCurrent != null && reportComparison.ReportSummaryDataCurrent.CpuDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_AVERAGE_DATECURRENT]", reportComparison.ReportSummaryDataCurrent.CpuDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_MAX_DATECURRENT]", reportComparison.ReportSummaryDataCurrent.CpuDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
                dataList1[4].AddValue(strTargetTemp, reportComparison.ReportSummaryDataCurrent.CpuDiagnosis.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[5].AddValue(strTargetTemp, reportComparison.ReportSummaryDataCurrent.CpuDiagnosis.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_AVERAGE_DATECURRENT]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEM_MAX_DATECURRENT]", "&nbsp");
            }
            // 2019- CPU - E

            // 2019- MEM -S
            htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORYITEMNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "MemoryItemName"));
            // Memory repeats the CPU pattern with its own placeholders. It adds a second segment
            // to the same six bars, so each bar gains one value per section that has data for that
            // period.
            strTargetTemp = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "MemoryItemShortName");
            if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.MemoryDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_AVERAGE_DATEBEFORELAST]", reportComparison.ReportSummaryDataBeforeLast.MemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_MAX_DATEBEFORELAST]", reportComparison.ReportSummaryDataBeforeLast.MemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
                dataList1[0].AddValue(strTargetTemp, reportComparison.ReportSummaryDataBeforeLast.MemoryDiagnosis.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[1].AddValue(strTargetTemp, reportComparison.ReportSummaryDataBeforeLast.MemoryDiagnosis.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_AVERAGE_DATEBEFORELAST]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_MAX_DATEBEFORELAST]", "&nbsp");
            }
            if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.MemoryDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_AVERAGE_DATELAST]", reportComparison.ReportSummaryDataLast.MemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_MAX_DATELAST]", reportComparison.ReportSummaryDataLast.MemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
                dataList1[2].AddValue(strTargetTemp, reportComparison.ReportSummaryDataLast.MemoryDiagnosis.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[3].AddValue(strTargetTemp, reportComparison.ReportSummaryDataLast.MemoryDiagnosis.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_AVERAGE_DATELAST]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_MAX_DATELAST]", "&nbsp");
            }
            if (reportComparison.ReportSummaryDataCurrent != null && reportComparison.ReportSummaryDataCurrent.MemoryDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_AVERAGE_DATECURRENT]", reportComparison.ReportSummaryDataCurrent.MemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_MAX_DATECURRENT]", reportComparison.ReportSummaryDataCurrent.MemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
                dataList1[4].AddValue(strTargetTemp, reportComparison.ReportSummaryDataCurrent.MemoryDiagnosis.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[5].AddValue(strTargetTemp, reportComparison.ReportSummaryDataCurrent.MemoryDiagnosis.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_AVERAGE_DATECURRENT]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_MAX_DATECURRENT]", "&nbsp");
            }
            // 2019- MEM -E

            // 2019- VMEM -S
            string vMemoryName = null; string vMemoryShotName = null;
            // Linux machines get their own virtual-memory captions, looked up under keys ending in
            // Linux. Other machine types use the plain keys. The chosen short name also becomes
            // the series label and colour key for the virtual-memory segments.
            if (reportFormatData.MachineType == ReportFormatData.InstanceType.Linux)
            {
                vMemoryName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemNameLinux");
                vMemoryShotName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemShortNameLinux");
            }
            else
            {
                vMemoryName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemName");
                vMemoryShotName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemShortName");
            }
            htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_NAME]", vMemoryName);
            strTargetTemp = vMemoryShotName;
            // Virtual memory uses the same null checks, bar indexes and &nbsp fallback as the CPU
            // and memory sections. Only its placeholders and its diagnosis property differ.
            if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.VMemoryDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_AVERAGE_DATEBEFORELAST]", reportComparison.ReportSummaryDataBeforeLast.VMemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_MAX_DATEBEFORELAST]", reportComparison.ReportSummaryDataBeforeLast.VMemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
                dataList1[0].AddValue(strTargetTemp, reportComparison.ReportSummaryDataBeforeLast.VMemoryDiagnosis.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[1].AddValue(strTargetTemp, reportComparison.ReportSummaryDataBeforeLast.VMemoryDiagnosis.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_AVERAGE_DATEBEFORELAST]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_MAX_DATEBEFORELAST]", "&nbsp");
            }
            if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.VMemoryDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_AVERAGE_DATELAST]", reportComparison.ReportSummaryDataLast.VMemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_MAX_DATELAST]", reportComparison.ReportSummaryDataLast.VMemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
                dataList1[2].AddValue(strTargetTemp, reportComparison.ReportSummaryDataLast.VMemoryDiagnosis.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[3].AddValue(strTargetTemp, reportComparison.ReportSummaryDataLast.VMemoryDiagnosis.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_AVERAGE_DATELAST]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_MAX_DATELAST]", "&nbsp");
            }
            if (reportComparison.ReportSummaryDataCurrent != null && reportComparison.ReportSummaryDataCurrent.VMemoryDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_AVERAGE_DATECURRENT]", reportComparison.ReportSummaryDataCurrent.VMemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_MAX_DATECURRENT]", reportComparison.ReportSummaryDataCurrent.VMemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
                dataList1[4].AddValue(strTargetTemp, reportComparison.ReportSummaryDataCurrent.VMemoryDiagnosis.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[5].AddValue(strTargetTemp, reportComparison.ReportSummaryDataCurrent.VMemoryDiagnosis.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_AVERAGE_DATECURRENT]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_MAX_DATECURRENT]", "&nbsp");
            }
            // 2019- VMEM -E

            // HDD Stress - 2020-
            htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESSITEMNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemName"));
            strTargetTemp = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemShortName");
            // Disk stress follows the same pattern, except that its chart values are capped while
            // its table text is not.
            if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.HddStressDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_AVERAGE_DATEBEFORELAST]", reportComparison.ReportSummaryDataBeforeLast.HddStressDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_MAX_DATEBEFORELAST]", reportComparison.ReportSummaryDataBeforeLast.HddStressDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));

                // Values are copied into locals so the cap changes only what is charted. The table
                // cells above have already been written with the raw figures.
                double averageTemp = reportComparison.ReportSummaryDataBeforeLast.HddStressDiagnosis.SummaryData.ValueAvarage;
                double maxTemp = reportComparison.ReportSummaryDataBeforeLast.HddStressDiagnosis.SummaryData.ValueMax;

                // Anything above 100 is drawn as 100. A maximum of 130.5 prints in the table as
                // 130.50% but adds a segment of height 100 to the bar. Values of 100 or less,
                // including negatives, pass through unchanged.
                averageTemp = averageTemp > 100.0 ? 100.0 : averageTemp;
                maxTemp = maxTemp > 100.0 ? 100.0 : maxTemp;

                dataList1[0].AddValue(strTargetTemp, averageTemp, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[1].AddValue(strTargetTemp, maxTemp, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_AVERAGE_DATEBEFORELAST]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_MAX_DATEBEFORELAST]", "&nbsp");
            }
            if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.HddStressDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_AVERAGE_DATELAST]", reportComparison.ReportSummaryDataLast.HddStressDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_MAX_DATELAST]", reportComparison.ReportSummaryDataLast.HddStressDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));

                // The last-period stress figures are capped the same way before going to bars 2
                // and 3.
                double averageTemp = reportComparison.ReportSummaryDataLast.HddStressDiagnosis.SummaryData.ValueAvarage;
                double maxTemp = reportComparison.ReportSummaryDataLast.HddStressDiagnosis.SummaryData.ValueMax;

                averageTemp = averageTemp > 100.0 ? 100.0 : averageTemp;
                maxTemp = maxTemp > 100.0 ? 100.0 : maxTemp;

                dataList1[2].AddValue(strTargetTemp, averageTemp, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[3].AddValue(strTargetTemp, maxTemp, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_AVERAGE_DATELAST]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_MAX_DATELAST]", "&nbsp");
            }
            if (reportComparison.ReportSummaryDataCurrent != null && reportComparison.ReportSummaryDataCurrent.HddStressDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_AVERAGE_DATECURRENT]", reportComparison.ReportSummaryDataCurrent.HddStressDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_MAX_DATECURRENT]", reportComparison.ReportSummaryDataCurrent.HddStressDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));

                // The current-period stress figures are capped the same way before going to bars 4
                // and 5.
                double averageTemp = reportComparison.ReportSummaryDataCurrent.HddStressDiagnosis.SummaryData.ValueAvarage;
                double maxTemp = reportComparison.ReportSummaryDataCurrent.HddStressDiagnosis.SummaryData.ValueMax;

                averageTemp = averageTemp > 100.0 ? 100.0 : averageTemp;
                maxTemp = maxTemp > 100.0 ? 100.0 : maxTemp;

                dataList1[4].AddValue(strTargetTemp, averageTemp, GetCheckupComparisonColorFromString(strTargetTemp));
                dataList1[5].AddValue(strTargetTemp, maxTemp, GetCheckupComparisonColorFromString(strTargetTemp));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_AVERAGE_DATECURRENT]", "&nbsp");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESS_MAX_DATECURRENT]", "&nbsp");
            }

            // HDD 2020-
            htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDITEMNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddItemName"));
            // hddCurrentFlag turns true once any disk has been shown in a slot. After that, a disk
            // with no data still takes a slot as a blank row instead of being skipped.
            bool hddCurrentFlag = false;
            // dataDiskNum is the cursor into the current summary's disk list. It moves separately
            // from the slot index i, because disks without data at the start of the list are
            // passed over without using a slot.
            int dataDiskNum = 0;
            // The template has five disk rows, numbered 0 to 4. Every slot is written on each
            // path, either with a disk's figures or with &nbsp, so no numbered disk placeholder is
            // left in the page.
            for (int i = 0; i < 5; i++)
            {
                bool hddFlag = false;
                string averageBeforeLast = "[DIAGNOSIS_HDD_AVERAGE_DATEBEFORELAST" + i + "]";
                string maxBeforeLast = "[DIAGNOSIS_HDD_MAX_DATEBEFORELAST" + i + "]";
                string averageLast = "[DIAGNOSIS_HDD_AVERAGE_DATELAST" + i + "]";
                string maxLast = "[DIAGNOSIS_HDD_MAX_DATELAST" + i + "]";
                string averageCurrent = "[DIAGNOSIS_HDD_AVERAGE_DATECURRENT" + i + "]";
                string maxCurrent = "[DIAGNOSIS_HDD_MAX_DATECURRENT" + i + "]";
                // Every cell starts as &nbsp. A slot with no disk, or a period with no data for
                // the disk, keeps that value when the placeholders are replaced at the end of the
                // iteration.
                string replaceBeforeLastAverage = "&nbsp";
                string replaceBeforeLastMax = "&nbsp";
                string replaceLastAverage = "&nbsp";
                string replaceLastMax = "&nbsp";
                string replaceCurrentAverage = "&nbsp";
                string replaceCurrentMax = "&nbsp";
                // This is the placeholder for the row's drive caption. It stays &nbsp unless at
                // least one period has usage data for the disk placed in the slot.
                string replaceDiskNum = "[DIAGNOSIS_HDD_NAME_" + i + "]";
                string replaceDriveLetter = "&nbsp";

                // The disk list comes from the current summary and is read without a null check,
                // so this section expects a current summary. Only disks present in the current
                // period are listed, even if older periods had other disks. Once the list runs
                // out, the remaining slots fall through with blanks.
                if (dataDiskNum < reportComparison.ReportSummaryDataCurrent.diskInfoList.Count)
                {

                    var temp = reportComparison.ReportSummaryDataCurrent.diskInfoList[dataDiskNum];
                    // The disk's short name is built by formatting the HddItemShortName template
                    // with the DeviceID. Each disk therefore becomes its own chart series, and
                    // GetCheckupComparisonColorFromString receives that disk's label.
                    strTargetTemp = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddItemShortName"), temp.DeviceID);

                    // Each period's usage map is looked up by the disk's DeviceID. A disk missing
                    // from a period leaves that period's cells as &nbsp and adds no segment to
                    // that period's bars. hddFlag records whether any period had data.
                    if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.HddUsedDiagnosisList.ContainsKey(temp.DeviceID))
                    {
                        replaceBeforeLastAverage = reportComparison.ReportSummaryDataBeforeLast.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueAvarage.ToString("0.00\\%");
                        replaceBeforeLastMax = reportComparison.ReportSummaryDataBeforeLast.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueMax.ToString("0.00\\%");
                        dataList1[0].AddValue(strTargetTemp, reportComparison.ReportSummaryDataBeforeLast.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                        dataList1[1].AddValue(strTargetTemp, reportComparison.ReportSummaryDataBeforeLast.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
                        hddFlag = true;
                    }
                    if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.HddUsedDiagnosisList.ContainsKey(temp.DeviceID))
                    {
                        replaceLastAverage = reportComparison.ReportSummaryDataLast.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueAvarage.ToString("0.00\\%");
                        replaceLastMax = reportComparison.ReportSummaryDataLast.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueMax.ToString("0.00\\%");
                        dataList1[2].AddValue(strTargetTemp, reportComparison.ReportSummaryDataLast.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                        dataList1[3].AddValue(strTargetTemp, reportComparison.ReportSummaryDataLast.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
                        hddFlag = true;
                    }
                    if (reportComparison.ReportSummaryDataCurrent != null && reportComparison.ReportSummaryDataCurrent.HddUsedDiagnosisList.ContainsKey(temp.DeviceID))
                    {
                        replaceCurrentAverage = reportComparison.ReportSummaryDataCurrent.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueAvarage.ToString("0.00\\%");
                        replaceCurrentMax = reportComparison.ReportSummaryDataCurrent.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueMax.ToString("0.00\\%");
                        dataList1[4].AddValue(strTargetTemp, reportComparison.ReportSummaryDataCurrent.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                        dataList1[5].AddValue(strTargetTemp, reportComparison.ReportSummaryDataCurrent.HddUsedDiagnosisList[temp.DeviceID].SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
                        hddFlag = true;
                    }

                    // The cursor moves on whether or not the disk had data, so the next pass, or
                    // the repeat caused by the step below, looks at the next disk.
                    dataDiskNum++;
                    // A disk with data in at least one period shows its DeviceID as the row
                    // caption and marks that a disk has been placed.
                    if (hddFlag)
                    {
                        replaceDriveLetter = temp.DeviceID;
                        hddCurrentFlag = true;
                    }
                    // Disks without data are skipped only until the first disk is shown. i-- with
                    // continue repeats the same slot for the next disk. With disks C (no data), D
                    // (data) and E (no data), C is skipped, D fills slot 0, E fills slot 1 with
                    // blanks, and slots 2 to 4 are blank. The repeat ends because the cursor grows
                    // each time.
                    if (!hddFlag && !hddCurrentFlag)
                    {
                        i--;
                        continue;
                    }
                }

                // The replacements run for every slot, including slots after the disks run out.
                // Those slots receive the &nbsp defaults, which clears their placeholders.
                htmlMain = htmlMain.Replace(replaceDiskNum, replaceDriveLetter);
                htmlMain = htmlMain.Replace(averageBeforeLast, replaceBeforeLastAverage);
                htmlMain = htmlMain.Replace(maxBeforeLast, replaceBeforeLastMax);
                htmlMain = htmlMain.Replace(averageLast, replaceLastAverage);
                htmlMain = htmlMain.Replace(maxLast, replaceLastMax);
                htmlMain = htmlMain.Replace(averageCurrent, replaceCurrentAverage);
                htmlMain = htmlMain.Replace(maxCurrent, replaceCurrentMax);

            }
            // チャート描画
            foreach (BarChartData barChartData in dataList1)
            {
                // Each value in a bar is divided by how many values that bar holds. If ValueList
                // holds the values given to AddValue above, a current-average bar with CPU 40,
                // memory 60, virtual memory 20 and disk stress 80 becomes 10, 15, 5 and 20. The
                // stacked height is then 50, their mean, rather than 200. Each bar is scaled by
                // its own count, since periods with missing data have fewer segments. The network
                // list gets no such scaling.
                for (int j = 0; j < barChartData.ValueList.Count; j++)
                {
                    barChartData.ValueList[j] = barChartData.ValueList[j] / barChartData.ValueList.Count;
                }
            }

            BarChart chart1;
            {
                // The server chart is 864 by 446, vertical and has no legend position. Colours and
                // font come from the format data, with caption colour from Property. It must be
                // drawn before its image paths are read below.
                chart1 = new BarChart(864, 446, BarChart.Direction.VERTICAL, BarChart.LegendPosition.NONE);
                chart1.CaptionColor = Property.ColorText;
                chart1.BackGroundColor = Color.FromArgb(reportFormatData.ColorBack);
                chart1.LineColor = Color.FromArgb(reportFormatData.ColorBarChartLine);
                chart1.BackColor1 = Color.FromArgb(reportFormatData.ColorBarChartBack1);
                chart1.BackColor2 = Color.FromArgb(reportFormatData.ColorBarChartBack2);
                chart1.FontName = reportFormatData.FontName;
                chart1.Draw(null, dataList1);

                // The template refers to images only by file name, matching the name of the
                // attachment added to the MHTML message. CHART2 takes the main chart image and
                // CHART1 takes the legend image, despite the CPU in the placeholder name covering
                // all server sections.
                htmlMain = htmlMain.Replace("[COMPARISON_CPU_CHART2]", Path.GetFileName(chart1.GetImageFilePath()));
                // workingDirectory is joined by plain string concatenation, so it must end with a
                // directory separator. File.Copy is called without overwrite and throws if the
                // destination already exists, so each image file name has to be new within
                // workingDirectory.
                File.Copy(chart1.GetImageFilePath(), workingDirectory + Path.GetFileName(chart1.GetImageFilePath()));
                // The copied file, not the chart's own file, is attached with an image/png content
                // type. This is how the image is embedded in the MHTML output.
                mhtmlMessage.Attachments.Add(new System.Net.Mail.Attachment(workingDirectory + Path.GetFileName(chart1.GetImageFilePath()), "image/png"));

                htmlMain = htmlMain.Replace("[COMPARISON_CPU_CHART1]", Path.GetFileName(chart1.GetLegendImageFilePath()));
                File.Copy(chart1.GetLegendImageFilePath(), workingDirectory + Path.GetFileName(chart1.GetLegendImageFilePath()));
                mhtmlMessage.Attachments.Add(new System.Net.Mail.Attachment(workingDirectory + Path.GetFileName(chart1.GetLegendImageFilePath()), "image/png"));

                // The same chart is resized to 615 by 317 and drawn again for the thumbnail.
                // GetImageFilePath is read again after the redraw, and the copy below succeeds
                // only if this redraw yields a file name not already copied. The legend is not
                // copied a second time.
                chart1.Resize(615, 317);
                chart1.Draw(null, dataList1);
                htmlMain = htmlMain.Replace("[COMPARISON_CPU_CHART2_THUMBNAIL]", Path.GetFileName(chart1.GetImageFilePath()));
                File.Copy(chart1.GetImageFilePath(), workingDirectory + Path.GetFileName(chart1.GetImageFilePath()));
                mhtmlMessage.Attachments.Add(new System.Net.Mail.Attachment(workingDirectory + Path.GetFileName(chart1.GetImageFilePath()), "image/png"));
            }

            // NIC - 2020-
            {
                // nicNumber numbers the NIC captions (NIC1, NIC2) and advances only when a name
                // cell is written. showNicTotalCount is the next table row to fill, from 1 to 8.
                // nicTotalCounter is the first row of the current NIC's group, so the gap between
                // the two is that NIC's row span.
                int nicNumber = 1;
                int showNicTotalCount = 1;
                int nicTotalCounter = showNicTotalCount;
                int nicTotalCount = 2;
                // At most the first two NIC names are handled, and fewer when the current list is
                // shorter. An empty list skips the loop, and all eight rows are then filled as
                // blanks below. The current summary is read without a null check here.
                if (reportComparison.ReportSummaryDataCurrent.NicNameList.Count < 2)
                {
                    nicTotalCount = reportComparison.ReportSummaryDataCurrent.NicNameList.Count;
                }
                for (int nicNameCount = 0; nicNameCount < nicTotalCount; nicNameCount++)
                {
                    var nicName = reportComparison.ReportSummaryDataCurrent.NicNameList[nicNameCount];
                    // The caption is taken from nicNumber before any rows are written, so the
                    // first NIC is labelled NIC1 and the next NIC2. The real NIC name is shown
                    // beside the caption in the name cell.
                    string nicNameStr = "NIC" + nicNumber;

                    bool nicInFlag = false;
                    bool nicOutFlag = false;

                    // There are five possible rows per NIC: inbound, outbound, total, inbound
                    // errors and outbound errors. The placeholders below use the table row number
                    // showNicTotalCount, not nicCount, so skipped kinds leave no gaps in the
                    // table.
                    for (int nicCount = 0; nicCount < 5; nicCount++)
                    {
                        string strAverageBeforeLastTemp = "[DIAGNOSIS_NETWORK_AVERAGE_DATEBEFORELAST" + showNicTotalCount + "]";
                        string strMaxBeforeLastTemp = "[DIAGNOSIS_NETWORK_MAX_DATEBEFORELAST" + showNicTotalCount + "]";
                        string strAverageLastTemp = "[DIAGNOSIS_NETWORK_AVERAGE_DATELAST" + showNicTotalCount + "]";
                        string strMaxLastTemp = "[DIAGNOSIS_NETWORK_MAX_DATELAST" + showNicTotalCount + "]";
                        string strAverageCurrentTemp = "[DIAGNOSIS_NETWORK_AVERAGE_DATECURRENT" + showNicTotalCount + "]";
                        string strMaxCurrentTemp = "[DIAGNOSIS_NETWORK_MAX_DATECURRENT" + showNicTotalCount + "]";
                        DiagnosisData nicBeforeLast = null;
                        DiagnosisData nicLast = null;
                        DiagnosisData nicCurrent = null;
                        string unitSymbolBeforeLast = "";
                        string unitSymbolLast = "";
                        string unitSymbolCurrent = "";
                        string nicDescription = null;
                        // Each case looks up one map per period by NIC name. A period whose
                        // summary or key is missing stays null, and its unit symbol stays empty.
                        switch (nicCount)
                        {
                            case 0: // NIC下り通信量
                                if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.NicUsedInMap.ContainsKey(nicName))
                                    nicBeforeLast = reportComparison.ReportSummaryDataBeforeLast.NicUsedInMap[nicName];
                                if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.NicUsedInMap.ContainsKey(nicName))
                                    nicLast = reportComparison.ReportSummaryDataLast.NicUsedInMap[nicName];
                                if (reportComparison.ReportSummaryDataCurrent.NicUsedInMap.ContainsKey(nicName))
                                    nicCurrent = reportComparison.ReportSummaryDataCurrent.NicUsedInMap[nicName];

                                if (nicBeforeLast != null)
                                {
                                    unitSymbolBeforeLast = nicBeforeLast.Information.WatchUnitSymbol;
                                }
                                if (nicLast != null)
                                {
                                    unitSymbolLast = nicLast.Information.WatchUnitSymbol;
                                }
                                if (nicCurrent != null)
                                {
                                    unitSymbolCurrent = nicCurrent.Information.WatchUnitSymbol;
                                }
                                // When no period has inbound data, continue moves to the next kind
                                // without writing a row or advancing the row number. nicInFlag
                                // stays false, which lets the total row appear.
                                if (nicBeforeLast == null && nicLast == null && nicCurrent == null)
                                {
                                    continue;
                                }

                                nicDescription = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInItemName");
                                strTargetTemp = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInItemShortName"), nicNameStr);
                                nicInFlag = true;

                                break;

                            case 1:  // NIC上り通信量
                                if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.NicUsedOutMap.ContainsKey(nicName))
                                    nicBeforeLast = reportComparison.ReportSummaryDataBeforeLast.NicUsedOutMap[nicName];
                                if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.NicUsedOutMap.ContainsKey(nicName))
                                    nicLast = reportComparison.ReportSummaryDataLast.NicUsedOutMap[nicName];
                                if (reportComparison.ReportSummaryDataCurrent.NicUsedOutMap.ContainsKey(nicName))
                                    nicCurrent = reportComparison.ReportSummaryDataCurrent.NicUsedOutMap[nicName];

                                if (nicBeforeLast != null)
                                {
                                    unitSymbolBeforeLast = nicBeforeLast.Information.WatchUnitSymbol;
                                }
                                if (nicLast != null)
                                {
                                    unitSymbolLast = nicLast.Information.WatchUnitSymbol;
                                }
                                if (nicCurrent != null)
                                {
                                    unitSymbolCurrent = nicCurrent.Information.WatchUnitSymbol;
                                }
                                // Outbound works like inbound. Its flag, together with nicInFlag,
                                // decides whether the total row is written.
                                if (nicBeforeLast == null && nicLast == null && nicCurrent == null)
                                {
                                    continue;
                                }

                                nicDescription = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutItemName");
                                strTargetTemp = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutItemShortName"), nicNameStr);
                                nicOutFlag = true;

                                break;

                            case 2: // NIC通信量
                                // The total row appears only when inbound or outbound is missing,
                                // so a NIC never shows in, out and total together. This case has
                                // no all-missing check, so once it runs, a total row with &nbsp
                                // cells is written even when no period has total data. Across all
                                // cases a NIC writes at most four rows.
                                if (!nicInFlag || !nicOutFlag)
                                {
                                    if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.NicUsedTotalMap.ContainsKey(nicName))
                                        nicBeforeLast = reportComparison.ReportSummaryDataBeforeLast.NicUsedTotalMap[nicName];
                                    if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.NicUsedTotalMap.ContainsKey(nicName))
                                        nicLast = reportComparison.ReportSummaryDataLast.NicUsedTotalMap[nicName];
                                    if (reportComparison.ReportSummaryDataCurrent.NicUsedTotalMap.ContainsKey(nicName))
                                        nicCurrent = reportComparison.ReportSummaryDataCurrent.NicUsedTotalMap[nicName];

                                    if (nicBeforeLast != null)
                                    {
                                        unitSymbolBeforeLast = nicBeforeLast.Information.WatchUnitSymbol;
                                    }
                                    if (nicLast != null)
                                    {
                                        unitSymbolLast = nicLast.Information.WatchUnitSymbol;
                                    }
                                    if (nicCurrent != null)
                                    {
                                        unitSymbolCurrent = nicCurrent.Information.WatchUnitSymbol;
                                    }

                                    nicDescription = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicItemName");
                                    strTargetTemp = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicItemShortName"), nicNameStr);
                                }

                                break;

                            // Inbound errors, like the traffic cases, are skipped when no period
                            // has data. This case does not touch the in and out flags.
                            case 3:
                                if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.NicErrsInMap.ContainsKey(nicName))
                                    nicBeforeLast = reportComparison.ReportSummaryDataBeforeLast.NicErrsInMap[nicName];
                                if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.NicErrsInMap.ContainsKey(nicName))
                                    nicLast = reportComparison.ReportSummaryDataLast.NicErrsInMap[nicName];
                                if (reportComparison.ReportSummaryDataCurrent.NicErrsInMap.ContainsKey(nicName))
                                    nicCurrent = reportComparison.ReportSummaryDataCurrent.NicErrsInMap[nicName];

                                if (nicBeforeLast != null)
                                {
                                    unitSymbolBeforeLast = nicBeforeLast.Information.WatchUnitSymbol;
                                }
                                if (nicLast != null)
                                {
                                    unitSymbolLast = nicLast.Information.WatchUnitSymbol;
                                }
                                if (nicCurrent != null)
                                {
                                    unitSymbolCurrent = nicCurrent.Information.WatchUnitSymbol;
                                }

                                if (nicBeforeLast == null && nicLast == null && nicCurrent == null)
                                {
                                    continue;
                                }

                                nicDescription = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInLossItemName");
                                strTargetTemp = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInLossItemShortName"), nicNameStr);

                                break;

                            // Outbound errors follow the same rule. This is the last possible row
                            // for the NIC.
                            case 4:
                                if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.NicErrsOutMap.ContainsKey(nicName))
                                    nicBeforeLast = reportComparison.ReportSummaryDataBeforeLast.NicErrsOutMap[nicName];
                                if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.NicErrsOutMap.ContainsKey(nicName))
                                    nicLast = reportComparison.ReportSummaryDataLast.NicErrsOutMap[nicName];
                                if (reportComparison.ReportSummaryDataCurrent.NicErrsOutMap.ContainsKey(nicName))
                                    nicCurrent = reportComparison.ReportSummaryDataCurrent.NicErrsOutMap[nicName];

                                if (nicBeforeLast != null)
                                {
                                    unitSymbolBeforeLast = nicBeforeLast.Information.WatchUnitSymbol;
                                }
                                if (nicLast != null)
                                {
                                    unitSymbolLast = nicLast.Information.WatchUnitSymbol;
                                }
                                if (nicCurrent != null)
                                {
                                    unitSymbolCurrent = nicCurrent.Information.WatchUnitSymbol;
                                }

                                if (nicBeforeLast == null && nicLast == null && nicCurrent == null)
                                {
                                    continue;
                                }

                                nicDescription = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutLossItemName");
                                strTargetTemp = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutLossItemShortName"), nicNameStr);

                                break;
                        }


                        // A null or empty description means the kind produced no row: a case that
                        // did not run to its break, or the total row when both in and out exist.
                        // Only then is the row's description filled and the row number advanced.
                        if (!string.IsNullOrEmpty(nicDescription))
                        {
                            htmlMain = htmlMain.Replace("[DIAGNOSIS_NIC_DESC_" + showNicTotalCount + "]", nicDescription);
                            if (nicBeforeLast != null)
                            {
                                // Network figures use plain two-decimal format followed by the
                                // period's own unit symbol, so 3.456 with unit symbol U prints as
                                // 3.46U. They are neither capped nor scaled before being added to
                                // the network bars.
                                htmlMain = htmlMain.Replace(strAverageBeforeLastTemp, nicBeforeLast.SummaryData.ValueAvarage.ToString("0.00") + unitSymbolBeforeLast);
                                htmlMain = htmlMain.Replace(strMaxBeforeLastTemp, nicBeforeLast.SummaryData.ValueMax.ToString("0.00") + unitSymbolBeforeLast);
                                dataList2[0].AddValue(strTargetTemp, nicBeforeLast.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                                dataList2[1].AddValue(strTargetTemp, nicBeforeLast.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
                            }
                            else
                            {
                                htmlMain = htmlMain.Replace(strAverageBeforeLastTemp, "&nbsp");
                                htmlMain = htmlMain.Replace(strMaxBeforeLastTemp, "&nbsp");
                            }

                            if (nicLast != null)
                            {
                                htmlMain = htmlMain.Replace(strAverageLastTemp, nicLast.SummaryData.ValueAvarage.ToString("0.00") + unitSymbolLast);
                                htmlMain = htmlMain.Replace(strMaxLastTemp, nicLast.SummaryData.ValueMax.ToString("0.00") + unitSymbolLast);
                                dataList2[2].AddValue(strTargetTemp, nicLast.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                                dataList2[3].AddValue(strTargetTemp, nicLast.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
                            }
                            else
                            {
                                htmlMain = htmlMain.Replace(strAverageLastTemp, "&nbsp");
                                htmlMain = htmlMain.Replace(strMaxLastTemp, "&nbsp");
                            }

                            if (nicCurrent != null)
                            {
                                htmlMain = htmlMain.Replace(strAverageCurrentTemp, nicCurrent.SummaryData.ValueAvarage.ToString("0.00") + unitSymbolCurrent);
                                htmlMain = htmlMain.Replace(strMaxCurrentTemp, nicCurrent.SummaryData.ValueMax.ToString("0.00") + unitSymbolCurrent);
                                dataList2[4].AddValue(strTargetTemp, nicCurrent.SummaryData.ValueAvarage, GetCheckupComparisonColorFromString(strTargetTemp));
                                dataList2[5].AddValue(strTargetTemp, nicCurrent.SummaryData.ValueMax, GetCheckupComparisonColorFromString(strTargetTemp));
                            }
                            else
                            {
                                htmlMain = htmlMain.Replace(strAverageCurrentTemp, "&nbsp");
                                htmlMain = htmlMain.Replace(strMaxCurrentTemp, "&nbsp");
                            }

                            // After each written row the counter moves on. The template has eight
                            // rows, so passing row 8 closes the current group at once. With at
                            // most two NICs of at most four rows each, this happens only when both
                            // write four rows, at the second NIC's last row.
                            showNicTotalCount++;
                            if (showNicTotalCount > 8)
                            {
                                // Row span is the number of rows written for this NIC since its
                                // group started. A span of zero or less writes no name cell.
                                if (showNicTotalCount - nicTotalCounter <= 0)
                                {
                                    break;
                                }
                                // The name cell shows the NICn caption in bold above the real NIC
                                // name in brackets. Its rowspan lets one cell cover all of the
                                // NIC's rows.
                                string nicNameHtml = string.Format("<b>{1}</b><br>({0})", nicName, nicNameStr);
                                htmlMain = htmlMain.Replace("[DIAGNOSIS_NIC_NAME_" + nicTotalCounter + "]", string.Format("<td id=\"NicName\" width=20% rowspan={1}>{0}</td>", nicNameHtml, (showNicTotalCount - nicTotalCounter)));
                                nicNumber++;
                                nicTotalCounter++;
                                // The other name placeholders in the group are replaced with
                                // nothing, because the spanning cell already covers those rows.
                                // nicTotalCounter ends at showNicTotalCount, ready for the next
                                // group.
                                for (; nicTotalCounter < showNicTotalCount; nicTotalCounter++)
                                {
                                    htmlMain = htmlMain.Replace("[DIAGNOSIS_NIC_NAME_" + nicTotalCounter + "]", "");
                                }
                                break;
                            }
                        }
                    }

                    // This closes a group that did not hit the row cap. If NIC1 writes inbound,
                    // outbound and both error rows, rows 1 to 4 are used, showNicTotalCount is 5
                    // and nicTotalCounter is 1. [DIAGNOSIS_NIC_NAME_1] then gets a cell with
                    // rowspan=4, NAME_2 to NAME_4 are emptied, and nicTotalCounter becomes 5.
                    // After an early close the gap is zero and this is skipped.
                    if (showNicTotalCount - nicTotalCounter > 0)
                    {
                        string nicNameHtml = string.Format("<b>{1}</b><br>({0})", nicName, nicNameStr);
                        htmlMain = htmlMain.Replace("[DIAGNOSIS_NIC_NAME_" + nicTotalCounter + "]", string.Format("<td id=\"NicName\" width=20% rowspan={1}>{0}</td>", nicNameHtml, (showNicTotalCount - nicTotalCounter)));
                        nicNumber++;
                        nicTotalCounter++;
                        for (; nicTotalCounter < showNicTotalCount; nicTotalCounter++)
                        {
                            htmlMain = htmlMain.Replace("[DIAGNOSIS_NIC_NAME_" + nicTotalCounter + "]", "");
                        }
                    }
                    // Once all eight rows are used, no further NIC is processed.
                    if (showNicTotalCount > 8)
                    {
                        break;
                    }
                }

                // 未使用の行を空欄にする
                while (showNicTotalCount <= 8)
                {
                    // Rows that received no data are filled with the ideographic space U+3000. The
                    // name column gets a whole one-cell td, because no spanning cell covers these
                    // rows. This clears every numbered NIC placeholder from the current row to row
                    // 8.
                    htmlMain = htmlMain.Replace("[DIAGNOSIS_NIC_NAME_" + showNicTotalCount + "]", "<td>\u3000</td>");
                    htmlMain = htmlMain.Replace("[DIAGNOSIS_NIC_DESC_" + showNicTotalCount + "]", "\u3000");
                    htmlMain = htmlMain.Replace("[DIAGNOSIS_NETWORK_AVERAGE_DATEBEFORELAST" + showNicTotalCount + "]", "\u3000");
                    htmlMain = htmlMain.Replace("[DIAGNOSIS_NETWORK_MAX_DATEBEFORELAST" + showNicTotalCount + "]", "\u3000");
                    htmlMain = htmlMain.Replace("[DIAGNOSIS_NETWORK_AVERAGE_DATELAST" + showNicTotalCount + "]", "\u3000");
                    htmlMain = htmlMain.Replace("[DIAGNOSIS_NETWORK_MAX_DATELAST" + showNicTotalCount + "]", "\u3000");
                    htmlMain = htmlMain.Replace("[DIAGNOSIS_NETWORK_AVERAGE_DATECURRENT" + showNicTotalCount + "]", "\u3000");
                    htmlMain = htmlMain.Replace("[DIAGNOSIS_NETWORK_MAX_DATECURRENT" + showNicTotalCount + "]", "\u3000");
                    showNicTotalCount++;
                }
            }

            // ネットワークチャート描画
            {
                // The network chart is set up, drawn, copied and attached exactly like the server
                // chart. It draws dataList2, whose values were not scaled by segment count. The
                // same rules for a separator-ended workingDirectory and for new file names apply.
                BarChart chart2 = new BarChart(864, 446, BarChart.Direction.VERTICAL, BarChart.LegendPosition.NONE);
                chart2.CaptionColor = Property.ColorText;
                chart2.BackGroundColor = Color.FromArgb(reportFormatData.ColorBack);
                chart2.LineColor = Color.FromArgb(reportFormatData.ColorBarChartLine);
                chart2.BackColor1 = Color.FromArgb(reportFormatData.ColorBarChartBack1);
                chart2.BackColor2 = Color.FromArgb(reportFormatData.ColorBarChartBack2);
                chart2.FontName = reportFormatData.FontName;
                chart2.Draw(null, dataList2);

                htmlMain = htmlMain.Replace("[COMPARISON_NETWORK_CHART2]", Path.GetFileName(chart2.GetImageFilePath()));
                File.Copy(chart2.GetImageFilePath(), workingDirectory + Path.GetFileName(chart2.GetImageFilePath()));
                mhtmlMessage.Attachments.Add(new System.Net.Mail.Attachment(workingDirectory + Path.GetFileName(chart2.GetImageFilePath()), "image/png"));
                htmlMain = htmlMain.Replace("[COMPARISON_NETWORK_CHART1]", Path.GetFileName(chart2.GetLegendImageFilePath()));
                File.Copy(chart2.GetLegendImageFilePath(), workingDirectory + Path.GetFileName(chart2.GetLegendImageFilePath()));
                mhtmlMessage.Attachments.Add(new System.Net.Mail.Attachment(workingDirectory + Path.GetFileName(chart2.GetLegendImageFilePath()), "image/png"));

                chart2.Resize(615, 317);
                chart2.Draw(null, dataList2);
                htmlMain = htmlMain.Replace("[COMPARISON_NETWORK_CHART2_THUMBNAIL]", Path.GetFileName(chart2.GetImageFilePath()));
                File.Copy(chart2.GetImageFilePath(), workingDirectory + Path.GetFileName(chart2.GetImageFilePath()));
                mhtmlMessage.Attachments.Add(new System.Net.Mail.Attachment(workingDirectory + Path.GetFileName(chart2.GetImageFilePath()), "image/png"));
            }

            // The comparison page is registered in the report menu under the sheet name from the
            // CheckupComparison template. This happens only after both charts have been attached.
            AddMenuItem("Comparison", Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "SheetName"));
            // True signals that the comparison section was written, as opposed to the false
            // returned when the block was removed.
            return true;
        }
    }
}
