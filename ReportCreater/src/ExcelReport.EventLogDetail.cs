/*
 * Builds the Security event-log detail sheet of the Excel report, plus the sheet and print setup
 * for the device sheet. OutputEventLogDetail fetches the worksheet and calls
 * SetupForEventLogDetail. That call names the sheet, resets the font and colours of every cell,
 * adds the evaluation background if needed, and sets the printed header and footer. The method
 * then writes a title and five tables, one per group of SecurityLogType values, moving a single
 * row cursor down the sheet. SetupForDevice does the same setup under the device sheet name and
 * also repeats rows 1–3 on each printed page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using System.Drawing;
using Encoding = System.Text.Encoding;
using System.IO;

// ------------------------------------------------------------------------
// ログ管理システム レポート作成 / Excel
// ------------------------------------------------------------------------

namespace ReportCreater
{
    partial class ExcelReport : ReportBase
    {
        #region プライベート関数

        /// <summary>
        /// シートのセットアップ / 指定端末
        /// </summary>
        /// <param name="sheet">WorkSheet</param>
        private void SetupForDevice(Worksheet sheet)
        {
            //シート名を指定端末名に
            sheet.Name = GetSanitizingDisplaySheetName(Comment.GetCommentTextString(CommentTemplate.Type.Device, "SheetName"));

            //指定したシートをアクティブにします
            sheet.Select(true);

            //枠線を無しに
            excel.ActiveWindow.DisplayGridlines = false;

            //列幅を1.00(セルに対して)に設定し以下セルの分は触れないで済むようにする
            sheet.Cells.ColumnWidth = 1;
            // Every row starts at 13.5 points. Rows are later auto-fitted to their contents or
            // given an explicit height, as spacer rows are.
            sheet.Cells.RowHeight = 13.5;

            //エクセルは書式等が設定されているセルを使用範囲外に設定することができない
            //あまり大きな範囲に設定をしてもいいのだが
            //演算速度の低下を考慮して必要な個所だけ個別に設定する

            //フォント
            sheet.Cells.Font.Name = reportFormatData.FontName;
            sheet.Cells.Font.Size = 10;

            //文字色
            sheet.Cells.Font.Color = reportFormatData.ColorText;

            //背景色
            sheet.Cells.Interior.Color = reportFormatData.ColorBack;

            //評価版の場合の処理
            if (reportFormatData.EvaluationVersion)
            {
                //背景色を無しに
                sheet.Cells.Interior.ColorIndex = XlColorIndex.xlColorIndexNone;

                //評価版と描かれた画像ファイルを一時保存
                global::ReportCreater.Properties.Resources.EvaluationVersion.Save(Path.GetTempPath() + @"EvaluationVersion.gif", System.Drawing.Imaging.ImageFormat.Gif);

                //シート背景に保存した一時ファイルを張り付け
                sheet.SetBackgroundPicture(Path.GetTempPath() + @"EvaluationVersion.gif");
            }

            //印刷設定のようなもの
            try
            {
                //印刷タイトル設定
                sheet.PageSetup.PrintTitleRows = "$1:$3";

                //拡大縮小印刷
                sheet.PageSetup.Zoom = false;
                // The try block wraps all page setup. Any exception inside it is swallowed, so the
                // steps after the failing one are skipped but the sheet is still produced. With
                // Zoom off, FitToPagesWide 1 and FitToPagesTall false print one page wide and let
                // the height run over as many pages as needed.
                sheet.PageSetup.FitToPagesWide = 1;
                sheet.PageSetup.FitToPagesTall = false;

                //印刷向き
                sheet.PageSetup.Orientation = XlPageOrientation.xlPortrait;

                //用紙サイズ
                sheet.PageSetup.PaperSize = XlPaperSize.xlPaperA4;

                //用紙余白
                sheet.PageSetup.TopMargin = excel.CentimetersToPoints(2);
                // Only the top and bottom margins are set; the left and right margins keep their
                // existing values.
                sheet.PageSetup.BottomMargin = excel.CentimetersToPoints(2);

                //ヘッダ / フッタ設定
                sheet.PageSetup.RightHeader = reportFormatData.IssueMonth.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "OutputMonthFormat"));

                //ヘッダ / フッタのページ数表記
                sheet.PageSetup.CenterFooter = @"&P / &N";

                //ヘッダ / フッタのロゴを貼り付ける
                if ((Property.LogoFooterImageFile != null) && (Property.LogoFooterImageFile.Length > 0))
                {
                    // &G is the header/footer code that places a picture, and the next line
                    // assigns the picture file. The logo therefore appears only when a logo path
                    // is configured.
                    sheet.PageSetup.LeftFooter = "&G";
                    sheet.PageSetup.LeftFooterPicture.Filename = Property.LogoFooterImageFile;
                }

                //ヘッダ / レポート名 / 機種名 / 指定端末名 / 出力期間
                string str = "&09" +
                    Comment.GetCommentTextString(CommentTemplate.Type.General, "Title") +
                    (reportFormatData.EvaluationVersion ? global::ReportCreater.Properties.Resources.EVALUATION : "") +
                    " - " +
                    Comment.GetCommentTextString(CommentTemplate.Type.Device, "SheetName") +
                    " [" + reportFormatData.MachineName + "] " +
                    reportFormatData.StartDate.ToString("yyyy/MM/dd") + "～" +
                    reportFormatData.EndDate.ToString("yyyy/MM/dd");

                //文字数オーバーしないように
                int posLimit = 255 - sheet.PageSetup.RightHeader.Length
                                    - sheet.PageSetup.CenterFooter.Length
                                    - sheet.PageSetup.LeftFooter.Length;
                // Excel allows 255 characters across all header and footer sections, so the left
                // header gets what the other three sections leave. For example, a 7-character
                // month, "&P / &N" (7) and "&G" (2) leave 239 characters. The title starts with
                // &09, the header code that sets the font size.
                if (posLimit > 0)
                {
                    // A title longer than the budget is cut at posLimit. If posLimit is zero or
                    // less, the left header is not set at all.
                    sheet.PageSetup.LeftHeader = (str.Length > posLimit) ? str.Substring(0, posLimit) : str;
                }

            }
            catch
            {
            }
        }

		/// <summary>
		/// 指定端末の各セクションを出力(PC操作ログ詳細)
		/// </summary>
		/// <param name="eventLogDetailList">PC操作ログデータ一覧</param>
		/// <returns>true:成功/false:異常</returns>
		public override bool OutputEventLogDetail(List<EventLogDetail> eventLogDetailList)
		{
			//出力するデータが無い
			if ((eventLogDetailList == null) || (eventLogDetailList.Count == 0)) return false;

			//ワークシート選択
			string logName = "Security";
			// The sheet is looked up under the key "SecurityDetail". The setup call then replaces
			// its displayed name with the template's SheetName.
			Worksheet sheet = GetWorkSheet(logName + "Detail");

			//出力設定
			SetupForEventLogDetail(logName, sheet);

			//セクション先頭行
			int row = 1;

            // Row 1 is the report title: 18-point bold text, with caption colours over columns
            // 1–6.
            FONT_SIZE(sheet, 1, row, 18);
            FONT_BOLD(sheet, 1, row);
            FONT_COLOR(sheet, 1, row, 6, row, reportFormatData.ColorCaptionText);
            BACK_COLOR(sheet, 1, row, 6, row, reportFormatData.ColorCaptionBack);
            PRINT(sheet, 1, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "Title"));

			//セクションタイトル / 改ページがある場合を考え固定行が2行空いた距離へ出力
			RANGE(sheet, 1, row).Rows.AutoFit();
			// Row 2 becomes a 6-point spacer, so the first section caption lands on row 3.
			row++;

			//行間
			ROW_HEIGHT(sheet, row, 6);
			row++;

			//ログ種別毎にループして出力
			for (int logTypeIndex = 0; logTypeIndex <= 4; logTypeIndex++)
			{
				//見出しとヘッダ行を出力済みか
				bool headerWritten = false;

				//出力したデータ行
				int outputLine = 0;

				//ヘッダ行へのFrom結果
				int headerLine = row + 1;

				//指定端末の各セクションを出力
				foreach (var eventLogDetail in eventLogDetailList)
				{
					//初回のみ
					if (!headerWritten)
					{
						// The caption and header are written on the first list element of each
						// pass, before the type filter runs. Every one of the five sections
						// therefore gets its caption and header row even when no entry matches it.
						// The earlier empty-list check guarantees this branch is reached.
						switch (logTypeIndex)
						{
							case 0:
								PRINT(sheet, 1, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "CaptionLogon"));
								break;
							case 1:
								PRINT(sheet, 1, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "CaptionFileAccess"));
								break;
							case 2:
								PRINT(sheet, 1, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "CaptionProcess"));
								break;
							case 3:
								PRINT(sheet, 1, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "CaptionAdministrator"));
								break;
							case 4:
								PRINT(sheet, 1, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "CaptionOtherLog"));
								break;
						}

						// Each section takes one caption row, then one header row, then its data
						// rows.
						row++;

						FONT_COLOR(sheet, 1, row, 6, row, reportFormatData.ColorTableHeaderText);
						BACK_COLOR(sheet, 1, row, 6, row, reportFormatData.ColorTableHeaderBack);

						PRINT(sheet, 1, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderDateTimeFirst"));
						BORDER(sheet, 1, row, 1, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
						// Setting ColumnWidth through one cell widens the whole column. All five
						// passes set the same widths, so the columns stay 17, 17, 20, 30, 30 and
						// 5.
						RANGE(sheet, 1, row).ColumnWidth = 17;

						PRINT(sheet, 2, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderDateTimeLast"));
						BORDER(sheet, 2, row, 2, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
						RANGE(sheet, 2, row).ColumnWidth = 17;

						PRINT(sheet, 3, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderServer"));
						BORDER(sheet, 3, row, 3, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
						RANGE(sheet, 3, row).ColumnWidth = 20;

						PRINT(sheet, 4, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderUser"));
						BORDER(sheet, 4, row, 4, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
						RANGE(sheet, 4, row).ColumnWidth = 30;

						PRINT(sheet, 5, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderOperation"));
						BORDER(sheet, 5, row, 5, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
						RANGE(sheet, 5, row).ColumnWidth = 30;

						PRINT(sheet, 6, row, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderCount"));
						BORDER(sheet, 6, row, 6, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
						RANGE(sheet, 6, row).ColumnWidth = 5;

						row++;

						headerWritten = true;
						// outputLine restarts at 0 for each section, so every section's first data
						// row gets the odd colour.
						outputLine = 0;
					}

					//ログ種別で出力データを選定
					switch (logTypeIndex)
					{
						case 0:     //ログオン
							// Each pass keeps only its own types: logon and logoff in pass 0, file
							// access in 1, process in 2, admin operation in 3, print and other in
							// 4. An entry whose LogType matches none of these appears in no
							// section. `continue` skips the entry without advancing row.
							if ((eventLogDetail.LogType != SecurityLogType.LOGON_LOG) && (eventLogDetail.LogType != SecurityLogType.LOGOFF_LOG)) continue;
							break;
						case 1:     //ファイル操作
							if (eventLogDetail.LogType != SecurityLogType.FILE_ACCESS_LOG) continue;
							break;
						case 2:     //プロセス起動
							if (eventLogDetail.LogType != SecurityLogType.PROCESS_LOG) continue;
							break;
						case 3:     //管理者操作
							if (eventLogDetail.LogType != SecurityLogType.ADMIN_OPERATION_LOG) continue;
							break;
						case 4:     //その他
							if ((eventLogDetail.LogType != SecurityLogType.PRINT_LOG) && (eventLogDetail.LogType != SecurityLogType.OTHER_LOG)) continue;
							break;
					}

					// outputLine numbers the rows within the current section. Row 1 gets
					// ColorTableBackOdd, row 2 gets ColorTableBackEven, and so on.
					outputLine++;

					FONT_COLOR(sheet, 1, row, 6, row, reportFormatData.ColorTableText);
					if ((outputLine % 2) == 0)
						BACK_COLOR(sheet, 1, row, 6, row, reportFormatData.ColorTableBackEven);
					else
						BACK_COLOR(sheet, 1, row, 6, row, reportFormatData.ColorTableBackOdd);

					// The cell's date-time format is set before the DateTime string is written
					// into it.
					FORMAT(sheet, 1, row, "yyyy/mm/dd hh:mm:ss");
					PRINT(sheet, 1, row, eventLogDetail.DateTimeFirst.ToString());
					SIDE_LINE(sheet, 1, row, 1, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
					WRAP_TEXT(sheet, 1, row, true);

					FORMAT(sheet, 2, row, "yyyy/mm/dd hh:mm:ss");
					PRINT(sheet, 2, row, eventLogDetail.DateTimeLast.ToString());
					SIDE_LINE(sheet, 2, row, 2, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
					WRAP_TEXT(sheet, 2, row, true);

					// An empty Computer, User or Operation value is written as a full-width space
					// instead of an empty string.
					PRINT(sheet, 3, row, eventLogDetail.Computer.Length > 0 ? eventLogDetail.Computer : "　");
					SIDE_LINE(sheet, 3, row, 3, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
					WRAP_TEXT(sheet, 3, row, true);

					PRINT(sheet, 4, row, eventLogDetail.User.Length > 0 ? eventLogDetail.User : "　");
					SIDE_LINE(sheet, 4, row, 4, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
					WRAP_TEXT(sheet, 4, row, true);

					// Column 5 is set to text format "@" before writing, so Excel keeps Operation
					// exactly as given instead of converting it to a number or date.
					FORMAT(sheet, 5, row, "@");
					PRINT(sheet, 5, row, eventLogDetail.Operation.Length > 0 ? eventLogDetail.Operation : "　");
					SIDE_LINE(sheet, 5, row, 5, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
					WRAP_TEXT(sheet, 5, row, true);

					PRINT(sheet, 6, row, eventLogDetail.NumOfTimes.ToString());
					SIDE_LINE(sheet, 6, row, 6, row, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
					WRAP_TEXT(sheet, 6, row, true);

					// The row is auto-fitted to its wrapped contents before the cursor moves, so
					// long values make the row taller.
					RANGE(sheet, 5, row).Rows.AutoFit();
					row++;
				}

				//罫線出力
				if ((row - 1) > headerLine)
				{
					// headerLine is the header row, one below the caption. Trace: caption on row 3
					// gives header row 4 and data from row 5. With two entries, row ends at 7 and
					// the border covers rows 4–6. With no entries, row is 5, 4 is not greater than
					// 4, and no border is drawn. Then `row += 2` leaves two blank rows before the
					// next caption.
					BORDER(sheet, 1, headerLine, 6, row - 1, XlLineStyle.xlContinuous, XlBorderWeight.xlThin, reportFormatData.ColorTableLine);
				}

				//間隔空ける
				row += 2;
			}

			// Returns true once all five sections are written. Only a null or empty list returns
			// false.
			return true;
		}

		/// <summary>
		/// シートのセットアップ / PC操作ログ詳細
		/// </summary>
		/// <param name="logName">Security/Application/System</param>
		/// <param name="sheet">WorkSheet</param>
		private void SetupForEventLogDetail(string logName, Worksheet sheet)
		{
			//シート名をPC操作ログ詳細に
			sheet.Name = GetSanitizingDisplaySheetName(Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "SheetName"));

			//指定したシートをアクティブにします
			sheet.Select(true);

			//枠線を無しに
			excel.ActiveWindow.DisplayGridlines = false;

			//列幅を1.00(セルに対して)に設定し以下セルの分は触れないで済むようにする
			sheet.Cells.ColumnWidth = 1;
			// Setup matches SetupForDevice, except that no print title rows are set and the header
			// title uses the SecurityLogDetail sheet name.
			sheet.Cells.RowHeight = 13.5;

			//エクセルは書式等が設定されているセルを使用範囲外に設定することができない
			//あまり大きな範囲に設定をしてもいいのだが
			//演算速度の低下を考慮して必要な個所だけ個別に設定する

			//フォント
			sheet.Cells.Font.Name = reportFormatData.FontName;
			sheet.Cells.Font.Size = 10;

			//文字色
			sheet.Cells.Font.Color = reportFormatData.ColorText;

			//背景色
			sheet.Cells.Interior.Color = reportFormatData.ColorBack;

			//評価版の場合の処理
			if (reportFormatData.EvaluationVersion)
			{
				//背景色を無しに
				sheet.Cells.Interior.ColorIndex = XlColorIndex.xlColorIndexNone;

				//評価版と描かれた画像ファイルを一時保存
				global::ReportCreater.Properties.Resources.EvaluationVersion.Save(Path.GetTempPath() + @"EvaluationVersion.gif", System.Drawing.Imaging.ImageFormat.Gif);

				//シート背景に保存した一時ファイルを張り付け
				sheet.SetBackgroundPicture(Path.GetTempPath() + @"EvaluationVersion.gif");
			}

			//印刷設定のようなもの
			try
			{
				//拡大縮小印刷
				sheet.PageSetup.Zoom = false;
				// Prints one page wide, with as many pages tall as needed. Any exception in this
				// block is swallowed, skipping the remaining page setup.
				sheet.PageSetup.FitToPagesWide = 1;
				sheet.PageSetup.FitToPagesTall = false;

				//印刷向き
				sheet.PageSetup.Orientation = XlPageOrientation.xlPortrait;

				//用紙サイズ
				sheet.PageSetup.PaperSize = XlPaperSize.xlPaperA4;

				//用紙余白
				sheet.PageSetup.TopMargin = excel.CentimetersToPoints(2);
				// Only the top and bottom margins change.
				sheet.PageSetup.BottomMargin = excel.CentimetersToPoints(2);

				//ヘッダ / フッタ設定
				sheet.PageSetup.RightHeader = reportFormatData.IssueMonth.ToString(Comment.GetCommentTextString(CommentTemplate.Type.General, "OutputMonthFormat"));

				//ヘッダ / フッタのページ数表記
				sheet.PageSetup.CenterFooter = @"&P / &N";

				//ヘッダ / フッタのロゴを貼り付ける
				if ((Property.LogoFooterImageFile != null) && (Property.LogoFooterImageFile.Length > 0))
				{
					// The picture code and the logo file are set only when a logo path is
					// configured.
					sheet.PageSetup.LeftFooter = "&G";
					sheet.PageSetup.LeftFooterPicture.Filename = Property.LogoFooterImageFile;
				}

				//ヘッダ / レポート名 / 機種名 / 指定端末名 / 出力期間
				string str = "&09" +
					Comment.GetCommentTextString(CommentTemplate.Type.General, "Title") +
					(reportFormatData.EvaluationVersion ? global::ReportCreater.Properties.Resources.EVALUATION : "") +
					" - " +
					Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "SheetName") +
					" [" + reportFormatData.MachineName + "] " +
					reportFormatData.StartDate.ToString("yyyy/MM/dd") + "～" +
					reportFormatData.EndDate.ToString("yyyy/MM/dd");

				//文字数オーバーしないように
				int posLimit = 255 - sheet.PageSetup.RightHeader.Length
									- sheet.PageSetup.CenterFooter.Length
									- sheet.PageSetup.LeftFooter.Length;
				// Same 255-character header/footer budget as the device sheet. A title longer than
				// the remaining room is cut, and the left header is left unset when no room
				// remains.
				if (posLimit > 0)
				{
					sheet.PageSetup.LeftHeader = (str.Length > posLimit) ? str.Substring(0, posLimit) : str;
				}

			}
			catch
			{
			}
		}
		#endregion
	}
}
