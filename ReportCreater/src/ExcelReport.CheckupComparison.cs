/*
 * Fills the CheckupComparison worksheet with two tables and two bar charts that set the average
 * and maximum of three checkups side by side: the one before last, the last and the current one.
 * The first table holds CPU, memory, virtual memory and HDD stress rows, plus up to five disk
 * rows. The second holds up to eight rows of traffic and error figures for at most two network
 * adapters. As each table is written, its values also go into six chart series, one per checkup
 * and average or maximum. rowNum carries the next free row from section to section.
 */
namespace ReportCreater
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Drawing;
	using Excel = Microsoft.Office.Interop.Excel;

	internal partial class ExcelReport : ReportBase
	{
		/// <summary>
		/// Returns false only for a null argument, and true once the sheet is written. The
		/// before-last and last summaries may be null, and their cells then stay blank.
		/// ReportSummaryDataCurrent must be set, because its disk and adapter lists are read
		/// directly.
		/// </summary>
		public override bool OutputCheckupComparison(ReportCheckuComparison reportComparison)
		{
			if (reportComparison == null) return false;

			var sheet = GetWorkSheet("CheckupComparison");
			SetupForCheckupComparison(sheet);

			//----------
			//column
			//----------
			var rowNum = 1;
			// Helper arguments run column, then row. Column 1 holds the item name and is 15 wide;
			// columns 2 to 8 are 10 wide, and the three checkups take the pairs 3–4, 5–6 and 7–8.
			RANGE(sheet, 1, rowNum).ColumnWidth = 15;
			RANGE(sheet, 2, rowNum).ColumnWidth = 10;
			RANGE(sheet, 3, rowNum).ColumnWidth = 10;
			RANGE(sheet, 4, rowNum).ColumnWidth = 10;
			RANGE(sheet, 5, rowNum).ColumnWidth = 10;
			RANGE(sheet, 6, rowNum).ColumnWidth = 10;
			RANGE(sheet, 7, rowNum).ColumnWidth = 10;
			RANGE(sheet, 8, rowNum).ColumnWidth = 10;

			//----------
			//caption title
			//----------
			FONT_SIZE(sheet, 1, rowNum, 18);
			FONT_BOLD(sheet, 1, rowNum);
			// Caption colours span columns 1 to TABLE_COL_NUM, while the text sits in column 1
			// alone.
			FONT_COLOR(sheet, 1, rowNum, TABLE_COL_NUM, rowNum, reportFormatData.ColorCaptionText);
			BACK_COLOR(sheet, 1, rowNum, TABLE_COL_NUM, rowNum, reportFormatData.ColorCaptionBack);
			PRINT(sheet, 1, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "Title"));
			// AutoFit lets the row grow to fit the 18-point bold title.
			RANGE(sheet, 1, rowNum).Rows.AutoFit();
			rowNum++;
			//空行
			ROW_HEIGHT(sheet, rowNum, 18);
			rowNum++;

			//-----------
			//診断結果
			//-----------
			FONT_SIZE(sheet, 1, rowNum, 11);
			FONT_BOLD(sheet, 1, rowNum);
			FONT_COLOR(sheet, 1, rowNum, TABLE_COL_NUM, rowNum, reportFormatData.ColorCaptionText);
			BACK_COLOR(sheet, 1, rowNum, TABLE_COL_NUM, rowNum, reportFormatData.ColorCaptionBack);
			PRINT(sheet, 1, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "ServerDiagnosis"));
			RANGE(sheet, 1, rowNum).Rows.AutoFit();
			rowNum++;
			//空行
			ROW_HEIGHT(sheet, rowNum, 6);
			// The row just given a height of 6 points is a thin gap between the section caption
			// and its table.
			rowNum++;

			//----------
			//column title1
			//----------
			var tableStartRowNum = rowNum;

			// The header takes two rows, so its colours cover rowNum and rowNum + 1. The item
			// label is merged over columns 1–2 of both rows, each checkup date over its column
			// pair in the first row, and the average and maximum captions fill the second row.
			FONT_COLOR(sheet, 1, rowNum, TABLE_COL_NUM, rowNum + 1, reportFormatData.ColorTableHeaderText);
			BACK_COLOR(sheet, 1, rowNum, TABLE_COL_NUM, rowNum + 1, reportFormatData.ColorTableHeaderBack);
			PRINT(sheet, 1, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationItem"));
			BORDER(sheet, 1, rowNum, 2, rowNum + 1, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			COMBINE(sheet, 1, rowNum, 2, rowNum + 1);
			CENTERING(sheet, 1, rowNum);

			// Dates go in the order before-last, last, current, matching columns 3, 5 and 7 and
			// the chart series indices 0–1, 2–3 and 4–5.
			PRINT(sheet, 3, rowNum, reportComparison.RepresentativeDateBeforeLast);
			BORDER(sheet, 3, rowNum, 3, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			COMBINE(sheet, 3, rowNum, 4, rowNum);
			CENTERING(sheet, 3, rowNum);

			PRINT(sheet, 5, rowNum, reportComparison.RepresentativeDateLast);
			BORDER(sheet, 5, rowNum, 5, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			COMBINE(sheet, 5, rowNum, 6, rowNum);
			CENTERING(sheet, 5, rowNum);

			PRINT(sheet, 7, rowNum, reportComparison.RepresentativeDateCurrent);
			BORDER(sheet, 7, rowNum, 7, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			COMBINE(sheet, 7, rowNum, 8, rowNum);
			CENTERING(sheet, 7, rowNum);

			rowNum++;
			//----------
			//column title2
			//----------
			PRINT(sheet, 3, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"));
			BORDER(sheet, 3, rowNum, 3, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 3, rowNum);
			PRINT(sheet, 4, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"));
			BORDER(sheet, 4, rowNum, 4, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 4, rowNum);

			// The same average and maximum pair repeats under each of the three dates.
			PRINT(sheet, 5, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"));
			BORDER(sheet, 5, rowNum, 5, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 5, rowNum);
			PRINT(sheet, 6, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"));
			BORDER(sheet, 6, rowNum, 6, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 6, rowNum);

			PRINT(sheet, 7, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"));
			BORDER(sheet, 7, rowNum, 7, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 7, rowNum);
			PRINT(sheet, 8, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"));
			BORDER(sheet, 8, rowNum, 8, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 8, rowNum);

			// Data rows start here, and the first table always reserves nine of them.
			rowNum++;
			//----------
			//fix data
			//----------
			for (int i = 0; i < 8 + 1; i++)
			{
				// Nine rows are styled ahead of time, four fixed items plus five disk slots,
				// whether or not data fills them. Even offsets take ColorTableBackOdd, so the
				// first data row uses the odd colour.
				FONT_COLOR(sheet, 1, rowNum + i, TABLE_COL_NUM, rowNum + i, reportFormatData.ColorTableText);

				if (i % 2 == 0)
				{
					BACK_COLOR(sheet, 1, rowNum + i, TABLE_COL_NUM, rowNum + i, reportFormatData.ColorTableBackOdd);
				}
				else
				{
					BACK_COLOR(sheet, 1, rowNum + i, TABLE_COL_NUM, rowNum + i, reportFormatData.ColorTableBackEven);
				}
				for (int j = 0; j < TABLE_COL_NUM; j++)
				{
					CENTERING(sheet, j + 1, rowNum + i);
				}
			}

			for (int i = 0; i < TABLE_COL_NUM; i++)
			{
				// Draws thin vertical lines on each column's edges over the nine rows, rowNum to
				// rowNum + 8.
				SIDE_LINE(sheet, i + 1, rowNum, i + 1, rowNum + 9 - 1, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
			}

			//----------
			//summary
			//----------
			string itemShortName = null;
			// Six chart series: index 0 is before-last average, 1 before-last maximum, 2 last
			// average, 3 last maximum, 4 current average and 5 current maximum. Each label is the
			// date, a line break and the caption in brackets.
			List<BarChartData> chartDataList = new List<BarChartData>();
			chartDataList.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateBeforeLast,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
			chartDataList.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateBeforeLast,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));
			chartDataList.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateLast,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
			chartDataList.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateLast,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));
			chartDataList.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateCurrent,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
			chartDataList.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateCurrent,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));

			// A second set with the same six labels collects the network figures for the second
			// chart.
			List<BarChartData> chartDataList2 = new List<BarChartData>();
			chartDataList2.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateBeforeLast,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
			chartDataList2.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateBeforeLast,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));
			chartDataList2.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateLast,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
			chartDataList2.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateLast,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));
			chartDataList2.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateCurrent,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"))));
			chartDataList2.Add(new BarChartData(string.Format("{0}\n({1})",
																	reportComparison.RepresentativeDateCurrent,
																	Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"))));

			//CPU使用率
			PRINT(sheet, 1, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CpuItemName"));
			// The item name is merged over columns 1 and 2, since this row has no sub-item in
			// column 2.
			COMBINE(sheet, 1, rowNum, 2, rowNum);
			// The short name is the bar's key within each series, and the colour is looked up from
			// it.
			itemShortName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CpuItemShortName");
			// Each checkup is filled only when its summary and this diagnosis exist. Otherwise its
			// two cells stay empty and no value joins that checkup's two series.
			if (reportComparison.ReportSummaryDataBeforeLast != null
				&& reportComparison.ReportSummaryDataBeforeLast.CpuDiagnosis != null)
			{
				// The escaped percent sign is literal text, so the value is not multiplied by 100:
				// 45.678 prints as 45.68%.
				PRINT(sheet, 3, rowNum, reportComparison.ReportSummaryDataBeforeLast.CpuDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 4, rowNum, reportComparison.ReportSummaryDataBeforeLast.CpuDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				chartDataList[0].AddValue(itemShortName, reportComparison.ReportSummaryDataBeforeLast.CpuDiagnosis.SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[1].AddValue(itemShortName, reportComparison.ReportSummaryDataBeforeLast.CpuDiagnosis.SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
			}
			// The last checkup goes to columns 5–6 and series 2 and 3.
			if (reportComparison.ReportSummaryDataLast != null
				&& reportComparison.ReportSummaryDataLast.CpuDiagnosis != null)
			{
				PRINT(sheet, 5, rowNum, reportComparison.ReportSummaryDataLast.CpuDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 6, rowNum, reportComparison.ReportSummaryDataLast.CpuDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				chartDataList[2].AddValue(itemShortName, reportComparison.ReportSummaryDataLast.CpuDiagnosis.SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[3].AddValue(itemShortName, reportComparison.ReportSummaryDataLast.CpuDiagnosis.SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
			}
			// The current checkup goes to columns 7–8 and series 4 and 5.
			if (reportComparison.ReportSummaryDataCurrent != null
				&& reportComparison.ReportSummaryDataCurrent.CpuDiagnosis != null)
			{
				PRINT(sheet, 7, rowNum, reportComparison.ReportSummaryDataCurrent.CpuDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 8, rowNum, reportComparison.ReportSummaryDataCurrent.CpuDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				chartDataList[4].AddValue(itemShortName, reportComparison.ReportSummaryDataCurrent.CpuDiagnosis.SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[5].AddValue(itemShortName, reportComparison.ReportSummaryDataCurrent.CpuDiagnosis.SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
			}
			// Each fixed item advances exactly one row, whether or not any checkup had data for
			// it.
			rowNum++;

			//メモリ使用率
			PRINT(sheet, 1, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "MemoryItemName"));
			COMBINE(sheet, 1, rowNum, 2, rowNum);
			itemShortName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "MemoryItemShortName");
			if (reportComparison.ReportSummaryDataBeforeLast != null
				&& reportComparison.ReportSummaryDataBeforeLast.MemoryDiagnosis != null)
			{
				PRINT(sheet, 3, rowNum, reportComparison.ReportSummaryDataBeforeLast.MemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 4, rowNum, reportComparison.ReportSummaryDataBeforeLast.MemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				chartDataList[0].AddValue(itemShortName, reportComparison.ReportSummaryDataBeforeLast.MemoryDiagnosis.SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[1].AddValue(itemShortName, reportComparison.ReportSummaryDataBeforeLast.MemoryDiagnosis.SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
			}
			if (reportComparison.ReportSummaryDataLast != null &&
				reportComparison.ReportSummaryDataLast.MemoryDiagnosis != null)
			{
				PRINT(sheet, 5, rowNum, reportComparison.ReportSummaryDataLast.MemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 6, rowNum, reportComparison.ReportSummaryDataLast.MemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				chartDataList[2].AddValue(itemShortName, reportComparison.ReportSummaryDataLast.MemoryDiagnosis.SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[3].AddValue(itemShortName, reportComparison.ReportSummaryDataLast.MemoryDiagnosis.SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
			}
			if (reportComparison.ReportSummaryDataCurrent != null
				&& reportComparison.ReportSummaryDataCurrent.MemoryDiagnosis != null)
			{
				PRINT(sheet, 7, rowNum, reportComparison.ReportSummaryDataCurrent.MemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 8, rowNum, reportComparison.ReportSummaryDataCurrent.MemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				chartDataList[4].AddValue(itemShortName, reportComparison.ReportSummaryDataCurrent.MemoryDiagnosis.SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[5].AddValue(itemShortName, reportComparison.ReportSummaryDataCurrent.MemoryDiagnosis.SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
			}
			rowNum++;

			//仮想メモリ使用率
			string itemName = null;
			string ItemShortName2 = null;
			// Linux machines use other label and short-name keys for this row. The values come
			// from VMemoryDiagnosis in both cases.
			if (reportFormatData.MachineType == ReportFormatData.InstanceType.Linux)
			{
				itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemNameLinux");
				ItemShortName2 = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemShortNameLinux");
			}
			else
			{
				itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemName");
				ItemShortName2 = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "VMemoryItemShortName");
			}
			PRINT(sheet, 1, rowNum, itemName);
			COMBINE(sheet, 1, rowNum, 2, rowNum);
			itemShortName = ItemShortName2;
			if (reportComparison.ReportSummaryDataBeforeLast != null
				&& reportComparison.ReportSummaryDataBeforeLast.VMemoryDiagnosis != null)
			{
				PRINT(sheet, 3, rowNum, reportComparison.ReportSummaryDataBeforeLast.VMemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 4, rowNum, reportComparison.ReportSummaryDataBeforeLast.VMemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				chartDataList[0].AddValue(itemShortName, reportComparison.ReportSummaryDataBeforeLast.VMemoryDiagnosis.SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[1].AddValue(itemShortName, reportComparison.ReportSummaryDataBeforeLast.VMemoryDiagnosis.SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
			}
			if (reportComparison.ReportSummaryDataLast != null
				&& reportComparison.ReportSummaryDataLast.VMemoryDiagnosis != null)
			{
				PRINT(sheet, 5, rowNum, reportComparison.ReportSummaryDataLast.VMemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 6, rowNum, reportComparison.ReportSummaryDataLast.VMemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				chartDataList[2].AddValue(itemShortName, reportComparison.ReportSummaryDataLast.VMemoryDiagnosis.SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[3].AddValue(itemShortName, reportComparison.ReportSummaryDataLast.VMemoryDiagnosis.SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
			}
			if (reportComparison.ReportSummaryDataCurrent != null
				&& reportComparison.ReportSummaryDataCurrent.VMemoryDiagnosis != null)
			{
				PRINT(sheet, 7, rowNum, reportComparison.ReportSummaryDataCurrent.VMemoryDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 8, rowNum, reportComparison.ReportSummaryDataCurrent.VMemoryDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				chartDataList[4].AddValue(itemShortName, reportComparison.ReportSummaryDataCurrent.VMemoryDiagnosis.SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[5].AddValue(itemShortName, reportComparison.ReportSummaryDataCurrent.VMemoryDiagnosis.SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
			}
			rowNum++;

			//HDD負荷
			PRINT(sheet, 1, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemName"));
			COMBINE(sheet, 1, rowNum, 2, rowNum);
			// Shrinks the name to fit the merged cell instead of letting it overflow.
			SHRINK_TO_FIT(sheet, 1, rowNum, true);
			itemShortName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddStressItemShortName");
			if (reportComparison.ReportSummaryDataBeforeLast != null
				&& reportComparison.ReportSummaryDataBeforeLast.HddStressDiagnosis != null)
			{
				PRINT(sheet, 3, rowNum, reportComparison.ReportSummaryDataBeforeLast.HddStressDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 4, rowNum, reportComparison.ReportSummaryDataBeforeLast.HddStressDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				double valueAvarage = reportComparison.ReportSummaryDataBeforeLast.HddStressDiagnosis.SummaryData.ValueAvarage;
				double valueMax = reportComparison.ReportSummaryDataBeforeLast.HddStressDiagnosis.SummaryData.ValueMax;
				// Chart values are capped at 100, while the cells keep the raw figure: a maximum
				// of 135.2 prints as 135.20% but adds a bar of 100.
				valueAvarage = (valueAvarage > 100) ? 100 : valueAvarage;
				valueMax = (valueMax > 100) ? 100 : valueMax;
				chartDataList[0].AddValue(itemShortName, valueAvarage, GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[1].AddValue(itemShortName, valueMax, GetCheckupComparisonColorFromString(itemShortName));
			}
			if (reportComparison.ReportSummaryDataLast != null
				&& reportComparison.ReportSummaryDataLast.HddStressDiagnosis != null)
			{
				PRINT(sheet, 5, rowNum, reportComparison.ReportSummaryDataLast.HddStressDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 6, rowNum, reportComparison.ReportSummaryDataLast.HddStressDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				double valueAvarage = reportComparison.ReportSummaryDataLast.HddStressDiagnosis.SummaryData.ValueAvarage;
				double valueMax = reportComparison.ReportSummaryDataLast.HddStressDiagnosis.SummaryData.ValueMax;
				valueAvarage = (valueAvarage > 100) ? 100 : valueAvarage;
				valueMax = (valueMax > 100) ? 100 : valueMax;
				chartDataList[2].AddValue(itemShortName, valueAvarage, GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[3].AddValue(itemShortName, valueMax, GetCheckupComparisonColorFromString(itemShortName));
			}
			if (reportComparison.ReportSummaryDataCurrent != null
				&& reportComparison.ReportSummaryDataCurrent.HddStressDiagnosis != null)
			{
				PRINT(sheet, 7, rowNum, reportComparison.ReportSummaryDataCurrent.HddStressDiagnosis.SummaryData.ValueAvarage.ToString("0.00\\%"));
				PRINT(sheet, 8, rowNum, reportComparison.ReportSummaryDataCurrent.HddStressDiagnosis.SummaryData.ValueMax.ToString("0.00\\%"));
				double valueAvarage = reportComparison.ReportSummaryDataCurrent.HddStressDiagnosis.SummaryData.ValueAvarage;
				double valueMax = reportComparison.ReportSummaryDataCurrent.HddStressDiagnosis.SummaryData.ValueMax;
				valueAvarage = (valueAvarage > 100) ? 100 : valueAvarage;
				valueMax = (valueMax > 100) ? 100 : valueMax;
				chartDataList[4].AddValue(itemShortName, valueAvarage, GetCheckupComparisonColorFromString(itemShortName));
				chartDataList[5].AddValue(itemShortName, valueMax, GetCheckupComparisonColorFromString(itemShortName));
			}
			rowNum++;

			//ディスク使用率
			PRINT(sheet, 1, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddItemName"));
			// The disk label covers column 1 over the five disk slots, and each disk's device ID
			// goes in column 2 of its own row.
			COMBINE(sheet, 1, rowNum, 1, rowNum + 4);
			SHRINK_TO_FIT(sheet, 1, rowNum, true);

			// Counts the disks that got a row; at most five are shown.
			var dispHddNum = 0;
			// Disks come from the current checkup's list, so a disk known only to earlier checkups
			// gets no row. Each disk is matched in every checkup by DeviceID.
			foreach (var diskInfo in reportComparison.ReportSummaryDataCurrent.diskInfoList)
			{
				// The short name is built from a template with the device ID filled in, so each
				// disk has its own bar key.
				itemShortName = String.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HddItemShortName"),
												diskInfo.DeviceID);

				// The row is kept only if some checkup has figures for this disk. Otherwise rowNum
				// stays put and the next disk uses the same row.
				bool isExistData = false;
				if (reportComparison.ReportSummaryDataBeforeLast != null
					&& reportComparison.ReportSummaryDataBeforeLast.HddUsedDiagnosisList.ContainsKey(diskInfo.DeviceID))
				{
					PRINT(sheet, 3, rowNum, reportComparison.ReportSummaryDataBeforeLast.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueAvarage.ToString("0.00\\%"));
					PRINT(sheet, 4, rowNum, reportComparison.ReportSummaryDataBeforeLast.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueMax.ToString("0.00\\%"));
					chartDataList[0].AddValue(itemShortName, reportComparison.ReportSummaryDataBeforeLast.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
					chartDataList[1].AddValue(itemShortName, reportComparison.ReportSummaryDataBeforeLast.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
					isExistData = true;
				}
				if (reportComparison.ReportSummaryDataLast != null
					&& reportComparison.ReportSummaryDataLast.HddUsedDiagnosisList.ContainsKey(diskInfo.DeviceID))
				{
					PRINT(sheet, 5, rowNum, reportComparison.ReportSummaryDataLast.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueAvarage.ToString("0.00\\%"));
					PRINT(sheet, 6, rowNum, reportComparison.ReportSummaryDataLast.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueMax.ToString("0.00\\%"));
					chartDataList[2].AddValue(itemShortName, reportComparison.ReportSummaryDataLast.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
					chartDataList[3].AddValue(itemShortName, reportComparison.ReportSummaryDataLast.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
					isExistData = true;
				}
				if (reportComparison.ReportSummaryDataCurrent != null
					&& reportComparison.ReportSummaryDataCurrent.HddUsedDiagnosisList.ContainsKey(diskInfo.DeviceID))
				{
					PRINT(sheet, 7, rowNum, reportComparison.ReportSummaryDataCurrent.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueAvarage.ToString("0.00\\%"));
					PRINT(sheet, 8, rowNum, reportComparison.ReportSummaryDataCurrent.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueMax.ToString("0.00\\%"));
					chartDataList[4].AddValue(itemShortName, reportComparison.ReportSummaryDataCurrent.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueAvarage,
										GetCheckupComparisonColorFromString(itemShortName));
					chartDataList[5].AddValue(itemShortName, reportComparison.ReportSummaryDataCurrent.HddUsedDiagnosisList[diskInfo.DeviceID].SummaryData.ValueMax,
										GetCheckupComparisonColorFromString(itemShortName));
					isExistData = true;
				}
				if (isExistData)
				{
					PRINT(sheet, 2, rowNum, diskInfo.DeviceID);
					SHRINK_TO_FIT(sheet, 2, rowNum, true);
					dispHddNum++;
					rowNum++;
				}
				// Stops after the fifth shown disk, so disk rows never run past the nine reserved
				// rows.
				if (dispHddNum >= 5)
					break;
			}
			// Pads up to the full five disk slots so the table always ends on the same row. With
			// two disks shown, the loop added 2 rows and 3 are added here.
			rowNum += 5 - dispHddNum;

			//----------
			//格子線
			//----------
			BORDER(sheet, 1, tableStartRowNum, TABLE_COL_NUM, rowNum - 1, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlMedium,
					reportFormatData.ColorTableLine);

			//----------
			//サマリグラフ
			//----------
			foreach (var chartData in chartDataList)
			{
				// Divides each first-chart value by its series' value count, so a series' values
				// then add up to their mean. With four items at 40, 60, 20 and 80, the values
				// become 10, 15, 5 and 20. The network series are not divided.
				for (int i = 0; i < chartData.ValueList.Count; i++)
				{
					chartData.ValueList[i] /= chartData.ValueList.Count;
				}
			}

			{
				// Draws the chart at 864 by 446. AddPicture below reads it from GetImageFilePath
				// and embeds it in the workbook rather than linking to the file.
				BarChart barChart = new BarChart(864, 446, BarChart.Direction.VERTICAL, BarChart.LegendPosition.NONE);
				barChart.CaptionColor = Property.ColorText;
				barChart.BackGroundColor = Color.FromArgb(reportFormatData.ColorBack);
				barChart.LineColor = Color.FromArgb(reportFormatData.ColorBarChartLine);
				barChart.BackColor1= Color.FromArgb(reportFormatData.ColorBarChartBack1);
				barChart.BackColor2 = Color.FromArgb(reportFormatData.ColorBarChartBack2);
				barChart.FontName = reportFormatData.FontName;
				barChart.Draw(null, chartDataList);

				// The target area is columns 3–8 over 15 rows, starting at the current row.
				var rangeP = RANGE(sheet, 3, rowNum, 8, rowNum + 14);
				// The image starts 4% of the area's width to the left of it and is 104% as wide,
				// with its height scaled to keep the image's proportions. For an area 400 points
				// wide, left moves 16 points, width is 416 and height is 416 × 446 / 864, about
				// 215.
				var ImageLeft = (float)rangeP.Left -(float)rangeP.Width * 0.04f;
				var ImageTop = (float)rangeP.Top;
				var ImageWidth = (float)rangeP.Width * 1.04f;
				var ImageHeight = barChart.GetImage().Height * ImageWidth / barChart.GetImage().Width;
				sheet.Shapes.AddPicture(barChart.GetImageFilePath(), Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, ImageLeft, ImageTop, ImageWidth, ImageHeight);
				// The next lines must stay in this order: each uses the chart's height or width
				// before it is overwritten with the legend's.
				ImageTop += (ImageHeight * 0.05f);
				// The legend is scaled by the same factor as the chart, 416 / 864 in that example,
				// and placed 5% of the chart's height lower.
				ImageWidth = barChart.GetLegendImage().Width * ImageWidth / barChart.GetImage().Width;
				ImageHeight = barChart.GetLegendImage().Height * ImageHeight / barChart.GetImage().Height;
				// The legend then sits wholly to the left of the chart, ending where the chart
				// begins.
				ImageLeft -= ImageWidth;
				sheet.Shapes.AddPicture(barChart.GetLegendImageFilePath(), Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, ImageLeft, ImageTop, ImageWidth, ImageHeight);
				// Moves past the chart area. The 18-point spacer row below lands on the area's
				// last row.
				rowNum += 14;
			}

			//-----------
			//ネットワーク
			//-----------
			//空行
			ROW_HEIGHT(sheet, rowNum, 18);
			// The network section repeats the first table's caption, gap and two-row header
			// layout.
			rowNum++;

			//-----------
			//診断結果
			//-----------
			FONT_SIZE(sheet, 1, rowNum, 11);
			FONT_BOLD(sheet, 1, rowNum);
			FONT_COLOR(sheet, 1, rowNum, TABLE_COL_NUM, rowNum, reportFormatData.ColorCaptionText);
			BACK_COLOR(sheet, 1, rowNum, TABLE_COL_NUM, rowNum, reportFormatData.ColorCaptionBack);
			PRINT(sheet, 1, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NetworkDiagnosis"));
			RANGE(sheet, 1, rowNum).Rows.AutoFit();
			rowNum++;
			//空行
			ROW_HEIGHT(sheet, rowNum, 6);
			rowNum++;

			//----------
			//column title1
			//----------
			tableStartRowNum = rowNum;

			FONT_COLOR(sheet, 1, rowNum, TABLE_COL_NUM, rowNum + 1, reportFormatData.ColorTableHeaderText);
			BACK_COLOR(sheet, 1, rowNum, TABLE_COL_NUM, rowNum + 1, reportFormatData.ColorTableHeaderBack);
			PRINT(sheet, 1, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.Summary, "HeaderExaminationItem"));
			BORDER(sheet, 1, rowNum, 2, rowNum + 1, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			COMBINE(sheet, 1, rowNum, 2, rowNum + 1);
			CENTERING(sheet, 1, rowNum);

			PRINT(sheet, 3, rowNum, reportComparison.RepresentativeDateBeforeLast);
			BORDER(sheet, 3, rowNum, 3, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			COMBINE(sheet, 3, rowNum, 4, rowNum);
			CENTERING(sheet, 3, rowNum);

			PRINT(sheet, 5, rowNum, reportComparison.RepresentativeDateLast);
			BORDER(sheet, 5, rowNum, 5, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			COMBINE(sheet, 5, rowNum, 6, rowNum);
			CENTERING(sheet, 5, rowNum);

			PRINT(sheet, 7, rowNum, reportComparison.RepresentativeDateCurrent);
			BORDER(sheet, 7, rowNum, 7, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			COMBINE(sheet, 7, rowNum, 8, rowNum);
			CENTERING(sheet, 7, rowNum);

			rowNum++;
			//----------
			//column title2
			//----------
			PRINT(sheet, 3, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"));
			BORDER(sheet, 3, rowNum, 3, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 3, rowNum);
			PRINT(sheet, 4, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"));
			BORDER(sheet, 4, rowNum, 4, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 4, rowNum);

			PRINT(sheet, 5, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"));
			BORDER(sheet, 5, rowNum, 5, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 5, rowNum);
			PRINT(sheet, 6, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"));
			BORDER(sheet, 6, rowNum, 6, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 6, rowNum);

			PRINT(sheet, 7, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderAverage"));
			BORDER(sheet, 7, rowNum, 7, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 7, rowNum);
			PRINT(sheet, 8, rowNum, Comment.GetCommentTextString(CommentTemplate.Type.CheckupComparison, "HeaderMax"));
			BORDER(sheet, 8, rowNum, 8, rowNum, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			CENTERING(sheet, 8, rowNum);

			rowNum++;
			//----------
			//fix data
			//----------
			for (int i = 0; i < 8; i++)
			{
				// Eight rows are reserved and styled with the same alternating colours; all of
				// them are slots for adapter items.
				FONT_COLOR(sheet, 1, rowNum + i, TABLE_COL_NUM, rowNum + i, reportFormatData.ColorTableText);

				if (i % 2 == 0)
				{
					BACK_COLOR(sheet, 1, rowNum + i, TABLE_COL_NUM, rowNum + i, reportFormatData.ColorTableBackOdd);
				}
				else
				{
					BACK_COLOR(sheet, 1, rowNum + i, TABLE_COL_NUM, rowNum + i, reportFormatData.ColorTableBackEven);
				}
				for (int j = 0; j < TABLE_COL_NUM; j++)
				{
					CENTERING(sheet, j + 1, rowNum + i);
				}
			}

			for (int i = 0; i < TABLE_COL_NUM; i++)
			{
				// Draws column lines over the eight rows, rowNum to rowNum + 7.
				SIDE_LINE(sheet, i + 1, rowNum, i + 1, rowNum + 8 - 1, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
					reportFormatData.ColorTableLine);
			}

			// The adapter number is shown as NIC1, NIC2 and so on. It advances only after an
			// adapter that added rows.
			var nicIndexCount = 0;
			{
				// itemCount counts rows written so far across all adapters, up to 8. itemCountPrev
				// holds the count from before the current adapter.
				var itemCount = 0;
				var itemCountPrev = itemCount;
				// Only the first two adapters of the current checkup are examined. With one
				// adapter loadCount is 1; with none the loop is skipped.
				var loadCount = 2;
				if (reportComparison.ReportSummaryDataCurrent.NicNameList.Count < 2)
					loadCount = reportComparison.ReportSummaryDataCurrent.NicNameList.Count;
				for (int lcnt = 0; lcnt < loadCount; lcnt++)
				{
					// The adapter is matched in the earlier checkups by this name.
					var nicName = reportComparison.ReportSummaryDataCurrent.NicNameList[lcnt];
					var startRowNum = rowNum;

					var nicIndex = "NIC" + (nicIndexCount + 1);
					var needInDiagnosis = false;
					var needOutDiagnosis = false;
					// Five candidate rows per adapter: 0 incoming, 1 outgoing, 2 total, 3 incoming
					// errors and 4 outgoing errors.
					for (int cpnt = 0; cpnt < 5; cpnt++)
					{
						DiagnosisData itemDataBeforeLast = null;
						DiagnosisData itemDataLast = null;
						DiagnosisData itemData = null;

						var unitSymbol1 = "";
						var unitSymbol2 = "";
						var unitSymbol3 = "";
						itemName = null;
						// Each case looks the adapter up in the matching map of each checkup and
						// takes that checkup's own unit symbol.
						switch (cpnt)
						{
							case 0:
								if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.NicUsedInMap.ContainsKey(nicName))
								{
									itemDataBeforeLast = reportComparison.ReportSummaryDataBeforeLast.NicUsedInMap[nicName];
								}
								if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.NicUsedInMap.ContainsKey(nicName))
								{
									itemDataLast = reportComparison.ReportSummaryDataLast.NicUsedInMap[nicName];
								}
								if (reportComparison.ReportSummaryDataCurrent.NicUsedInMap.ContainsKey(nicName))
								{
									itemData = reportComparison.ReportSummaryDataCurrent.NicUsedInMap[nicName];
								}
								if (itemDataBeforeLast != null) unitSymbol1 = itemDataBeforeLast.Information.WatchUnitSymbol;
								if (itemDataLast != null) unitSymbol2 = itemDataLast.Information.WatchUnitSymbol;
								if (itemData != null) unitSymbol3 = itemData.Information.WatchUnitSymbol;
								// When no checkup has this figure, continue moves straight to the
								// next candidate, which also skips the eight-row check below.
								if (itemDataBeforeLast == null && itemDataLast == null && itemData == null) continue;
								itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInItemName");
								itemShortName = String.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInItemShortName"), nicIndex);
								needInDiagnosis = true;
								break;
							case 1:
								if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.NicUsedOutMap.ContainsKey(nicName))
								{
									itemDataBeforeLast = reportComparison.ReportSummaryDataBeforeLast.NicUsedOutMap[nicName];
								}
								if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.NicUsedOutMap.ContainsKey(nicName))
								{
									itemDataLast = reportComparison.ReportSummaryDataLast.NicUsedOutMap[nicName];
								}
								if (reportComparison.ReportSummaryDataCurrent.NicUsedOutMap.ContainsKey(nicName))
								{
									itemData = reportComparison.ReportSummaryDataCurrent.NicUsedOutMap[nicName];
								}
								if (itemDataBeforeLast != null) unitSymbol1 = itemDataBeforeLast.Information.WatchUnitSymbol;
								if (itemDataLast != null) unitSymbol2 = itemDataLast.Information.WatchUnitSymbol;
								if (itemData != null) unitSymbol3 = itemData.Information.WatchUnitSymbol;
								if (itemDataBeforeLast == null && itemDataLast == null && itemData == null) continue;
								itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutItemName");
								itemShortName = String.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutItemShortName"), nicIndex);
								needOutDiagnosis = true;
								break;
							case 2:
								// The total row appears only when incoming and outgoing did not
								// both appear. It has no empty check, so when no checkup has total
								// data it still gets a row holding only its labels.
								if (!needInDiagnosis || !needOutDiagnosis)
								{
									if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.NicUsedTotalMap.ContainsKey(nicName))
									{
										itemDataBeforeLast = reportComparison.ReportSummaryDataBeforeLast.NicUsedTotalMap[nicName];
									}
									if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.NicUsedTotalMap.ContainsKey(nicName))
									{
										itemDataLast = reportComparison.ReportSummaryDataLast.NicUsedTotalMap[nicName];
									}
									if (reportComparison.ReportSummaryDataCurrent.NicUsedTotalMap.ContainsKey(nicName))
									{
										itemData = reportComparison.ReportSummaryDataCurrent.NicUsedTotalMap[nicName];
									}
									if (itemDataBeforeLast != null) unitSymbol1 = itemDataBeforeLast.Information.WatchUnitSymbol;
									if (itemDataLast != null) unitSymbol2 = itemDataLast.Information.WatchUnitSymbol;
									if (itemData != null) unitSymbol3 = itemData.Information.WatchUnitSymbol;
									itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicItemName");
									itemShortName = String.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicItemShortName"), nicIndex);
								}
								break;
							case 3:
								if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.NicErrsInMap.ContainsKey(nicName))
								{
									itemDataBeforeLast = reportComparison.ReportSummaryDataBeforeLast.NicErrsInMap[nicName];
								}
								if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.NicErrsInMap.ContainsKey(nicName))
								{
									itemDataLast = reportComparison.ReportSummaryDataLast.NicErrsInMap[nicName];
								}
								if (reportComparison.ReportSummaryDataCurrent.NicErrsInMap.ContainsKey(nicName))
								{
									itemData = reportComparison.ReportSummaryDataCurrent.NicErrsInMap[nicName];
								}
								if (itemDataBeforeLast != null) unitSymbol1 = itemDataBeforeLast.Information.WatchUnitSymbol;
								if (itemDataLast != null) unitSymbol2 = itemDataLast.Information.WatchUnitSymbol;
								if (itemData != null) unitSymbol3 = itemData.Information.WatchUnitSymbol;
								if (itemDataBeforeLast == null && itemDataLast == null && itemData == null) continue;
								itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInLossItemName");
								itemShortName = String.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInLossItemShortName"), nicIndex);
								break;
							case 4:
								if (reportComparison.ReportSummaryDataBeforeLast != null && reportComparison.ReportSummaryDataBeforeLast.NicErrsOutMap.ContainsKey(nicName))
								{
									itemDataBeforeLast = reportComparison.ReportSummaryDataBeforeLast.NicErrsOutMap[nicName];
								}
								if (reportComparison.ReportSummaryDataLast != null && reportComparison.ReportSummaryDataLast.NicErrsOutMap.ContainsKey(nicName))
								{
									itemDataLast = reportComparison.ReportSummaryDataLast.NicErrsOutMap[nicName];
								}
								if (reportComparison.ReportSummaryDataCurrent.NicErrsOutMap.ContainsKey(nicName))
								{
									itemData = reportComparison.ReportSummaryDataCurrent.NicErrsOutMap[nicName];
								}
								if (itemDataBeforeLast != null) unitSymbol1 = itemDataBeforeLast.Information.WatchUnitSymbol;
								if (itemDataLast != null) unitSymbol2 = itemDataLast.Information.WatchUnitSymbol;
								if (itemData != null) unitSymbol3 = itemData.Information.WatchUnitSymbol;
								if (itemDataBeforeLast == null && itemDataLast == null && itemData == null) continue;
								itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutLossItemName");
								itemShortName = String.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutLossItemShortName"), nicIndex);
								break;
						}
						// A row is written only when a case set itemName. Case 2 leaves it null
						// when both directions were shown.
						if (!string.IsNullOrEmpty(itemName))
						{
							// Column 1 reads, for example, "NIC1" on one line and "(eth0)" below
							// it, with the first nicIndex.Length characters in bold. It is written
							// on every row of the adapter before those rows are merged.
							PRINT(sheet, 1, rowNum, String.Format("{1}\n({0})", nicName, nicIndex));
							CHARACTERS(sheet, 1, rowNum, 1, nicIndex.Length).Font.Bold = true;
							CENTER_TOP(sheet, 1, rowNum);
							WRAP_TEXT(sheet, 1, rowNum, true);
							// Column 2 holds the item name, because adapter rows use column 1 for
							// the adapter.
							PRINT(sheet, 2, rowNum, itemName);
							if (itemDataBeforeLast != null)
							{
								// Values show two decimals followed by that checkup's unit: 12.5
								// with unit KB/s prints as 12.50KB/s.
								PRINT(sheet, 3, rowNum, itemDataBeforeLast.SummaryData.ValueAvarage.ToString("0.00") + unitSymbol1);
								PRINT(sheet, 4, rowNum, itemDataBeforeLast.SummaryData.ValueMax.ToString("0.00") + unitSymbol1);
								// Network bars go to the second series set without the cap or
								// division used for the first chart.
								chartDataList2[0].AddValue(itemShortName, itemDataBeforeLast.SummaryData.ValueAvarage,
											GetCheckupComparisonColorFromString(itemShortName));
								chartDataList2[1].AddValue(itemShortName, itemDataBeforeLast.SummaryData.ValueMax,
											GetCheckupComparisonColorFromString(itemShortName));
							}
							if (itemDataLast != null)
							{
								PRINT(sheet, 5, rowNum, itemDataLast.SummaryData.ValueAvarage.ToString("0.00") + unitSymbol2);
								PRINT(sheet, 6, rowNum, itemDataLast.SummaryData.ValueMax.ToString("0.00") + unitSymbol2);
								chartDataList2[2].AddValue(itemShortName, itemDataLast.SummaryData.ValueAvarage,
											GetCheckupComparisonColorFromString(itemShortName));
								chartDataList2[3].AddValue(itemShortName, itemDataLast.SummaryData.ValueMax,
											GetCheckupComparisonColorFromString(itemShortName));
							}
							if (itemData != null)
							{
								PRINT(sheet, 7, rowNum, itemData.SummaryData.ValueAvarage.ToString("0.00") + unitSymbol3);
								PRINT(sheet, 8, rowNum, itemData.SummaryData.ValueMax.ToString("0.00") + unitSymbol3);
								chartDataList2[4].AddValue(itemShortName, itemData.SummaryData.ValueAvarage,
											GetCheckupComparisonColorFromString(itemShortName));
								chartDataList2[5].AddValue(itemShortName, itemData.SummaryData.ValueMax,
											GetCheckupComparisonColorFromString(itemShortName));
							}
							rowNum++;
							// itemCount reaches at most 8. The check below then ends the candidate
							// loop, and the check after the merge ends the adapter loop.
							itemCount++;
						}
						if (itemCount >= 8)
							break;
					}
					// Merges column 1 over this adapter's rows, if it added any.
					if ((rowNum - startRowNum) > 0)
					{
						COMBINE(sheet, 1, startRowNum, 1, rowNum - 1);
						// While the table is not full, a thin line under columns 1–8 of the
						// adapter's last row separates it from the next adapter. At eight rows,
						// the medium border drawn after the loop closes the table.
						if (itemCount < 8)
						{
							UNDERLINE(sheet, 1, 8, rowNum - 1, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin,
							reportFormatData.ColorTableLine);
						}
					}
					if (itemCount >= 8)
						break;
					// For example, if the first adapter added no rows, the second one is labelled
					// NIC1.
					if ((itemCount - itemCountPrev) > 0)
						nicIndexCount++;
					itemCountPrev = itemCount;
				}
				// Pads to eight rows so the table's bottom and the chart below land at a fixed
				// place: with five rows written, 3 are added.
				rowNum += 8 - itemCount;
			}

			//----------
			//格子線
			//----------
			BORDER(sheet, 1, tableStartRowNum, TABLE_COL_NUM, rowNum - 1, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlMedium,
					reportFormatData.ColorTableLine);

			//----------
			//サマリグラフ
			//----------
			{
				// The second chart uses the first chart's size, colours and placement, drawn from
				// the network series.
				BarChart barChart = new BarChart(864, 446, BarChart.Direction.VERTICAL, BarChart.LegendPosition.NONE);
				barChart.CaptionColor = Property.ColorText;
				barChart.BackGroundColor = Color.FromArgb(reportFormatData.ColorBack);
				barChart.LineColor = Color.FromArgb(reportFormatData.ColorBarChartLine);
				barChart.BackColor1 = Color.FromArgb(reportFormatData.ColorBarChartBack1);
				barChart.BackColor2 = Color.FromArgb(reportFormatData.ColorBarChartBack2);
				barChart.FontName = reportFormatData.FontName;
				barChart.Draw(null, chartDataList2);

				var rangeP = RANGE(sheet, 3, rowNum, 8, rowNum + 14);
				var ImageLeft = (float)rangeP.Left - (float)rangeP.Width * 0.04f;
				var ImageTop = (float)rangeP.Top;
				var ImageWidth = (float)rangeP.Width * 1.04f;
				var ImageHeight = barChart.GetImage().Height * ImageWidth / barChart.GetImage().Width;
				sheet.Shapes.AddPicture(barChart.GetImageFilePath(), Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, ImageLeft, ImageTop, ImageWidth, ImageHeight);
				ImageTop += (ImageHeight * 0.05f);
				ImageWidth = barChart.GetLegendImage().Width * ImageWidth / barChart.GetImage().Width;
				ImageHeight = barChart.GetLegendImage().Height * ImageHeight / barChart.GetImage().Height;
				ImageLeft -= ImageWidth;
				sheet.Shapes.AddPicture(barChart.GetLegendImageFilePath(), Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, ImageLeft, ImageTop, ImageWidth, ImageHeight);

				// Leaves rowNum past the chart area, though nothing further is written.
				rowNum += 14;
			}

			// Reached whenever the argument was not null.
			return true;
		}
	}
}
