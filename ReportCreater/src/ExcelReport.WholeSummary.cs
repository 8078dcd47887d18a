/*
 * Builds the whole-summary worksheet: one table with a row per machine. Each row shows the
 * machine's name, OS and version, an optional remarks column, a health mark for CPU, memory, disk
 * and NIC, and whether hardware or software items were added or removed. OutputWholeSummary gets
 * the sheet and calls SetupFortWholeSummary for sheet-wide formatting. It then sets column widths,
 * writes the title and a header row with explanatory cell notes, and walks the report list.
 * Property.OTS decides whether the remarks column exists, shifting every later column right by
 * one. Where several diagnoses feed one mark, the larger state by enum value wins.
 */
using System;
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;

namespace ReportCreater
{
    partial class ExcelReport:ReportBase
    {
        /// <summary>
        /// Returns false without touching the workbook for a null or empty list. Otherwise it
        /// returns true, even when every entry lacks a machine name and only the title and header
        /// rows are written.
        /// </summary>
        public override bool OutputWholeSummary(List<AllReportData> allReportDataList)
        {
            if (allReportDataList == null || allReportDataList.Count == 0)
            {
                return false;
            }

            Excel.Worksheet sheet;

            // Setup must come before the column widths below, because it resets every column of
            // the sheet to width 1.
            sheet = GetWorkSheet("WholeSummary");
            SetupFortWholeSummary(sheet);

            // i is the current row and j the current column; n is the number of table columns,
            // used as the right edge when whole rows are colored.
            int i = 1;
            int j = 1;
            int n = Property.OTS?10:9;	// OTSでは備考追加

            // Widths are set through row-1 cells and apply to whole columns. Columns 1–3 match in
            // both layouts. With OTS the remarks column is 14 wide, the four mark columns narrow
            // from 7 to 4, and the two change columns go from 15 to 14.
            RANGE(sheet, 1, i).ColumnWidth = 15;
            RANGE(sheet, 2, i).ColumnWidth = 36;
            RANGE(sheet, 3, i).ColumnWidth = 26;
            if (Property.OTS)
            {
                RANGE(sheet, 4, i).ColumnWidth = 14;
                RANGE(sheet, 5, i).ColumnWidth = 4;
                RANGE(sheet, 6, i).ColumnWidth = 4;
                RANGE(sheet, 7, i).ColumnWidth = 4;
                RANGE(sheet, 8, i).ColumnWidth = 4;
                RANGE(sheet, 9, i).ColumnWidth = 14;
                RANGE(sheet, 10, i).ColumnWidth = 14;
            }
            else
            {
                RANGE(sheet, 4, i).ColumnWidth = 7;
                RANGE(sheet, 5, i).ColumnWidth = 7;
                RANGE(sheet, 6, i).ColumnWidth = 7;
                RANGE(sheet, 7, i).ColumnWidth = 7;
                RANGE(sheet, 8, i).ColumnWidth = 15;
                RANGE(sheet, 9, i).ColumnWidth = 15;
            }

            // The title gives the report period with both dates in yyyy/MM/dd form. Only column 1
            // holds text, the colors span through column n, and the row height is auto-fitted for
            // the 18-point font.
            PRINT(sheet, 1, i, "インスタンス概要情報　" + "(" + this.reportFormatData.StartDate.ToString("yyyy/MM/dd") + "～" + this.reportFormatData.EndDate.ToString("yyyy/MM/dd") + ")");
            FONT_SIZE(sheet, 1, i, 18);
            FONT_BOLD(sheet, 1, i);
            FONT_COLOR(sheet, 1, i, n, i, reportFormatData.ColorCaptionText);
            BACK_COLOR(sheet, 1, i, n, i, reportFormatData.ColorCaptionBack);
            RANGE(sheet, 1, i).Rows.AutoFit();

            i++;
            FONT_COLOR(sheet, 1, i, n, i, reportFormatData.ColorTableHeaderText);
            BACK_COLOR(sheet, 1, i, n, i, reportFormatData.ColorTableHeaderBack);

            j = 1;
            // Each header cell gets text, bold font, a thin border, centering and a 200×100 note
            // from resources; any literal backslash-n pair in the resource text becomes a real
            // line break.
            PRINT(sheet, j, i, "コンピューター名");
            FONT_BOLD(sheet, j, i);
            BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, j, i);
            RANGE(sheet, j, i).AddComment(Properties.Resources.NOTE_COMPUTER_NAME.Replace("\\n", "\n"));
            RANGE(sheet, j, i).Comment.Shape.Width = 200;
            RANGE(sheet, j, i).Comment.Shape.Height = 100;
            j++;

            PRINT(sheet, j, i, "OS名");
            FONT_BOLD(sheet, j, i);
            BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, j, i);
            RANGE(sheet, j, i).AddComment(global::ReportCreater.Properties.Resources.NOTE_OS_NAME.Replace("\\n", "\n"));
            RANGE(sheet, j, i).Comment.Shape.Width = 200;
            RANGE(sheet, j, i).Comment.Shape.Height = 100;
            j++;
            
            PRINT(sheet, j, i, "バージョン");
            FONT_BOLD(sheet, j, i);
            BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, j, i);
            RANGE(sheet, j, i).AddComment(global::ReportCreater.Properties.Resources.NOTE_VERSION.Replace("\\n", "\n"));
            RANGE(sheet, j, i).Comment.Shape.Width = 200;
            RANGE(sheet, j, i).Comment.Shape.Height = 100;
            j++;

			// OTS仕様で追加
            if( Property.OTS ) {	// OTSでは備考追加
                // The remarks header exists only in OTS mode; j still advances, so every later
                // header moves one column right, matching n being 10.
                PRINT(sheet, j, i, "備考");
                FONT_BOLD(sheet, j, i);
                BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, j, i);
                RANGE(sheet, j, i).AddComment(global::ReportCreater.Properties.Resources.NOTE_REMARKS.Replace("\\n", "\n"));
                RANGE(sheet, j, i).Comment.Shape.Width = 200;
                RANGE(sheet, j, i).Comment.Shape.Height = 100;
                j++;
            }

            PRINT(sheet, j, i, "CPU");
            FONT_BOLD(sheet, j, i);
            BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, j, i);
            RANGE(sheet, j, i).AddComment(global::ReportCreater.Properties.Resources.NOTE_CPU.Replace("\\n", "\n"));
            RANGE(sheet, j, i).Comment.Shape.Width = 200;
            RANGE(sheet, j, i).Comment.Shape.Height = 100;
            j++;
            
            PRINT(sheet, j, i, "Mem");
            FONT_BOLD(sheet, j, i);
            BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, j, i);
            RANGE(sheet, j, i).AddComment(global::ReportCreater.Properties.Resources.NOTE_MEM.Replace("\\n", "\n"));
            RANGE(sheet, j, i).Comment.Shape.Width = 200;
            RANGE(sheet, j, i).Comment.Shape.Height = 100;
            j++;
            
            PRINT(sheet, j, i, "HDD");
            FONT_BOLD(sheet, j, i);
            BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, j, i);
            RANGE(sheet, j, i).AddComment(global::ReportCreater.Properties.Resources.NOTE_HDD.Replace("\\n", "\n"));
            RANGE(sheet, j, i).Comment.Shape.Width = 200;
            RANGE(sheet, j, i).Comment.Shape.Height = 100;
            j++;
            
            PRINT(sheet, j, i, "NIC");
            FONT_BOLD(sheet, j, i);
            BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, j, i);
            RANGE(sheet, j, i).AddComment(global::ReportCreater.Properties.Resources.NOTE_NIC.Replace("\\n", "\n"));
            RANGE(sheet, j, i).Comment.Shape.Width = 200;
            RANGE(sheet, j, i).Comment.Shape.Height = 100;
            j++;

            PRINT(sheet, j, i, "ハードウェア");
            FONT_BOLD(sheet, j, i);
            BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, j, i);
            RANGE(sheet, j, i).AddComment(global::ReportCreater.Properties.Resources.NOTE_DEVICE.Replace("\\n", "\n"));
            RANGE(sheet, j, i).Comment.Shape.Width = 200;
            RANGE(sheet, j, i).Comment.Shape.Height = 100;
            j++;

            PRINT(sheet, j, i, "ソフトウェア");
            FONT_BOLD(sheet, j, i);
            BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, j, i);
            RANGE(sheet, j, i).AddComment(global::ReportCreater.Properties.Resources.NOTE_SOFTWARE.Replace("\\n", "\n"));
            RANGE(sheet, j, i).Comment.Shape.Width = 200;
            RANGE(sheet, j, i).Comment.Shape.Height = 100;
            j++;

            i++;
            int line = 0;

            // Entries without a machine name are skipped and use no row, and line does not advance
            // for them. Striping therefore follows written rows only: the first written row is
            // odd-colored, the second even.
            foreach (AllReportData allReportData in allReportDataList)
            {
                if (allReportData.MachineInfo.MachineName == null || allReportData.MachineInfo.MachineName.Length == 0)
                {
                    continue;
                }

                line++;

                j = 1;
                // Text and stripe colors cover columns 1 through n of the row before any cell is
                // written.
                FONT_COLOR(sheet, 1, i, n, i, reportFormatData.ColorTableText);
                if (line % 2 == 0)
                {
                    BACK_COLOR(sheet, 1, i, n, i, reportFormatData.ColorTableBackEven);
                }
                else
                {
                    BACK_COLOR(sheet, 1, i, n, i, reportFormatData.ColorTableBackOdd);
                }
                PRINT(sheet, j, i, allReportData.MachineInfo.MachineName);
                BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                j++;
                // A missing OS name or version leaves the cell empty with palette color index 15
                // instead of the row color, so it looks different from an empty string.
                if (allReportData.MachineInfo.OsName != null)
                {
                    PRINT(sheet, j, i, allReportData.MachineInfo.OsName);
                }
                else
                {
                    BACK_COLOR_INDEX(sheet, j, i, j, i, 15);
                }
                BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                j++;
                
                if (allReportData.MachineInfo.SpName != null)
                {
                    PRINT(sheet, j, i, allReportData.MachineInfo.SpName);
                }
                else
                {
                    BACK_COLOR_INDEX(sheet, j, i, j, i, 15);
                }
                BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                j++;
                
				// OTS仕様で追加
                if (Property.OTS)	// OTSでは備考追加
                {
                    // The remarks cell shows UserInfo.SealNumber. When UserInfo is null the cell
                    // stays empty in the row color, without the index-15 fill used for other
                    // missing cells.
                    if (allReportData.UserInfo != null)
                        PRINT(sheet, j, i, allReportData.UserInfo.SealNumber);

                    BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    j++;
                }
                
                // With no SummaryData, all four mark columns get the index-15 fill and no mark.
                if (allReportData.SummaryData != null)
                {
                    // CPU
                    CommentTemplateState state = CommentTemplateState.NONE;
                    string stateStr = "";
                    if (allReportData.SummaryData.CpuDiagnosis != null)
                    {
                        DiagnosisData wkDiagnosis = allReportData.SummaryData.CpuDiagnosis;
                        state = Comment.GetState(wkDiagnosis.Information, wkDiagnosis.SummaryData);
                    }
                    // Excellent and Good both give ○, Warning △, Bad ×, and NONE or any other
                    // state the dash; a null CpuDiagnosis stays NONE and shows the dash.
                    switch (state)
                    {
                        case CommentTemplateState.Excellent:
                        case CommentTemplateState.Good:
                            stateStr = "○";
                            break;
                        case CommentTemplateState.Warning:
                            stateStr = "△";
                            break;
                        case CommentTemplateState.Bad:
                            stateStr = "×";
                            break;
                        default:
                            stateStr = "―";
                            break;
                    }
                    PRINT(sheet, j, i, stateStr);
                    CENTERING(sheet, j, i);
                }
                else
                {
                    BACK_COLOR_INDEX(sheet, j, i, j, i, 15);
                }
                BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                j++;

                if (allReportData.SummaryData != null)
                {
                    // Mem
                    CommentTemplateState state1 = CommentTemplateState.NONE;
                    CommentTemplateState state2;
                    string stateStr = "";
                    if (allReportData.SummaryData.MemoryDiagnosis != null)
                    {
                        DiagnosisData wkDiagnosis = allReportData.SummaryData.MemoryDiagnosis;
                        state1 = Comment.GetState(wkDiagnosis.Information, wkDiagnosis.SummaryData);
                    }
                    if (allReportData.SummaryData.VMemoryDiagnosis != null)
                    {
                        DiagnosisData wkDiagnosis = allReportData.SummaryData.VMemoryDiagnosis;
                        state2 = Comment.GetState(wkDiagnosis.Information, wkDiagnosis.SummaryData);
                        // Memory takes the larger of the physical and virtual states by enum
                        // value. If only VMemoryDiagnosis exists, state1 starts at NONE and is
                        // replaced only when the virtual state compares greater.
                        if (state1 < state2)
                        {
                            state1 = state2;
                        }
                    }
                    switch (state1)
                    {
                        case CommentTemplateState.Excellent:
                        case CommentTemplateState.Good:
                            stateStr = "○";
                            break;
                        case CommentTemplateState.Warning:
                            stateStr = "△";
                            break;
                        case CommentTemplateState.Bad:
                            stateStr = "×";
                            break;
                        default:
                            stateStr = "―";
                            break;
                    }
                    PRINT(sheet, j, i, stateStr);
                    CENTERING(sheet, j, i);
                }
                else
                {
                    BACK_COLOR_INDEX(sheet, j, i, j, i, 15);
                }
                BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                j++;
                
                if (allReportData.SummaryData != null)
                {
                    // HDD
                    CommentTemplateState state = CommentTemplateState.NONE;
                    string stateStr = "";
                    if (allReportData.SummaryData.HddStressDiagnosis != null)
                    {
                        DiagnosisData wkDiagnosis = allReportData.SummaryData.HddStressDiagnosis;
                        state = Comment.GetState(wkDiagnosis.Information, wkDiagnosis.SummaryData);
                    }
                    // Disk starts from the stress state and is raised by each disk in diskInfoList
                    // whose DeviceID has a usage diagnosis. Disks without one are ignored, and
                    // usage entries whose IDs are absent from diskInfoList are never read.
                    foreach (DiskInfo diskInfoData in allReportData.SummaryData.diskInfoList)
                    {
                        if (allReportData.SummaryData.HddUsedDiagnosisList.ContainsKey(diskInfoData.DeviceID))
                        {
                            DiagnosisData wkDiagnosis = allReportData.SummaryData.HddUsedDiagnosisList[diskInfoData.DeviceID];
                            CommentTemplateState wkState = Comment.GetState(wkDiagnosis.Information, wkDiagnosis.SummaryData);
                            if (state < wkState)
                            {
                                state = wkState;
                            }
                        }
                    }
                    switch (state)
                    {
                        case CommentTemplateState.Excellent:
                        case CommentTemplateState.Good:
                            stateStr = "○";
                            break;
                        case CommentTemplateState.Warning:
                            stateStr = "△";
                            break;
                        case CommentTemplateState.Bad:
                            stateStr = "×";
                            break;
                        default:
                            stateStr = "―";
                            break;
                    }
                    PRINT(sheet, j, i, stateStr);
                    CENTERING(sheet, j, i);
                }
                else
                {
                    BACK_COLOR_INDEX(sheet, j, i, j, i, 15);
                }
                BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                j++;
                
                if (allReportData.SummaryData != null)
                {
                    // NIC

                    CommentTemplateState state = CommentTemplateState.NONE;

                    string stateStr = "";
                    // NIC combines all five maps for every name in NicNameList. This includes
                    // total bandwidth even when both directions exist, and NICs beyond the two
                    // shown in the network table. The result is the largest state found, or NONE
                    // for an empty list.
                    foreach (string nicData in allReportData.SummaryData.NicNameList)
                    {
                        // NICの in/out送信量送信エラー パケットエラー
                        for (int k = 0; k < 5; k++)
                        {
                            DiagnosisData diagnosis = null;
                            switch (k)
                            {
                                case 0:
                                    if (allReportData.SummaryData.NicUsedInMap.ContainsKey(nicData))
                                    {
                                        diagnosis = allReportData.SummaryData.NicUsedInMap[nicData];
                                    }
                                    break;
                                case 1:
                                    if (allReportData.SummaryData.NicUsedOutMap.ContainsKey(nicData))
                                    {
                                        diagnosis = allReportData.SummaryData.NicUsedOutMap[nicData];
                                    }
                                    break;
                                case 2:
                                    if (allReportData.SummaryData.NicUsedTotalMap.ContainsKey(nicData))
                                    {
                                        diagnosis = allReportData.SummaryData.NicUsedTotalMap[nicData];
                                    }
                                    break;
                                case 3:
                                    if (allReportData.SummaryData.NicErrsInMap.ContainsKey(nicData))
                                    {
                                        diagnosis = allReportData.SummaryData.NicErrsInMap[nicData];
                                    }
                                    break;
                                case 4:
                                    if (allReportData.SummaryData.NicErrsOutMap.ContainsKey(nicData))
                                    {
                                        diagnosis = allReportData.SummaryData.NicErrsOutMap[nicData];
                                    }
                                    break;
                            }
                            if (diagnosis != null)
                            {
                                CommentTemplateState wkState = Comment.GetState(diagnosis.Information, diagnosis.SummaryData);
                                if (state < wkState)
                                {
                                    state = wkState;
                                }
                            }
                        }
                    }
                    switch (state)
                    {
                        case CommentTemplateState.Excellent:
                        case CommentTemplateState.Good:
                            stateStr = "○";
                            break;
                        case CommentTemplateState.Warning:
                            stateStr = "△";
                            break;
                        case CommentTemplateState.Bad:
                            stateStr = "×";
                            break;
                        default:
                            stateStr = "―";
                            break;
                    }
                    PRINT(sheet, j, i, stateStr);
                    CENTERING(sheet, j, i);
                }
                else
                {
                    BACK_COLOR_INDEX(sheet, j, i, j, i, 15);
                }
                BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                j++;

                if (allReportData.DeviceInfoList != null)
                {
                    // Any ADD entry sets addFlag and any DELETE entry sets deleteFlag; other flags
                    // change nothing. The text is 追加有り, 削除有り, 追加／削除有り for both, or ― for neither,
                    // which includes an empty list. A null list gets the index-15 fill instead.
                    bool deleteFlag = false;
                    bool addFlag = false;
                    foreach (DeviceInfo deviceInfo in allReportData.DeviceInfoList)
                    {
                        switch (deviceInfo.Flag)
                        {
                            case DeviceInfo.AddDelFlag.DELETE:
                                deleteFlag = true;
                                break;
                            case DeviceInfo.AddDelFlag.ADD:
                                addFlag = true;
                                break;
                        }
                    }
                    PRINT(sheet, j, i, (addFlag ? "追加" : "") + (addFlag && deleteFlag ? "／" : "") + (deleteFlag ? "削除" : "") + (addFlag || deleteFlag ? "有り" : "―"));
                    WRAP_TEXT(sheet, j, i, true);
                    CENTERING(sheet, j, i);
                }
                else
                {
                    BACK_COLOR_INDEX(sheet, j, i, j, i, 15);
                }
                BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                j++;

                // Same rule as the hardware column, applied to SoftwareInfoList.
                if (allReportData.SoftwareInfoList != null)
                {
                    bool deleteFlag = false;
                    bool addFlag = false;
                    foreach (SoftwareInfo softwareInfo in allReportData.SoftwareInfoList)
                    {
                        switch (softwareInfo.Flag)
                        {
                            case SoftwareInfo.AddDelFlag.DELETE:
                                deleteFlag = true;
                                break;
                            case SoftwareInfo.AddDelFlag.ADD:
                                addFlag = true;
                                break;
                        }
                    }
                    PRINT(sheet, j, i, (addFlag ? "追加" : "") + (addFlag && deleteFlag ? "／" : "") + (deleteFlag ? "削除" : "") + (addFlag || deleteFlag ? "有り" : "―"));
                    WRAP_TEXT(sheet, j, i, true);
                    CENTERING(sheet, j, i);
                }
                else
                {
                    BACK_COLOR_INDEX(sheet, j, i, j, i, 15);
                }
                BORDER(sheet, j, i, j, i, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                j++;

                // j is now one past the last column; AutoFit fits the height of the row just
                // written so wrapped change text fits.
                RANGE(sheet, j, i).Rows.AutoFit();
                i++;
            }
            return true;
        }

        /// <summary>
        /// Selects the sheet before turning gridlines off because ActiveWindow.DisplayGridlines
        /// acts on the active sheet. Every cell gets width 1, height 13.5 and the report font and
        /// colors, which OutputWholeSummary then overrides column by column.
        /// </summary>
        private void SetupFortWholeSummary(Excel.Worksheet sheet)
        {
            sheet.Name = GetSanitizingDisplaySheetName("全体サマリー");
            sheet.Select(true);

            excel.ActiveWindow.DisplayGridlines = false;
            sheet.Cells.ColumnWidth = 1;
            sheet.Cells.RowHeight = 13.5;
            sheet.Cells.Font.Name = reportFormatData.FontName;
            sheet.Cells.Font.Size = 10;
            sheet.Cells.Font.Color = reportFormatData.ColorText;
            sheet.Cells.Interior.Color = reportFormatData.ColorBack;
            // In evaluation mode the cell fill is cleared so the background picture shows through.
            // The picture is saved from resources as a GIF under a fixed name in the temp folder.
            if (reportFormatData.EvaluationVersion)
            {
                sheet.Cells.Interior.ColorIndex = Excel.Constants.xlNone;
                Properties.Resources.EvaluationVersion.Save(System.IO.Path.GetTempPath() + "EvaluationVersion.gif", System.Drawing.Imaging.ImageFormat.Gif);
                sheet.SetBackgroundPicture(System.IO.Path.GetTempPath() + "EvaluationVersion.gif");
            }

            // Page setup is wrapped so any exception skips the remaining page settings without
            // failing the sheet; settings already applied stay in place.
            try
            {
                // Zoom false with FitToPagesWide 1 and FitToPagesTall false prints the table one
                // page across and as many pages tall as needed, on portrait A4 with 2 cm top and
                // bottom margins.
                sheet.PageSetup.Zoom = false;
                sheet.PageSetup.FitToPagesWide = 1;
                sheet.PageSetup.FitToPagesTall = false;
                sheet.PageSetup.Orientation = Excel.XlPageOrientation.xlPortrait;
                sheet.PageSetup.PaperSize = Excel.XlPaperSize.xlPaperA4;
                sheet.PageSetup.TopMargin = excel.CentimetersToPoints(2);
                sheet.PageSetup.BottomMargin = excel.CentimetersToPoints(2);
                // The left header is the general title, with the evaluation marker appended in
                // evaluation mode. The right header is IssueMonth formatted by the template's
                // month format, and the center footer shows the page number and page count.
                sheet.PageSetup.LeftHeader = Comment.GetCommentTextString(CommentTemplate.Type.General, "Title") + (reportFormatData.EvaluationVersion ? Properties.Resources.EVALUATION : "");
                sheet.PageSetup.RightHeader = reportFormatData.IssueMonth.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "OutputMonthFormat"));
                sheet.PageSetup.CenterFooter = "&P / &N";
                // A logo goes in the left footer only when a non-empty file path is set; &G is the
                // Excel code that shows the footer picture.
                if (Property.LogoFooterImageFile != null && Property.LogoFooterImageFile.Length > 0)
                {
                    sheet.PageSetup.LeftFooter = "&G";
                    sheet.PageSetup.LeftFooterPicture.Filename = Property.LogoFooterImageFile;
                }
            }
            catch
            {
            }
        }
    }
}
