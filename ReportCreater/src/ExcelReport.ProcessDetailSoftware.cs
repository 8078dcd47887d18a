/*
 * Writes three more sheets of the Excel report and starts a fourth. OutputProcessDetail places
 * caption rows and embedded chart images for CPU, memory, I/O and an optional network chart, then
 * adds a page break and one table per process-detail list. OutputSoftware writes a numbered table
 * of installed software, marking added and deleted entries. OutputSummary sets up the summary
 * sheet and calls four part writers in a fixed order. Each output method gets its sheet with
 * GetWorkSheet and runs its Setup routine first (name, base cell styles, evaluation background,
 * printed header/footer). It then moves the row counter `no` down the sheet.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using MSO = Microsoft.Office.Core;
using System.IO;
using System.Security.Authentication;

namespace ReportCreater {
	internal partial class ExcelReport : ReportBase {

		/// <summary>
		/// Output process detail.
		/// </summary>
		/// <param name="chartCpu">Chart for cpu.</param>
		/// <param name="chartMemory">Chart for memory.</param>
		/// <param name="chartIo">Chart for io.</param>
		/// <param name="chartNetwork">Chart for network.</param>
		/// <param name="processDetailInfoListList">Process detail information list.</param>
		/// <returns>True:Success, False: Failure.</returns>
		public override bool OutputProcessDetail(
			LineChart        chartCpu,
			LineChart        chartMemory,
			LineChart        chartIo,
			LineChart        chartNetwork,
			List<ProcessDetailInfoList> processDetailInfoListList)
		{

			// The network chart may be null, in which case its section is skipped. The other three
			// charts are required: if any is missing, the method returns false before any sheet is
			// touched.
			if (chartCpu == null || chartMemory == null || chartIo == null)
				return false;

			// セットアップ
			Excel.Worksheet sheet = this.GetWorkSheet("ProcessDetail");
			SetupForProcessDetail(sheet);

			// `no` is the current sheet row for everything this method writes.
			int no = 1;

			// カラム幅
			RANGE(sheet, 1, no).ColumnWidth = 40;
			// Widths set through a row-1 cell apply to whole columns: column 1 (40) for names,
			// columns 2–4 (15) for values. The setup sets every other column to 2.
			RANGE(sheet, 2, no).ColumnWidth = 15;
			RANGE(sheet, 3, no).ColumnWidth = 15;
			RANGE(sheet, 4, no).ColumnWidth = 15;

			// 見出し
			FONT_SIZE(sheet, 1, no, 18);
			FONT_BOLD(sheet, 1, no);
			
			FONT_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorCaptionText);
			BACK_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorCaptionBack);

			PRINT(sheet, 1, no, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "Title"));
			RANGE(sheet, 1, no).Rows.AutoFit();
			no++;

			// Row 2 is an 18-point spacer, so the CPU caption lands on row 3.
			ROW_HEIGHT(sheet, no, 18);
			no++;

			// cpu
			FONT_SIZE(sheet, 1, no, 11);
			FONT_BOLD(sheet, 1, no);

			FONT_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorCaptionText);
			BACK_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorCaptionBack);

			// The caption template takes the unit as {0}: "%" for CPU, "MB" for memory, "B/s" for
			// I/O.
			PRINT(sheet, 1, no, string.Format(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "CpuCaption"), "%"));
			RANGE(sheet, 1, no).Rows.AutoFit();
			no++;

			// addRow is the number of section rows given to the comment: 3 when comments are
			// shown, otherwise 0. The picture range shrinks by the same amount, so each chart
			// section keeps the same height.
			int addRow = 0;
			if (Property.DisplayCommentInOtherChart) {
				addRow = 3;
				PRINT(sheet, 1, no, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "CpuComment"));
				LEFT_TOP    (sheet, 1, no);
				WRAP_TEXT   (sheet, 1, no, true);
				// The comment is merged over columns 1–4 and its three rows, then aligned top-left
				// and wrapped.
				COMBINE     (sheet, 1, no, 4, no + addRow - 1);
				no += addRow;
			}

			// The picture covers rows `no` through no+11-addRow. Trace: with the caption on row 3,
			// no is 4. Without a comment, the picture covers rows 4–15 and no becomes 16. With a
			// comment, rows 4–6 hold the comment, the picture covers rows 7–15, and no becomes 7+9
			// = 16. Either way, row 16 is an 11-point gap and the next caption sits on row 17.
			Excel.Range range = RANGE(sheet, 1, no, 4, no + 11 - addRow);
			// Range geometry comes back from COM as a boxed double in points, so it is unboxed to
			// double before narrowing to float.
			float left   = (float)(double)range.Left;
			float top    = (float)(double)range.Top;
			float width  = (float)(double)range.Width;
			float height = (float)(double)range.Height;
			// LinkToFile false and SaveWithDocument true embed the chart image file in the
			// workbook, at the range's position and size.
			sheet.Shapes.AddPicture(chartCpu.GetImageFilePath(), MSO.MsoTriState.msoFalse, MSO.MsoTriState.msoTrue, left, top, width, height);
			no += 11 - addRow + 1;
			ROW_HEIGHT(sheet, no, 11);
			no ++;

			// memory
			FONT_SIZE(sheet, 1, no, 11);
			FONT_BOLD(sheet, 1, no);

			FONT_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorCaptionText);
			BACK_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorCaptionBack);

			// The memory section repeats the CPU layout with the "MB" unit. addRow keeps its
			// earlier value unless comments are shown.
			PRINT(sheet, 1, no, string.Format(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "MemoryCaption"), "MB"));
			RANGE(sheet, 1, no).Rows.AutoFit();
			no++;

			if (Property.DisplayCommentInOtherChart) {
				addRow = 3;
				PRINT(sheet, 1, no, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "MemoryComment"));
				LEFT_TOP    (sheet, 1, no);
				WRAP_TEXT   (sheet, 1, no, true);
				COMBINE     (sheet, 1, no, 4, no + addRow - 1);
				no += addRow;
			}

			range = RANGE(sheet, 1, no, 4, no + 11 - addRow);
			left   = (float)(double)range.Left;
			top    = (float)(double)range.Top;
			width  = (float)(double)range.Width;
			height = (float)(double)range.Height;
			sheet.Shapes.AddPicture(chartMemory.GetImageFilePath(), MSO.MsoTriState.msoFalse, MSO.MsoTriState.msoTrue, left, top, width, height);
			no += 11 - addRow + 1;
			ROW_HEIGHT(sheet, no, 11);
			no ++;

			// data io
			FONT_SIZE(sheet, 1, no, 11);
			FONT_BOLD(sheet, 1, no);

			FONT_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorCaptionText);
			BACK_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorCaptionBack);

			PRINT(sheet, 1, no, string.Format(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "IOCaption"), "B/s"));
			RANGE(sheet, 1, no).Rows.AutoFit();
			no++;

			if (Property.DisplayCommentInOtherChart) {
				addRow = 3;
				PRINT(sheet, 1, no, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "IOComment"));
				LEFT_TOP    (sheet, 1, no);
				WRAP_TEXT   (sheet, 1, no, true);
				COMBINE     (sheet, 1, no, 4, no + addRow - 1);
				no += addRow;
			}

			range = RANGE(sheet, 1, no, 4, no + 11 - addRow);
			left   = (float)(double)range.Left;
			top    = (float)(double)range.Top;
			width  = (float)(double)range.Width;
			height = (float)(double)range.Height;
			sheet.Shapes.AddPicture(chartIo.GetImageFilePath(), MSO.MsoTriState.msoFalse, MSO.MsoTriState.msoTrue, left, top, width, height);
			no += 11 - addRow + 1;
			ROW_HEIGHT(sheet, no, 11);
			no ++;

			// The network section is written only when a network chart was passed; its caption
			// uses the "%" unit.
			if (chartNetwork != null) {
				// network
				FONT_SIZE(sheet, 1, no, 11);
				FONT_BOLD(sheet, 1, no);

				FONT_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorCaptionText);
				BACK_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorCaptionBack);

				PRINT(sheet, 1, no, string.Format(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "NetworkCaption"), "%"));
				RANGE(sheet, 1, no).Rows.AutoFit();
				no++;

				if (Property.DisplayCommentInOtherChart) {
					addRow = 3;
					PRINT(sheet, 1, no, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "NetworkComment"));
					LEFT_TOP    (sheet, 1, no);
					WRAP_TEXT   (sheet, 1, no, true);
					COMBINE     (sheet, 1, no, 4, no + addRow - 1);
					no += addRow;
				}

				range = RANGE(sheet, 1, no, 4, no + 11 - addRow);
				left   = (float)(double)range.Left;
				top    = (float)(double)range.Top;
				width  = (float)(double)range.Width;
				height = (float)(double)range.Height;
				sheet.Shapes.AddPicture(chartNetwork.GetImageFilePath(), MSO.MsoTriState.msoFalse, MSO.MsoTriState.msoTrue, left, top, width, height);
				no += 11 - addRow + 1;
				ROW_HEIGHT(sheet, no, 11);
				no ++;
			}

			// Without process tables, the method ends here with true and writes only the charts.
			if (processDetailInfoListList == null || processDetailInfoListList.Count == 0)
				return true;

			// ページの区切り
			sheet.HPageBreaks.Add(RANGE(sheet, 1, no));
			ROW_HEIGHT(sheet, no, 13.5);
			no++;

			// プロセスごとのデータ
			FONT_SIZE(sheet, 1, no, 11);
			FONT_BOLD(sheet, 1, no);
			PRINT(sheet, 1, no, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "SingularityComment"));
			RANGE(sheet, 1, no).Rows.AutoFit();
			no++;

			// A 6-point spacer separates the explanatory line from the first table.
			ROW_HEIGHT(sheet, no, 6);
			no++;

			foreach (ProcessDetailInfoList processDetailInfoList in processDetailInfoListList) {
				// 見出し
				FONT_SIZE(sheet, 1, no, 11);
				// Each table's heading is the list's name plus its date, formatted with the
				// template's DateTimeFormat.
				PRINT(sheet, 1, no, string.Format("{0} {1}", processDetailInfoList.Name, processDetailInfoList.Date.ToString(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "DateTimeFormat")))); 
				RANGE(sheet, 1, no).Rows.AutoFit();
				no ++;

				// topRow is this table's header row, where the outlined range starts.
				int topRow = no;

				// テーブルのヘッダー
				FONT_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorTableHeaderText);
				BACK_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorTableHeaderBack);
				PRINT	  (sheet, 1, no, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "HeaderProcessName"));
				BORDER    (sheet, 1, no, 1, no,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
				this.CENTERING(sheet, 1, no);

				PRINT	  (sheet, 2, no, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "HeaderCpuUsed"));
				BORDER    (sheet, 2, no, 2, no,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
				this.CENTERING(sheet, 2, no);

				PRINT	  (sheet, 3, no, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "HeaderMemoryUsed"));
				BORDER    (sheet, 3, no, 3, no,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
				this.CENTERING(sheet, 3, no);

				PRINT	  (sheet, 4, no, Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "HeaderIOData"));
				BORDER    (sheet, 4, no, 4, no,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
				this.CENTERING(sheet, 4, no);

				no ++;

				foreach (ProcessDetailInfoList.ProcessDetailInfo processDetailInfo in processDetailInfoList.List) {

					// 色
					FONT_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorTableText);

					// Shading follows the sheet row's parity, not the position in the list: even
					// rows get ColorTableBackOdd and odd rows ColorTableBackEven. The colour a
					// table starts with therefore depends on which row it begins on.
					if (no % 2 == 0)
						BACK_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorTableBackOdd);
					else
						BACK_COLOR(sheet, 1, no, 4, no, this.reportFormatData.ColorTableBackEven);

					PRINT     (sheet, 1, no, processDetailInfo.ProcessName);
					SIDE_LINE(sheet, 1, no, 1, no, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
					FORMAT    (sheet, 1, no, "@");
					WRAP_TEXT (sheet, 1, no, true);

					// CPU
					PRINT     (sheet, 2, no, string.Format("'{0:0.00} %", processDetailInfo.CpuUsed));
					SIDE_LINE(sheet, 2, no, 2, no, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
					FORMAT    (sheet, 2, no, "@");
					this.CENTERING(sheet, 2, no);

					// Memory
					PRINT     (sheet, 3, no, string.Format("'{0:0} MB", processDetailInfo.Memory));
					SIDE_LINE(sheet, 3, no, 3, no, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
					FORMAT    (sheet, 3, no, "@");
					this.CENTERING(sheet, 3, no);

					// IO Data
					PRINT     (sheet, 4, no, string.Format("'{0:0} B/s", processDetailInfo.IOBytes));
					SIDE_LINE(sheet, 4, no, 4, no, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
					FORMAT    (sheet, 4, no, "@");
					this.CENTERING(sheet, 4, no);

					no ++;
				}
				// 外枠を太に
				BORDER(sheet, 1, topRow, 4, no - 1,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlMedium, this.reportFormatData.ColorTableLine);
				// After the medium border around the header and data rows, one 13.5-point row
				// separates this table from the next heading. A list with no entries still gets
				// its header row, and the border covers that row alone.
				ROW_HEIGHT(sheet, no, 13.5);
				no ++;
			}
            

			// Returns true whenever the three required charts were given, whether or not any
			// tables were written.
			return true;
		}

		/// <summary>
		/// set sheet for ProcessDetail
		/// </summary>
		/// <param name="sheet">Worksheet </param>
		private void SetupForProcessDetail(Excel.Worksheet sheet) {

			// シート名
			sheet.Name = GetSanitizingDisplaySheetName(Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "SheetName"));

			// そのシートをアクティブにする
			sheet.Select(true);

			// 目盛りをOFF
			excel.ActiveWindow.DisplayGridlines = false;

			// 基本的なセル設定
			sheet.Cells.ColumnWidth   = 2;
			// Every column starts 2 wide, and rows start at 13.5 points. OutputProcessDetail
			// widens only columns 1–4.
			sheet.Cells.RowHeight     = 13.5;
			sheet.Cells.Font.Name     = this.reportFormatData.FontName;
			sheet.Cells.Font.Size     = 10;
			sheet.Cells.Font.Color    = this.reportFormatData.ColorText;
			sheet.Cells.Interior.Color = this.reportFormatData.ColorBack;

			// 評価用
			if (this.reportFormatData.EvaluationVersion) {
				// In the evaluation build, the cell fill is cleared and the resource image is
				// saved to the temp folder, then set as the sheet background.
				sheet.Cells.Interior.ColorIndex = Excel.Constants.xlNone;
				Properties.Resources.EvaluationVersion.Save(System.IO.Path.GetTempPath() + "EvaluationVersion.gif", System.Drawing.Imaging.ImageFormat.Gif);
				sheet.SetBackgroundPicture(System.IO.Path.GetTempPath() + "EvaluationVersion.gif");
			}

			// Any exception in page setup is swallowed, and the rest of this block is skipped.
			// Unlike the Software sheet, no print title rows are set here.
			try {
				// ページ設定
				sheet.PageSetup.Zoom            = false;
				sheet.PageSetup.FitToPagesWide  = 1;
				sheet.PageSetup.FitToPagesTall  = false;
				sheet.PageSetup.Orientation     = Excel.XlPageOrientation.xlPortrait;
				sheet.PageSetup.PaperSize       = Excel.XlPaperSize.xlPaperA4;
				sheet.PageSetup.TopMargin       = excel.CentimetersToPoints(2.0);
				sheet.PageSetup.BottomMargin    = excel.CentimetersToPoints(2.0);
				// The right header shows the issue month in the template's format, and the centre
				// footer shows "page / total pages".
				sheet.PageSetup.RightHeader     = reportFormatData.IssueMonth.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "OutputMonthFormat"));
				sheet.PageSetup.CenterFooter    = "&P / &N";

				if (Property.LogoFooterImageFile != null && Property.LogoFooterImageFile.Length > 0) {
					sheet.PageSetup.LeftFooter = "&G";
					sheet.PageSetup.LeftFooterPicture.Filename = Property.LogoFooterImageFile;
				}

				//Make sure the first paragraph in the header is a nice
				//tiny font, since we don’t want it messing up the sheet.
				string   strHeader = "&09" +
					  		Comment.GetCommentTextString(CommentTemplate.Type.General, "Title") +
							(this.reportFormatData.EvaluationVersion ? global::ReportCreater.Properties.Resources.EVALUATION : "") +
							" - " +
							Comment.GetCommentTextString(CommentTemplate.Type.ProcessDetail, "SheetName") +
							string.Format(" [{0}] {1:yyyy/MM/dd}～{2:yyyy/MM/dd}", this.reportFormatData.MachineName, this.reportFormatData.StartDate, this.reportFormatData.EndDate);

				//Merge the strings but make sure not to get past the 255-character limit header usage.
				int iMaxLengthThatCanBeUsed =
					255 - sheet.PageSetup.RightHeader.Length - sheet.PageSetup.CenterFooter
					.Length      - sheet.PageSetup.LeftFooter.Length;

				// The left header gets whatever remains of the 255-character header/footer budget.
				// A longer title is cut, and nothing is set when no room remains.
				if (iMaxLengthThatCanBeUsed > 0) {
					sheet.PageSetup.LeftHeader = strHeader .Length > iMaxLengthThatCanBeUsed ?
						strHeader.Substring(0, iMaxLengthThatCanBeUsed)
					  : strHeader;
				}
			} catch {
				;
			}

			return;
		}

		/// <summary>
		/// Output Software.
		/// </summary>
		/// <param name="reportSoftwareInfoList">Software informations.</param>
		/// <returns>True:Success, False: Failure.</returns>
		public override bool OutputSoftware(List<SoftwareInfo> reportSoftwareInfoList) {

			// A null or empty list returns false before the sheet is fetched.
			if (reportSoftwareInfoList == null || reportSoftwareInfoList.Count == 0)
				return false;

			// セットアップ
			Excel.Worksheet sheet = this.GetWorkSheet("Software");
			SetupForSoftware(sheet);

			// 見出し
			int no = 1;

			// Row 1 is the title in 18-point bold, with caption colours over columns 1–5.
			FONT_SIZE(sheet, 1, no, 18);
			FONT_BOLD(sheet, 1, no);

			FONT_COLOR(sheet, 1, no, 5, no, this.reportFormatData.ColorCaptionText);
			BACK_COLOR(sheet, 1, no, 5, no, this.reportFormatData.ColorCaptionBack);

			PRINT(sheet, 1, no, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Title"));
			RANGE(sheet, 1, no).Rows.AutoFit();
			no ++;

			// Row 2 is a 6-point spacer, so the header row is row 3.
			ROW_HEIGHT(sheet, no, 6);
			no ++;

			// テーブルのヘッダー
			FONT_COLOR(sheet, 1, no, 5, no, this.reportFormatData.ColorTableHeaderText);
			BACK_COLOR(sheet, 1, no, 5, no, this.reportFormatData.ColorTableHeaderBack);

			PRINT	  (sheet, 1, no, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Number"));
			BORDER    (sheet, 1, no, 1, no,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
			// Each header cell also sets its column's width: 5, 50, 30, 15, 15.
			RANGE     (sheet, 1, no).ColumnWidth = 5;
			this.CENTERING(sheet, 1, no);

			PRINT	  (sheet, 2, no, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Name"));
			BORDER    (sheet, 2, no, 2, no,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
			RANGE     (sheet, 2, no).ColumnWidth = 50;
			this.CENTERING(sheet, 2, no);

			PRINT	  (sheet, 3, no, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Vendor"));
			BORDER    (sheet, 3, no, 3, no,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
			RANGE     (sheet, 3, no).ColumnWidth = 30;
			this.CENTERING(sheet, 3, no);

			PRINT	  (sheet, 4, no, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Version"));
			BORDER    (sheet, 4, no, 4, no,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
			RANGE     (sheet, 4, no).ColumnWidth = 15;
			this.CENTERING(sheet, 4, no);

			PRINT	  (sheet, 5, no, Comment.GetCommentTextString(CommentTemplate.Type.Software, "InstallDate"));
			BORDER    (sheet, 5, no, 5, no,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
			RANGE     (sheet, 5, no).ColumnWidth = 15;
			this.CENTERING(sheet, 5, no);

			// topRow is the header row (row 3), where the final outline starts.
			int topRow = no;
			no ++;

			// テーブルの中身
			foreach (SoftwareInfo softwareInfo in reportSoftwareInfoList) {

				// 色
				FONT_COLOR(sheet, 1, no, 5, no, this.reportFormatData.ColorTableText);

				// Zebra shading follows the sheet row's parity: even rows get ColorTableBackOdd,
				// odd rows ColorTableBackEven.
				if (no % 2 == 0)
					BACK_COLOR(sheet, 1, no, 5, no, this.reportFormatData.ColorTableBackOdd);
				else
					BACK_COLOR(sheet, 1, no, 5, no, this.reportFormatData.ColorTableBackEven);

				// アド削
				switch (softwareInfo.Flag) {
					// A deleted or added entry has its row refilled with palette index 15 or 36,
					// replacing the zebra colour. It also gets a label in column 6, just right of
					// the table. Other flag values keep the zebra colour and get no label.
					case SoftwareInfo.AddDelFlag.DELETE:	// 削除
						BACK_COLOR_INDEX(sheet, 1, no, 5, no, 15);
						PRINT	  (sheet, 6, no, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Delete"));
						break;
					case SoftwareInfo.AddDelFlag.ADD:	// 追加
						BACK_COLOR_INDEX(sheet, 1, no, 5, no, 36);
						PRINT	  (sheet, 6, no, Comment.GetCommentTextString(CommentTemplate.Type.Software, "Add"));
						break;
				}

				// 番号
				PRINT     (sheet, 1, no, string.Format("{0}", no-3));
				SIDE_LINE(sheet, 1, no, 1, no, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);

				// 名称
				PRINT     (sheet, 2, no, softwareInfo.Name);
				SIDE_LINE(sheet, 2, no, 2, no, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
				FORMAT    (sheet, 2, no, "@");
				WRAP_TEXT (sheet, 2, no, true);

				// メーカー
				PRINT     (sheet, 3, no, softwareInfo.Vendor);
				SIDE_LINE(sheet, 3, no, 3, no, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
				FORMAT    (sheet, 3, no, "@");
				WRAP_TEXT (sheet, 3, no, true);

				// バージョン
				PRINT     (sheet, 4, no, softwareInfo.Version);
				SIDE_LINE(sheet, 4, no, 4, no, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
				FORMAT    (sheet, 4, no, "@");
				WRAP_TEXT (sheet, 4, no, true);

				// インストール日
				PRINT     (sheet, 5, no, softwareInfo.InstallDate);
				SIDE_LINE(sheet, 5, no, 5, no, Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlThin, this.reportFormatData.ColorTableLine);
				// The install-date cell gets a yyyy/mm/dd format after its value is written.
				FORMAT    (sheet, 5, no, "yyyy/mm/dd");
				WRAP_TEXT (sheet, 5, no, true);

				// The row is auto-fitted, then 13.5 points are added. For example, a single-line
				// row at 13.5 becomes 27. If reading or setting the height throws, the row keeps
				// its auto-fitted height.
				RANGE(sheet, 1, no).Rows.AutoFit();
				try {
					ROW_HEIGHT(sheet, no, ROW_HEIGHT(sheet, no) + 13.5);
				} catch {}
				no ++;
			}

			// 外枠を太に
			BORDER(sheet, 1, topRow, 5, no - 1,Excel.XlLineStyle.xlContinuous, Excel.XlBorderWeight.xlMedium, this.reportFormatData.ColorTableLine);

			// Returns true once every entry is written and the table outlined with a medium
			// border.
			return true;
		}

		/// <summary>
		/// set sheet for Software
		/// </summary>
		/// <param name="sheet">Worksheet </param>
		private void SetupForSoftware(Excel.Worksheet sheet) {

			// シート名
			sheet.Name = GetSanitizingDisplaySheetName(Comment.GetCommentTextString(CommentTemplate.Type.Software, "SheetName"));

			// そのシートをアクティブにする
			sheet.Select(true);

			// 目盛りをOFF
			excel.ActiveWindow.DisplayGridlines = false;

			// 基本的なセル設定
			sheet.Cells.ColumnWidth   = 1;
			// Every column starts 1 wide. OutputSoftware widens columns 1–5 through its header
			// cells.
			sheet.Cells.RowHeight     = 13.5;
			sheet.Cells.Font.Name     = this.reportFormatData.FontName;
			sheet.Cells.Font.Size     = 10;
			sheet.Cells.Font.Color    = this.reportFormatData.ColorText;
			sheet.Cells.Interior.Color = this.reportFormatData.ColorBack;

			// 評価用
			if (this.reportFormatData.EvaluationVersion) {
				sheet.Cells.Interior.ColorIndex = Excel.Constants.xlNone;
				Properties.Resources.EvaluationVersion.Save(System.IO.Path.GetTempPath() + "EvaluationVersion.gif", System.Drawing.Imaging.ImageFormat.Gif);
				sheet.SetBackgroundPicture(System.IO.Path.GetTempPath() + "EvaluationVersion.gif");
			}

			try {
				// ページ設定
				sheet.PageSetup.PrintTitleRows  = "$1:$3";
				sheet.PageSetup.Zoom            = false;
				sheet.PageSetup.FitToPagesWide  = 1;
				sheet.PageSetup.FitToPagesTall  = false;
				sheet.PageSetup.Orientation     = Excel.XlPageOrientation.xlPortrait;
				sheet.PageSetup.PaperSize       = Excel.XlPaperSize.xlPaperA4;
				sheet.PageSetup.TopMargin       = excel.CentimetersToPoints(2.0);
				sheet.PageSetup.BottomMargin    = excel.CentimetersToPoints(2.0);
				// The right header shows the issue month; the centre footer shows "page / total
				// pages".
				sheet.PageSetup.RightHeader     = reportFormatData.IssueMonth.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "OutputMonthFormat"));
				sheet.PageSetup.CenterFooter    = "&P / &N";

				if (Property.LogoFooterImageFile != null && Property.LogoFooterImageFile.Length > 0) {
					sheet.PageSetup.LeftFooter = "&G";
					sheet.PageSetup.LeftFooterPicture.Filename = Property.LogoFooterImageFile;
				}

				//Make sure the first paragraph in the header is a nice
				//tiny font, since we don't want it messing up the sheet.
				string   strHeader = "&09" +
					Comment.GetCommentTextString(CommentTemplate.Type.General, "Title") +
				(this.reportFormatData.EvaluationVersion ? global::ReportCreater.Properties.Resources.EVALUATION : "") +
				" - " +
				Comment.GetCommentTextString(CommentTemplate.Type.Software, "SheetName") +
				string.Format(" [{0}] {1:yyyy/MM/dd}～{2:yyyy/MM/dd}", this.reportFormatData.MachineName, this.reportFormatData.StartDate, this.reportFormatData.EndDate);

				//Merge the strings but make sure not to get past the 255-character limit header usage.
				int iMaxLengthThatCanBeUsed =
					255 - sheet.PageSetup.RightHeader.Length - sheet.PageSetup.CenterFooter
						.Length -  sheet.PageSetup.LeftFooter.Length;

				// The title is cut to fit the 255-character header/footer budget, and the left
				// header is left unset when no room remains.
				if (iMaxLengthThatCanBeUsed > 0) {
					sheet.PageSetup.LeftHeader = strHeader .Length > iMaxLengthThatCanBeUsed ?
						strHeader.Substring(0, iMaxLengthThatCanBeUsed)
						: strHeader;
				}
			} catch {
				;
			}

			return;
		}

		/// <summary>
		/// Output Summary.
		/// </summary>
		/// <param name="reportSummaryData">Summary data.</param>
		/// <returns>True:Success, False: Failure.</returns>
		public override bool OutputSummary(ReportSummaryData reportSummaryData) {

			// Only a null summary returns false; there is no other validation.
			if (reportSummaryData == null)
				return false;

			// 各部分の書き込み
			Excel.Worksheet sheet = this.GetWorkSheet("Summary");
			// Unlike the other setup routines, SetupForSummary also receives the summary data.
			this.SetupForSummary(reportSummaryData, sheet);

			// Application here is the Windows Forms class. DoEvents processes pending UI messages
			// between the long Excel steps. The parts are written in this order: header, server,
			// network, overall. Each receives the same data and sheet.
			Application.DoEvents();
			OutputHeaderPart(reportSummaryData, sheet);

			Application.DoEvents();
			OutputServerPart(reportSummaryData, sheet);

			Application.DoEvents();
			OutputNetworkPart(reportSummaryData, sheet);

			Application.DoEvents();
			OutputOverallPart(reportSummaryData, sheet);

			Application.DoEvents();

			// No result from the part writers is checked, so any non-null summary ends with true.
			return true;
		}
	}
}
