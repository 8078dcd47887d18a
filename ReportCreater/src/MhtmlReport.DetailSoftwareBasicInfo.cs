/*
 * Fills the HTML template held in htmlMain with three report sections (detail line charts, an
 * installed-software table and a machine basic-information table), and attaches the chart images
 * to mhtmlMessage. Each section method has the same shape: with no input it cuts its marked block
 * out of htmlMain and returns false; otherwise it turns template blocks hidden inside HTML
 * comments into real markup, once per item, and then fills the copies in list order. Filling works
 * because each placeholder is found with IndexOf, so every replacement hits the earliest copy not
 * yet filled. The private helpers throw "Invalid HTML format" when their marker comment is
 * missing, so they need the template's markers to be intact. The chart method also depends on
 * workingDirectory, reportFormatData and Property, and every section that produces output
 * registers itself through AddMenuItem.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;

using System.Drawing;

using Microsoft.Win32;

namespace ReportCreater
{
    partial class MhtmlReport : ReportBase
    {
        /////////////////////////
        //public
        /////////////////////////
        public override Boolean OutputDetail(List<ReportDetailData> reportDetailDataList, Boolean OutputDelimit, WatchValueString reportWatchValueString)
        {
            // With no watch items, the first block between the GRAPH_START and GRAPH_END markers
            // is removed, including the markers, and false is returned. The lazy .*? with
            // Singleline matches only up to the first end marker, even across newlines. If no
            // block is found, htmlMain is left unchanged.
            if (reportDetailDataList == null || reportDetailDataList.Count == 0)
            {
                Regex r = new Regex(@"(<!-- GRAPH_START -->.*?<!-- GRAPH_END -->)", RegexOptions.Singleline);
                Match m = r.Match(htmlMain);
                if (m.Success)
                {
                    string tmp = m.Groups[1].Value;
                    int s = m.Index;
                    htmlMain = htmlMain.Remove(s, tmp.Length);
                }
                return false;
            }

            // This is a ceiling division by six. For example, 13 items give 1 + 2 = 3 pages, and
            // 12 items give 1 + 2 = 3, which the next line reduces to 2.
            int graphPageCount = 1 + reportDetailDataList.Count / 6; //6 charts are put in one page
            if (reportDetailDataList.Count % 6 == 0) { graphPageCount--; }

            // The template already holds one page block, so only graphPageCount - 1 copies are
            // added. Each copy is inserted in front of the first block, which leaves
            // graphPageCount identical blocks.
            for (int i = 0; i < graphPageCount - 1; i++)
            {
                CopyDetailPageTemplate();
            }

            // Each call uncomments one data block inside the first page block that still has its
            // commented template. On every sixth item that template is consumed, so the next item
            // moves on to the following page. With 13 items, pages one and two get six blocks
            // each. Page three gets one block and keeps its commented template, which stays
            // invisible as an HTML comment.
            for (int i = 1; i <= reportDetailDataList.Count; i++)
            {
                CopyDetailDataTemplate(i > 0 && i % 6 == 0);
            }

            // Filled blocks always sit before any remaining commented template, so taking the
            // first occurrence of each placeholder fills the blocks in list order, one item per
            // block.
            foreach (ReportDetailData rdd in reportDetailDataList)
            {
                string title = "[GRAPH_NAME]";
                int pos = htmlMain.IndexOf(title);
                // If any placeholder is missing, the item's remaining placeholders, its chart
                // images and its attachments are all skipped.
                if (pos < 0) { continue; }
                htmlMain = htmlMain.Remove(pos, title.Length);
                htmlMain = htmlMain.Insert(pos, rdd.watchInfo.WatchName);

                string commentString = "[GRAPH_COMMENT_STRING]";
                int iCommentString = htmlMain.IndexOf(commentString);
                if (iCommentString < 0) { continue; }
                htmlMain = htmlMain.Remove(iCommentString, commentString.Length);
                // The comment placeholder is always removed, so when the property is off the slot
                // ends up empty instead of showing the raw tag.
                if (Property.DisplayCommentInDetailChart)
                {
                    string comment = System.Security.SecurityElement.Escape(rdd.watchInfo.WatchComment);
                    comment = comment.Replace("&apos;", "\'"); //XMLWriter writes ' as &apos;. Writing a string to html file is a kind of procedure which is similar to creating XML file. So '&apos;' should be treated as &amp;apos;.
                    htmlMain = htmlMain.Insert(iCommentString, comment);
                }

                string unitStringTitle= "[GRAPH_UNIT_STRING_TITLE]";
                int iUnitStringTitle = htmlMain.IndexOf(unitStringTitle);
                if (iUnitStringTitle < 0) { continue;}
                htmlMain = htmlMain.Remove(iUnitStringTitle, unitStringTitle.Length);
                htmlMain = htmlMain.Insert(iUnitStringTitle, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "UnitsString"));

                string unitString = "[GRAPH_UNIT_STRING]";
                int iUnitString = htmlMain.IndexOf(unitString);
                if (iUnitString < 0) { continue; }
                htmlMain = htmlMain.Remove(iUnitString, unitString.Length);
                htmlMain = htmlMain.Insert(iUnitString, rdd.watchInfo.WatchUnitSymbol);

                string periodTitle= "[GRAPH_PERIOD_TITLE]";
                int iPeriodTitle = htmlMain.IndexOf(periodTitle);
                if (iPeriodTitle < 0) { continue;}
                htmlMain = htmlMain.Remove(iPeriodTitle, periodTitle.Length);
                htmlMain = htmlMain.Insert(iPeriodTitle, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "Period"));

                string periodStart = "[GRAPH_PERIOD_START]";
                int iPeriodStart = htmlMain.IndexOf(periodStart);
                if (iPeriodStart < 0) { continue; }
                htmlMain = htmlMain.Remove(iPeriodStart, periodStart.Length);
                // Both period dates come from reportFormatData, so every chart shows the same
                // report period. The date pattern itself is read from the comment template text.
                htmlMain = htmlMain.Insert(iPeriodStart, reportFormatData.StartDate.ToString(Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "PeriodFormat")));

                string periodEnd = "[GRAPH_PERIOD_END]";
                int iPeriodEnd = htmlMain.IndexOf(periodEnd);
                if (iPeriodEnd < 0) { continue; }
                htmlMain = htmlMain.Remove(iPeriodEnd, periodEnd.Length);
                htmlMain = htmlMain.Insert(iPeriodEnd, reportFormatData.EndDate.ToString(Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "PeriodFormat")));

                string statisticInformation = "[GRAPH_STATISTICINFORMATION]";
                int iStatisticInformation = htmlMain.IndexOf(statisticInformation);
                if (iStatisticInformation < 0) { continue; }
                htmlMain = htmlMain.Remove(iStatisticInformation, statisticInformation.Length);
                htmlMain = htmlMain.Insert(iStatisticInformation, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "StatisticInformation"));

                string itemNumTitle = "[GRAPH_ITEM_NUM_TITLE]";
                int iItemNumTitle = htmlMain.IndexOf(itemNumTitle);
                if (iItemNumTitle < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemNumTitle, itemNumTitle.Length);
                htmlMain = htmlMain.Insert(iItemNumTitle, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "NumberOfItem"));

                string itemNum = "[GRAPH_ITEM_NUM]";
                int iItemNum = htmlMain.IndexOf(itemNum);
                if (iItemNum < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemNum, itemNum.Length);
                // Up to the threshold rows, each title placeholder is paired with a value
                // placeholder. The titles are localized texts from the DetailChart comment
                // template, and the values come from the item's watchSummary or watchInfo.
                htmlMain = htmlMain.Insert(iItemNum, rdd.watchSummary.ValueCount.ToString());

                string itemAvgTitle = "[GRAPH_ITEM_AVG_TITLE]";
                int iItemAvgTitle = htmlMain.IndexOf(itemAvgTitle);
                if (iItemAvgTitle < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemAvgTitle, itemAvgTitle.Length);
                htmlMain = htmlMain.Insert(iItemAvgTitle, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "Average"));

                string itemAvg = "[GRAPH_ITEM_AVG]";
                int iItemAvg = htmlMain.IndexOf(itemAvg);
                if (iItemAvg < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemAvg, itemAvg.Length);
                // Average, max and min are divided by WatchScale and cut to a whole number by the
                // long cast. For example, 1234 with a scale of 100 shows as 12.
                htmlMain = htmlMain.Insert(iItemAvg, ((long)(rdd.watchSummary.ValueAvarage / rdd.watchInfo.WatchScale)).ToString());

                string itemMaxTitle = "[GRAPH_ITEM_MAX_TITLE]";
                int iItemMaxTitle = htmlMain.IndexOf(itemMaxTitle);
                if (iItemMaxTitle < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemMaxTitle, itemMaxTitle.Length);
                htmlMain = htmlMain.Insert(iItemMaxTitle, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "Max"));

                string itemMax = "[GRAPH_ITEM_MAX]";
                int iItemMax = htmlMain.IndexOf(itemMax);
                if (iItemMax < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemMax, itemMax.Length);
                htmlMain = htmlMain.Insert(iItemMax, ((long)(rdd.watchSummary.ValueMax / rdd.watchInfo.WatchScale)).ToString());

                string itemMaxDateTitle = "[GRAPH_ITEM_MAX_DATE_TITLE]";
                int iItemMaxDateTitle = htmlMain.IndexOf(itemMaxDateTitle);
                if (iItemMaxDateTitle < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemMaxDateTitle, itemMaxDateTitle.Length);
                htmlMain = htmlMain.Insert(iItemMaxDateTitle, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "MaxDateTime"));

                string itemMaxDate = "[GRAPH_ITEM_MAX_DATE]";
                int iItemMaxDate = htmlMain.IndexOf(itemMaxDate);
                if (iItemMaxDate < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemMaxDate, itemMaxDate.Length);
                // The time of the maximum and minimum is shown without a year, as month/day
                // hour:minute.
                htmlMain = htmlMain.Insert(iItemMaxDate, rdd.watchSummary.ValueMaxTime.ToString("MM/dd HH:mm"));

                string itemMinTitle = "[GRAPH_ITEM_MIN_TITLE]";
                int iItemMinTitle = htmlMain.IndexOf(itemMinTitle);
                if (iItemMinTitle < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemMinTitle, itemMinTitle.Length);
                htmlMain = htmlMain.Insert(iItemMinTitle, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "Min"));

                string itemMin = "[GRAPH_ITEM_MIN]";
                int iItemMin = htmlMain.IndexOf(itemMin);
                if (iItemMin < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemMin, itemMin.Length);
                htmlMain = htmlMain.Insert(iItemMin, ((long)(rdd.watchSummary.ValueMin / rdd.watchInfo.WatchScale)).ToString());

                string itemMinDateTitle = "[GRAPH_ITEM_MIN_DATE_TITLE]";
                int iItemMinDateTitle = htmlMain.IndexOf(itemMinDateTitle);
                if (iItemMinDateTitle < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemMinDateTitle, itemMinDateTitle.Length);
                htmlMain = htmlMain.Insert(iItemMinDateTitle, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "MinDateTime"));

                string itemMinDate = "[GRAPH_ITEM_MIN_DATE]";
                int iItemMinDate = htmlMain.IndexOf(itemMinDate);
                if (iItemMinDate < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemMinDate, itemMinDate.Length);
                htmlMain = htmlMain.Insert(iItemMinDate, rdd.watchSummary.ValueMinTime.ToString("MM/dd HH:mm"));

                string itemYTitle = "[GRAPH_ITEM_WATCH_Y_TITLE]";
                int iItemYTitle = htmlMain.IndexOf(itemYTitle);
                if (iItemYTitle < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemYTitle, itemYTitle.Length);
                htmlMain = htmlMain.Insert(iItemYTitle, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "WatchY"));

                string itemY = "[GRAPH_ITEM_WATCH_Y]";
                int iItemY = htmlMain.IndexOf(itemY);
                if (iItemY < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemY, itemY.Length);
                // GetThresholdString is called with true for the Y threshold and with false for
                // the R threshold. The two calls fill separate slots.
                htmlMain = htmlMain.Insert(iItemY, reportWatchValueString.GetThresholdString(rdd.watchInfo, true));

                string itemRTitle = "[GRAPH_ITEM_WATCH_R_TITLE]";
                int iItemRTitle = htmlMain.IndexOf(itemRTitle);
                if (iItemRTitle < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemRTitle, itemRTitle.Length);
                htmlMain = htmlMain.Insert(iItemRTitle, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "WatchR"));

                string itemR = "[GRAPH_ITEM_WATCH_R]";
                int iItemR = htmlMain.IndexOf(itemR);
                if (iItemR < 0) { continue; }
                htmlMain = htmlMain.Remove(iItemR, itemR.Length);
                htmlMain = htmlMain.Insert(iItemR, reportWatchValueString.GetThresholdString(rdd.watchInfo, false));

                // Replace changes every occurrence in htmlMain, so the first item decides this
                // value for all chart blocks and later items find nothing to replace. This value
                // comes from Property.OutputDetailDelimit, while the threshold lines below are
                // controlled by the OutputDelimit parameter.
                if (Property.OutputDetailDelimit)
                {
                    htmlMain = htmlMain.Replace("[GRAPH_THRESHOLD_VISIBLE]", "visible");
                }
                else
                {
                    htmlMain = htmlMain.Replace("[GRAPH_THRESHOLD_VISIBLE]", "hidden");
                }

                // The large chart is drawn first. The value passed to Draw is the larger of the
                // two scaled thresholds; for example, WatchIntY 8000, WatchIntR 9000 and scale 100
                // give 90.0.
                LineChart lcDetail = new LineChart(1730, 436);
                lcDetail.CaptionColor = Property.ColorText;
                lcDetail.BackGroundColor = Color.FromArgb(reportFormatData.ColorBack);
                lcDetail.BackColor1 = Color.FromArgb(reportFormatData.ColorLineChartBack1);
                lcDetail.BackColor2 = Color.FromArgb(reportFormatData.ColorLineChartBack2);
                lcDetail.FontName = reportFormatData.FontName;
                LineChartInfo lci = new LineChartInfo(rdd.lineChartDataList,
                Color.FromArgb(reportFormatData.ColorLineChartLine),
                1,
                Color.FromArgb(reportFormatData.ColorLineChartFore1),
                Color.FromArgb(reportFormatData.ColorLineChartFore2));
                lcDetail.Draw(new List<LineChartInfo>() { lci }, Math.Max(1.0 * rdd.watchInfo.WatchIntY / rdd.watchInfo.WatchScale, 1.0 * rdd.watchInfo.WatchIntR / rdd.watchInfo.WatchScale), false);

                // A threshold line is drawn only when the delimit flag is set, its type is not 11
                // and its value is positive. Y is drawn in yellow and R in red, at the same scaled
                // value used above.
                if (OutputDelimit)
                {
                    if (rdd.watchInfo.WatchTypeY != 11 && rdd.watchInfo.WatchIntY > 0)
                    {
                        lcDetail.DrawLine(rdd.watchInfo.WatchIntY * 1.0 / rdd.watchInfo.WatchScale, Color.Yellow, 2);
                    }
                    if (rdd.watchInfo.WatchTypeR != 11 && rdd.watchInfo.WatchIntR > 0)
                    {
                        lcDetail.DrawLine(rdd.watchInfo.WatchIntR * 1.0 / rdd.watchInfo.WatchScale, Color.Red, 2);
                    }
                }
                // The rendered image is copied into workingDirectory under its own file name and
                // attached as image/png. File.Copy without an overwrite argument throws if that
                // name already exists there.
                File.Copy(lcDetail.GetImageFilePath(), workingDirectory + Path.GetFileName(lcDetail.GetImageFilePath()));
                mhtmlMessage.Attachments.Add(new System.Net.Mail.Attachment(workingDirectory + Path.GetFileName(lcDetail.GetImageFilePath()), "image/png"));

                // The large image file name fills two [GRAPH_IMAGE] slots in the block. If a slot
                // is missing, continue only ends that pass of this inner loop, not the item.
                for (int i = 0; i < 2; i++)
                {
                    string imageString = "[GRAPH_IMAGE]";
                    int imagePos = htmlMain.IndexOf(imageString);
                    if (imagePos < 0) { continue; }
                    htmlMain = htmlMain.Remove(imagePos, imageString.Length);
                    htmlMain = htmlMain.Insert(imagePos, Path.GetFileName(lcDetail.GetImageFilePath()));
                }

                // The same chart object is shrunk and redrawn as the thumbnail, and the threshold
                // lines are applied again because the redraw starts a new image.
                lcDetail.Resize(620, 156);
                lcDetail.Draw(false);

                if (OutputDelimit)
                {
                    if (rdd.watchInfo.WatchTypeY != 11 && rdd.watchInfo.WatchIntY > 0)
                    {
                        lcDetail.DrawLine(rdd.watchInfo.WatchIntY * 1.0 / rdd.watchInfo.WatchScale, Color.Yellow, 2);
                    }
                    if (rdd.watchInfo.WatchTypeR != 11 && rdd.watchInfo.WatchIntR > 0)
                    {
                        lcDetail.DrawLine(rdd.watchInfo.WatchIntR * 1.0 / rdd.watchInfo.WatchScale, Color.Red, 2);
                    }
                }
                // The thumbnail is copied and attached in the same way as the large image, and its
                // file name fills [GRAPH_IMAGE_THUMBNAIL]. It is the last placeholder of the
                // block.
                File.Copy(lcDetail.GetImageFilePath(), workingDirectory + Path.GetFileName(lcDetail.GetImageFilePath()));
                mhtmlMessage.Attachments.Add(new System.Net.Mail.Attachment(workingDirectory + Path.GetFileName(lcDetail.GetImageFilePath()), "image/png"));

                string imageStringThumbnail = "[GRAPH_IMAGE_THUMBNAIL]";
                int imagePosThumbnail = htmlMain.IndexOf(imageStringThumbnail);
                if (imagePosThumbnail < 0) { continue; }
                htmlMain = htmlMain.Remove(imagePosThumbnail, imageStringThumbnail.Length);
                htmlMain = htmlMain.Insert(imagePosThumbnail, Path.GetFileName(lcDetail.GetImageFilePath()));
            }
            // The Graph menu entry is added once, after all items are filled, and only on the path
            // that produced charts.
            AddMenuItem("Graph", Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "SheetName"));
            return true;
        }

        /// <summary>
        /// Duplicates the first GRAPH_START...GRAPH_END block by inserting a copy directly in front
        /// of it, markers included, so later copies keep their own commented data template. It
        /// throws if the block is absent.
        /// </summary>
        private void CopyDetailPageTemplate()
        {
            Regex r = new Regex(@"(<!-- GRAPH_START -->.*?<!-- GRAPH_END -->)", RegexOptions.Singleline);
            Match m = r.Match(htmlMain);

            if (!m.Success) { throw new Exception("Invalid HTML format"); }
            string tmp = m.Groups[1].Value;
            int s = m.Index;

            htmlMain = htmlMain.Insert(s, tmp);
        }

        /// <summary>
        /// Group 1 holds the markup between the GRAPH_DATA_START and GRAPH_DATA_END tags of the
        /// first data comment. That markup is inserted as live HTML at the comment's position, in
        /// front of it. When deleteTemplate is true, the whole comment is removed first, so the
        /// next call finds the template of the following page block.
        /// </summary>
        private void CopyDetailDataTemplate(Boolean deleteTemplate)
        {
            Regex r = new Regex(@"<!-- GRAPH_DATA_START (.*?) GRAPH_DATA_END -->", RegexOptions.Singleline);
            Match m = r.Match(htmlMain);

            if (!m.Success) { throw new Exception("Invalid HTML format"); }
            string tmp = m.Groups[1].Value;
            int s = m.Index;

            if (deleteTemplate){htmlMain = htmlMain.Remove(s, m.Groups[0].Length);}
            htmlMain = htmlMain.Insert(s, tmp);
        }

        /// <summary>
        /// Adds no SQL Server section and leaves htmlMain untouched; it always returns false
        /// whatever the arguments.
        /// </summary>
        public override Boolean OutputSqlServer(SqlServerInfo sqlServerInfo, SqlServerInfo sqlServerInfoLast, SqlServerTableDetails sqlServerTableDetails, SqlServerTableDetails sqlServerTableDetailsLast, SqlServerTableDetails sqlServerTableDetailsBeforeLast)
        {
            return false;
        }

        /// <summary>
        /// Builds the software table: it unwraps the header, creates one live row per entry, and
        /// then fills each row in list order. With no entries, the SOFTWARE_START...SOFTWARE_END
        /// block is removed and false is returned.
        /// </summary>
        public override Boolean OutputSoftware(List<SoftwareInfo> reportSoftwareInfoList)
        {
            if (reportSoftwareInfoList == null || reportSoftwareInfoList.Count == 0)
            {
                Regex r = new Regex(@"(<!-- SOFTWARE_START -->.*?<!-- SOFTWARE_END -->)", RegexOptions.Singleline);
                Match m = r.Match(htmlMain);
                if (m.Success)
                {
                    string tmp = m.Groups[1].Value;
                    int s = m.Index;
                    htmlMain = htmlMain.Remove(s, tmp.Length);
                }
                return false;
            }

            // Replace swaps every occurrence of these title and header placeholders. The texts
            // come from the Software comment template.
            htmlMain = htmlMain.Replace("[SOFTWARE_TITLE]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Title"));

            // This must run only once per document. After the first call the header comment is
            // gone, and a second call would throw.
            EnableSoftwareHeader();
            htmlMain = htmlMain.Replace("[SOFTWARE_HEADERNUMBER]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Number"));
            htmlMain = htmlMain.Replace("[SOFTWARE_HEADERNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Name"));
            htmlMain = htmlMain.Replace("[SOFTWARE_HEADERVENDOR]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Vendor"));
            htmlMain = htmlMain.Replace("[SOFTWARE_HEADERVERSION]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Version"));
            htmlMain = htmlMain.Replace("[SOFTWARE_HEADERINSTALLDATE]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "InstallDate"));
            htmlMain = htmlMain.Replace("[SOFTWARE_HEADERSTATUS]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Status"));
            
            // Each copy is inserted in front of the commented row template, so the live rows come
            // before it in list order, and the template itself stays hidden.
            for (int i = 0; i < reportSoftwareInfoList.Count; i++)
            {
                CopySoftwareRow();
            }
            // sequential counts every row, including added and deleted ones. It is shown as the
            // row number starting at 1 and also sets the stripe parity.
            int sequential = 0;
            foreach (SoftwareInfo softwareInfo in reportSoftwareInfoList)
            {
                String addDelString = null;
                sequential++;

                // The flag picks the row id and the status text. A continue inside this switch
                // skips to the next software entry, leaving that row's remaining placeholders
                // unfilled.
                switch (softwareInfo.Flag)
                {
                    case SoftwareInfo.AddDelFlag.DELETE:
                        addDelString = Comment.GetCommentTextString(CommentTemplate.Type.Software, "Delete");

                        string trString = "[SOFTWARE_TR_ID]";
                        int trPos = htmlMain.IndexOf(trString);
                        if (trPos < 0) { continue; }
                        htmlMain = htmlMain.Remove(trPos, trString.Length);
                        htmlMain = htmlMain.Insert(trPos, "DeleteRow");

                        break;

                    case SoftwareInfo.AddDelFlag.ADD:
                        addDelString = Comment.GetCommentTextString(CommentTemplate.Type.Software, "Add");

                        trString = "[SOFTWARE_TR_ID]";
                        trPos = htmlMain.IndexOf(trString);
                        if (trPos < 0) { continue; }
                        htmlMain = htmlMain.Remove(trPos, trString.Length);
                        htmlMain = htmlMain.Insert(trPos, "NewRow");
                        break;

                    case SoftwareInfo.AddDelFlag.NO_CAHNGE:
                    default:
                        // Unchanged rows get a full-width space as their status, so the cell is
                        // not empty.
                        addDelString = "　";

                        trString = "[SOFTWARE_TR_ID]";
                        trPos = htmlMain.IndexOf(trString);
                        if (trPos < 0) { continue; }
                        htmlMain = htmlMain.Remove(trPos, trString.Length);
                        // Stripes follow the overall position rather than only the unchanged rows.
                        // For example, unchanged, added, unchanged gives Odd, NewRow, Odd.
                        htmlMain = htmlMain.Insert(trPos, sequential % 2 == 0 ? "Even" : "Odd");
                        break;
                }

                string software = "[SOFTWARE_SEQUENTIAL]";
                int pos = htmlMain.IndexOf(software);
                if (pos < 0) { continue; }
                htmlMain = htmlMain.Remove(pos, software.Length);
                htmlMain = htmlMain.Insert(pos, sequential.ToString());

                string software0 = "[SOFTWARE_NAME]";
                int pos0 = htmlMain.IndexOf(software0);
                if (pos0 < 0) { continue; }
                htmlMain = htmlMain.Remove(pos0, software0.Length);
                htmlMain = htmlMain.Insert(pos0, softwareInfo.Name);

                string software1 = "[SOFTWARE_VENDOR]";
                int pos1 = htmlMain.IndexOf(software1);
                if (pos1 < 0) { continue; }
                htmlMain = htmlMain.Remove(pos1, software1.Length);
                // Vendor, version and install date are trimmed only to test for blank. A blank
                // value is shown as a full-width space, otherwise the untrimmed value is inserted.
                // These fields must not be null, since Trim is called on them.
                htmlMain = htmlMain.Insert(pos1, softwareInfo.Vendor.Trim().Length == 0 ? "　" : softwareInfo.Vendor);

                string software2 = "[SOFTWARE_VERSION]";
                int pos2 = htmlMain.IndexOf(software2);
                if (pos2 < 0) { continue; }
                htmlMain = htmlMain.Remove(pos2, software2.Length);
                htmlMain = htmlMain.Insert(pos2, softwareInfo.Version.Trim().Length == 0 ? "　" : softwareInfo.Version);

                string software3 = "[SOFTWARE_DATE]";
                int pos3 = htmlMain.IndexOf(software3);
                if (pos3 < 0) { continue; }
                htmlMain = htmlMain.Remove(pos3, software3.Length);
                htmlMain = htmlMain.Insert(pos3, softwareInfo.InstallDate.Trim().Length == 0 ? "　" : softwareInfo.InstallDate);

                string software4 = "[SOFTWARE_STATUS]";
                int pos4 = htmlMain.IndexOf(software4);
                if (pos4 < 0) { continue; }
                htmlMain = htmlMain.Remove(pos4, software4.Length);
                // The status cell receives the text chosen in the switch: the Delete or Add text,
                // or the full-width space.
                htmlMain = htmlMain.Insert(pos4, addDelString);
            }
            // The Software menu entry is added only when rows were written.
            AddMenuItem("Software", Comment.GetCommentTextString(CommentTemplate.Type.Software, "SheetName"));
            return true;

        }

        /// <summary>
        /// Replaces the SOFTWARE_HEADER comment with its inner markup followed by a newline, which
        /// makes the header row part of the page. It throws when the comment is absent.
        /// </summary>
        private void EnableSoftwareHeader()
        {
            Regex r = new Regex(@"<!-- SOFTWARE_HEADER_START (.*?) SOFTWARE_HEADER_END -->", RegexOptions.Singleline);
            Match m = r.Match(htmlMain);
            if (!m.Success) { throw new Exception("Invalid HTML format"); }
            string tmp = m.Groups[1].Value + "\n";
            int s = m.Index;

            htmlMain = htmlMain.Remove(s, m.Groups[0].Value.Length);
            htmlMain = htmlMain.Insert(s, tmp);
        }

        /// <summary>
        /// Inserts the inner markup of the first SOFTWARE_DATA comment, plus a newline, in front of
        /// that comment. The comment is never removed, so each call adds one more row above it.
        /// </summary>
        private void CopySoftwareRow()
        {
            Regex r = new Regex(@"<!-- SOFTWARE_DATA_START (.*?) SOFTWARE_DATA_END -->", RegexOptions.Singleline);
            Match m = r.Match(htmlMain);
            if (!m.Success) { throw new Exception("Invalid HTML format"); }
            string tmp = m.Groups[1].Value + "\n";
            int s = m.Index;

            htmlMain = htmlMain.Insert(s, tmp);
        }

        /// <summary>
        /// Builds the basic-information table in the same way as the software table. It creates one
        /// row per entry, fills the title and headers, and then fills the name and value of each
        /// row in list order. With no entries, the BASIC_INFO block is removed and false is
        /// returned.
        /// </summary>
        public override Boolean OutputMachineBasicInfo(List<MachineBasicInfo> reportMachineBasicInfoList)
        {
            if (reportMachineBasicInfoList == null || reportMachineBasicInfoList.Count == 0)
            {
                Regex r = new Regex(@"(<!-- BASIC_INFO_START -->.*?<!-- BASIC_INFO_END -->)", RegexOptions.Singleline);
                Match m = r.Match(htmlMain);
                if (m.Success)
                {
                    string tmp = m.Groups[1].Value;
                    int s = m.Index;
                    htmlMain = htmlMain.Remove(s, tmp.Length);
                }
                return false;
            }

            // Rows are created before any placeholder is filled, so the per-row placeholders below
            // find a live row for every entry.
            for (int i = 0; i < reportMachineBasicInfoList.Count; i++)
            {
                CopyBasicInfoRow();
            }

            // The title and the two header placeholders are optional: a missing one is skipped
            // without aborting the section.
            string title = "[BASIC_INFO_TITLE]";
            int pos = htmlMain.IndexOf(title);
            if (pos > -1)
            {
                htmlMain = htmlMain.Remove(pos, title.Length);
                htmlMain = htmlMain.Insert(pos, Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "Title"));
            }

            string itemName = "[BASIC_INFO_HEADERITEMNAME]";
            int itemNamePos = htmlMain.IndexOf(itemName);
            if (itemNamePos > -1)
            {
                htmlMain = htmlMain.Remove(itemNamePos, itemName.Length);
                htmlMain = htmlMain.Insert(itemNamePos, Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "HeaderItemName"));
            }

            string itemValue = "[BASIC_INFO_HEADERITEMVALUE]";
            int itemValuePos = htmlMain.IndexOf(itemValue);
            if (itemValuePos > -1)
            {
                htmlMain = htmlMain.Remove(itemValuePos, itemValue.Length);
                htmlMain = htmlMain.Insert(itemValuePos, Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "HeaderItemValue"));
            }

            // count starts at 1 for the first row, so rows alternate Odd, Even, Odd.
            int count = 0;
            foreach (MachineBasicInfo info in reportMachineBasicInfoList)
            {
                count++;
                string record = "[BASIC_INFO_TR_ID]";
                int posRecord = htmlMain.IndexOf(record);
                if (posRecord < 0) { continue; }
                htmlMain = htmlMain.Remove(posRecord, record.Length);
                htmlMain = htmlMain.Insert(posRecord, count % 2 == 0 ? "Even" : "Odd");

                string basicItemName = "[BASIC_NAME]";
                int basicItemNamePos = htmlMain.IndexOf(basicItemName);
                if (basicItemNamePos < 0) { continue; }
                htmlMain = htmlMain.Remove(basicItemNamePos, basicItemName.Length);
                htmlMain = htmlMain.Insert(basicItemNamePos, info.ItemName);

                string basicItemValue = "[BASIC_VALUE]";
                int basicItemValuePos = htmlMain.IndexOf(basicItemValue);
                if (basicItemValuePos < 0) { continue; }
                htmlMain = htmlMain.Remove(basicItemValuePos, basicItemValue.Length);
                // The value cell shows info.ToString(), or a full-width space when that string is
                // empty.
                htmlMain = htmlMain.Insert(basicItemValuePos, info.ToString().Length > 0 ? info.ToString() : "　");
            }
            AddMenuItem("BasicInfo", Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "SheetName"));
            return true;
        }

        /// <summary>
        /// Inserts the inner markup of the first BASIC_INFO_DATA comment, plus a newline, in front
        /// of the comment, which stays in place as the template for the next call. It throws when
        /// the comment is absent.
        /// </summary>
        private void CopyBasicInfoRow()
        {
            Regex r = new Regex(@"<!-- BASIC_INFO_DATA_START (.*?) BASIC_INFO_DATA_END -->", RegexOptions.Singleline);
            Match m = r.Match(htmlMain);
            if (!m.Success) { throw new Exception("Invalid HTML format"); }
            string tmp = m.Groups[1].Value + "\n";
            int s = m.Index;

            htmlMain = htmlMain.Insert(s, tmp);
        }
    }
}
