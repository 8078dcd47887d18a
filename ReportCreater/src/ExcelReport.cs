/*
 * Builds a report workbook through Excel automation. StartOutput launches a hidden Excel instance
 * and adds a blank workbook. Each Output method claims a worksheet by key through GetWorkSheet,
 * formats it with SetupForSheet, then writes captions, tables and chart images downward through an
 * int row cursor that the helpers hand back. FinishOutput deletes the sheets no section claimed,
 * saves or exports by file extension and shuts Excel down. The excel, workbook, workSheetTable and
 * reportFormatData fields are shared by every section, so StartOutput must run before any Output
 * method and FinishOutput must run last. All cell helpers take the column before the row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Microsoft.Office.Interop.Excel;
using MSO = Microsoft.Office.Core;
using Resources = ReportCreater.Properties.Resources;

// ------------------------------------------------------------------------
// ログ管理システム レポート作成 / Excel
// ブックの開始と保存、シートの取得、セル操作、
// 詳細グラフ・システム基本情報・SQL Server・イベントログの各シート
// ------------------------------------------------------------------------

namespace ReportCreater
{
    partial class ExcelReport : ReportBase
    {
        /// <summary>チェックアップ比較の表の列数</summary>
        private const int TABLE_COL_NUM = 8;

        //チェックアップ項目ごとの値を取得できるように 色情報を格納するための辞書。
        private Dictionary<String, System.Drawing.Color> _checkupComparisonColorMap = new Dictionary<String, Color>();

        #region コンストラクタ / 開始 / 終了

        /// <summary>
        /// Only stores the output location and creates empty collections. Excel is not started
        /// here, so calling an Output method before StartOutput would find no workbook.
        /// </summary>
        public ExcelReport(string reportOutFolderPath, string reportFilename)
        {
            this.reportOutFolderPath = reportOutFolderPath;
            this.reportFilename = reportFilename;
            this.skipDataList = new List<string>();
            this.workSheetTable = new Dictionary<string, Worksheet>();
        }

        public override void StartOutput(ReportFormatData reportFormatData)
        {
            // Excel reads colors as BGR integers, so the colors are reordered once here, before
            // any section reads them.
            this.reportFormatData = reportFormatData;
            // Excel の色は BGR 順
            this.reportFormatData.ChangeColorOrder();
            _evtlognameadmin = new EventLogNameAdmin();

            // The instance stays hidden and alerts are off, so overwriting an existing file on
            // save and deleting sheets raise no dialogs that would block the run.
            excel = new ApplicationClass();
            excel.Visible = false;
            excel.DisplayAlerts = false;
            // The new workbook comes with Excel's default sheets. GetWorkSheet reuses the first of
            // them, and FinishOutput removes the rest if no section claimed them.
            workbook = excel.Workbooks.Add();
        }

        /// <summary>
        /// Called once after all sections. Cleanup sits in the finally block, so Excel is closed
        /// and quit even when saving throws.
        /// </summary>
        public override void FinishOutput()
        {
            try
            {
                // 使わなかったシートを削除
                if (workSheetTable.Count > 0)
                {
                    // Unused sheets are gathered first and deleted in a second loop, so the
                    // Worksheets collection is not changed while it is being enumerated. When no
                    // section claimed a sheet, nothing is deleted and the default sheets stay,
                    // because a workbook cannot lose all its sheets.
                    List<Worksheet> unused = new List<Worksheet>();
                    foreach (Worksheet sheet in workbook.Worksheets)
                    {
                        if (!workSheetTable.ContainsValue(sheet)) unused.Add(sheet);
                    }
                    foreach (Worksheet sheet in unused) sheet.Delete();
                }
                ((Worksheet)workbook.Worksheets[1]).Select(true);

                // The first sheet was selected just above, so the saved workbook opens on it.
                string filePath = Path.Combine(reportOutFolderPath, reportFilename);
                // Lower-casing lets ".PDF" or ".XLSX" choose the same branch as the lower-case
                // forms.
                string extension = Path.GetExtension(reportFilename).ToLower();
                if (extension == ".pdf")
                {
                    // PDF output is an export of the workbook; no .xls or .xlsx file is written in
                    // this case.
                    workbook.ExportAsFixedFormat(XlFixedFormatType.xlTypePDF, filePath);
                }
                else if (extension == ".xlsx")
                {
                    workbook.SaveAs(filePath, XlFileFormat.xlOpenXMLWorkbook);
                }
                else
                {
                    // Any other extension, including ".xls" or none at all, is saved in the Excel
                    // 97-2003 binary format under the name as given.
                    workbook.SaveAs(filePath, XlFileFormat.xlExcel8);
                }
            }
            finally
            {
                // Closing with false discards the open workbook without a save prompt, since
                // saving was done above. The fields are nulled and a collection is forced so the
                // runtime wrappers around the Excel objects can be finalized.
                workbook.Close(false);
                excel.Quit();
                workbook = null;
                excel = null;
                System.GC.Collect();
            }
        }

        #endregion

        #region シート

        /// <summary>
        /// キーに対応するシートを取得する（初回は新しいシートを末尾に追加）
        /// </summary>
        private Worksheet GetWorkSheet(string key)
        {
            // A repeated key returns the sheet already used for that key, so a second section with
            // the same key draws over it from row 1.
            Worksheet sheet;
            if (workSheetTable.TryGetValue(key, out sheet)) return sheet;

            // The very first claim takes sheet 1 of the new workbook instead of adding one.
            if (workSheetTable.Count == 0)
            {
                sheet = (Worksheet)workbook.Worksheets[1];
            }
            else
            {
                // Adding with the current last sheet as the After argument places each new sheet
                // at the end, so sheets appear in the order sections are written.
                sheet = (Worksheet)workbook.Worksheets.Add(Type.Missing, workbook.Worksheets[workbook.Worksheets.Count]);
            }
            workSheetTable.Add(key, sheet);
            return sheet;
        }

        /// <summary>
        /// Excel のシート名に使えない文字を置き換え、31文字以内にする
        /// </summary>
        private string GetSanitizingDisplaySheetName(string name)
        {
            // Callers claim their sheet through GetWorkSheet before naming it, so the count
            // already includes that sheet. For the first sheet the count is 1 and a null or empty
            // name becomes "Sheet2".
            if (string.IsNullOrEmpty(name)) name = "Sheet" + (workSheetTable.Count + 1);
            // These are the characters Excel rejects in sheet names. Each one becomes an
            // underscore, so "CPU:Total" becomes "CPU_Total".
            foreach (char c in new char[] { '[', ']', ':', '*', '?', '/', '\\' })
            {
                name = name.Replace(c, '_');
            }
            // Excel limits sheet names to 31 characters. Cutting happens after replacement, so the
            // result is at most 31 characters long.
            return name.Length > 31 ? name.Substring(0, 31) : name;
        }

        /// <summary>
        /// シートの書式と印刷設定（各セクション共通）
        /// </summary>
        private void SetupForSheet(Worksheet sheet, string sheetName, XlPageOrientation orientation)
        {
            sheet.Name = GetSanitizingDisplaySheetName(sheetName);
            // Gridline display belongs to the window, not the sheet, so the sheet is selected
            // first to make ActiveWindow refer to it.
            sheet.Select(true);
            excel.ActiveWindow.DisplayGridlines = false;

            // Every column starts one character wide. Each section then widens only the columns it
            // uses.
            sheet.Cells.ColumnWidth = 1;
            // Rows default to 13.5 points. The event log chart relies on this height to size its
            // square picture.
            sheet.Cells.RowHeight = 13.5;
            sheet.Cells.Font.Name = reportFormatData.FontName;
            sheet.Cells.Font.Size = 10;
            sheet.Cells.Font.Color = reportFormatData.ColorText;
            sheet.Cells.Interior.Color = reportFormatData.ColorBack;

            // 評価版
            if (reportFormatData.EvaluationVersion)
            {
                // Clearing the fill lets the background picture show through the cells. The image
                // is saved to the temp folder on each call and overwrites the previous copy.
                sheet.Cells.Interior.ColorIndex = XlColorIndex.xlColorIndexNone;
                Resources.EvaluationVersion.Save(Path.GetTempPath() + "EvaluationVersion.gif", System.Drawing.Imaging.ImageFormat.Gif);
                sheet.SetBackgroundPicture(Path.GetTempPath() + "EvaluationVersion.gif");
            }

            // Page setup failures are swallowed, so the sheet content is still produced. The sheet
            // then lacks only some print settings.
            try
            {
                // Zoom must be false for the FitToPages values to apply. Setting tall to false
                // means one page wide and as many pages tall as needed.
                sheet.PageSetup.Zoom = false;
                sheet.PageSetup.FitToPagesWide = 1;
                sheet.PageSetup.FitToPagesTall = false;
                sheet.PageSetup.Orientation = orientation;
                sheet.PageSetup.PaperSize = XlPaperSize.xlPaperA4;
                sheet.PageSetup.TopMargin = excel.CentimetersToPoints(2);
                sheet.PageSetup.BottomMargin = excel.CentimetersToPoints(2);

                // The right header shows the issue month, formatted with the pattern from the
                // general comment template.
                sheet.PageSetup.RightHeader = reportFormatData.IssueMonth.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "OutputMonthFormat"));
                // &P and &N are Excel header codes for the current page and the page count.
                sheet.PageSetup.CenterFooter = "&P / &N";
                if (!string.IsNullOrEmpty(Property.LogoFooterImageFile))
                {
                    // &G marks where the footer picture goes; the picture file is set on the next
                    // line.
                    sheet.PageSetup.LeftFooter = "&G";
                    sheet.PageSetup.LeftFooterPicture.Filename = Property.LogoFooterImageFile;
                }

                // &09 is the header code for 9-point text. The left header joins the title, the
                // evaluation marker when set, the sheet name, the machine name and the report date
                // range.
                string str = "&09" + Comment.GetCommentTextString(CommentTemplate.Type.General, "Title") +
                    (reportFormatData.EvaluationVersion ? Resources.EVALUATION : "") +
                    " - " + sheetName +
                    String.Format(" [{0}] {1:yyyy/MM/dd}～{2:yyyy/MM/dd}", reportFormatData.MachineName, reportFormatData.StartDate, reportFormatData.EndDate);

                // ヘッダやフッタの文字列長255文字を超えないようにする。
                int posLimit = 255 - sheet.PageSetup.RightHeader.Length - sheet.PageSetup.CenterFooter.Length - sheet.PageSetup.LeftFooter.Length;
                // The limit is 255 minus the lengths of the other header and footer parts. For
                // example, a 7-character month, the 7-character "&P / &N" and a 2-character "&G"
                // leave 239, and a longer title is cut to 239. When nothing is left, no left
                // header is set.
                if (posLimit > 0)
                {
                    sheet.PageSetup.LeftHeader = (str.Length > posLimit) ? str.Substring(0, posLimit) : str;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 見出し行（キャプション色、太字）
        /// </summary>
        private int OutputCaption(Worksheet sheet, int row, int lastCol, string text, double size)
        {
            // Size and bold apply only to column 1, where the text is written and spills right.
            // Font and back colors span columns 1 to lastCol, so the caption band is as wide as
            // the section.
            FONT_SIZE(sheet, 1, row, size);
            FONT_BOLD(sheet, 1, row);
            FONT_COLOR(sheet, 1, row, lastCol, row, reportFormatData.ColorCaptionText);
            BACK_COLOR(sheet, 1, row, lastCol, row, reportFormatData.ColorCaptionBack);
            PRINT(sheet, 1, row, text);
            // Autofit grows the row for the larger caption font.
            RANGE(sheet, 1, row).Rows.AutoFit();
            row++;
            // The next row becomes a 6-point spacer. A caption at row 1 puts the spacer at row 2
            // and returns 3, the first free row.
            ROW_HEIGHT(sheet, row, 6);
            return row + 1;
        }

        /// <summary>
        /// 表の見出し行
        /// </summary>
        private void OutputTableHeader(Worksheet sheet, int row, string[] headers)
        {
            // Writes one cell per header starting at column 1, each boxed, centered and wrapped.
            // It does not advance the row; callers increment it themselves.
            FONT_COLOR(sheet, 1, row, headers.Length, row, reportFormatData.ColorTableHeaderText);
            BACK_COLOR(sheet, 1, row, headers.Length, row, reportFormatData.ColorTableHeaderBack);
            for (int col = 1; col <= headers.Length; col++)
            {
                PRINT(sheet, col, row, headers[col - 1]);
                BORDER(sheet, col, row, col, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, col, row);
                WRAP_TEXT(sheet, col, row, true);
            }
        }

        /// <summary>
        /// 表のデータ行（奇数・偶数行の色、文字列として出力）
        /// </summary>
        private void OutputTableRow(Worksheet sheet, int row, int count, string[] values)
        {
            // An even count uses the even back color and an odd count the odd one. Callers number
            // data rows from 1, so the first data row is odd.
            FONT_COLOR(sheet, 1, row, values.Length, row, reportFormatData.ColorTableText);
            BACK_COLOR(sheet, 1, row, values.Length, row, (count % 2 == 0) ? reportFormatData.ColorTableBackEven : reportFormatData.ColorTableBackOdd);
            for (int col = 1; col <= values.Length; col++)
            {
                // The text format "@" is set before the value is written, so values such as "0012"
                // or "05/01" stay as typed instead of being converted to numbers or dates.
                FORMAT(sheet, col, row, "@");
                PRINT(sheet, col, row, values[col - 1]);
                // Only left and right lines are drawn here. Callers add each row's bottom line
                // with UNDERLINE and the outer frame with BORDER.
                SIDE_LINE(sheet, col, row, col, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                WRAP_TEXT(sheet, col, row, true);
                LEFT_TOP(sheet, col, row);
            }
            // Runs after wrapping is enabled, so the whole row grows to fit its tallest wrapped
            // cell.
            RANGE(sheet, 1, row).Rows.AutoFit();
        }

        /// <summary>
        /// 画像を範囲に合わせて貼り付ける
        /// </summary>
        private void AddPicture(Worksheet sheet, string path, int col1, int row1, int col2, int row2)
        {
            // The picture is placed at the range's left and top and stretched to its width and
            // height. The MsoTriState arguments mean LinkToFile false and SaveWithDocument true,
            // so the image is embedded. The double casts unbox the values Excel returns as
            // objects.
            Range range = RANGE(sheet, col1, row1, col2, row2);
            sheet.Shapes.AddPicture(path, MSO.MsoTriState.msoFalse, MSO.MsoTriState.msoTrue,
                (float)(double)range.Left, (float)(double)range.Top, (float)(double)range.Width, (float)(double)range.Height);
        }

        #endregion

        #region 詳細グラフ

        public override bool OutputDetail(List<ReportDetailData> reportDetailDataList, bool OutputDelimit, WatchValueString reportWatchValueString)
        {
            // A null or empty list returns false before claiming a sheet, so this section leaves
            // no sheet behind.
            if (reportDetailDataList == null || reportDetailDataList.Count == 0)
            {
                return false;
            }

            Worksheet sheet = GetWorkSheet("Detail");
            string sheetName = Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "SheetName");
            bool portrait = Property.DetailGraphOrientation == Resources.DIRECTION_PORTRAIT;
            SetupForSheet(sheet, sheetName, portrait ? XlPageOrientation.xlPortrait : XlPageOrientation.xlLandscape);

            // 列：項目名と値を4組
            for (int col = 1; col <= 8; col++)
            {
                RANGE(sheet, col, 1).ColumnWidth = (col % 2 == 1) ? 14 : 16;
            }
            // The chart height in rows: 12 rows in portrait and 14 in landscape.
            int chartRows = portrait ? 12 : 14;

            int row = OutputCaption(sheet, 1, 8, sheetName, 18);
            int count = 0;
            foreach (ReportDetailData rdd in reportDetailDataList)
            {
                // In portrait a page break comes before every third item after the first (the 4th,
                // 7th and so on). At the 4th item count is 3 and 3 % 3 is 0. In landscape every
                // item after the first starts a new page.
                if (count > 0 && count % (portrait ? 3 : 1) == 0)
                {
                    sheet.HPageBreaks.Add(RANGE(sheet, 1, row));
                }
                count++;

                row = OutputCaption(sheet, row, 8, rdd.watchInfo.WatchName, 11);
                if (Property.DisplayCommentInDetailChart && !string.IsNullOrEmpty(rdd.watchInfo.WatchComment))
                {
                    PRINT(sheet, 1, row, rdd.watchInfo.WatchComment);
                    LEFT_TOP(sheet, 1, row);
                    WRAP_TEXT(sheet, 1, row, true);
                    // The watch comment is merged across all eight columns and two rows, then the
                    // cursor skips both rows.
                    COMBINE(sheet, 1, row, 8, row + 1);
                    row += 2;
                }

                string periodFormat = Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, "PeriodFormat");
                // Each row holds a label key, a value, a label key and a value. Keys are resolved
                // through the detail chart template below. Values are divided by WatchScale and
                // truncated to long: an average of 1234.6 with scale 10 shows 123.
                string[,] items = new string[,]
                {
                    { "UnitsString", rdd.watchInfo.WatchUnitSymbol, "Period", reportFormatData.StartDate.ToString(periodFormat) + "～" + reportFormatData.EndDate.ToString(periodFormat) },
                    { "NumberOfItem", rdd.watchSummary.ValueCount.ToString(), "Average", ((long)(rdd.watchSummary.ValueAvarage / rdd.watchInfo.WatchScale)).ToString() },
                    { "Max", ((long)(rdd.watchSummary.ValueMax / rdd.watchInfo.WatchScale)).ToString(), "MaxDateTime", rdd.watchSummary.ValueMaxTime.ToString("MM/dd HH:mm") },
                    { "Min", ((long)(rdd.watchSummary.ValueMin / rdd.watchInfo.WatchScale)).ToString(), "MinDateTime", rdd.watchSummary.ValueMinTime.ToString("MM/dd HH:mm") },
                    { "WatchY", reportWatchValueString.GetThresholdString(rdd.watchInfo, true), "WatchR", reportWatchValueString.GetThresholdString(rdd.watchInfo, false) },
                };
                int tableTop = row;
                for (int i = 0; i < items.GetLength(0); i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        // For j = 0 the label sits in column 1 and the value is merged over 2 to
                        // 4. For j = 1 the label sits in column 5 and the value is merged over 6
                        // to 8.
                        int col = 1 + j * 4;
                        FONT_COLOR(sheet, col, row, reportFormatData.ColorTableHeaderText);
                        BACK_COLOR(sheet, col, row, reportFormatData.ColorTableHeaderBack);
                        PRINT(sheet, col, row, Comment.GetCommentTextString(CommentTemplate.Type.DetailChart, items[i, j * 2]));
                        FONT_COLOR(sheet, col + 1, row, col + 3, row, reportFormatData.ColorTableText);
                        FORMAT(sheet, col + 1, row, "@");
                        PRINT(sheet, col + 1, row, items[i, j * 2 + 1]);
                        COMBINE(sheet, col + 1, row, col + 3, row);
                        BORDER(sheet, col, row, col + 3, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    }
                    row++;
                }
                // After each cell gets thin borders, one medium border frames the whole block from
                // tableTop to the last item row.
                BORDER(sheet, 1, tableTop, 8, row - 1, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium, reportFormatData.ColorTableLine);
                ROW_HEIGHT(sheet, row, 6);
                row++;

                LineChart lcDetail = new LineChart(1730, 436);
                lcDetail.CaptionColor = Property.ColorText;
                lcDetail.BackGroundColor = Property.ColorBack;
                lcDetail.BackColor1 = Property.ColorLineChartBack1;
                lcDetail.BackColor2 = Property.ColorLineChartBack2;
                lcDetail.FontName = reportFormatData.FontName;
                LineChartInfo lci = new LineChartInfo(rdd.lineChartDataList, Property.ColorLineChartLine, 1,
                    Property.ColorLineChartFore1, Property.ColorLineChartFore2);
                // The second argument is the larger of the two scaled thresholds. With IntY 80,
                // IntR 90 and scale 1, Draw receives 90.
                lcDetail.Draw(new List<LineChartInfo>() { lci }, Math.Max(1.0 * rdd.watchInfo.WatchIntY / rdd.watchInfo.WatchScale, 1.0 * rdd.watchInfo.WatchIntR / rdd.watchInfo.WatchScale), false);
                if (OutputDelimit)
                {
                    // Threshold lines are added only when OutputDelimit is set, the threshold is
                    // positive and its type is not 11. Yellow marks IntY and red marks IntR, both
                    // divided by WatchScale like the table values.
                    if (rdd.watchInfo.WatchTypeY != 11 && rdd.watchInfo.WatchIntY > 0)
                    {
                        lcDetail.DrawLine(rdd.watchInfo.WatchIntY * 1.0 / rdd.watchInfo.WatchScale, Color.Yellow, 2);
                    }
                    if (rdd.watchInfo.WatchTypeR != 11 && rdd.watchInfo.WatchIntR > 0)
                    {
                        lcDetail.DrawLine(rdd.watchInfo.WatchIntR * 1.0 / rdd.watchInfo.WatchScale, Color.Red, 2);
                    }
                }
                // The image covers rows row to row + chartRows - 1, so exactly chartRows rows
                // across all eight columns.
                AddPicture(sheet, lcDetail.GetImageFilePath(), 1, row, 8, row + chartRows - 1);
                row += chartRows;
                // A normal-height row after the chart separates it from the next item's caption.
                ROW_HEIGHT(sheet, row, 13.5);
                row++;
            }
            return true;
        }

        #endregion

        #region システム基本情報

        public override bool OutputMachineBasicInfo(List<MachineBasicInfo> reportMachineBasicInfoList)
        {
            if (reportMachineBasicInfoList == null || reportMachineBasicInfoList.Count == 0)
            {
                return false;
            }

            Worksheet sheet = GetWorkSheet("BasicInfo");
            SetupForSheet(sheet, Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "SheetName"), XlPageOrientation.xlPortrait);
            // Two columns: 30 wide for item names and 60 wide for values.
            RANGE(sheet, 1, 1).ColumnWidth = 30;
            RANGE(sheet, 2, 1).ColumnWidth = 60;

            int row = OutputCaption(sheet, 1, 2, Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "Title"), 18);
            int top = row;
            OutputTableHeader(sheet, row, new string[] {
                Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "HeaderItemName"),
                Comment.GetCommentTextString(CommentTemplate.Type.SystemBasicInfo, "HeaderItemValue") });
            row++;
            int count = 0;
            foreach (MachineBasicInfo info in reportMachineBasicInfoList)
            {
                count++;
                // Each row shows the item name and the item's ToString text. Counting from 1 gives
                // the first row the odd color.
                OutputTableRow(sheet, row, count, new string[] { info.ItemName, info.ToString() });
                UNDERLINE(sheet, 1, 2, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                row++;
            }
            // The medium frame spans from the header row to the last data row.
            BORDER(sheet, 1, top, 2, row - 1, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium, reportFormatData.ColorTableLine);
            return true;
        }

        #endregion

        #region SQL Server

        /// <summary>
        /// Only sqlServerInfo is required. Null last-period or earlier table details leave those
        /// columns blank instead of stopping the section.
        /// </summary>
        public override bool OutputSqlServer(SqlServerInfo sqlServerInfo, SqlServerInfo sqlServerInfoLast, SqlServerTableDetails sqlServerTableDetails, SqlServerTableDetails sqlServerTableDetailsLast, SqlServerTableDetails sqlServerTableDetailsBeforeLast)
        {
            if (sqlServerInfo == null)
            {
                return false;
            }

            // The key includes the service name, so each instance gets its own sheet, and the same
            // service written twice reuses one sheet.
            Worksheet sheet = GetWorkSheet("SqlServer_" + sqlServerInfo.ServiceName);
            SetupForSheet(sheet, String.Format(Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "SheetName"), sqlServerInfo.ServiceName), XlPageOrientation.xlPortrait);
            // Nine widths match the nine-column table size section. The metric tables use only the
            // first three columns.
            int[] widths = { 14, 22, 11, 11, 11, 11, 11, 11, 11 };
            for (int col = 1; col <= widths.Length; col++)
            {
                RANGE(sheet, col, 1).ColumnWidth = widths[col - 1];
            }
            int row = OutputCaption(sheet, 1, widths.Length, String.Format(Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "Title"), sqlServerInfo.ServiceName), 18);

            // CPU・メモリ・I/O・データファイルサイズ：当月と前月の平均・最大、当月のグラフ
            var items = new[]
            {
                new { Info = sqlServerInfo.CpuWatchInfo, Summary = sqlServerInfo.CpuSummary, Data = sqlServerInfo.CpuLineChartDataList, Last = sqlServerInfoLast == null ? null : sqlServerInfoLast.CpuSummary },
                new { Info = sqlServerInfo.MemoryWatchInfo, Summary = sqlServerInfo.MemorySummary, Data = sqlServerInfo.MemoryLineChartDataList, Last = sqlServerInfoLast == null ? null : sqlServerInfoLast.MemorySummary },
                new { Info = sqlServerInfo.IoDataBytesWatchInfo, Summary = sqlServerInfo.IoDataBytesSummary, Data = sqlServerInfo.IoDataBytesLineChartDataList, Last = sqlServerInfoLast == null ? null : sqlServerInfoLast.IoDataBytesSummary },
                new { Info = sqlServerInfo.DataFileSizeWatchInfo, Summary = sqlServerInfo.DataFileSizeSummary, Data = sqlServerInfo.DataFileSizeLineChartDataList, Last = sqlServerInfoLast == null ? null : sqlServerInfoLast.DataFileSizeSummary },
            };
            // The four entries are CPU, memory, I/O data bytes and data file size. Last is null
            // when there is no previous period.
            foreach (var item in items)
            {
                // A metric without watch info or a current summary is skipped entirely: no
                // caption, table or chart.
                if (item.Info == null || item.Summary == null)
                {
                    continue;
                }
                row = OutputCaption(sheet, row, widths.Length, String.Format("{0} ({1})", item.Info.WatchName, item.Info.WatchUnitSymbol), 11);
                int top = row;
                OutputTableHeader(sheet, row, new string[] { Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "HeaderItem"),
                    Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "CurrentPeriod"), Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "LastPeriod") });
                row++;
                // A null summary yields an empty cell. Otherwise the average or maximum is divided
                // by WatchScale, truncated and grouped by thousands: an average of 1234567.8 with
                // scale 1 gives "1,234,567".
                Func<WatchSummary, bool, string> value = (summary, max) =>
                    summary == null ? "" : ((long)((max ? summary.ValueMax : summary.ValueAvarage) / item.Info.WatchScale)).ToString("#,0");
                // Fixed counts 1 and 2 give the average row the odd color and the max row the even
                // color.
                OutputTableRow(sheet, row, 1, new string[] { Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "Average"), value(item.Summary, false), value(item.Last, false) });
                row++;
                OutputTableRow(sheet, row, 2, new string[] { Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "Max"), value(item.Summary, true), value(item.Last, true) });
                row++;
                BORDER(sheet, 1, top, 3, row - 1, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium, reportFormatData.ColorTableLine);
                ROW_HEIGHT(sheet, row, 6);
                row++;

                if (item.Data != null && item.Data.Count > 0)
                {
                    LineChart chart = new LineChart(1730, 436);
                    chart.CaptionColor = Property.ColorText;
                    chart.BackGroundColor = Property.ColorBack;
                    chart.BackColor1 = Property.ColorLineChartBack1;
                    chart.BackColor2 = Property.ColorLineChartBack2;
                    chart.FontName = reportFormatData.FontName;
                    // A scaled copy is built so the chart uses the same units as the table. The
                    // source list itself is not changed.
                    List<LineChartData> scaled = item.Data.ConvertAll(d => new LineChartData(d.Date, d.Value / item.Info.WatchScale));
                    chart.Draw(new List<LineChartInfo>() { new LineChartInfo(scaled, Property.ColorLineChartLine, 1, Property.ColorLineChartFore1, Property.ColorLineChartFore2) }, 0, false);
                    // The picture covers ten rows (row to row + 9). Advancing by 11 leaves one
                    // blank row after it.
                    AddPicture(sheet, chart.GetImageFilePath(), 1, row, widths.Length, row + 9);
                    row += 11;
                }
            }

            // テーブルサイズ（当月、前月、前々月の行数）
            if (sqlServerTableDetails != null)
            {
                row = OutputCaption(sheet, row, widths.Length, Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "TableCaption"), 11);
                string rowsHeader = Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "HeaderRows");
                // A header for a period with no details is blank. Otherwise the date is put into
                // the template header text.
                Func<SqlServerTableDetails, string> rowsTitle = details => details == null ? "" : String.Format(rowsHeader, details.Date.ToString("yyyy/MM/dd"));
                int top = row;
                // Row-count columns go oldest to newest: before last, last, then current.
                OutputTableHeader(sheet, row, new string[] {
                    Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "HeaderDbName"), Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "HeaderTableName"),
                    rowsTitle(sqlServerTableDetailsBeforeLast), rowsTitle(sqlServerTableDetailsLast), rowsTitle(sqlServerTableDetails),
                    Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "HeaderReserved"), Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "HeaderData"),
                    Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "HeaderIndex"), Comment.GetCommentTextString(CommentTemplate.Type.SqlServer, "HeaderUnused") });
                row++;
                // A cell is blank when that period has no details or lacks the database or table.
                Func<SqlServerTableDetails, string, string, string> rows = (details, db, table) =>
                    details != null && details.Map.ContainsKey(db) && details.Map[db].ContainsKey(table) ? details.Map[db][table].Rows.ToString("#,0") : "";
                int count = 0;
                // Rows come only from the current period's map. A table present only in earlier
                // periods is not listed.
                foreach (KeyValuePair<string, Dictionary<string, SqlServerTableDetails.TableDetail>> db in sqlServerTableDetails.Map)
                {
                    foreach (SqlServerTableDetails.TableDetail table in db.Value.Values)
                    {
                        count++;
                        // The four size values are multiplied by 1024 before formatting with an SI
                        // prefix, and "B" is appended.
                        OutputTableRow(sheet, row, count, new string[] { table.DbName, table.TableName,
                            rows(sqlServerTableDetailsBeforeLast, db.Key, table.TableName), rows(sqlServerTableDetailsLast, db.Key, table.TableName), rows(sqlServerTableDetails, db.Key, table.TableName),
                            GetSystemUnitsValueWithSiPrefix(table.ReservedSize * 1024) + "B", GetSystemUnitsValueWithSiPrefix(table.DataSize * 1024) + "B",
                            GetSystemUnitsValueWithSiPrefix(table.IndexSize * 1024) + "B", GetSystemUnitsValueWithSiPrefix(table.UnusedSize * 1024) + "B" });
                        UNDERLINE(sheet, 1, widths.Length, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                        row++;
                    }
                }
                BORDER(sheet, 1, top, widths.Length, row - 1, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium, reportFormatData.ColorTableLine);
            }
            return true;
        }

        #endregion

        #region イベントログ

        public override bool OutputEventLog(List<EventLogData> eventLogDataList)
        {
            if (eventLogDataList == null || eventLogDataList.Count == 0)
            {
                return false;
            }

            // Each log in the list gets its own sheet, keyed by its raw log name, while titles use
            // the display name.
            foreach (EventLogData eventLogData in eventLogDataList)
            {
                string displayName = GetDisplayLogName(eventLogData.LogName);
                Worksheet sheet = GetWorkSheet("EventLog_" + eventLogData.LogName);
                SetupForSheet(sheet, _evtlognameadmin.GetLogName(displayName, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "SheetName")), XlPageOrientation.xlPortrait);

                // Six columns: first and last time, source, event ID, count and a wide message
                // column.
                int[] widths = { 18, 18, 20, 9, 7, 50 };
                for (int col = 1; col <= widths.Length; col++)
                {
                    RANGE(sheet, col, 1).ColumnWidth = widths[col - 1];
                }

                int row = OutputCaption(sheet, 1, 6, String.Format(Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "Title"), displayName), 18);
                PRINT(sheet, 1, row, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "Comment"));
                LEFT_TOP(sheet, 1, row);
                WRAP_TEXT(sheet, 1, row, true);
                // The intro text is merged over six columns and two rows. Advancing by 3 leaves
                // one blank row below it.
                COMBINE(sheet, 1, row, 6, row + 1);
                row += 3;

                // 積み上げ棒グラフ
                List<BarChartData> barChartDataList = CreateEventLogBarChartData(eventLogData);

                // A 770 by 770 pixel horizontal stacked chart with the legend on the right. Draw
                // receives null as its first argument and the bar data built from this log.
                BarChart chart = new BarChart(770, 770, BarChart.Direction.HORIZONTAL, BarChart.LegendPosition.RIGHT);
                chart.DrawSumItemHorizontal = true;
                chart.CaptionColor = Property.ColorText;
                chart.BackGroundColor = Property.ColorBack;
                chart.LineColor = Property.ColorBarChartLine;
                chart.BackColor1 = Property.ColorBarChartBack1;
                chart.BackColor2 = Property.ColorBarChartBack2;
                chart.UnitSymbol = Resources.LOG_UNIT_SYMBOL;
                chart.FontName = reportFormatData.FontName;
                chart.Draw(null, barChartDataList);
                // 正方形のグラフ
                Range chartRange = RANGE(sheet, 2, row, 2, row + 29);
                sheet.Shapes.AddPicture(chart.GetImageFilePath(), MSO.MsoTriState.msoFalse, MSO.MsoTriState.msoTrue,
                    (float)(double)chartRange.Left, (float)(double)chartRange.Top, (float)(double)chartRange.Height, (float)(double)chartRange.Height);
                // 30 chart rows plus one blank row.
                row += 31;

                // エラー情報の一覧
                row = OutputCaption(sheet, row, 6, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "ErrorMessageComment"), 11);
                int top = row;
                OutputTableHeader(sheet, row, new string[] {
                    Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderDateTimeFirst"),
                    Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderDateTimeLast"),
                    Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderSource"),
                    Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderEventID"),
                    Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderCount"),
                    Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderMessage") });
                row++;
                int count = 0;
                // An empty error list leaves only the framed header row.
                foreach (EventErrorLogInfo eventLogInfo in eventLogData.EventErrorLogList)
                {
                    count++;
                    OutputTableRow(sheet, row, count, new string[] {
                        eventLogInfo.DateTimeFirst.ToString("yyyy/MM/dd HH:mm:ss"),
                        eventLogInfo.DateTimeLast.ToString("yyyy/MM/dd HH:mm:ss"),
                        eventLogInfo.Source,
                        eventLogInfo.EventId.ToString(),
                        eventLogInfo.Count.ToString(),
                        eventLogInfo.Message });
                    UNDERLINE(sheet, 1, 6, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    row++;
                }
                BORDER(sheet, 1, top, 6, row - 1, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium, reportFormatData.ColorTableLine);
            }
            return true;
        }

        #endregion

        #region セル操作（列, 行 の順に指定）

        /// <summary>
        /// Helpers take column then row, while Cells takes row then column. RANGE swaps the order,
        /// so callers must always pass the column first.
        /// </summary>
        private Range RANGE(Worksheet sheet, int col, int row)
        {
            return RANGE(sheet, col, row, col, row);
        }

        private Range RANGE(Worksheet sheet, int col1, int row1, int col2, int row2)
        {
            return sheet.get_Range(sheet.Cells[row1, col1], sheet.Cells[row2, col2]);
        }

        private void PRINT(Worksheet sheet, int col, int row, string text)
        {
            // Value2 writes the string as the cell's raw value; the display then follows any
            // format set beforehand.
            RANGE(sheet, col, row).Value2 = text;
        }

        /// <summary>
        /// Styles only the listed edges of the whole range, so a multi-cell range gets lines along
        /// its outside and none between its cells.
        /// </summary>
        private void EDGES(Worksheet sheet, int col1, int row1, int col2, int row2, XlLineStyle style, XlBorderWeight weight, int color, params XlBordersIndex[] edges)
        {
            Borders borders = RANGE(sheet, col1, row1, col2, row2).Borders;
            foreach (XlBordersIndex edge in edges)
            {
                borders[edge].LineStyle = style;
                borders[edge].Weight = weight;
                borders[edge].Color = color;
            }
        }

        /// <summary>範囲を囲む</summary>
        private void BORDER(Worksheet sheet, int col1, int row1, int col2, int row2, XlLineStyle style, XlBorderWeight weight, int color)
        {
            EDGES(sheet, col1, row1, col2, row2, style, weight, color, XlBordersIndex.xlEdgeLeft, XlBordersIndex.xlEdgeTop, XlBordersIndex.xlEdgeRight, XlBordersIndex.xlEdgeBottom);
        }

        private void SIDE_LINE(Worksheet sheet, int col1, int row1, int col2, int row2, XlLineStyle style, XlBorderWeight weight, int color)
        {
            EDGES(sheet, col1, row1, col2, row2, style, weight, color, XlBordersIndex.xlEdgeLeft, XlBordersIndex.xlEdgeRight);
        }

        private void LEFT_LINE(Worksheet sheet, int col1, int row1, int col2, int row2, XlLineStyle style, XlBorderWeight weight, int color)
        {
            EDGES(sheet, col1, row1, col2, row2, style, weight, color, XlBordersIndex.xlEdgeLeft);
        }

        private void RIGHT_LINE(Worksheet sheet, int col1, int row1, int col2, int row2, XlLineStyle style, XlBorderWeight weight, int color)
        {
            EDGES(sheet, col1, row1, col2, row2, style, weight, color, XlBordersIndex.xlEdgeRight);
        }

        /// <summary>
        /// Unlike the other border helpers, this one takes both columns first and then a single
        /// row, and it lines only that row's bottom edge.
        /// </summary>
        private void UNDERLINE(Worksheet sheet, int col1, int col2, int row, XlLineStyle style, XlBorderWeight weight, int color)
        {
            EDGES(sheet, col1, row, col2, row, style, weight, color, XlBordersIndex.xlEdgeBottom);
        }

        private void COMBINE(Worksheet sheet, int col1, int row1, int col2, int row2)
        {
            // The merged cell keeps the top-left value. Callers write the text into the top-left
            // cell before merging.
            RANGE(sheet, col1, row1, col2, row2).Merge();
        }

        private void ALIGN(Worksheet sheet, int col, int row, XlHAlign horizontal, XlVAlign vertical)
        {
            Range range = RANGE(sheet, col, row);
            range.HorizontalAlignment = horizontal;
            range.VerticalAlignment = vertical;
        }

        private void CENTERING(Worksheet sheet, int col, int row) { ALIGN(sheet, col, row, XlHAlign.xlHAlignCenter, XlVAlign.xlVAlignCenter); }
        private void CENTER_TOP(Worksheet sheet, int col, int row) { ALIGN(sheet, col, row, XlHAlign.xlHAlignCenter, XlVAlign.xlVAlignTop); }
        private void CENTER_BOTTOM(Worksheet sheet, int col, int row) { ALIGN(sheet, col, row, XlHAlign.xlHAlignCenter, XlVAlign.xlVAlignBottom); }
        private void LEFT_TOP(Worksheet sheet, int col, int row) { ALIGN(sheet, col, row, XlHAlign.xlHAlignLeft, XlVAlign.xlVAlignTop); }
        private void RIGHT_TOP(Worksheet sheet, int col, int row) { ALIGN(sheet, col, row, XlHAlign.xlHAlignRight, XlVAlign.xlVAlignTop); }

        private void BACK_COLOR(Worksheet sheet, int col, int row, int color)
        {
            BACK_COLOR(sheet, col, row, col, row, color);
        }

        private void BACK_COLOR(Worksheet sheet, int col1, int row1, int col2, int row2, int color)
        {
            RANGE(sheet, col1, row1, col2, row2).Interior.Color = color;
        }

        /// <summary>
        /// Sets a palette index rather than an RGB value, so it is not affected by the BGR color
        /// ordering.
        /// </summary>
        private void BACK_COLOR_INDEX(Worksheet sheet, int col1, int row1, int col2, int row2, int colorIndex)
        {
            RANGE(sheet, col1, row1, col2, row2).Interior.ColorIndex = colorIndex;
        }

        private void FONT_COLOR(Worksheet sheet, int col, int row, int color)
        {
            FONT_COLOR(sheet, col, row, col, row, color);
        }

        private void FONT_COLOR(Worksheet sheet, int col1, int row1, int col2, int row2, int color)
        {
            RANGE(sheet, col1, row1, col2, row2).Font.Color = color;
        }

        private void FONT_SIZE(Worksheet sheet, int col, int row, double size)
        {
            FONT_SIZE(sheet, col, row, col, row, size);
        }

        private void FONT_SIZE(Worksheet sheet, int col1, int row1, int col2, int row2, double size)
        {
            RANGE(sheet, col1, row1, col2, row2).Font.Size = size;
        }

        private void FONT_BOLD(Worksheet sheet, int col, int row)
        {
            RANGE(sheet, col, row).Font.Bold = true;
        }

        private void FONT_ITALIC(Worksheet sheet, int col, int row)
        {
            RANGE(sheet, col, row).Font.Italic = true;
        }

        private void WRAP_TEXT(Worksheet sheet, int col, int row, bool wrap)
        {
            RANGE(sheet, col, row).WrapText = wrap;
        }

        private void SHRINK_TO_FIT(Worksheet sheet, int col, int row, bool shrink)
        {
            RANGE(sheet, col, row).ShrinkToFit = shrink;
        }

        private void FORMAT(Worksheet sheet, int col, int row, string numberFormat)
        {
            // NumberFormatLocal takes a format in the user's locale syntax. "@" means text in
            // every locale.
            RANGE(sheet, col, row).NumberFormatLocal = numberFormat;
        }

        private double ROW_HEIGHT(Worksheet sheet, int row)
        {
            // Excel returns the height as an object, so it is converted to double here.
            return Convert.ToDouble(RANGE(sheet, 1, row).RowHeight);
        }

        private void ROW_HEIGHT(Worksheet sheet, int row, double height)
        {
            RANGE(sheet, 1, row).RowHeight = height;
        }

        private Characters CHARACTERS(Worksheet sheet, int col, int row, int start, int length)
        {
            // Returns a span inside one cell's text. Excel counts start from 1, so start 1 is the
            // first character.
            return RANGE(sheet, col, row).get_Characters(start, length);
        }

        #endregion
    }
}
