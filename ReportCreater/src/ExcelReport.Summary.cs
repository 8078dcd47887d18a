/*
 * Builds the summary worksheet of an Excel report through Excel interop, as three steps that work
 * on the same sheet with fixed row and column coordinates. SetupForSummary sets sheet-wide
 * defaults and page setup. It has to run first, because every column is narrowed to width 1 and
 * each later block is laid out by merging column spans such as 2–58. OutputHeaderPart fills rows
 * 2–9 with the title, customer, intro text, logo and server/period row. OutputServerPart starts at
 * row 21 and writes the diagnosis table, a radar chart beside it and a comment box. It collects
 * chart axes and comment text while it fills the table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;

namespace ReportCreater
{
    partial class ExcelReport : ReportBase
    {
        /// <summary>
        /// 全体レポートの作成に必要なパラメータを定義します。
        /// </summary>
        /// <param name="reportSummaryData"></param>
        /// <param name="sheet"></param>
        private void SetupForSummary(ReportSummaryData reportSummaryData, Excel.Worksheet sheet)
        {
            // Each summary setup starts with an empty skipDataList; none of these three methods
            // reads it afterwards. Later in this method the sheet is selected before gridlines are
            // turned off, because DisplayGridlines belongs to the active window rather than to the
            // sheet object.
            skipDataList.Clear();

            #region 表示設定

            // シート名の作成
            sheet.Name = GetSanitizingDisplaySheetName(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "SheetName"));

            // 作業用シートを選択
            sheet.Select(true);

            // 罫線を消す
            excel.ActiveWindow.DisplayGridlines = false;

            // 列幅を1に
            sheet.Cells.ColumnWidth = 1;

            // 行の高さを13.5に
            sheet.Cells.RowHeight = 13.50;

            // フォント名を設定
            sheet.Cells.Font.Name = reportFormatData.FontName;

            // フォントサイズを設定
            sheet.Cells.Font.Size = 10;

            // フォント色を設定
            sheet.Cells.Font.Color = reportFormatData.ColorText;

            // 背景色を設定
            sheet.Cells.Interior.Color = reportFormatData.ColorBack;

            // 背景画像を挿入
            if (reportFormatData.EvaluationVersion)
            {
                // 背景色をなしにする
                sheet.Cells.Interior.ColorIndex = Excel.Constants.xlNone;

                // The cell fill was just removed so that the tiled sheet background is not hidden
                // behind it. SetBackgroundPicture takes a file path, so the embedded GIF resource
                // is first written to the temp folder under a fixed name, replacing any earlier
                // copy there.
                Properties.Resources.EvaluationVersion.Save(Path.GetTempPath() + "EvaluationVersion.gif", ImageFormat.Gif);
                sheet.SetBackgroundPicture(Path.GetTempPath() + "EvaluationVersion.gif");
            }

            #endregion

            #region 印刷設定

            // A COMException from any PageSetup property skips the rest of this block and keeps
            // the settings already applied. For example, if the margins fail, the footer logo is
            // not set, but the sheet is still built.
            try
            {
                // 拡大縮小の設定
                sheet.PageSetup.Zoom = false;
                // Zoom must be false for the FitToPages values to take effect. The width is fitted
                // to one page, and FitToPagesTall = false leaves the number of pages down the
                // sheet unlimited.
                sheet.PageSetup.FitToPagesWide = 1;
                sheet.PageSetup.FitToPagesTall = false;

                // 用紙向きを縦向きにする
                sheet.PageSetup.Orientation = Excel.XlPageOrientation.xlPortrait;

                // A4用紙に設定に変更
                sheet.PageSetup.PaperSize = Excel.XlPaperSize.xlPaperA4;

                // 印刷時の余白を1cmにする
                sheet.PageSetup.TopMargin = excel.CentimetersToPoints(1);
                sheet.PageSetup.BottomMargin = excel.CentimetersToPoints(1);
                sheet.PageSetup.LeftMargin = excel.CentimetersToPoints(1);
                sheet.PageSetup.RightMargin = excel.CentimetersToPoints(1);
                // With zero header and footer margins, the evaluation header and the footer logo
                // are placed at the paper edge, inside the 1 cm page margins.
                sheet.PageSetup.HeaderMargin = 0;
                sheet.PageSetup.FooterMargin = 0;

                // ヘッダー（左）に体験版であることを挿入
                sheet.PageSetup.LeftHeader = reportFormatData.EvaluationVersion ? Properties.Resources.EVALUATION : "";

                // フッターに画像を挿入
                if (!string.IsNullOrEmpty(Property.LogoFooterImageFile))
                {
                    // The &G code makes Excel render LeftFooterPicture in the left footer. This
                    // runs only when a logo file path is configured, so an empty setting leaves
                    // the footer blank.
                    sheet.PageSetup.LeftFooter = "&G";
                    sheet.PageSetup.LeftFooterPicture.Filename = Property.LogoFooterImageFile;
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // ここでCOMExceptionが発生
                // HRESULT: 0x8002380F や 0x800A03EC の場合は、プリントドライバが設定されていないので、
                // PageSetup の制御を行わないようにする。
                // 0x800A03EC は、IE で報告書を開こうとしたときに見受けられた。
            }

            #endregion
        }

        /// <summary>
        /// 全体レポートのヘッダーを出力。
        /// </summary>
        /// <param name="reportSummaryData"></param>
        /// <param name="sheet"></param>
        private void OutputHeaderPart(ReportSummaryData reportSummaryData, Excel.Worksheet sheet)
        {
            #region タイトル

            // The row cursor walks the header as follows: title on row 2, customer on row 4,
            // spacer on 5, intro text on 6, server info on 8 and spacer on 9. Rows 1, 3 and 7 keep
            // the default height.
            int row = 2;

            ROW_HEIGHT(sheet, row, 48);
            // The title is merged only across columns 14–58, which keeps columns 2–11 free for the
            // logo drawn later over rows 2–7.
            COMBINE(sheet, 14, row, 58, row);
            FONT_SIZE(sheet, 14, row, 28);
            CENTERING(sheet, 14, row);
            FONT_COLOR(sheet, 14, row, reportFormatData.ColorTitleText);
            BACK_COLOR(sheet, 14, row, reportFormatData.ColorTitleBack);
            PRINT(sheet, 14, row, Comment.GetCommentTextString(CommentTemplate.Type.General, "Title"));

            row += 2;

            #endregion

            #region お客様

            // The text format "@" is applied before printing, so a customer name that looks like a
            // number or a date is stored exactly as given.
            FORMAT(sheet, 14, row, "@");
            ROW_HEIGHT(sheet, row, 18);
            PRINT(sheet, 14, row, reportFormatData.MachineInfo.CustomerName);
            FONT_SIZE(sheet, 14, row, 14);
            // The honorific goes in column 55 at a smaller size. It stays inside the 14–58 span,
            // so the thick underline runs beneath both the name and the honorific.
            PRINT(sheet, 55, row, reportFormatData.MachineInfo.CustomerHonorific);
            FONT_SIZE(sheet, 55, row, 11);
            UNDERLINE(sheet, 14, 58, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThick, reportFormatData.ColorTableLine);

            row++;

            #endregion

            // A 6-point spacer row separates the underlined customer line from the intro text.
            ROW_HEIGHT(sheet, row, 6);

            row++;

            #region 最初に読んでください。

            FONT_SIZE(sheet, 14, row, 11);
            COMBINE(sheet, 14, row, 58, row);
            LEFT_TOP(sheet, 14, row);
            SHRINK_TO_FIT(sheet, 14, row, true);
            // The intro text shrinks to fit its single merged row instead of wrapping, because
            // this code does not raise the row's height.
            PRINT(sheet, 14, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "FirstComment"));

            // ロゴ
            row++;

            // After the increment, row is 7, so row - 5 = 2 and the logo range covers columns 2–11
            // over rows 2–7. Width and height both take the smaller side of the range, so the logo
            // is a square placed at the range's top-left corner. For example, a range 60 points
            // wide and 80 tall gives a 60×60 picture. Range.Left and similar properties return
            // boxed doubles, which is why each value is unboxed to double before the cast to
            // float.
            Excel.Range logoRange = RANGE(sheet, 2, row - 5, 11, row);
            float logoLeft, logoTop, logoWidth, logoHeight;
            logoLeft = (float)(double)logoRange.Left;
            logoTop = (float)(double)logoRange.Top;
            logoWidth = (float)Math.Min((double)logoRange.Width, (double)logoRange.Height);
            logoHeight = (float)Math.Min((double)logoRange.Width, (double)logoRange.Height);
            // The arguments msoFalse (LinkToFile) and msoTrue (SaveWithDocument) embed a copy of
            // the logo, so the workbook does not depend on the file afterwards.
            sheet.Shapes.AddPicture(reportFormatData.LogoFile, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, logoLeft, logoTop, logoWidth, logoHeight);

            row++;

            #endregion

            #region サーバ情報

            // サーバ名
            COMBINE(sheet, 2, row, 8, row);
            // The bold centered label for the server name takes columns 2–8, which were merged
            // just above. Its value cell follows at column 9.
            FONT_BOLD(sheet, 2, row);
            CENTERING(sheet, 2, row);
            FONT_COLOR(sheet, 2, row, reportFormatData.ColorCommentText);
            BACK_COLOR(sheet, 2, row, reportFormatData.ColorCommentBack);
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "ServerName"));
            BORDER(sheet, 2, row, 8, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);

            // The machine name is also formatted as text before printing, so a numeric-looking
            // host name is not converted.
            FORMAT(sheet, 9, row, "@");
            COMBINE(sheet, 9, row, 22, row);
            FONT_COLOR(sheet, 9, row, reportFormatData.ColorTableText);
            BACK_COLOR(sheet, 9, row, reportFormatData.ColorTableBackOdd);
            PRINT(sheet, 9, row, reportFormatData.MachineName);
            BORDER(sheet, 9, row, 22, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);

            // シャーシシリアル番号
            if (!string.IsNullOrEmpty(reportFormatData.SealNumber))
            {
                // When a seal number exists, it gets its own label in columns 23–28 and a value in
                // 29–38, and the server name value stays within 9–22.
                COMBINE(sheet, 23, row, 28, row);
                FONT_BOLD(sheet, 23, row);
                CENTERING(sheet, 23, row);
                FONT_COLOR(sheet, 23, row, reportFormatData.ColorCommentText);
                BACK_COLOR(sheet, 23, row, reportFormatData.ColorCommentBack);
                PRINT(sheet, 23, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "SealNumber"));
                BORDER(sheet, 23, row, 28, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);

                COMBINE(sheet, 29, row, 38, row);
                FONT_COLOR(sheet, 29, row, reportFormatData.ColorTableText);
                BACK_COLOR(sheet, 29, row, reportFormatData.ColorTableBackOdd);
                PRINT(sheet, 29, row, reportFormatData.SealNumber);
                BORDER(sheet, 29, row, 38, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            }
            else
            {
                // Without a seal number, the server name merge is widened to 9–38 over the
                // existing 9–22 merge. This keeps the bordered block ending at column 38 either
                // way, with columns 39–40 as a gap before the period label.
                COMBINE(sheet, 9, row, 38, row);
                BORDER(sheet, 9, row, 38, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            }

            // 診断状況
            COMBINE(sheet, 41, row, 45, row);
            FONT_BOLD(sheet, 41, row);
            CENTERING(sheet, 41, row);
            FONT_COLOR(sheet, 41, row, reportFormatData.ColorCommentText);
            BACK_COLOR(sheet, 41, row, reportFormatData.ColorCommentBack);
            PRINT(sheet, 41, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "Period"));
            BORDER(sheet, 41, row, 45, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);

            COMBINE(sheet, 46, row, 58, row);
            FONT_COLOR(sheet, 46, row, 58, row, reportFormatData.ColorTableText);
            BACK_COLOR(sheet, 46, row, 58, row, reportFormatData.ColorTableBackOdd);
            // In this custom format, "/" is replaced by the current culture's date separator. The
            // start and end dates are joined by "～" in a single merged cell spanning 46–58.
            PRINT(sheet, 46, row, string.Format("{0:yyyy/MM/dd}～{1:yyyy/MM/dd}", reportFormatData.StartDate, reportFormatData.EndDate));
            BORDER(sheet, 46, row, 58, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);

            row++;

            #endregion

            // Row 9 ends the header. OutputServerPart hard-codes its start at row 21, so nothing
            // links the two: if the header grows past row 20, the parts overlap.
            ROW_HEIGHT(sheet, row, 6);
        }

        /// <summary>
        /// 全体レポートのサーバ診断部分を出力。
        /// </summary>
        /// <param name="reportSummaryData"></param>
        /// <param name="sheet"></param>
        private void OutputServerPart(ReportSummaryData reportSummaryData, Excel.Worksheet sheet)
        {
            // The rows from here are fixed as follows: caption 21, spacer 22, table header 23,
            // CPU/memory/virtual memory/stress 24–27, disks 28–32, spacer 33, comment label 34,
            // comment box 35–41.
            int row = 21;

            // nameList and valueList are parallel. Each present diagnosis adds one name and one
            // value at the same index, and these become the radar chart's axes, so adding to one
            // list without the other misaligns the chart. summary gathers comment text in the same
            // row order.
            List<string> nameList = new List<string>();
            List<double> valueList = new List<double>();

            // サマリー用データ
            StringBuilder summary = new StringBuilder();

            #region サーバ診断項目

            ROW_HEIGHT(sheet, row, 15.75);
            // The caption colors span columns 2–58, covering both the table (2–40) and the chart
            // area (41–58).
            FONT_COLOR(sheet, 2, row, 58, row, reportFormatData.ColorCaptionText);
            BACK_COLOR(sheet, 2, row, 58, row, reportFormatData.ColorCaptionBack);
            FONT_BOLD(sheet, 2, row);
            FONT_SIZE(sheet, 2, row, 11);
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "ServerDiagnosis"));

            row++;

            ROW_HEIGHT(sheet, row, 6);

            row++;

            // table_top holds the header row (23), so the medium outer border can be drawn once
            // the last disk row is known.
            int table_top = row;

            // ヘッダー部分
            FONT_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableHeaderText);
            BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableHeaderBack);

            // 2～17列
            COMBINE(sheet, 2, row, 17, row);
            BORDER(sheet, 2, row, 17, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 2, row);
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationItem"));

            // 18～33列
            COMBINE(sheet, 18, row, 33, row);
            BORDER(sheet, 18, row, 33, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 18, row);
            PRINT(sheet, 18, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationState"));

            // 34～40列
            COMBINE(sheet, 34, row, 40, row);
            BORDER(sheet, 34, row, 40, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 34, row);
            PRINT(sheet, 34, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationResult"));

            row++;

            #region CPU部分

            // The four fixed item rows alternate fills: CPU uses BackOdd, memory BackEven, virtual
            // memory BackOdd and stress BackEven.
            FONT_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableText);
            BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableBackOdd);

            // 2～17列
            COMBINE(sheet, 2, row, 17, row);
            SIDE_LINE(sheet, 2, row, 17, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 2, row);
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CpuItemName"));

            // 18～33列
            COMBINE(sheet, 18, row, 33, row);
            SIDE_LINE(sheet, 18, row, 33, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            // When CpuDiagnosis is null, the row shows only its label. Nothing is added to the
            // chart lists or the summary, so the chart gets one axis fewer. The other three items
            // follow the same pattern.
            if (reportSummaryData.CpuDiagnosis != null)
            {
                DiagnosisData diagnosis = reportSummaryData.CpuDiagnosis;

                CENTERING(sheet, 18, row);
                PRINT(sheet, 18, row, diagnosis.DisplayString);
                SHRINK_TO_FIT(sheet, 18, row, true);

                nameList.Add(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CpuItemShortName"));
                valueList.Add(diagnosis.DisplayValue);

                // 34～40列
                COMBINE(sheet, 34, row, 40, row);
                SIDE_LINE(sheet, 34, row, 40, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                // SetIcon places the result icon at column 37, inside the merged 34–40 result
                // cell, based on the diagnosis Information and SummaryData.
                SetIcon(sheet, diagnosis.Information, diagnosis.SummaryData, 37, row);

                // Comment strings are appended with no separator, in table order, so the final
                // comment reads CPU first, then memory, virtual memory, stress and disks.
                summary.Append(Comment.GetCommentString(diagnosis.Information, diagnosis.SummaryData));
            }

            row++;

            #endregion // CPU部分

            #region メモリ部分

            FONT_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableText);
            BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableBackEven);

            // 2～17列
            COMBINE(sheet, 2, row, 17, row);
            SIDE_LINE(sheet, 2, row, 17, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 2, row);
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "MemoryItemName"));

            // 18～33列
            COMBINE(sheet, 18, row, 33, row);
            SIDE_LINE(sheet, 18, row, 33, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            if (reportSummaryData.MemoryDiagnosis != null)
            {
                DiagnosisData diagnosis = reportSummaryData.MemoryDiagnosis;

                CENTERING(sheet, 18, row);
                PRINT(sheet, 18, row, diagnosis.DisplayString);
                SHRINK_TO_FIT(sheet, 18, row, true);

                nameList.Add(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "MemoryItemShortName"));
                valueList.Add(diagnosis.DisplayValue);

                // 34～40列
                COMBINE(sheet, 34, row, 40, row);
                SIDE_LINE(sheet, 34, row, 40, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                SetIcon(sheet, diagnosis.Information, diagnosis.SummaryData, 37, row);

                summary.Append(Comment.GetCommentString(diagnosis.Information, diagnosis.SummaryData));
            }

            row++;

            #endregion // メモリ部分

            #region 仮想メモリ部分

            FONT_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableText);
            BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableBackOdd);

            // 2～17列
            COMBINE(sheet, 2, row, 17, row);
            SIDE_LINE(sheet, 2, row, 17, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 2, row);
            string vmemItemName = null, vmemItemShortName = null;
            // Linux machines use separate template entries for both the table label and the chart
            // axis name. The short name is kept until the diagnosis check below and is used only
            // if that diagnosis exists.
            if (reportFormatData.MachineType == ReportFormatData.InstanceType.Linux)
            {
                vmemItemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemNameLinux");
                vmemItemShortName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemShortNameLinux");
            }
            else
            {
                vmemItemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemName");
                vmemItemShortName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemShortName");
            }

            PRINT(sheet, 2, row, vmemItemName);

            // 18～33列
            COMBINE(sheet, 18, row, 33, row);
            SIDE_LINE(sheet, 18, row, 33, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            if (reportSummaryData.VMemoryDiagnosis != null)
            {
                DiagnosisData diagnosis = reportSummaryData.VMemoryDiagnosis;

                CENTERING(sheet, 18, row);
                PRINT(sheet, 18, row, diagnosis.DisplayString);
                SHRINK_TO_FIT(sheet, 18, row, true);

                nameList.Add(vmemItemShortName);
                valueList.Add(diagnosis.DisplayValue);

                // 34～40列
                COMBINE(sheet, 34, row, 40, row);
                SIDE_LINE(sheet, 34, row, 40, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                SetIcon(sheet, diagnosis.Information, diagnosis.SummaryData, 37, row);

                summary.Append(Comment.GetCommentString(diagnosis.Information, diagnosis.SummaryData));
            }

            row++;

            #endregion // 仮想メモリ部分

            #region ストレス診断

            FONT_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableText);
            BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableBackEven);

            // 2～17列
            COMBINE(sheet, 2, row, 17, row);
            SIDE_LINE(sheet, 2, row, 17, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 2, row);
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemName"));

            // 18～33列
            COMBINE(sheet, 18, row, 33, row);
            SIDE_LINE(sheet, 18, row, 33, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            if (reportSummaryData.HddStressDiagnosis != null)
            {
                DiagnosisData diagnosis = reportSummaryData.HddStressDiagnosis;

                CENTERING(sheet, 18, row);
                PRINT(sheet, 18, row, diagnosis.DisplayString);
                SHRINK_TO_FIT(sheet, 18, row, true);

                nameList.Add(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemShortName"));
                valueList.Add(diagnosis.DisplayValue);

                // 34～40列
                COMBINE(sheet, 34, row, 40, row);
                SIDE_LINE(sheet, 34, row, 40, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                SetIcon(sheet, diagnosis.Information, diagnosis.SummaryData, 37, row);

                summary.Append(Comment.GetCommentString(diagnosis.Information, diagnosis.SummaryData));
            }

            row++;

            #endregion // ストレス診断

            #region ディスク部分

            // ディスクラベル部分
            int rowHDD = row;
            // The disk label is merged down five rows (rowHDD to rowHDD + 4, that is 28–32). This
            // matches the five rows that the disk loop plus the padding loop always produce, so
            // changing the count means changing both.
            COMBINE(sheet, 2, rowHDD, 11, rowHDD + 4);
            SIDE_LINE(sheet, 2, rowHDD, 11, rowHDD + 4, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 2, rowHDD);
            PRINT(sheet, 2, rowHDD, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddItemName"));
            WRAP_TEXT(sheet, 2, rowHDD, true);

            //取得したディスク上位5つの診断を表示する。
            int no = 0;
            // row and no advance only for disks that have an entry in HddUsedDiagnosisList. A disk
            // without one still gets colors and merges applied to the current row, and the next
            // disk reuses that row. For example, if disks C, D and E exist and only C and E are
            // diagnosed, C goes on row 28, E on row 29, and no ends at 2. After five printed disks
            // the loop stops, so the order of diskInfoList decides which five appear.
            foreach (DiskInfo hddInfo in reportSummaryData.diskInfoList)
            {
                FONT_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableText);
                // The fill follows the printed-disk count, not the list position. The first disk
                // shown is always BackOdd, which continues the alternation after the BackEven
                // stress row.
                if (no % 2 == 0)
                {
                    BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableBackOdd);
                }
                else
                {
                    BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableBackEven);
                }

                // 12～17列
                COMBINE(sheet, 12, row, 17, row);
                SIDE_LINE(sheet, 12, row, 17, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);

                // 18～33列
                COMBINE(sheet, 18, row, 33, row);
                SIDE_LINE(sheet, 18, row, 33, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                // ディスク診断が存在する場合のみ出力
                if (reportSummaryData.HddUsedDiagnosisList.ContainsKey(hddInfo.DeviceID))
                {
                    DiagnosisData diagnosis = reportSummaryData.HddUsedDiagnosisList[hddInfo.DeviceID];

                    PRINT(sheet, 12, row, hddInfo.DeviceID);
                    SHRINK_TO_FIT(sheet, 12, row, true);

                    CENTERING(sheet, 18, row);
                    PRINT(sheet, 18, row, diagnosis.DisplayString);
                    SHRINK_TO_FIT(sheet, 18, row, true);

                    // The HddItemShortName template is used as a format string, with the device ID
                    // as {0}, to give each disk its own chart axis name.
                    nameList.Add(string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddItemShortName"), hddInfo.DeviceID));
                    valueList.Add(diagnosis.DisplayValue);

                    // 34～40列
                    COMBINE(sheet, 34, row, 40, row);
                    SIDE_LINE(sheet, 34, row, 40, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    SetIcon(sheet, diagnosis.Information, diagnosis.SummaryData, 37, row);

                    summary.Append(Comment.GetCommentString(diagnosis.Information, diagnosis.SummaryData));

                    row++;
                    no++;
                }

                // 全部で5行出力したらブレーク
                if (no >= 5)
                {
                    break;
                }
            }

            // 行数が足りない場合は、空白セルを出力する。
            for (; no < 5; no++)
            {
                FONT_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableText);
                if (no % 2 == 0)
                {
                    BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableBackOdd);
                }
                else
                {
                    BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableBackEven);
                }

                // 12～17列
                COMBINE(sheet, 12, row, 17, row);
                SIDE_LINE(sheet, 12, row, 17, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);

                // 18～33列
                COMBINE(sheet, 18, row, 33, row);
                SIDE_LINE(sheet, 18, row, 33, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);

                // 34～40列
                COMBINE(sheet, 34, row, 40, row);
                SIDE_LINE(sheet, 34, row, 40, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);

                row++;
            }

            // 表の外周を罫線で囲む
            BORDER(sheet, 2, table_top, 40, row - 1, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlMedium, reportFormatData.ColorTableLine);

            #endregion

            // Here row is 33, just past the last disk row. The outer border has just enclosed rows
            // 23–32, and this row becomes a 6-point spacer.
            ROW_HEIGHT(sheet, row, 6);

            row++;

            #endregion

            #region レーダーチャート

            // The chart is drawn only with at least three present diagnoses. With just CPU and
            // memory, nameList has 2 entries, and columns 41–58 beside the table stay empty. Up to
            // nine axes are possible: four fixed items plus five disks.
            if (nameList.Count >= 3)
            {
                RadarChart chartObj = new RadarChart(566, 433);
                chartObj.CaptionColor = Property.ColorText;
                // The stored integer colors are read as ARGB by Color.FromArgb. The caption color
                // comes from Property rather than from reportFormatData.
                chartObj.BackGroundColor = Color.FromArgb(reportFormatData.ColorBack);
                chartObj.ForeColor1 = Color.FromArgb(reportFormatData.ColorChartFore1);
                chartObj.ForeColor2 = Color.FromArgb(reportFormatData.ColorChartFore2);
                chartObj.BackColor1 = Color.FromArgb(reportFormatData.ColorChartBack1);
                chartObj.BackColor2 = Color.FromArgb(reportFormatData.ColorChartBack2);
                chartObj.LineColor = Color.FromArgb(reportFormatData.ColorChartLine);
                chartObj.FontName = reportFormatData.FontName;
                // Draw takes both parallel lists and Property.ServerChartScale. GetImageFilePath
                // then supplies the file that AddPicture embeds.
                chartObj.Draw(nameList, valueList, Property.ServerChartScale);
                // サーバ総合診断の高さ11行分
                Excel.Range pictureRange = RANGE(sheet, 41, row - 11, 58, row - 1);
                float left, top, width, height;
                left = (float)(double)pictureRange.Left;
                top = (float)(double)pictureRange.Top;
                // Unlike the logo, the chart picture is stretched to the full width and height of
                // the range, so its aspect ratio follows the cells.
                width = (float)(double)pictureRange.Width;
                height = (float)(double)pictureRange.Height;
                sheet.Shapes.AddPicture(chartObj.GetImageFilePath(), Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, left, top, width, height);
            }

            #endregion

            #region コメント

            // コメント部分
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "Comment") + "：");

            row++;

            // The comment box is one merged cell over columns 2–58 and rows 35–41, aligned
            // top-left with wrapping. These rows are not resized here, so the box keeps its
            // seven-row height whatever the text length.
            COMBINE(sheet, 2, row, 58, row + 6);
            LEFT_TOP(sheet, 2, row);
            WRAP_TEXT(sheet, 2, row, true);
            BORDER(sheet, 2, row, 58, row + 6, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            FONT_COLOR(sheet, 2, row, 58, row + 6, reportFormatData.ColorCommentText);
            BACK_COLOR(sheet, 2, row, 58, row + 6, reportFormatData.ColorCommentBack);
            FONT_SIZE(sheet, 2, row, 58, row + 6, 9);

            // The summary is printed after all formatting is in place. It is an empty string when
            // no diagnosis was present.
            PRINT(sheet, 2, row, summary.ToString());

            #endregion
        }
    }
}
