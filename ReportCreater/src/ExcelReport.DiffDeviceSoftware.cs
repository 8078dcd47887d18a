/*
 * Builds an Excel worksheet that lists devices and software in two numbered, banded tables through
 * Excel interop and the class's cell helpers (PRINT, BORDER, SIDE_LINE and others).
 * OutputDiffDeviceSoftware gets a sheet, calls SetupForDiffDeviceSoftware to set the sheet-wide
 * look and the print header and footer, then writes the device table and the software table. One
 * row counter carries across both sections, so the second table starts below the first.
 * SetupForCheckupComparison prepares a sheet the same way under a different name.
 * GetCheckupComparisonColorFromString hands out colors in turn from a fixed list and caches them
 * in a shared map, so a string keeps its color.
 */
using Microsoft.Office.Interop.Excel;
using ReportCreater.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ReportCreater
{
    partial class ExcelReport : ReportBase
    {
        /// <summary>
        /// Prepares a checkup comparison sheet by naming and selecting it, setting the default cell
        /// look and configuring printing; the steps match SetupForDiffDeviceSoftware except for the
        /// sheet-name key used in the sheet name and the print header.
        /// </summary>
        private void SetupForCheckupComparison(Worksheet sheet)
        {
            sheet.Name = GetSanitizingDisplaySheetName(Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "SheetName"));
            // Selecting the sheet makes it active, which the next line needs, because
            // DisplayGridlines belongs to the active window and would otherwise change whichever
            // sheet was showing.
            sheet.Select(true);

            excel.ActiveWindow.DisplayGridlines = false;
            // Every column starts at width 1, so only columns the report widens later take up real
            // space.
            sheet.Cells.ColumnWidth = 1;
            sheet.Cells.RowHeight = 13.5;
            sheet.Cells.Font.Name = reportFormatData.FontName;
            sheet.Cells.Font.Size = 10;
            sheet.Cells.Font.Color = reportFormatData.ColorText;
            sheet.Cells.Interior.Color = reportFormatData.ColorBack;

            // In evaluation mode the cell fill is cleared so the background picture shows through.
            // The embedded image is first saved to a fixed temp file name, because
            // SetBackgroundPicture takes a file path; each call overwrites that file.
            if (reportFormatData.EvaluationVersion)
            {
                sheet.Cells.Interior.ColorIndex = XlColorIndex.xlColorIndexNone;
                Resources.EvaluationVersion.Save(System.IO.Path.GetTempPath() + "EvaluationVersion.gif", System.Drawing.Imaging.ImageFormat.Gif);
                sheet.SetBackgroundPicture(System.IO.Path.GetTempPath() + "EvaluationVersion.gif");
            }

            // Any exception during page setup is caught and ignored, so settings after the failing
            // one are skipped but the sheet is still returned to the caller for filling.
            try
            {
                // Turning Zoom off lets the FitToPages settings apply: the page is fitted one page
                // wide, and FitToPagesTall = false lets the height run over as many pages as
                // needed.
                sheet.PageSetup.Zoom = false;
                sheet.PageSetup.FitToPagesWide = 1;
                sheet.PageSetup.FitToPagesTall = false;
                sheet.PageSetup.Orientation = XlPageOrientation.xlPortrait;
                sheet.PageSetup.PaperSize = XlPaperSize.xlPaperA4;
                sheet.PageSetup.TopMargin = excel.CentimetersToPoints(2);
                sheet.PageSetup.BottomMargin = excel.CentimetersToPoints(2);
                sheet.PageSetup.RightHeader = reportFormatData.IssueMonth.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "OutputMonthFormat"));
                // &P and &N are Excel header codes for the current page and the total page count,
                // so page two of five prints "2 / 5".
                sheet.PageSetup.CenterFooter = "&P / &N";

                // The footer logo is added only when a file path is set; "&G" is the Excel code
                // that places the picture assigned to LeftFooterPicture.
                if (Property.LogoFooterImageFile != null && Property.LogoFooterImageFile.Length > 0)
                {
                    sheet.PageSetup.LeftFooter = "&G";
                    sheet.PageSetup.LeftFooterPicture.Filename = Property.LogoFooterImageFile;
                }

                // "&09" is the Excel header code for a 9-point font. The header is built from the
                // general title, an optional evaluation marker, the sheet name, then the machine
                // name in brackets and the start and end dates in yyyy/MM/dd form.
                string header =
                    "&09" +
                    Comment.GetCommentTextString(CommentTemplate.Type.General, "Title") +
                    (reportFormatData.EvaluationVersion ? Resources.EVALUATION : "") +
                    " - " +
                    Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "SheetName") +
                    string.Format(" [{0}] {1:yyyy/MM/dd}～{2:yyyy/MM/dd}", reportFormatData.MachineName, reportFormatData.StartDate, reportFormatData.EndDate);

                // The left header may use only what remains of 255 characters after the texts
                // already set. For example, a 7-character month string, the 7-character "&P / &N"
                // and the 2-character "&G" leave 255 - 7 - 7 - 2 = 239 characters.
                int headerLength = 255 - sheet.PageSetup.RightHeader.Length - sheet.PageSetup.CenterFooter.Length - sheet.PageSetup.LeftFooter.Length;

                // When no room is left the left header is not set at all; otherwise the header is
                // cut to fit the remaining room.
                if (headerLength > 0)
                {
                    sheet.PageSetup.LeftHeader = (header.Length > headerLength) ? header.Substring(0, headerLength) : header;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gives each distinct string a stable color. A string seen for the first time gets the
        /// COLOR_LIST entry at the current map size, wrapping around: with four colors, the fifth
        /// new string gets index 4 % 4 = 0, the same color as the first. The lookup and the Add
        /// happen under one lock, so two threads cannot both add the same key, which Add would
        /// reject.
        /// </summary>
        private Color GetCheckupComparisonColorFromString(string str)
        {
            lock (_checkupComparisonColorMap)
            {
                if (_checkupComparisonColorMap.ContainsKey(str)) return _checkupComparisonColorMap[str];

                Color color = Property.COLOR_LIST[_checkupComparisonColorMap.Count % Property.COLOR_LIST.Length];

                _checkupComparisonColorMap.Add(str, color);

                return color;
            }
        }

        /// <summary>
        /// Returns false without touching any sheet when both lists are null or empty, and true
        /// otherwise. A single null or empty list only skips its own section.
        /// </summary>
        public override bool OutputDiffDeviceSoftware(List<DeviceInfo> reportDeviceInfoList, List<SoftwareInfo> reportSoftwareInfoList)
        {
            if ((reportDeviceInfoList == null || reportDeviceInfoList.Count == 0) && (reportSoftwareInfoList == null || reportSoftwareInfoList.Count == 0)) return false;

            Worksheet sheet = GetWorkSheet("DiffDeviceSoftware");

            SetupForDiffDeviceSoftware(sheet);

            // line is the sheet row being written and is shared by both sections. header holds the
            // row of the current table's header and is used for the item numbers and the outer
            // border.
            int line = 1;
            int header = 0;

            // Widths set on the row-1 cells apply to whole columns 1 to 6; every other column
            // keeps width 1 from the setup.
            RANGE(sheet, 1, line).ColumnWidth = 5;
            RANGE(sheet, 2, line).ColumnWidth = 20;
            RANGE(sheet, 3, line).ColumnWidth = 20;
            RANGE(sheet, 4, line).ColumnWidth = 18;
            RANGE(sheet, 5, line).ColumnWidth = 10;
            RANGE(sheet, 6, line).ColumnWidth = 10;

            // Device

            if ((reportDeviceInfoList != null && reportDeviceInfoList.Count > 0))
            {
                // Caption row: an 18-point bold title with caption colors across columns 1 to 6;
                // the AutoFit below raises the row height to fit the large font.
                FONT_SIZE(sheet, 1, line, 18);
                FONT_BOLD(sheet, 1, line);
                FONT_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorCaptionText);
                BACK_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorCaptionBack);

                PRINT(sheet, 1, line, Comment.GetCommentTextString(CommentTemplate.Type.Device, "Title"));

                RANGE(sheet, 1, line).Rows.AutoFit();

                line++;

                // A 6-point spacer row separates the caption from the table header.
                ROW_HEIGHT(sheet, line, 6);

                line++;

                // Item numbers are computed as line - header, so the first data row, at header +
                // 1, shows 1.
                header = line;

                FONT_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorTableHeaderText);
                BACK_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorTableHeaderBack);

                PRINT(sheet, 1, line, Comment.GetCommentTextString(CommentTemplate.Type.Device, "Number"));
                BORDER(sheet, 1, line, 1, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 1, line);

                PRINT(sheet, 2, line, Comment.GetCommentTextString(CommentTemplate.Type.Device, "Category"));
                BORDER(sheet, 2, line, 2, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 2, line);

                PRINT(sheet, 3, line, Comment.GetCommentTextString(CommentTemplate.Type.Device, "HardwareName"));
                BORDER(sheet, 3, line, 3, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 3, line);

                PRINT(sheet, 4, line, Comment.GetCommentTextString(CommentTemplate.Type.Device, "DetailsInformation"));
                BORDER(sheet, 4, line, 4, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 4, line);

                PRINT(sheet, 5, line, Comment.GetCommentTextString(CommentTemplate.Type.Device, "User"));
                BORDER(sheet, 5, line, 5, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 5, line);

                PRINT(sheet, 6, line, Comment.GetCommentTextString(CommentTemplate.Type.Device, "Status"));
                BORDER(sheet, 6, line, 6, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 6, line);

                line++;

                foreach (DeviceInfo deviceInfo in reportDeviceInfoList)
                {
                    FONT_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorTableText);

                    // Banding follows the parity of the sheet row, not the item index: even rows
                    // get ColorTableBackOdd. Which color the first item gets therefore depends on
                    // the row where the table starts.
                    if ((line % 2) == 0)
                    {
                        BACK_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorTableBackOdd);
                    }
                    else
                    {
                        BACK_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorTableBackEven);
                    }

                    // For example, with the header on row 3, the data row on row 5 shows "2".
                    PRINT(sheet, 1, line, String.Format("{0}", line - header));
                    // Each cell gets only side lines here; the medium outer border around the
                    // whole table is drawn after the loop.
                    SIDE_LINE(sheet, 1, line, 1, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    CENTERING(sheet, 1, line);

                    PRINT(sheet, 2, line, deviceInfo.ClassName);
                    SIDE_LINE(sheet, 2, line, 2, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    WRAP_TEXT(sheet, 2, line, true);
                    // "@" is Excel's Text number format.
                    FORMAT(sheet, 2, line, "@");

                    PRINT(sheet, 3, line, deviceInfo.DeviceName);
                    SIDE_LINE(sheet, 3, line, 3, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    WRAP_TEXT(sheet, 3, line, true);
                    FORMAT(sheet, 3, line, "@");

                    // The details column is left blank when the description only repeats the
                    // device name.
                    PRINT(sheet, 4, line, deviceInfo.DeviceName == deviceInfo.Description ? "" : deviceInfo.Description);
                    SIDE_LINE(sheet, 4, line, 4, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    WRAP_TEXT(sheet, 4, line, true);
                    FORMAT(sheet, 4, line, "@");

                    PRINT(sheet, 5, line, deviceInfo.User);
                    SIDE_LINE(sheet, 5, line, 5, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    WRAP_TEXT(sheet, 5, line, true);
                    FORMAT(sheet, 5, line, "@");

                    PRINT(sheet, 6, line, deviceInfo.Status);
                    SIDE_LINE(sheet, 6, line, 6, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    WRAP_TEXT(sheet, 6, line, true);
                    CENTERING(sheet, 6, line);
                    FORMAT(sheet, 6, line, "@");

                    // AutoFit sizes the row to its wrapped text, then 13.5 points are added as
                    // padding, so a one-line row of 13.5 becomes 27. If reading or setting the
                    // height fails, the autofit height is kept.
                    RANGE(sheet, 1, line, 6, line).Rows.AutoFit();

                    try
                    {
                        ROW_HEIGHT(sheet, line, ROW_HEIGHT(sheet, line) + 13.5);
                    }
                    catch
                    {
                    }

                    line++;
                }

                // A medium border encloses the header and all data rows; line - 1 is the last data
                // row because line was advanced after each item.
                BORDER(sheet, 1, header, 6, line - 1, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium, reportFormatData.ColorTableLine);
                // Two blank rows of 13.5 points separate the device table from the software
                // section, leaving line two rows below the table.
                ROW_HEIGHT(sheet, line, 13.5);

                line++;
                ROW_HEIGHT(sheet, line, 13.5);

                line++;
            }

            // Software

            if ((reportSoftwareInfoList != null && reportSoftwareInfoList.Count > 0))
            {
                // The software section repeats the device layout with vendor, name, version, user
                // and status columns. It starts on the current line, which is row 1 when there
                // were no devices.
                FONT_SIZE(sheet, 1, line, 18);
                FONT_BOLD(sheet, 1, line);
                FONT_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorCaptionText);
                BACK_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorCaptionBack);

                PRINT(sheet, 1, line, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Title"));

                RANGE(sheet, 1, line).Rows.AutoFit();

                line++;

                ROW_HEIGHT(sheet, line, 6);

                line++;

                // header is reset, so software numbering starts again at 1.
                header = line;

                FONT_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorTableHeaderText);
                BACK_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorTableHeaderBack);

                PRINT(sheet, 1, line, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Number"));
                BORDER(sheet, 1, line, 1, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 1, line);

                PRINT(sheet, 2, line, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Vendor"));
                BORDER(sheet, 2, line, 2, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 2, line);

                PRINT(sheet, 3, line, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Name"));
                BORDER(sheet, 3, line, 3, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 3, line);

                PRINT(sheet, 4, line, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Version"));
                BORDER(sheet, 4, line, 4, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 4, line);

                PRINT(sheet, 5, line, Comment.GetCommentTextString(CommentTemplate.Type.Software, "User"));
                BORDER(sheet, 5, line, 5, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 5, line);

                PRINT(sheet, 6, line, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Status"));
                BORDER(sheet, 6, line, 6, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 6, line);

                line++;

                foreach (SoftwareInfo softwareInfo in reportSoftwareInfoList)
                {
                    FONT_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorTableText);

                    if ((line % 2) == 0)
                    {
                        BACK_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorTableBackOdd);
                    }
                    else
                    {
                        BACK_COLOR(sheet, 1, line, 6, line, reportFormatData.ColorTableBackEven);
                    }

                    PRINT(sheet, 1, line, String.Format("{0}", line - header));
                    SIDE_LINE(sheet, 1, line, 1, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    CENTERING(sheet, 1, line);

                    PRINT(sheet, 2, line, softwareInfo.Vendor);
                    SIDE_LINE(sheet, 2, line, 2, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    WRAP_TEXT(sheet, 2, line, true);
                    FORMAT(sheet, 2, line, "@");

                    PRINT(sheet, 3, line, softwareInfo.Name);
                    SIDE_LINE(sheet, 3, line, 3, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    WRAP_TEXT(sheet, 3, line, true);
                    FORMAT(sheet, 3, line, "@");

                    // The leading apostrophe makes Excel store the version as text, so a value
                    // like "1.10" is not turned into the number 1.1.
                    PRINT(sheet, 4, line, "'" + softwareInfo.Version);
                    SIDE_LINE(sheet, 4, line, 4, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    WRAP_TEXT(sheet, 4, line, true);
                    FORMAT(sheet, 4, line, "@");

                    PRINT(sheet, 5, line, softwareInfo.User);
                    SIDE_LINE(sheet, 5, line, 5, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    WRAP_TEXT(sheet, 5, line, true);
                    FORMAT(sheet, 5, line, "@");

                    PRINT(sheet, 6, line, softwareInfo.Status);
                    SIDE_LINE(sheet, 6, line, 6, line, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    WRAP_TEXT(sheet, 6, line, true);
                    CENTERING(sheet, 6, line);
                    FORMAT(sheet, 6, line, "@");

                    RANGE(sheet, 1, line, 6, line).Rows.AutoFit();

                    try
                    {
                        // The same padding as in the device rows; a failure keeps the autofit
                        // height.
                        ROW_HEIGHT(sheet, line, ROW_HEIGHT(sheet, line) + 13.5);
                    }
                    catch
                    {
                    }

                    line++;
                }

                // No spacer rows follow, since the software table ends the sheet.
                BORDER(sheet, 1, header, 6, line - 1, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium, reportFormatData.ColorTableLine);
            }

            return true;
        }

        /// <summary>
        /// Prepares the sheet the same way as SetupForCheckupComparison, but uses the
        /// DiffDeviceSoftware sheet-name key for both the sheet name and the print header.
        /// </summary>
        private void SetupForDiffDeviceSoftware(Worksheet sheet)
        {
            sheet.Name = GetSanitizingDisplaySheetName(Comment.GetCommentTextString(CommentTemplate.Type.DiffDeviceSoftware, "SheetName"));
            sheet.Select(true);

            excel.ActiveWindow.DisplayGridlines = false;
            sheet.Cells.ColumnWidth = 1;
            sheet.Cells.RowHeight = 13.5;
            sheet.Cells.Font.Name = reportFormatData.FontName;
            sheet.Cells.Font.Size = 10;
            sheet.Cells.Font.Color = reportFormatData.ColorText;
            sheet.Cells.Interior.Color = reportFormatData.ColorBack;

            if (reportFormatData.EvaluationVersion)
            {
                sheet.Cells.Interior.ColorIndex = XlColorIndex.xlColorIndexNone;
                // The same temp file name is shared with the checkup setup, so each call
                // overwrites the image saved by the other.
                Resources.EvaluationVersion.Save(System.IO.Path.GetTempPath() + "EvaluationVersion.gif", System.Drawing.Imaging.ImageFormat.Gif);
                sheet.SetBackgroundPicture(System.IO.Path.GetTempPath() + "EvaluationVersion.gif");
            }

            try
            {
                sheet.PageSetup.Zoom = false;
                sheet.PageSetup.FitToPagesWide = 1;
                sheet.PageSetup.FitToPagesTall = false;
                sheet.PageSetup.Orientation = XlPageOrientation.xlPortrait;
                sheet.PageSetup.PaperSize = XlPaperSize.xlPaperA4;
                sheet.PageSetup.TopMargin = excel.CentimetersToPoints(2);
                sheet.PageSetup.BottomMargin = excel.CentimetersToPoints(2);
                sheet.PageSetup.RightHeader = reportFormatData.IssueMonth.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "OutputMonthFormat"));
                sheet.PageSetup.CenterFooter = "&P / &N";

                if (Property.LogoFooterImageFile != null && Property.LogoFooterImageFile.Length > 0)
                {
                    sheet.PageSetup.LeftFooter = "&G";
                    sheet.PageSetup.LeftFooterPicture.Filename = Property.LogoFooterImageFile;
                }

                // The header has the same parts as the checkup header, with this sheet's name in
                // the middle.
                string header =
                    "&09" +
                    Comment.GetCommentTextString(CommentTemplate.Type.General, "Title") +
                    (reportFormatData.EvaluationVersion ? Resources.EVALUATION : "") +
                    " - " +
                    Comment.GetCommentTextString(CommentTemplate.Type.DiffDeviceSoftware, "SheetName") +
                    string.Format(" [{0}] {1:yyyy/MM/dd}～{2:yyyy/MM/dd}", reportFormatData.MachineName, reportFormatData.StartDate, reportFormatData.EndDate);

                // The left header gets the same 255-character budget after the right header,
                // center footer and left footer texts are subtracted.
                int headerLength = 255 - sheet.PageSetup.RightHeader.Length - sheet.PageSetup.CenterFooter.Length - sheet.PageSetup.LeftFooter.Length;

                if (headerLength > 0)
                {
                    sheet.PageSetup.LeftHeader = (header.Length > headerLength) ? header.Substring(0, headerLength) : header;
                }
            }
            catch
            {
            }
        }
    }
}
