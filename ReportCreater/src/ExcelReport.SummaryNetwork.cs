/*
 * Writes the network diagnosis table and the overall evaluation block of a summary worksheet, and
 * holds a name-shortening helper and a temporary icon file holder. OutputNetworkPart draws a fixed
 * eight-row table from row 43. It fills the table with up to two NICs' traffic and packet-loss
 * diagnoses, adds a radar chart beside it when there are enough values, and writes their combined
 * comment text below. It also appends skipped watch names to the shared skipDataList field, which
 * OutputOverallPart reads for its exclusion note, so the network part must run first for those
 * names to appear. OutputOverallPart sorts the CPU, memory, disk and NIC diagnoses into four
 * states and writes a headline, a large icon and a templated comment from row 11.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using Excel = Microsoft.Office.Interop.Excel;

namespace ReportCreater
{
    partial class ExcelReport : ReportBase
    {
        /// <summary>
        /// Draws the table frame first, then rewinds to the first body row to fill it, so the frame
        /// always has eight rows however many diagnoses exist. shortNetworkNames and networkRates
        /// get one entry per filled row, in row order, and become the radar chart's axis labels and
        /// values.
        /// </summary>
        private void OutputNetworkPart(ReportSummaryData reportSummaryData, Excel.Worksheet sheet)
        {
            // Fixed start of the network section; every later row in this method is reached by
            // counting forward from here.
            int row = 43;

            List<string> shortNetworkNames = new List<string>();
            List<double> networkRates = new List<double>();

            //  コメント用の文字列を作成
            StringBuilder sbComment = new StringBuilder();

            // Caption colors span columns 2 to 58, the same width as the comment box at the end,
            // while the table itself only reaches column 40.
            ROW_HEIGHT(sheet, row, 15.75);
            //  ネットワーク　共通部分　タイトル
            FONT_COLOR(sheet, 2, row, 58, row, reportFormatData.ColorCaptionText);
            BACK_COLOR(sheet, 2, row, 58, row, reportFormatData.ColorCaptionBack);
            FONT_BOLD(sheet, 2, row);
            FONT_SIZE(sheet, 2, row, 11);
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NetworkDiagnosis"));

            //  テーブルを形成
            row++;
            // A 6-point spacer row separates the caption from the table header.
            ROW_HEIGHT(sheet, row, 6);
            row++;
            // startRow keeps the header row, so the medium outer border drawn after the loop
            // encloses the header and all eight body rows.
            int startRow = row;
            FONT_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableHeaderText);
            BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableHeaderBack);
            // Header columns are 2–17 item, 18–33 state and 34–40 result; the body rows reuse
            // 18–33 and 34–40 but split 2–17 into 2–11 and 12–17.
            COMBINE(sheet, 2, row, 17, row);
            BORDER(sheet, 2, row, 17, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 2, row);
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationItem"));
            COMBINE(sheet, 18, row, 33, row);
            BORDER(sheet, 18, row, 33, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 18, row);
            PRINT(sheet, 18, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationState"));
            COMBINE(sheet, 34, row, 40, row);
            BORDER(sheet, 34, row, 40, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 34, row);
            PRINT(sheet, 34, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationResult"));

            row++;

            //  通信状況へのコメント
            for (int i = 0; i < 8; i++)
            {
                // Each of the eight body rows is styled whether or not data lands in it. i%2==0
                // picks the odd color, so the first body row uses ColorTableBackOdd. Columns 2–11
                // are not merged per row because they are merged later across all rows of one NIC.
                FONT_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableText);
                if (i % 2 == 0)
                {
                    BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableBackOdd);
                }
                else
                {
                    BACK_COLOR(sheet, 2, row, 40, row, reportFormatData.ColorTableBackEven);
                }
                WRAP_TEXT(sheet, 2, row, true);
                SIDE_LINE(sheet, 2, row, 11, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                COMBINE(sheet, 12, row, 17, row);
                SIDE_LINE(sheet, 12, row, 17, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                COMBINE(sheet, 18, row, 33, row);
                SIDE_LINE(sheet, 18, row, 33, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                CENTERING(sheet, 18, row);
                COMBINE(sheet, 34, row, 40, row);
                SIDE_LINE(sheet, 34, row, 40, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);

                row++;
            }

            //  下線
            BORDER(sheet, 2, startRow, 40, row - 1, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlMedium, reportFormatData.ColorTableLine);

            //  行を戻す
            row -= 8;

            //  NIC名記載
            int nic = 1;
            // cnt is one more than the number of body rows filled so far: it starts at 1 and the
            // table is full once it exceeds 8. cnt_old holds its value when the previous NIC
            // finished, to tell whether the current NIC filled any row.
            int cnt = 1;
            int cnt_old = cnt;
            int cnt_limit = 2;          //  2を超えたら表示数を2に固定
            // With fewer than two NIC names the loop runs once per name, and not at all for an
            // empty list, which leaves all eight rows blank.
            if (reportSummaryData.NicNameList.Count < cnt_limit)
            {
                cnt_limit = reportSummaryData.NicNameList.Count;
            }
            for (int j = 0; j < cnt_limit; j++)
            {
                //  NIC名を記載
                string nicName = reportSummaryData.NicNameList[j];
				// nic_row marks this NIC's first row for the later merge of columns 2–11. strNic
				// uses the running nic counter, not j, so if the first NIC yields no rows the
				// second one is labelled NIC1.
				int nic_row = row;
				string strNic = "NIC" + nic;
                // Up to five candidate rows per NIC in fixed order: receive, send, total, receive
                // loss, send loss. A metric missing from its map leaves diagnosisData null and
                // produces no row.
                for (int k = 0; k < 5; k++)
                {
					DiagnosisData diagnosisData = null;
                    string titleName = null;
                    string titleShortName = null;
                    switch (k)
                    {
                    //  受信
                    case 0:
                        if (reportSummaryData.NicUsedInMap.ContainsKey(nicName))
                        {
                            diagnosisData = reportSummaryData.NicUsedInMap[nicName];
							titleName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInItemName");
							titleShortName = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInItemShortName"), strNic);
                        }
                        break;
                        //  送信
                    case 1:
                        if (reportSummaryData.NicUsedOutMap.ContainsKey(nicName))
                        {
                            diagnosisData = reportSummaryData.NicUsedOutMap[nicName];
							titleName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutItemName");
							titleShortName = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutItemShortName"), strNic);
                        }
                        break;
                        //  総帯域
                    case 2:
                        // The total-bandwidth row is used only when the receive or the send
                        // diagnosis is missing for this NIC, so a NIC with both directions never
                        // shows a total beside them.
                        if ( !reportSummaryData.NicUsedInMap.ContainsKey(nicName) ||  !reportSummaryData.NicUsedOutMap.ContainsKey(nicName) )
                        {
                            if (reportSummaryData.NicUsedTotalMap.ContainsKey(nicName))
                            {
                                diagnosisData = reportSummaryData.NicUsedTotalMap[nicName];
                                titleName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicItemName");
                                titleShortName = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicItemShortName"), strNic);
                            }
                        }
                        break;
                        //  受信パケットロス率
                    case 3:
                        if (reportSummaryData.NicErrsInMap.ContainsKey(nicName))
                        {
                            diagnosisData = reportSummaryData.NicErrsInMap[nicName];
                            titleName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInLossItemName");
                            titleShortName = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInLossItemShortName"), strNic);
                        }
                        break;
                        //  送信パケットロス率
                    case 4:
                        if (reportSummaryData.NicErrsOutMap.ContainsKey(nicName))
                        {
                            diagnosisData = reportSummaryData.NicErrsOutMap[nicName];
                            titleName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutLossItemName");
                            titleShortName = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutLossItemShortName"), strNic);
                        }
                        break;
                    }

                    if (diagnosisData != null)
                    {
                        //  NIC名
                        PRINT(sheet, 2, row, string.Format("{1}\n({0})", nicName, strNic));
                        CHARACTERS(sheet, 2, row, 1, strNic.Length).Font.Bold = true;
                        CENTER_TOP(sheet, 2, row);

                        //  タイトル
                        CENTERING(sheet, 12, row);
                        PRINT(sheet, 12, row, titleName);

                        //  状態を記載
                        PRINT(sheet, 18, row, diagnosisData.DisplayString);
                        // The icon goes at column 37, inside the result cell spanning 34–40;
                        // SetIcon puts it at that cell's top-left corner.
                        SetIcon(sheet, diagnosisData.Information, diagnosisData.SummaryData, 2 + 35, row);

                        // Diagnoses with skipped data are recorded in the shared skipDataList so
                        // OutputOverallPart can list them in its comment.
                        if (diagnosisData.SummaryData.SkipDataCount > 0)
                        {
                            this.skipDataList.Add(diagnosisData.Information.WatchName);
                        }
                        shortNetworkNames.Add(titleShortName);
                        // Label and value are appended together so both lists keep the same length
                        // and order for RadarChart.Draw.
                        networkRates.Add(diagnosisData.DisplayValue);

                        //  コメントの作成
                        sbComment.Append(Comment.GetCommentString(diagnosisData.Information, diagnosisData.SummaryData));
                        row++;
                        cnt++;
                        // Stops after the eighth filled row, when cnt reaches 9; the outer loop
                        // tests the same condition, so nothing is written past the frame.
                        if (cnt > 8)
                        {
                            break;
                        }
                    }
                }
                // Only when this NIC produced rows: its column 2–11 cells become one merged label
                // block. A thin line goes under its last row when the table is not yet full, to
                // separate it from the next NIC; a full table already has the medium border there.
                if ((row - nic_row) > 0)
                {
					COMBINE(sheet, 2, nic_row, 2 + 9, row - 1);
                    if (cnt <= 8)
                    {
                        //  まだ見る場所があるなら線を載せる
                        UNDERLINE(sheet, 2, 2 + 38, row - 1, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
                    }
                }
                if (cnt > 8)
                {
                    break;
                }
                // nic advances only when this NIC wrote at least one row.
                if (cnt - cnt_old > 0)
                {
                    nic++;
                }
                cnt_old = cnt;
            }
            // Moves row to the line just after the eighth body row however many were filled. With
            // m filled rows, row is first+m and cnt is m+1, so the loop adds 8−m; for example, 3
            // filled rows add 5.
            for (; cnt <= 8; ++cnt)
            {
                row++;
            }

            //  グラフの配置
            if (networkRates.Count > 2)
            {
                //  通信状況のレーダーチャート
                RadarChart radarChart = new RadarChart(566, 433);
                // Reached only when at least three rows were filled; with two or fewer, no chart
                // is added.
                radarChart.CaptionColor = Property.ColorText;
                radarChart.BackGroundColor = Color.FromArgb(reportFormatData.ColorBack);
                radarChart.ForeColor1 = Color.FromArgb(reportFormatData.ColorChartFore1);
                radarChart.ForeColor2 = Color.FromArgb(reportFormatData.ColorChartFore2);
                radarChart.BackColor1 = Color.FromArgb(reportFormatData.ColorChartBack1);
                radarChart.BackColor2 = Color.FromArgb(reportFormatData.ColorChartBack2);
                radarChart.LineColor = Color.FromArgb(reportFormatData.ColorChartLine);
                radarChart.FontName = reportFormatData.FontName;
                radarChart.Draw(shortNetworkNames, networkRates, Property.NetWorkChartScale);

                // The picture is stretched over columns 41–58 from the header row (row − 9) down
                // to the spacer row after the table. Its size therefore follows the current column
                // widths and row heights, not the chart's own size.
                Excel.Range r = RANGE(sheet, 2 + 39, row - 8 - 1, 2 + 56, row);
                float left = (float)(double)r.Left;
                float top = (float)(double)r.Top;
                float width = (float)(double)r.Width;
                float height = (float)(double)r.Height;
                // LinkToFile false and SaveWithDocument true embed the rendered chart file in the
                // workbook instead of linking to it.
                sheet.Shapes.AddPicture(radarChart.GetImageFilePath(), Microsoft.Office.Core.MsoTriState.msoFalse,
                                        Microsoft.Office.Core.MsoTriState.msoTrue, left, top, width, height);
            }

            //  コメント部分
            ROW_HEIGHT(sheet, row, 6);
            // The row after the table, set to 6 points just above, is a spacer; the next row holds
            // the 'Comment' label with a full-width colon.
            row++;
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "Comment") + "：");
            row++;
            LEFT_TOP(sheet, 2, row);
            WRAP_TEXT(sheet, 2, row, true);
            // The comment box is six rows (row to row+5) merged across columns 2–58. Colors go on
            // its first row, the merged cell's anchor. It receives each filled row's comment
            // string, joined in table order.
            COMBINE(sheet, 2, row, 58, row + 5);
			BORDER(sheet, 2, row, 58, row + 5, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            FONT_COLOR(sheet, 2, row, 58, row, reportFormatData.ColorCommentText);
            BACK_COLOR(sheet, 2, row, 58, row, reportFormatData.ColorCommentBack);
            FONT_SIZE(sheet, 2, row, 58, row + 5, 9);
            PRINT(sheet, 2, row, sbComment.ToString());
        }

        /// <summary>
        /// Writes a block from row 11 to row 19: a header row, then eight merged rows with the
        /// headline state and large icon on the left and the comment on the right. It counts every
        /// NIC diagnosis, not just the two NICs shown in the network table.
        /// </summary>
        private void OutputOverallPart(ReportSummaryData reportSummaryData, Excel.Worksheet sheet)
        {
            int row = 11;
            int startRow = row;
            FONT_COLOR(sheet, 2, row, 58, row, reportFormatData.ColorTableHeaderText);
            BACK_COLOR(sheet, 2, row, 58, row, reportFormatData.ColorTableHeaderBack);
            COMBINE(sheet, 2, row, 11, row);
            SIDE_LINE(sheet, 2, row, 11, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 2, row);
            PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "EvaluationOutline"));
            COMBINE(sheet, 12, row, 58, row);
            SIDE_LINE(sheet, 12, row, 58, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            CENTERING(sheet, 12, row);
            PRINT(sheet, 12, row, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "Comment"));
            row++;
            FONT_COLOR(sheet, 2, row, 58, row, reportFormatData.ColorTableText);
            BACK_COLOR(sheet, 2, row, 58, row, reportFormatData.ColorTableBackOdd);
            // Columns 2–11 are merged over rows 12–19 for the headline and icon; columns 12–58 of
            // the same rows are merged later, once the text is built.
            COMBINE(sheet, 2, row, 11, row + 7);
            SIDE_LINE(sheet, 2, row, 11, row + 7, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);


            int numOfExcellent = 0;
            int numOfGood = 0;
            int numOfWarning = 0;
            int numOfBad = 0;
            StringBuilder excellentItemNames = new StringBuilder("");    //  評価が「優」の項目名
            StringBuilder goodItemNames = new StringBuilder("");    //  評価が「良」の項目名
            StringBuilder warningItemNames = new StringBuilder(""); //  評価が「要確認」の項目名
            StringBuilder badItemNames = new StringBuilder("");     //  評価が「劣」の項目名

            // The order of this list sets the order of names within each bucket: CPU, memory,
            // virtual memory, disk stress, each disk usage, then each NIC map in dictionary
            // enumeration order. Null entries are skipped below.
            List<DiagnosisData> diagnosisDataList = new List<DiagnosisData>();
            diagnosisDataList.Add(reportSummaryData.CpuDiagnosis);
            diagnosisDataList.Add(reportSummaryData.MemoryDiagnosis);
            diagnosisDataList.Add(reportSummaryData.VMemoryDiagnosis);
            diagnosisDataList.Add(reportSummaryData.HddStressDiagnosis);
            foreach (KeyValuePair<string, DiagnosisData> pair in reportSummaryData.HddUsedDiagnosisList)
            {
                diagnosisDataList.Add(pair.Value);
            }
            foreach (KeyValuePair<string, DiagnosisData> pair in reportSummaryData.NicUsedInMap)
            {
                diagnosisDataList.Add(pair.Value);
            }
			foreach (KeyValuePair<string, DiagnosisData> pair in reportSummaryData.NicUsedOutMap)
			{
                diagnosisDataList.Add(pair.Value);
            }
			foreach (KeyValuePair<string, DiagnosisData> pair in reportSummaryData.NicUsedTotalMap)
			{
                diagnosisDataList.Add(pair.Value);
            }
            foreach (KeyValuePair<string, DiagnosisData> pair in reportSummaryData.NicErrsInMap)
            {
                diagnosisDataList.Add(pair.Value);
            }
            foreach (KeyValuePair<string, DiagnosisData> pair in reportSummaryData.NicErrsOutMap)
            {
                diagnosisDataList.Add(pair.Value);
            }
            diagnosisDataList.ForEach(delegate(DiagnosisData diagnosisData)
            {
                if (diagnosisData == null)
                {
                    return;
                }

                // Each diagnosis lands in exactly one bucket by its state. ', ' is added only
                // before the second and later names, so a bucket with A and B reads 'A, B'. Any
                // other state, such as NONE, is not counted.
                CommentTemplateState commentState = Comment.GetState(diagnosisData.Information, diagnosisData.SummaryData);
                switch (commentState)
                {
                case CommentTemplateState.Excellent:
                    if (numOfExcellent > 0)
                    {
                        excellentItemNames.Append(", ");
                    }
                    excellentItemNames.Append(diagnosisData.Information.WatchName);
                    numOfExcellent++;
                    break;
                case CommentTemplateState.Good:
                    if (numOfGood > 0)
                    {
                        goodItemNames.Append(", ");
                    }
                    goodItemNames.Append(diagnosisData.Information.WatchName);
                    numOfGood++;
                    break;
                case CommentTemplateState.Warning:
                    if (numOfWarning > 0)
                    {
                        warningItemNames.Append(", ");
                    }
                    warningItemNames.Append(diagnosisData.Information.WatchName);
                    numOfWarning++;
                    break;
                case CommentTemplateState.Bad:
                    if (numOfBad > 0)
                    {
                        badItemNames.Append(", ");
                    }
                    badItemNames.Append(diagnosisData.Information.WatchName);
                    numOfBad++;
                    break;
                default:
                    break;
                }
            });

            //  概総合評価文
            CommentTemplateState outlineState = Comment.GetOutlineState(numOfExcellent,numOfGood,numOfWarning,numOfBad);
            // The headline is the state's enum name plus ' !!', so Good gives 'Good !!'. For NONE
            // no text is written, but the icon below is still requested with NONE.
            if(outlineState != CommentTemplateState.NONE)
            {
                CENTER_BOTTOM(sheet, 2, row);
                FONT_BOLD(sheet, 2, row);
                FONT_ITALIC(sheet, 2, row);
                FONT_SIZE(sheet, 2, row, 14);
                PRINT(sheet, 2, row, string.Format("{0} !!", outlineState.ToString()));

            }
            //  概総合評価アイコン
            string iconPath = Comment.GetLargeIconPath(outlineState);
            // The icon is anchored at the range of columns 2–11 in this row and drawn square, both
            // sides equal to that range's width.
            Excel.Range r = RANGE(sheet, 2, row, 11, row);
            float left = (float)(double)r.Left;
            float top = (float)(double)r.Top;
            float width = (float)(double)r.Width;
            float height = (float)(double)r.Width;
            sheet.Shapes.AddPicture(iconPath, Microsoft.Office.Core.MsoTriState.msoFalse,
                                    Microsoft.Office.Core.MsoTriState.msoTrue, left, top, width, height);

            //  概総合評価文
            string evaluationText = Comment.GetCommentOutlineString(numOfExcellent, numOfGood, numOfWarning, numOfBad);
            // The outline template is chosen from the four counts and then filled by position: {0}
            // bad names, {1} warning, {2} good, {3} excellent.
            evaluationText = string.Format(evaluationText, badItemNames, warningItemNames, goodItemNames, excellentItemNames);

            // Reads skipDataList after OutputNetworkPart has added to it. Names are joined with ',
            // ', and TrimEnd removes the trailing separator along with any other trailing spaces
            // or commas.
            if (skipDataList.Count > 0)
            {
                string itemNames = "";
                foreach (string itemName in skipDataList)
                {
                    itemNames += itemName;
                    itemNames += ", ";
                }
                itemNames = itemNames.TrimEnd(new char[] { ' ', ',' });
                evaluationText += "\n\n";
                evaluationText += string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CommentUnexpectedExclusion"), itemNames);
            }

            COMBINE(sheet, 12, row, 58, row + 7);
            LEFT_TOP(sheet, 12, row);
            WRAP_TEXT(sheet, 12, row, true);
            SIDE_LINE(sheet, 12, row, 58, row + 7, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
            PRINT(sheet, 12, row, evaluationText);
            // row becomes 19, the last merged row, so the medium border encloses rows 11–19 across
            // columns 2–58.
            row += 7;
            BORDER(sheet, 2, startRow, 58, row, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlMedium, reportFormatData.ColorTableLine);
        }

        /// <summary>
        /// Places a 14-point square icon, embedded rather than linked, at the top-left of the given
        /// cell; when Comment.GetIconPath returns null, nothing is added.
        /// </summary>
        private void SetIcon(Excel.Worksheet sheet, WatchInfo watchInfo, WatchSummary watchSummary, int column, int row)
        {
            string iconPath = Comment.GetIconPath(watchInfo, watchSummary);
            if (iconPath != null)
            {
                float left = (float)(double)RANGE(sheet, column, row, column, row).Left;
                float top = (float)(double)RANGE(sheet, column, row, column, row).Top;
                float iconSize = 14;
                sheet.Shapes.AddPicture(iconPath, Microsoft.Office.Core.MsoTriState.msoFalse,
                                        Microsoft.Office.Core.MsoTriState.msoTrue, left, top, iconSize, iconSize);
            }
        }

        /// <summary>
        /// The 26 uppercase letters in alphabetical order, index 0 being 'A' and index 25 'Z'.
        /// </summary>
        private static char[] ctable = new char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };

        /// <summary>
        /// Keeps every shortened name it has handed out in names, so results depend on the order of
        /// calls made on one instance.
        /// </summary>
        private class EventLogNameAdmin
        {
            private Dictionary<string, int> names;
            private static int _limit = 29;
            private static string _format = "{0}({1})";

            public EventLogNameAdmin()
            {
                names = new Dictionary<string, int>();
            }

            /// <summary>
            /// Cuts name to 29 characters. The first time a cut name appears it is returned as is;
            /// repeats are cut to 26 characters and get a '(n)' counter starting at 2. 'System'
            /// three times gives 'System', 'System(2)', 'System(3)'. A repeated 40-character name
            /// gives its first 29 characters, then its first 26 plus '(2)'. The result is inserted
            /// into format as {0}.
            /// </summary>
            public string GetLogName(string name, string format)
            {
                string s = name;
                int limit = _limit;
                if (s.Length > limit)
                {
                    s = s.Remove(limit);
                }

                if (!names.ContainsKey(s))
                {
                    names.Add(s, 1);
                }
                else
                {
                    limit -= 3;
                    if (s.Length > limit)
                    {
                        s = s.Remove(limit);
                    }

                    // For a name of 26 characters or fewer this is the key added above, and its
                    // count 1 becomes 2. For a longer name the shorter key is new and starts at 2.
                    // Either way the second occurrence is numbered (2).
                    if (!names.ContainsKey(s))
                    {
                        names.Add(s, 2);
                    }
                    else
                    {
                        names[s] = names[s] + 1;
                    }
                    s = string.Format(_format, s, names[s]);
                }

                return string.Format(format, s);
            }
        }
    }

    //  アイコンファイル
    class IconFile
    {
        //  アイコンファイルへのパス
        private string tempPath;

        /// <summary>
        /// Saves the bitmap as a randomly named PNG in the temp folder. A failed save is swallowed
        /// and leaves no file, which GetFilePath then reports as null.
        /// </summary>
        public IconFile(Bitmap bmp)
        {
            tempPath = Path.GetTempPath() + Path.GetRandomFileName() + ".png";
            try
            {
                bmp.Save(tempPath, System.Drawing.Imaging.ImageFormat.Png);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the temporary file when the object is finalized and ignores errors, so the path
        /// is usable only while this object is still referenced.
        /// </summary>
        ~IconFile()
        {
            try
            {
                File.Delete(tempPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the path only while the file exists; null means the save failed or the file is
        /// gone.
        /// </summary>
        public string GetFilePath()
        {
            if(File.Exists(tempPath))
            {
                return tempPath;
            }
            return null;
        }
    }
}
