/*
 * Fills the process-detail and summary sections of an MHTML report held in the htmlMain string. It
 * does this by replacing bracketed placeholders and by cloning or cutting out regions bounded by
 * HTML comment markers. Each chart image is copied into workingDirectory and attached to
 * mhtmlMessage as image/png, while the HTML receives only its bare file name; the chart is then
 * resized, redrawn and attached again as a thumbnail. OutputProcessDetail must give each day's
 * list its Name before OutputProcessDetalSingularity runs, because the same Name labels the CPU
 * thumbnail and heads that day's ranking table. OutputSummary drives the header and
 * server-diagnosis parts and draws a radar chart from the diagnoses that are present.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net.Mail;
using System.Text;

using System.Drawing;

namespace ReportCreater
{
    /// <summary>
    /// Mhtml report class
    /// </summary>
    partial class MhtmlReport : ReportBase
    {
        /// <summary>
        /// Output process details
        /// </summary>
        /// <param name="chartCpu">CPU chart</param>
        /// <param name="chartMemory">Memory chart</param>
        /// <param name="chartIo">IO chart</param>
        /// <param name="chartNetwork">Network chart</param>
        /// <param name="processDetailInfoListList">List of process detailed information</param>
        /// <returns>true:成功false:failure</returns>
        public override bool OutputProcessDetail(LineChart chartCpu, LineChart chartMemory, LineChart chartIo, LineChart chartNetwork, List<ProcessDetailInfoList> processDetailInfoListList)
        {
            // Only the CPU, memory and IO charts are required here; a null network chart only
            // drops its own sub-block further down. When any required chart is null, the whole
            // marked process-detail region is cut out so its placeholders never reach the report,
            // and false is returned without building the ranking tables or adding a menu item.
            if ((chartCpu == null) || (chartMemory == null) || (chartIo == null))
            {
                // Singleline lets the dot cross line breaks, and the lazy .*? stops at the first
                // end marker, so only the first marked region is removed; if the markers are
                // absent, the HTML is left unchanged.
                Regex idPart = new Regex("(<!-- PROCESSDETAIL_START -->.*?<!-- PROCESSDETAIL_END -->)", RegexOptions.Singleline);
                Match m = idPart.Match(htmlMain);

                if (m.Success == true)
                {
                    string wk = m.Groups[1].Value;
                    int n = m.Index;

                    // Group 1 spans the whole match including both marker comments, so removing
                    // wk.Length characters from the match index deletes the markers and their
                    // contents together.
                    htmlMain = htmlMain.Remove(n, wk.Length);
                }

                return false;
            }

            string findProcessDetailTitle = "[PROCESSDETAIL_TITLE]";
            // Unlike the Replace calls below, this swaps only the first occurrence of the title
            // placeholder; IndexOf gives -1 when it is absent, and the step is skipped.
            int execPos = htmlMain.IndexOf(findProcessDetailTitle);
            if (execPos > -1)
            {
                htmlMain = htmlMain.Remove(execPos, findProcessDetailTitle.Length);
                htmlMain = htmlMain.Insert(execPos, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "Title"));
            }

            // CPU
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_CPUCAPTION]", string.Format(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "CpuCaption"), "%"));
            // The comment placeholder is filled only when this property is set; otherwise it stays
            // in place until the Regex.Replace near the end of the method erases every leftover
            // CPU, memory, IO and network comment placeholder.
            if (Property.DisplayCommentInOtherChart == true)
            {
                htmlMain = htmlMain.Replace("[PROCESSDETAIL_CPU_COMMENT]", Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "CpuComment"));
            }
            // The HTML holds only the bare file name, matching the name of the copy placed in
            // workingDirectory and attached below; workingDirectory is joined by plain
            // concatenation, so it must already end with a path separator.
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_CPU_CHART]", Path.GetFileName(chartCpu.GetImageFilePath()));
            // File.Copy without the overwrite flag throws IOException when the target exists, so
            // the path returned here and the one returned after the resize and redraw must have
            // different file names within workingDirectory.
            File.Copy(chartCpu.GetImageFilePath(), workingDirectory + Path.GetFileName(chartCpu.GetImageFilePath()));
            mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(chartCpu.GetImageFilePath()), "image/png"));

            // CPU：サムネイル用チャート
            chartCpu.Resize(775, 246); // 画像扱いなので縦横比に気をつけて
            // The full-size image is copied and attached above, before Resize; only after that is
            // the chart drawn again at thumbnail size.
            chartCpu.Draw(true);

            // Counts from 0 across all days in list order, independent of the chart's own data.
            int countNameId = 0; // 先頭から通し番号で設定
            foreach (ProcessDetailInfoList pdil in processDetailInfoListList)
            {
                // Names wrap by modulo: with a four-entry NUMBER_LIST, the fifth day reuses the
                // first entry. The name is stored on the list item because
                // OutputProcessDetalSingularity prints it again in front of each table's date,
                // linking the marks on this thumbnail to the ranking tables.
                pdil.Name = Property.NUMBER_LIST[countNameId % Property.NUMBER_LIST.Length];
                // Each day's name is written on the thumbnail at that day's date; the last
                // argument is derived from the width after the 775-pixel resize, so it scales with
                // the thumbnail size.
                chartCpu.DrawString(pdil.Date, 0, pdil.Name, Color.Black, chartCpu.Width / 60);
                countNameId++;
            }

            // The thumbnail's file name is read after the day labels are drawn, whereas the
            // full-size copy was taken before them.
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_CPU_CHART_THUMBNAIL]", Path.GetFileName(chartCpu.GetImageFilePath()));
            File.Copy(chartCpu.GetImageFilePath(), workingDirectory + Path.GetFileName(chartCpu.GetImageFilePath()));
            mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(chartCpu.GetImageFilePath()), "image/png"));

            // Memory
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_MEMORYCAPTION]", string.Format(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "MemoryCaption"), "MB"));
            // As with the CPU caption, the unit string fills any {0} in the caption text; here it
            // is MB, matching the "{0:0} MB" text written into the ranking rows.
            if (Property.DisplayCommentInOtherChart == true)
            {
                htmlMain = htmlMain.Replace("[PROCESSDETAIL_MEMORY_COMMENT]", Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "MemoryComment"));
            }
            // The memory chart follows the same order as the CPU chart: name into the HTML, copy,
            // attach, then resize and redraw for the thumbnail.
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_MEMORY_CHART]", Path.GetFileName(chartMemory.GetImageFilePath()));
            File.Copy(chartMemory.GetImageFilePath(), workingDirectory + Path.GetFileName(chartMemory.GetImageFilePath()));
            mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(chartMemory.GetImageFilePath()), "image/png"));

            // Memory：サムネイル用チャート
            chartMemory.Resize(775, 246); // 画像扱いなので縦横比に気をつけて
            // No day labels are drawn on the memory thumbnail; only the CPU thumbnail carries
            // them.
            chartMemory.Draw(true);

            htmlMain = htmlMain.Replace("[PROCESSDETAIL_MEMORY_CHART_THUMBNAIL]", Path.GetFileName(chartMemory.GetImageFilePath()));
            File.Copy(chartMemory.GetImageFilePath(), workingDirectory + Path.GetFileName(chartMemory.GetImageFilePath()));
            mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(chartMemory.GetImageFilePath()), "image/png"));

            // IO
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_IOCAPTION]", string.Format(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "IOCaption"), "B/s"));
            // The IO caption gets "B/s", the same unit appended to IO values in the ranking rows.
            if (Property.DisplayCommentInOtherChart == true)
            {
                htmlMain = htmlMain.Replace("[PROCESSDETAIL_IO_COMMENT]", Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "IOComment"));
            }
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_IO_CHART]", Path.GetFileName(chartIo.GetImageFilePath()));
            File.Copy(chartIo.GetImageFilePath(), workingDirectory + Path.GetFileName(chartIo.GetImageFilePath()));
            mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(chartIo.GetImageFilePath()), "image/png"));

            // IO：サムネイル用チャート
            chartIo.Resize(775, 246); // 画像扱いなので縦横比に気をつけて
            // As with the other charts, the resize and redraw come after the full-size IO image
            // has been copied and attached.
            chartIo.Draw(true);

            htmlMain = htmlMain.Replace("[PROCESSDETAIL_IO_CHART_THUMBNAIL]", Path.GetFileName(chartIo.GetImageFilePath()));
            File.Copy(chartIo.GetImageFilePath(), workingDirectory + Path.GetFileName(chartIo.GetImageFilePath()));
            mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(chartIo.GetImageFilePath()), "image/png"));

            // Network
            // Networkチャートが取得できなかった場合でも動作できるよう考慮
            if (chartNetwork == null)
            {
                //PROCESSDETAIL_NETWORK_START～PROCESSDETAIL_NETWORK_END を抜く。
                Regex idPart = new Regex("(<!-- PROCESSDETAIL_NETWORK_START -->.*?<!-- PROCESSDETAIL_NETWORK_END -->)", RegexOptions.Singleline);
                // With no network chart, the marked network sub-block is cut out with the same
                // lazy single-line match used for the whole section. This takes its caption,
                // comment and chart placeholders with it, while the CPU, memory and IO parts
                // remain.
                Match m = idPart.Match(htmlMain);

                if (m.Success == true)
                {
                    string wk = m.Groups[1].Value;
                    int n = m.Index;

                    htmlMain = htmlMain.Remove(n, wk.Length);
                }
            }
            else
            {
                htmlMain = htmlMain.Replace("[PROCESSDETAIL_NETWORKCAPTION]", string.Format(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "NetworkCaption"), "%"));
                if (Property.DisplayCommentInOtherChart == true)
                {
                    htmlMain = htmlMain.Replace("[PROCESSDETAIL_NETWORK_COMMENT]", Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "NetworkComment"));
                }
                // The network chart goes through the same copy, attach, resize and thumbnail steps
                // as the required charts.
                htmlMain = htmlMain.Replace("[PROCESSDETAIL_NETWORK_CHART]", Path.GetFileName(chartNetwork.GetImageFilePath()));
                File.Copy(chartNetwork.GetImageFilePath(), workingDirectory + Path.GetFileName(chartNetwork.GetImageFilePath()));
                mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(chartNetwork.GetImageFilePath()), "image/png"));

                // Network：サムネイル用チャート
                chartNetwork.Resize(775, 246); // 画像扱いなので縦横比に気をつけて
                // The thumbnail is redrawn after the full-size network image has been attached.
                chartNetwork.Draw(true);

                htmlMain = htmlMain.Replace("[PROCESSDETAIL_NETWORK_CHART_THUMBNAIL]", Path.GetFileName(chartNetwork.GetImageFilePath()));
                File.Copy(chartNetwork.GetImageFilePath(), workingDirectory + Path.GetFileName(chartNetwork.GetImageFilePath()));
                mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(chartNetwork.GetImageFilePath()), "image/png"));
            }

            // コメントを表示しないときは差し込み位置を消す
            htmlMain = Regex.Replace(htmlMain, @"\[PROCESSDETAIL_(CPU|MEMORY|IO|NETWORK)_COMMENT\]", "");

            // 一日単位のランキング表（特異日）
            OutputProcessDetalSingularity(processDetailInfoListList);

            // The menu entry is reached only on the success path, after the ranking tables are
            // written; the early return for missing charts skips it.
            AddMenuItem("ProcessDetail", Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "SheetName"));

            return true;
        }

        /// <summary>
        /// Output process detail singular day ranking table
        /// </summary>
        /// <param name="processDetailInfoListList">List of process detailed information</param>
        private void OutputProcessDetalSingularity(List<ProcessDetailInfoList> processDetailInfoListList)
        {
            // An empty list gives the table templates nothing to clone, so the whole marked
            // singularity area is removed instead. RemoveSingularityArea throws when its markers
            // are missing.
            if (processDetailInfoListList.Count < 1)
            {
                RemoveSingularityArea();
                return;
            }

            // For each day, the method clones the table template, fills its date, clones and fills
            // one data row per process, then drops the row template from that clone; after all
            // days, the table template itself is removed. Each clone is inserted just before the
            // template it came from, and earlier clones are already filled. IndexOf therefore
            // finds the newest clone's placeholders first, provided the same placeholder text does
            // not appear earlier in htmlMain.
            foreach (ProcessDetailInfoList pdil in processDetailInfoListList)
            {
                // テーブル
                CopySingularityTable(false);

                // 日付
                string checkDateTime = "[PROCESSDETAIL_SINGULARITY_DATETIME]";
                // Only the first date placeholder is replaced. If none is found, no rows are added
                // for this day and the row template inside this clone is left in place.
                int execPosDataTime = htmlMain.IndexOf(checkDateTime);
                if (execPosDataTime >= 0)
                {
                    htmlMain = htmlMain.Remove(execPosDataTime, checkDateTime.Length);
                    // The heading is the day's Name, a space, then the date formatted with the
                    // DateTimeFormat text from the comment template; a Name of "A" yields "A "
                    // followed by that formatted date.
                    htmlMain = htmlMain.Insert(execPosDataTime, string.Format("{0} {1}", pdil.Name, pdil.Date.ToString(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "DateTimeFormat"))));

                    // データ
                    int dataCount = 0;
                    // dataCount is incremented before use, so rows are numbered from 1: the first
                    // row gets "Odd", the second "Even". The counter restarts for every day's
                    // table.
                    foreach (ProcessDetailInfoList.ProcessDetailInfo pdi in pdil.List)
                    {
                        dataCount++;
                        // Inserts the row template's inner text just before the first row-template
                        // marker. That marker lies in the current table clone because each earlier
                        // clone had its row template removed at the end of its day.
                        CopySingularityData(false);

                        // 奇数偶数判別
                        string checkTrId = "[PROCESSDETAIL_TR_ID]";
                        // The row placeholders are filled strictly in sequence, each only when the
                        // previous one was found. A row lacking the process-name placeholder
                        // leaves its CPU, memory and IO placeholders unfilled.
                        int execPosPdTrId = htmlMain.IndexOf(checkTrId);
                        if (execPosPdTrId >= 0)
                        {
                            htmlMain = htmlMain.Remove(execPosPdTrId, checkTrId.Length);
                            htmlMain = htmlMain.Insert(execPosPdTrId, dataCount % 2 == 0 ? "Even" : "Odd");

                            // プロセス名
                            string checkPName = "[PROCESSDETAIL_SINGULARITY_PROCESSNAME]";
                            int execPosPName = htmlMain.IndexOf(checkPName);
                            if (execPosPName >= 0)
                            {
                                htmlMain = htmlMain.Remove(execPosPName, checkPName.Length);
                                htmlMain = htmlMain.Insert(execPosPName, pdi.ProcessName);

                                // CPU使用率
                                string checkCpu = "[PROCESSDETAIL_SINGULARITY_CPUUSED]";
                                // "{0:0.00} %" keeps two decimals: 7.5 becomes "7.50 %" and
                                // 12.3456 becomes "12.35 %", with the decimal separator taken from
                                // the current culture.
                                int execPosPCpu = htmlMain.IndexOf(checkCpu);
                                if (execPosPCpu >= 0)
                                {
                                    htmlMain = htmlMain.Remove(execPosPCpu, checkCpu.Length);
                                    htmlMain = htmlMain.Insert(execPosPCpu, string.Format("{0:0.00} %", pdi.CpuUsed));

                                    // メモリ使用量
                                    string checkMemory = "[PROCESSDETAIL_SINGULARITY_MEMORYUSED]";
                                    // "{0:0} MB" rounds to a whole number: 1536.6 becomes "1537
                                    // MB".
                                    int execPosPMemory = htmlMain.IndexOf(checkMemory);
                                    if (execPosPMemory >= 0)
                                    {
                                        htmlMain = htmlMain.Remove(execPosPMemory, checkMemory.Length);
                                        htmlMain = htmlMain.Insert(execPosPMemory, string.Format("{0:0} MB", pdi.Memory));

                                        // IO使用量
                                        string checkIo = "[PROCESSDETAIL_SINGULARITY_IODATA]";
                                        // IO values are also rounded to whole numbers: 2048.2
                                        // becomes "2048 B/s".
                                        int execPosPIo = htmlMain.IndexOf(checkIo);
                                        if (execPosPIo >= 0)
                                        {
                                            htmlMain = htmlMain.Remove(execPosPIo, checkIo.Length);
                                            htmlMain = htmlMain.Insert(execPosPIo, string.Format("{0:0} B/s", pdi.IOBytes));
                                        }
                                    }
                                }
                            }
                        }

                    }
                    // After the day's rows, the row template and its markers are removed from this
                    // clone, so the next day's row copies land in the next table clone.
                    CopySingularityData(true);
                }

            }
            // The original table template, markers included, is removed only after every day has
            // been cloned from it; it must still be present here or CopySingularityTable throws.
            CopySingularityTable(true);

            // コメントやらヘッダやら
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_SINGURARITYCOMMENT]", Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "SingularityComment"));
            // These use Replace, so one call fills the same header placeholder in every cloned
            // table at once.
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_SINGULARITY_HEADERPROCESSNAME]", Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "HeaderProcessName"));
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_SINGULARITY_HEADERCPUUSED]", Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "HeaderCpuUsed"));
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_SINGULARITY_HEADERMEMORYUSED]", Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "HeaderMemoryUsed"));
            htmlMain = htmlMain.Replace("[PROCESSDETAIL_SINGULARITY_HEADERIODATA]", Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "HeaderIOData"));


        }

        /// <summary>
        /// Unnecessary singular day ranking table
        /// </summary>
        private void RemoveSingularityArea()
        {
            // Group 0 is the whole match, so the area and both marker comments are removed. Unlike
            // the optional section removals in OutputProcessDetail and OutputSummary, a missing
            // area throws here.
            Regex idPart = new Regex("<!-- PROCESSDETAIL_SINGULARITY_START -->(.*?)<!-- PROCESSDETAIL_SINGULARITY_END -->", RegexOptions.Singleline);
            Match m = idPart.Match(htmlMain);

            if (m.Success == false)
            {
                throw new Exception("Invalid HTML format");
            }

            int n = m.Index;

            htmlMain = htmlMain.Remove(n, m.Groups[0].Length);

        }

        /// <summary>
        /// Singular day ranking table template process
        /// </summary>
        /// <param name="bDelete">true：Delete的な感じで、false：Copy的な感じで</param>
        private void CopySingularityTable(bool bDelete)
        {

            // Missing markers throw. The template must therefore be present for every call,
            // including the final delete after all copies are made.
            Regex idPart = new Regex("<!-- PROCESSDETAIL_SINGULARITY_TABLE_START -->(.*?)<!-- PROCESSDETAIL_SINGULARITY_TABLE_END -->", RegexOptions.Singleline);
            Match m = idPart.Match(htmlMain);

            if (m.Success == false)
            {
                throw new Exception("Invalid HTML format");
            }

            // Group 1 is only the text between the markers, while Groups[0] below is the full
            // match with the markers.
            string wk = m.Groups[1].Value;
            int n = m.Index;

            // テーブルデータ作製 or 削除
            if (bDelete)
            {
                htmlMain = htmlMain.Remove(n, m.Groups[0].Length);
            }
            else
            {
                // Inserting at the match index places the copy immediately before the start marker
                // and keeps the template for later copies. If the template reads START X END, one
                // copy gives X START X END, and the delete step later leaves just X.
                htmlMain = htmlMain.Insert(n, wk);
            }
        }


        /// <summary>
        /// Copy template for one day ranking data
        /// </summary>
        /// <param name="bDelete">true：Delete的なニュアンス、false：Copy的なニュアンス</param>
        private void CopySingularityData(bool bDelete)
        {

            // The row template must lie inside the table template's inner text: each table clone
            // then brings its own row template. Otherwise, after the first day removes it, the
            // next day's copy call would throw.
            Regex idPart = new Regex("<!-- PROCESSDETAIL_SINGULARITY_TABLE_DATA_START -->(.*?)<!-- PROCESSDETAIL_SINGULARITY_TABLE_DATA_END -->", RegexOptions.Singleline);
            Match m = idPart.Match(htmlMain);

            if (m.Success == false)
            {
                throw new Exception("Invalid HTML format");
            }

            string wk = m.Groups[1].Value;
            int n = m.Index;

            // テーブルデータ作製 or 削除
            if (bDelete)
            {
                htmlMain = htmlMain.Remove(n, m.Groups[0].Length);
            }
            else
            {
                // Same copy-before-template scheme as CopySingularityTable: each row copy is
                // inserted ahead of the row template inside the current table clone.
                htmlMain = htmlMain.Insert(n, wk);
            }

        }

        /// <summary>
        /// Diagnostic report output
        /// </summary>
        /// <param name="reportSummaryData">Diagnostic report data</param>
        /// <returns>true:Success  false:Fail（処理しました/しませんでした)</returns>
        public override bool OutputSummary(ReportSummaryData reportSummaryData)
        {
            // A null summary cuts out the first marked summary region, if present, and returns
            // false without any menu item.
            if (reportSummaryData == null)
            {
                Regex idPart = new Regex("(<!-- SUMMARY_START -->.*?<!-- SUMMARY_END -->)", RegexOptions.Singleline);
                Match m = idPart.Match(htmlMain);

                if (m.Success == true)
                {
                    string wk = m.Groups[1].Value;
                    int n = m.Index;

                    htmlMain = htmlMain.Remove(n, wk.Length);
                }

                return false;
            }

            // skipDataList is replaced with an empty list before the part methods run, so entries
            // from an earlier call do not carry over.
            skipDataList = new List<string>(); // Diagnosis display ignore list

            OutputHeaderPart(reportSummaryData);
            OutputServerPart(reportSummaryData);

            OutputNetworkPart(reportSummaryData);
            OutputOtherPart(reportSummaryData);

            // アイコンのコピー
            CopyIconFile(this.workingDirectory);

            // The menu entry is added only when summary data was supplied.
            AddMenuItem("Summary", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "SheetName"));

            return true;
        }

        /// <summary>
        /// Output the upper part of the diagnostic report
        /// </summary>
        /// <param name="reportSummaryData">Diagnostic report data</param>
        private void OutputHeaderPart(ReportSummaryData reportSummaryData)
        {
            // logo
            htmlMain = htmlMain.Replace("[LOGO_FILE]", Path.GetFileName(Property.LogoImageFile));

            // Diagnostic report
            htmlMain = htmlMain.Replace("[SUMMARY_TITLE]", Comment.GetCommentTextString(CommentTemplate.Type.General, "Title"));

            // name
            htmlMain = htmlMain.Replace("[CUSTOMER_NAME]", reportFormatData.MachineInfo.CustomerName);
            // Customer name, honorific and server name come from reportFormatData; the
            // reportSummaryData parameter is not read in this method.
            htmlMain = htmlMain.Replace("[HONORIFIC]", reportFormatData.MachineInfo.CustomerHonorific);
            htmlMain = htmlMain.Replace("[SUMMARY_FIRST_COMMENT]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "FirstComment"));

            // Summary report output period
            htmlMain = htmlMain.Replace("[SERVERNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "ServerName"));
            htmlMain = htmlMain.Replace("[SERVER]", reportFormatData.MachineName);
            htmlMain = htmlMain.Replace("[PERIOD]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "Period"));
            // In the "yyyy/MM/dd" custom format, the slash stands for the current culture's date
            // separator, so the period text follows the culture the report runs under.
            htmlMain = htmlMain.Replace("[PERIOD_START]", reportFormatData.StartDate.ToString("yyyy/MM/dd"));
            htmlMain = htmlMain.Replace("[PERIOD_END]", reportFormatData.EndDate.ToString("yyyy/MM/dd"));
        }

        /// <summary>
        /// Output of the server part of the diagnosis report
        /// </summary>
        /// <param name="reportSummaryData">Diagnostic report data</param>
        private void OutputServerPart(ReportSummaryData reportSummaryData)
        {
            // chartKey and chartValue are filled in step, one key and one value per present
            // diagnosis. The order is CPU, memory, virtual memory, HDD stress, then up to five
            // disks, and that order is what the radar chart receives. sbComment collects the
            // matching comment texts in the same order.
            List<string> chartKey = new List<string>();
            List<double> chartValue = new List<double>();
            StringBuilder sbComment = new StringBuilder();

            // Server

            htmlMain = htmlMain.Replace("[SERVER_DIAGNOSIS]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "ServerDiagnosis"));

            // header
            htmlMain = htmlMain.Replace("[SUMMARY_HEADEREXAMINATIONITEM]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationItem"));
            // Column headings of the diagnosis table come straight from the Summary comment
            // template.
            htmlMain = htmlMain.Replace("[SUMMARY_HEADEREXAMINATIONSTATE]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationState"));
            htmlMain = htmlMain.Replace("[SUMMARY_HEADEREXAMINATIONRESULT]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationResult"));

            // Cpu
            if (reportSummaryData.CpuDiagnosis != null)
            {
                // The item-name placeholder is filled only when the diagnosis exists. The icon
                // file name is chosen from the diagnosis' Information and SummaryData.
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPUITEMNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CpuItemName"));
                DiagnosisData data;
                data = reportSummaryData.CpuDiagnosis;
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPU]", data.DisplayString);
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPU_ICON]", Path.GetFileName(Comment.GetIconPath(data.Information, data.SummaryData)));

                // Backup for graph
                chartKey.Add(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CpuItemShortName"));
                // DisplayValue feeds the chart, while DisplayString above is what the table cell
                // shows.
                chartValue.Add(data.DisplayValue);
                sbComment.Append(Comment.GetCommentString(data.Information, data.SummaryData));
            }
            else
            {
                // A missing diagnosis gets a full-width space (U+3000) rather than empty text,
                // plus the NONE-state icon; it adds nothing to the chart lists or the comment.
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPU]", "　");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_CPU_ICON]", Path.GetFileName(Comment.GetIconPath(CommentTemplateState.NONE)));
            }

            // Memory
            if (reportSummaryData.MemoryDiagnosis != null)
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORYITEMNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "MemoryItemName"));
                DiagnosisData data;
                data = reportSummaryData.MemoryDiagnosis;
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY]", data.DisplayString);
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_ICON]", Path.GetFileName(Comment.GetIconPath(data.Information, data.SummaryData)));

                // Backup for graph
                chartKey.Add(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "MemoryItemShortName"));
                chartValue.Add(data.DisplayValue);
                sbComment.Append(Comment.GetCommentString(data.Information, data.SummaryData));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY]", "　");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_MEMORY_ICON]", Path.GetFileName(Comment.GetIconPath(CommentTemplateState.NONE)));
            }

            // Virtual memory
            string machineNameReplaceVMemory;
            string machineNameReplaceVMemoryForDiag;
            // Linux machines get the Linux-specific label and short chart key; any other machine
            // type gets the default ones. Unlike the other items, this name placeholder is filled
            // whether or not a diagnosis exists.
            if (reportFormatData.MachineType == ReportFormatData.InstanceType.Linux)
            {
                machineNameReplaceVMemory = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemNameLinux");
                machineNameReplaceVMemoryForDiag = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemShortNameLinux");
            }
            else
            {
                machineNameReplaceVMemory = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemName");
                machineNameReplaceVMemoryForDiag = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemShortName");
            }
            htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_NAME]", machineNameReplaceVMemory);
            if (reportSummaryData.VMemoryDiagnosis != null)
            {
                DiagnosisData data;
                data = reportSummaryData.VMemoryDiagnosis;
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY]", data.DisplayString);
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_ICON]", Path.GetFileName(Comment.GetIconPath(data.Information, data.SummaryData)));

                // Virtual Memory Backup Point
                chartKey.Add(machineNameReplaceVMemoryForDiag);
                // The short key chosen above by machine type is used as the chart label for
                // virtual memory.
                chartValue.Add(data.DisplayValue);
                sbComment.Append(Comment.GetCommentString(data.Information, data.SummaryData));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY]", "　");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_VMEMORY_ICON]", Path.GetFileName(Comment.GetIconPath(CommentTemplateState.NONE)));
            }

            // HDD Stress
            if (reportSummaryData.HddStressDiagnosis != null)
            {
                // HDD stress follows the same present or absent handling as CPU and memory.
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDSTRESSITEMNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemName"));
                DiagnosisData data;
                data = reportSummaryData.HddStressDiagnosis;
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDD_STRESS]", data.DisplayString);
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDD_STRESS_ICON]", Path.GetFileName(Comment.GetIconPath(data.Information, data.SummaryData)));

                // Backup for graph
                chartKey.Add(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemShortName"));
                chartValue.Add(data.DisplayValue);
                sbComment.Append(Comment.GetCommentString(data.Information, data.SummaryData));
            }
            else
            {
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDD_STRESS]", "　");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDD_STRESS_ICON]", Path.GetFileName(Comment.GetIconPath(CommentTemplateState.NONE)));
            }

            // HDD
            htmlMain = htmlMain.Replace("[DIAGNOSIS_HDDITEMNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddItemName"));
            // Disks fill the numbered slots 1 to 5 in diskInfoList order. Disks without an entry
            // in HddUsedDiagnosisList, keyed by DeviceID, are skipped and take no slot. Seven
            // diagnosed disks fill slots 1 to 5 and the loop breaks after the fifth; two diagnosed
            // disks fill slots 1 and 2.
            int countHddId = 1; // 1 start
            foreach (DiskInfo diskInfo in reportSummaryData.diskInfoList)
            {
                if (reportSummaryData.HddUsedDiagnosisList.ContainsKey(diskInfo.DeviceID))
                {
                    DiagnosisData data;
                    data = reportSummaryData.HddUsedDiagnosisList[diskInfo.DeviceID];

                    // Placeholder names carry the slot number: the first shown disk fills
                    // "[HDD_NAME_1]", "[DIAGNOSIS_HDD_1]" and "[HDD_ICON_1]".
                    htmlMain = htmlMain.Replace("[HDD_NAME_" + countHddId + "]", diskInfo.DeviceID);
                    htmlMain = htmlMain.Replace("[DIAGNOSIS_HDD_" + countHddId + "]", data.DisplayString);
                    htmlMain = htmlMain.Replace("[HDD_ICON_" + countHddId + "]", Path.GetFileName(Comment.GetIconPath(data.Information, data.SummaryData)));

                    // Backup for graph
                    chartKey.Add(string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddItemShortName"), diskInfo.DeviceID));
                    // The short chart key is the HddItemShortName text with the DeviceID formatted
                    // into it.
                    chartValue.Add(data.DisplayValue);
                    sbComment.Append(Comment.GetCommentString(data.Information, data.SummaryData));

                    countHddId++;
                    // countHddId has already been incremented, so after the fifth disk it is 6;
                    // the loop stops, and the blank-fill loop below does nothing.
                    if (countHddId > 5)
                    {
                        break;
                    }
                }
            }

            // Fill blank
            for (; countHddId <= 5; countHddId++)
            {
                // Continues from the next free slot: with two disks shown, slots 3, 4 and 5 get
                // full-width spaces and the NONE icon.
                htmlMain = htmlMain.Replace("[HDD_NAME_" + countHddId + "]", "　");
                htmlMain = htmlMain.Replace("[DIAGNOSIS_HDD_" + countHddId + "]", "　");
                htmlMain = htmlMain.Replace("[HDD_ICON_" + countHddId + "]", Path.GetFileName(Comment.GetIconPath(CommentTemplateState.NONE)));

            }

            // Server diagnostic radar chart
            {
                // The radar chart is drawn at 520 by 520, with colors built by Color.FromArgb from
                // the integer colors in reportFormatData and the collected keys, values and
                // ServerChartScale.
                RadarChart chartServer = new RadarChart(520, 520);
                chartServer.CaptionColor = Color.FromArgb(reportFormatData.ColorText);
                chartServer.BackGroundColor = Color.FromArgb(reportFormatData.ColorBack);
                chartServer.ForeColor1 = Color.FromArgb(reportFormatData.ColorChartFore1);
                chartServer.ForeColor2 = Color.FromArgb(reportFormatData.ColorChartFore2);
                chartServer.BackColor1 = Color.FromArgb(reportFormatData.ColorChartBack1);
                chartServer.BackColor2 = Color.FromArgb(reportFormatData.ColorChartBack2);
                chartServer.LineColor = Color.FromArgb(reportFormatData.ColorChartLine);
                chartServer.FontName = reportFormatData.FontName;
                chartServer.Draw(chartKey, chartValue, Property.ServerChartScale);

                // As with the process charts, the HTML gets the bare file name of the copy that is
                // placed in workingDirectory and attached.
                htmlMain = htmlMain.Replace("[CHART_SERVER]", Path.GetFileName(chartServer.GetImageFilePath()));
                File.Copy(chartServer.GetImageFilePath(), workingDirectory + Path.GetFileName(chartServer.GetImageFilePath()));
                mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(chartServer.GetImageFilePath()), "image/png"));

                // The thumbnail is redrawn at 220 by 220 with the same keys, values and scale,
                // after the full-size image has been copied and attached.
                chartServer.Resize(220, 220); // it's for image file size. keep aspect ratio
                chartServer.Draw(chartKey, chartValue, Property.ServerChartScale);

                htmlMain = htmlMain.Replace("[CHART_SERVER_THUMBNAIL]", Path.GetFileName(chartServer.GetImageFilePath()));
                File.Copy(chartServer.GetImageFilePath(), workingDirectory + Path.GetFileName(chartServer.GetImageFilePath()));
                mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(chartServer.GetImageFilePath()), "image/png"));

                // Comment texts are joined without separators. When nothing was collected, the
                // placeholder gets a full-width space instead.
                if (sbComment.Length > 0)
                {
                    htmlMain = htmlMain.Replace("[COMMENT_SERVER]", sbComment.ToString());
                }
                else
                {
                    htmlMain = htmlMain.Replace("[COMMENT_SERVER]", "　");
                }
            }
        }
    }
}
