/*
 * Writes two Excel worksheets of the report through shared cell helpers such as PRINT, BORDER and
 * BACK_COLOR: a disk quota sheet with a per-domain table and a per-user table, and a device sheet
 * with one numbered row per device. Each public output method returns false without touching Excel
 * when its input list is null or empty. Otherwise it fetches a sheet with GetWorkSheet and applies
 * sheet-wide formatting. It then moves a row cursor downward, writing caption, header and data
 * rows, and finally outlines each table. Colours, fonts, dates and the machine name come from
 * reportFormatData, and every visible label comes from Comment templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System.IO;
using System.Drawing;
using System.Resources;
using ReportCreater.Properties;

namespace ReportCreater {
    partial class ExcelReport : ReportBase {
        /// <summary>
        /// Excel application instance; used here for the active window's gridline switch and for
        /// converting centimetres to points during page setup.
        /// </summary>
        private ApplicationClass excel;                                             // Excel
        private Workbook workbook;                                                  // ブック
        private Dictionary<string, Worksheet> workSheetTable = null;                // ワークシートテーブル
        private string reportOutFolderPath;                                         // レポート格納フォルダパス
        private string reportFilename;                                              // レポートファイル名
        /// <summary>
        /// Formatting and header data shared by the sheets: caption, table and warning colours,
        /// font name, evaluation flag, issue month, machine name and date range.
        /// </summary>
        private ReportFormatData reportFormatData;
        private List<string> skipDataList;
        private EventLogNameAdmin _evtlognameadmin;

        //====================================================================
        // ディスククォータ・レポートの出力
        //====================================================================
        public override bool OutputDiskQuota(List<DiskQuotaDomainInfo> diskQuotaDomainInfoList,
                                                List<DiskQuotaUserInfo> diskQuotaUserInfoList,
                                                List<DiskQuotaDomainInfo> diskQuotaDomainInfoListLast,
                                                List<DiskQuotaUserInfo> diskQuotaUserInfoListLast)
        {
            // Row cursor: each block writes at row i and then advances it, so every row position
            // further down depends on how many rows were written above.
            int i;

            // Both current-period lists must hold data, or nothing is written and false is
            // returned; the previous-period lists are not checked here and are only handed to the
            // diff methods.
            if (null == diskQuotaDomainInfoList || 0 == diskQuotaDomainInfoList.Count) {
                return false;
            }
            if (null == diskQuotaUserInfoList || 0 == diskQuotaUserInfoList.Count) {
                return false;
            }

            // SetupForDiskQuota runs before any cell is written because it resets widths, heights,
            // fonts and colours for the whole sheet; calling it later would wipe the table
            // formatting.
            Worksheet aSheet = GetWorkSheet("DiskQuota");
            SetupForDiskQuota(aSheet);

            // タイトル
            i = 1;
            // Title row spans columns 1 to 6 in caption colours, matching the six-column tables
            // below.
            FONT_SIZE(aSheet, 1, i, 18);
            FONT_BOLD(aSheet, 1, i);
            FONT_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorCaptionText);
            BACK_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorCaptionBack);
            PRINT(aSheet, 1, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "Title"));
            RANGE(aSheet, 1, i).Rows.AutoFit();
            i++;
            // Optional comment block. Row trace without it: title row 1, spacer row 2, domain
            // caption row 3, spacer row 4, header row 5, first domain row 6. With it, every later
            // row moves down by two.
            if (Property.DisplayCommentInOtherChart) {
                int c_CommentRowCount = 2;
                PRINT(aSheet, 1, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "Comment"));
                LEFT_TOP(aSheet, 1, i);
                WRAP_TEXT(aSheet, 1, i, true);
                // The comment is merged over columns 1 to 6 and c_CommentRowCount rows, top-left
                // aligned and wrapped so long text stays inside the block; i then skips all merged
                // rows.
                COMBINE(aSheet, 1, i, 6, i + c_CommentRowCount - 1);
                i += c_CommentRowCount;
            }
            // Thin 6-point spacer row between sections.
            ROW_HEIGHT(aSheet, i, 6);
            i++;

            // ドメインユーザー別ディスク上限

            FONT_SIZE(aSheet, 1, i, 11);
            FONT_BOLD(aSheet, 1, i);
            FONT_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorCaptionText);
            BACK_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorCaptionBack);
            PRINT(aSheet, 1, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "CaptionDomain"));
            RANGE(aSheet, 1, i).Rows.AutoFit();
            i++;
            ROW_HEIGHT(aSheet, i, 6);
            i++;

            // hY keeps the header row so that the medium outline drawn after the loop covers the
            // header plus every data row.
            int hY = i;                                             // テーブルヘッダ開始

            FONT_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorTableHeaderText);
            BACK_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorTableHeaderBack);

            PRINT(aSheet, 1, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderDomain"));
            BORDER(aSheet, 1, i, 1, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            // ColumnWidth set through a header cell applies to the whole column, overriding the
            // width-1 default from SetupForDiskQuota; the user table later sets the same widths
            // again.
            RANGE(aSheet, 1, i).ColumnWidth = 30;
            CENTERING(aSheet, 1, i);

            PRINT(aSheet, 2, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderDrive"));
            BORDER(aSheet, 2, i, 2, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 2, i).ColumnWidth = 8;
            CENTERING(aSheet, 2, i);

            PRINT(aSheet, 3, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderUsed"));
            BORDER(aSheet, 3, i, 3, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 3, i).ColumnWidth = 12;
            // Columns 3 and 4 read as one combined cell: the used amount is right-aligned in 3 and
            // the bracketed change against the last period is left-aligned in 4.
            RIGHT_TOP(aSheet, 3, i);

            PRINT(aSheet, 4, i, "(" + Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderLastRatio") + ")");
            BORDER(aSheet, 4, i, 4, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 4, i).ColumnWidth = 12;
            LEFT_TOP(aSheet, 4, i);

            PRINT(aSheet, 5, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderReserved"));
            BORDER(aSheet, 5, i, 5, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 5, i).ColumnWidth = 15;
            CENTERING(aSheet, 5, i);

            PRINT(aSheet, 6, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderDriveSize"));
            BORDER(aSheet, 6, i, 6, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 6, i).ColumnWidth = 15;
            CENTERING(aSheet, 6, i);

            i++;

            // Domain ループ
            foreach (DiskQuotaDomainInfo domainInfo in diskQuotaDomainInfoList) {

                FONT_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorTableText);
                // Striping follows the absolute row number, not the item index: even rows get
                // ColorTableBackOdd. With the header on row 5, the first domain row 6 gets the Odd
                // colour, and shifting the rows above by one flips the pattern.
                if (0 == (i % 2)) {
                    BACK_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorTableBackOdd);
                }
                else {
                    BACK_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorTableBackEven);
                }

                PRINT(aSheet, 1, i, domainInfo.Domain);
                SIDE_LINE(aSheet, 1, i, 1, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                // Text format '@' keeps Excel from converting domain names or drive letters into
                // numbers or dates.
                FORMAT(aSheet, 1, i, "@");
                WRAP_TEXT(aSheet, 1, i, true);

                PRINT(aSheet, 2, i, domainInfo.Disk);
                SIDE_LINE(aSheet, 2, i, 2, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                FORMAT(aSheet, 2, i, "@");
                CENTERING(aSheet, 2, i);
                WRAP_TEXT(aSheet, 2, i, true);

                // The leading apostrophe makes Excel store the formatted string as literal text
                // instead of parsing it as a number.
                PRINT(aSheet, 3, i, "'" + domainInfo.GetDiskSpaceUsedString());
                // Only the left border is drawn here; the right edge of this pair is drawn on
                // column 4, so the two cells look joined.
                LEFT_LINE(aSheet, 3, i, 3, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                FORMAT(aSheet, 3, i, "@");
                RIGHT_TOP(aSheet, 3, i);
                // The used cell gets the warning colour once usage reaches the warning limit;
                // equality already counts, so used 10 with a warning limit of 10 is highlighted.
                if (domainInfo.DiskSpaceUsed >= domainInfo.WarningLimit) {
                    BACK_COLOR(aSheet, 3, i, 3, i, reportFormatData.ColorTableBackWarning);
                }
                // The change is computed against the previous-period domain list; the text here
                // and the numeric check below both use that same list.
                PRINT(aSheet, 4, i, "'" + domainInfo.GetDiskSpaceUsedDiffString(diskQuotaDomainInfoListLast));
                RIGHT_LINE(aSheet, 4, i, 4, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                FORMAT(aSheet, 4, i, "@");
                LEFT_TOP(aSheet, 4, i);
                // Highlights only when the returned difference is strictly above 5.0; exactly 5.0
                // stays uncoloured, unlike the >= test on the used cell.
                if (5.0 < domainInfo.GetDiskSpaceUsedDiff(diskQuotaDomainInfoListLast)) {
                    BACK_COLOR(aSheet, 4, i, 4, i, reportFormatData.ColorTableBackWarning);
                }

                // Limits are printed as a value with an SI prefix from
                // GetSystemUnitsValueWithSiPrefix plus "B". In this table, column 5 takes Limit
                // and column 6 takes DiskLimit.
                PRINT(aSheet, 5, i, GetSystemUnitsValueWithSiPrefix(domainInfo.Limit) + "B");
                SIDE_LINE(aSheet, 5, i, 5, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                // Text-formatted so the prefixed string is kept as written.
                FORMAT(aSheet, 5, i, "@");
                CENTERING(aSheet, 5, i);
                WRAP_TEXT(aSheet, 5, i, true);

                PRINT(aSheet, 6, i, GetSystemUnitsValueWithSiPrefix(domainInfo.DiskLimit) + "B");
                SIDE_LINE(aSheet, 6, i, 6, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                FORMAT(aSheet, 6, i, "@");
                CENTERING(aSheet, 6, i);
                WRAP_TEXT(aSheet, 6, i, true);

                // AutoFit runs after wrapping is switched on, so long names grow the row height.
                RANGE(aSheet, 1, i).Rows.AutoFit();
                i++;
            }

            // テーブルを格子で囲む
            BORDER(aSheet, 1, hY, 6, i - 1,
                            XlLineStyle.xlContinuous, XlBorderWeight.xlMedium,
                            reportFormatData.ColorTableLine);

            // The outline above ends at i - 1, the last data row, because the loop leaves i one
            // past it; this 18-point row then separates the two tables.
            ROW_HEIGHT(aSheet, i, 18);
            i++;

            // ドメインユーザー別ログオン日時

            FONT_SIZE(aSheet, 1, i, 11);
            FONT_BOLD(aSheet, 1, i);
            FONT_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorCaptionText);
            BACK_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorCaptionBack);
            PRINT(aSheet, 1, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "CaptionLogon"));
            RANGE(aSheet, 1, i).Rows.AutoFit();
            i++;
            ROW_HEIGHT(aSheet, i, 6);
            i++;

            // hY is reused as the header row of the user table so its outline is drawn the same
            // way.
            hY = i;                                             // テーブルヘッダ開始

            FONT_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorTableHeaderText);
            BACK_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorTableHeaderBack);

            PRINT(aSheet, 1, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderLogon"));
            BORDER(aSheet, 1, i, 1, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 1, i).ColumnWidth = 30;
            CENTERING(aSheet, 1, i);

            PRINT(aSheet, 2, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderDrive"));
            BORDER(aSheet, 2, i, 2, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 2, i).ColumnWidth = 8;
            CENTERING(aSheet, 2, i);

            PRINT(aSheet, 3, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderUsed"));
            BORDER(aSheet, 3, i, 3, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 3, i).ColumnWidth = 12;
            RIGHT_TOP(aSheet, 3, i);

            PRINT(aSheet, 4, i, "(" + Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderLastRatio") + ")");
            BORDER(aSheet, 4, i, 4, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 4, i).ColumnWidth = 12;
            LEFT_TOP(aSheet, 4, i);

            // Columns 5 and 6 are labelled differently from the domain table: here they hold the
            // warning limit and the limit.
            PRINT(aSheet, 5, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderWarning"));
            BORDER(aSheet, 5, i, 5, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 5, i).ColumnWidth = 15;
            CENTERING(aSheet, 5, i);

            PRINT(aSheet, 6, i, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderLimit"));
            BORDER(aSheet, 6, i, 6, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 6, i).ColumnWidth = 15;
            CENTERING(aSheet, 6, i);

            i++;

            // User ループ
            foreach (DiskQuotaUserInfo userInfo in diskQuotaUserInfoList) {

                FONT_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorTableText);
                // Same row-parity striping as the domain table, continuing from whatever absolute
                // row this table starts on.
                if (0 == (i % 2)) {
                    BACK_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorTableBackOdd);
                }
                else {
                    BACK_COLOR(aSheet, 1, i, 6, i, reportFormatData.ColorTableBackEven);
                }

                PRINT(aSheet, 1, i, userInfo.User);
                SIDE_LINE(aSheet, 1, i, 1, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                FORMAT(aSheet, 1, i, "@");
                WRAP_TEXT(aSheet, 1, i, true);

                PRINT(aSheet, 2, i, userInfo.Disk);
                SIDE_LINE(aSheet, 2, i, 2, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                FORMAT(aSheet, 2, i, "@");
                CENTERING(aSheet, 2, i);
                WRAP_TEXT(aSheet, 2, i, true);

                PRINT(aSheet, 3, i, "'" + userInfo.GetDiskSpaceUsedString());
                LEFT_LINE(aSheet, 3, i, 3, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                FORMAT(aSheet, 3, i, "@");
                RIGHT_TOP(aSheet, 3, i);
                // Same >= rule as the domain rows, using each user's own warning limit.
                if (userInfo.DiskSpaceUsed >= userInfo.WarningLimit) {
                    BACK_COLOR(aSheet, 3, i, 3, i, reportFormatData.ColorTableBackWarning);
                }
                // The change is computed against the previous-period user list.
                PRINT(aSheet, 4, i, "'" + userInfo.GetDiskSpaceUsedDiffString(diskQuotaUserInfoListLast));
                RIGHT_LINE(aSheet, 4, i, 4, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                FORMAT(aSheet, 4, i, "@");
                LEFT_TOP(aSheet, 4, i);
                if (5.0 < userInfo.GetDiskSpaceUsedDiff(diskQuotaUserInfoListLast)) {
                    BACK_COLOR(aSheet, 4, i, 4, i, reportFormatData.ColorTableBackWarning);
                }

                // Column 5 shows WarningLimit, the same value that drives the highlight on column
                // 3; column 6 shows Limit.
                PRINT(aSheet, 5, i, GetSystemUnitsValueWithSiPrefix(userInfo.WarningLimit) + "B");
                SIDE_LINE(aSheet, 5, i, 5, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                FORMAT(aSheet, 5, i, "@");
                CENTERING(aSheet, 5, i);
                WRAP_TEXT(aSheet, 5, i, true);

                PRINT(aSheet, 6, i, GetSystemUnitsValueWithSiPrefix(userInfo.Limit) + "B");
                SIDE_LINE(aSheet, 6, i, 6, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                FORMAT(aSheet, 6, i, "@");
                CENTERING(aSheet, 6, i);
                WRAP_TEXT(aSheet, 6, i, true);

                RANGE(aSheet, 1, i).Rows.AutoFit();
                i++;
            }

            // テーブルを格子で囲む
            BORDER(aSheet, 1, hY, 6, i - 1,
                            XlLineStyle.xlContinuous, XlBorderWeight.xlMedium,
                            reportFormatData.ColorTableLine);

            // True means both tables were written.
            return true;
        }

        //====================================================================
        // ディスククォータ・レポートのシート書式の設定
        //====================================================================
        private void SetupForDiskQuota(Worksheet sheet)
        {
            // レポートシート名
            sheet.Name = GetSanitizingDisplaySheetName(Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "SheetName"));

            // Selecting the sheet makes it the active one, so the DisplayGridlines switch on the
            // application's ActiveWindow applies to this sheet.
            sheet.Select(true);
            excel.ActiveWindow.DisplayGridlines = false;

            // Sheet-wide defaults: every column starts one unit wide until the report widens it,
            // and rows start at 13.5 points with a 10-point font, which the later AutoFit calls
            // then adjust.
            sheet.Cells.ColumnWidth = 1;
            sheet.Cells.RowHeight = 13.5;
            sheet.Cells.Font.Name = reportFormatData.FontName;
            sheet.Cells.Font.Size = 10;
            sheet.Cells.Font.Color = reportFormatData.ColorText;
            sheet.Cells.Interior.Color = reportFormatData.ColorBack;

            // 評価版
            if (reportFormatData.EvaluationVersion) {
                // Clearing the fill lets the background picture show through; a solid interior
                // colour would hide it.
                sheet.Cells.Interior.ColorIndex = XlColorIndex.xlColorIndexNone;
                // SetBackgroundPicture takes a file path, so the resource image is first saved as
                // a GIF in the temp folder under a fixed name that is overwritten on each call.
                Resources.EvaluationVersion.Save(Path.GetTempPath() + "EvaluationVersion.gif", System.Drawing.Imaging.ImageFormat.Gif);
                sheet.SetBackgroundPicture(Path.GetTempPath() + "EvaluationVersion.gif");
            }

            // レポート出力印刷設定
            try {
                // Page setup runs inside a try whose catch discards every exception, so a failing
                // setting skips the ones after it while the sheet is still produced. Zoom must be
                // off for the FitToPages settings to apply.
                sheet.PageSetup.Zoom = false;

                // FitToPagesTall set to false leaves the page count downward unbounded: one page
                // wide, as many pages tall as needed.
                sheet.PageSetup.FitToPagesWide = 1;
                sheet.PageSetup.FitToPagesTall = false;

                sheet.PageSetup.Orientation = XlPageOrientation.xlPortrait;

                sheet.PageSetup.PaperSize = XlPaperSize.xlPaperA4;

                // Margins are given in points, so centimetres are converted through Excel.
                sheet.PageSetup.TopMargin = excel.CentimetersToPoints(2);
                sheet.PageSetup.BottomMargin = excel.CentimetersToPoints(2);

                // ヘッダー
                // 右
                sheet.PageSetup.RightHeader = reportFormatData.IssueMonth.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "OutputMonthFormat"));

                // フッター
                // 中央
                sheet.PageSetup.CenterFooter = "&P / &N";
                // 画像ファイル
                if (null != Property.LogoFooterImageFile && 0 < Property.LogoFooterImageFile.Length) {
                    // 左
                    sheet.PageSetup.LeftFooter = "&G";
                    // The "&G" code set in LeftFooter is where this picture is drawn; both are set
                    // only when a logo path is configured, otherwise LeftFooter keeps its existing
                    // text.
                    sheet.PageSetup.LeftFooterPicture.Filename = Property.LogoFooterImageFile;
                }

                // 左の編集で追加
                string holdHeaderCenter = "&09" + Comment.GetCommentTextString(CommentTemplate.Type.General, "Title") +
                                        (reportFormatData.EvaluationVersion ? Resources.EVALUATION : "") +
                                        " - " + Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "SheetName") +
                                        String.Format(" [{0}] {1:yyyy/MM/dd}～{2:yyyy/MM/dd}", reportFormatData.MachineName, reportFormatData.StartDate, reportFormatData.EndDate);

                //
                // ヘッダやフッタの文字列長255文字を超えないようにする。
                //
                int holdHeaderFooterMaxByteLength = (255 - sheet.PageSetup.RightHeader.Length -
                                                           sheet.PageSetup.CenterFooter.Length -
                                                           sheet.PageSetup.LeftFooter.Length);

                // The header budget is 255 minus the lengths of the right header, centre footer
                // and left footer. For example, an 8-character right header, "&P / &N" (7) and
                // "&G" (2) leave 238, so a longer left header string is cut to its first 238
                // characters. When the budget is zero or less, the left header is not set at all.
                // The string begins with "&09", Excel's header code for a 9-point font.
                if (0 < holdHeaderFooterMaxByteLength) {
                    sheet.PageSetup.LeftHeader = holdHeaderCenter.Length > holdHeaderFooterMaxByteLength ? holdHeaderCenter.Substring(0, holdHeaderFooterMaxByteLength) : holdHeaderCenter;

                }
            }
            catch {
            }
        }

        //====================================================================
        // デバイス使用状況レポートの出力
        //====================================================================
        public override bool OutputDevice(List<DeviceInfo> reportDeviceInfoList)
        {
            // mY holds the header row for the final outline.
            int mY;

            // A null or empty list returns false before any sheet is fetched or formatted.
            if(null == reportDeviceInfoList || 0 == reportDeviceInfoList.Count){
                return false;
            }

            // SetupForDevice is called before the first cell is written, so the cell formatting
            // below is applied on top of it.
            Worksheet aSheet = GetWorkSheet("Device");
            SetupForDevice(aSheet);

            // タイトル
            int i = 1;
            FONT_SIZE(aSheet, 1, i, 18);
            FONT_BOLD(aSheet, 1, i);
            // This sheet's title and table span four columns.
            FONT_COLOR(aSheet, 1, i, 4, i, reportFormatData.ColorCaptionText);
            BACK_COLOR(aSheet, 1, i, 4, i, reportFormatData.ColorCaptionBack);
            PRINT(aSheet, 1, i, Comment.GetCommentTextString(CommentTemplate.Type.Device, "Title"));
            RANGE(aSheet, 1, i).Rows.AutoFit();
            i++;
            // Row layout is fixed: title row 1, spacer row 2, header row 3, data from row 4; the
            // running number below depends on this.
            ROW_HEIGHT(aSheet, i, 6);
            i++;

            // テーブルヘッダ
            FONT_COLOR(aSheet, 1, i, 4, i, reportFormatData.ColorTableHeaderText);
            BACK_COLOR(aSheet, 1, i, 4, i, reportFormatData.ColorTableHeaderBack);

            PRINT(aSheet, 1, i, Comment.GetCommentTextString(CommentTemplate.Type.Device, "Number"));
            BORDER(aSheet, 1, i, 1, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            // Column 1 is narrow and holds the running number; the three text columns are each 30
            // wide.
            RANGE(aSheet, 1, i).ColumnWidth = 5;
            CENTERING(aSheet, 1, i);

            PRINT(aSheet, 2, i, Comment.GetCommentTextString(CommentTemplate.Type.Device, "Category"));
            BORDER(aSheet, 2, i, 2, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 2, i).ColumnWidth = 30;
            CENTERING(aSheet, 2, i);

            PRINT(aSheet, 3, i, Comment.GetCommentTextString(CommentTemplate.Type.Device, "HardwareName"));
            BORDER(aSheet, 3, i, 3, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 3, i).ColumnWidth = 30;
            CENTERING(aSheet, 3, i);

            PRINT(aSheet, 4, i, Comment.GetCommentTextString(CommentTemplate.Type.Device, "DetailsInformation"));
            BORDER(aSheet, 4, i, 4, i,
                                XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                reportFormatData.ColorTableLine);
            RANGE(aSheet, 4, i).ColumnWidth = 30;
            CENTERING(aSheet, 4, i);

            mY = i;
            i++;

            // ループ
            foreach (DeviceInfo deviceInfo in reportDeviceInfoList) {

                FONT_COLOR(aSheet, 1, i, 4, i, reportFormatData.ColorTableText);
                // Striping by absolute row: the first device, on row 4, takes ColorTableBackOdd.
                if (0 == (i % 2)) {
                    BACK_COLOR(aSheet, 1, i, 4, i, reportFormatData.ColorTableBackOdd);
                }
                else {
                    BACK_COLOR(aSheet, 1, i, 4, i, reportFormatData.ColorTableBackEven);
                }
                // Added and deleted devices override the stripe with a fixed palette index across
                // columns 1 to 4 and get a label in column 5, outside the outlined table; other
                // flag values keep the stripe and leave column 5 empty.
                switch (deviceInfo.Flag) {
                    case DeviceInfo.AddDelFlag.DELETE:
                        BACK_COLOR_INDEX(aSheet, 1, i, 4, i, 15);
                        PRINT(aSheet, 5, i, Comment.GetCommentTextString(CommentTemplate.Type.Device, "Delete"));
                        break;
                    case DeviceInfo.AddDelFlag.ADD:
                        BACK_COLOR_INDEX(aSheet, 1, i, 4, i, 36);
                        PRINT(aSheet, 5, i, Comment.GetCommentTextString(CommentTemplate.Type.Device, "Add"));
                        break;
                }

                // Running number derived from the row: row 4 gives 1 and row 5 gives 2, so it
                // assumes the header stays on row 3.
                PRINT(aSheet, 1, i, String.Format("{0}", (i - 3)));
                SIDE_LINE(aSheet, 1, i, 1, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);

                PRINT(aSheet, 2, i, deviceInfo.ClassName);
                SIDE_LINE(aSheet, 2, i, 2, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                WRAP_TEXT(aSheet, 2, i, true);
                FORMAT(aSheet, 2, i, "@");

                PRINT(aSheet, 3, i, deviceInfo.DeviceName);
                SIDE_LINE(aSheet, 3, i, 3, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                WRAP_TEXT(aSheet, 3, i, true);
                FORMAT(aSheet, 3, i, "@");

                // The details column is left blank when the description only repeats the device
                // name.
                PRINT(aSheet, 4, i, deviceInfo.DeviceName == deviceInfo.Description ? "" : deviceInfo.Description);
                SIDE_LINE(aSheet, 4, i, 4, i,
                                    XlLineStyle.xlContinuous, XlBorderWeight.xlThin,
                                    reportFormatData.ColorTableLine);
                WRAP_TEXT(aSheet, 4, i, true);
                FORMAT(aSheet, 4, i, "@");

                // AutoFit sizes the row to its wrapped text, then 13.5 points of extra height are
                // added. If reading or setting the height throws, the exception is discarded and
                // the row keeps its autofit height.
                RANGE(aSheet, 1, i).Rows.AutoFit();
                try {
                    ROW_HEIGHT(aSheet, i, ROW_HEIGHT(aSheet, i) + 13.5);
                }
                catch {
                }
                i++;
            }
				// テーブルを格子で囲む
            BORDER(aSheet, 1, mY, 4, i - 1,
                            XlLineStyle.xlContinuous, XlBorderWeight.xlMedium,
                            reportFormatData.ColorTableLine);

            // True is returned once the outline from header row mY to the last device row i - 1
            // has been drawn.
            return true;
        }
    }
}
