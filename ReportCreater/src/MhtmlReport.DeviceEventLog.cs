/*
 * Fills the device, event log and device/software difference sections of the report, using the
 * template scheme shared by MhtmlReport. Optional blocks sit inside HTML comments; rows or whole
 * pages are copied in front of the comment, and bracketed tags are then replaced at their first
 * remaining occurrence. Every method edits the shared htmlMain string, so order matters: rows are
 * copied before they are filled, and each item's tags are used up before the next item's are
 * looked for. Each event log page also gets a bar chart image, copied into the working directory
 * and attached to mhtmlMessage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using ReportCreater.Properties;
using System.IO;
using System.Net;
using System.Net.Mail;

namespace ReportCreater
{
    partial class MhtmlReport : ReportBase
    {
		#region 継承用メソッド
		/// <summary>
		/// デバイス情報の出力
		/// </summary>
		/// <param name="reportDeviceInfoList">出力対象のデバイス情報リスト</param>
		/// <returns>true : 成功 / false : 失敗</returns>
		public override Boolean OutputDevice(List<DeviceInfo> reportDeviceInfoList)
		{
			// With a null or empty list, the whole DEVICE block is removed so no empty heading
			// remains, and false tells the caller nothing was written.
			if (reportDeviceInfoList == null || reportDeviceInfoList.Count == 0)
			{
				Regex oRegex = new Regex("(<!-- DEVICE_START -->.*?<!-- DEVICE_END -->)", RegexOptions.Singleline);
				Match oMatch = oRegex.Match(htmlMain);
				if (oMatch.Success)
				{
					String deviceTemplateDate = oMatch.Groups[1].Value;
					Int32 deviceTemplatePosition = oMatch.Index;
					htmlMain = htmlMain.Remove(deviceTemplatePosition, deviceTemplateDate.Length);
				}

				return false;
			}

			// The print tag is cleared here; OutputDiffDeviceSoftware sets the same tag to a
			// page-break style when software rows follow.
			htmlMain = htmlMain.Replace("[PRINT_ATTRIBUTE]", String.Empty);
			htmlMain = htmlMain.Replace("[DEVICE_TITLE]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "Title"));

			// デバイスヘッダー表示
			EnableDeviceHeader();
			htmlMain = htmlMain.Replace("[DEVICE_HEADERNUMBER]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "Number"));
			htmlMain = htmlMain.Replace("[DEVICE_HEADERCATEGORY]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "Category"));
			htmlMain = htmlMain.Replace("[DEVICE_HEADERHARDWARENAME]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "HardwareName"));
			htmlMain = htmlMain.Replace("[DEVICE_HEADERDETAILSINFORMATION]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "DetailsInformation"));
			htmlMain = htmlMain.Replace("[DEVICE_HEADERSTATUS]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "Status"));

			// デバイス行をコピー
			for (Int32 cnt = 0; cnt < reportDeviceInfoList.Count; cnt++)
			{
				// One copy per item is made before any filling; the copies line up in list order
				// ahead of the DEVICE_DATA comment.
				CopyDeviceRow();
			}

			Int32 reportDeviceInfoNo = 0;
			foreach (DeviceInfo info in reportDeviceInfoList)
			{
				String status = null;
				reportDeviceInfoNo++;
				// The flag sets both the row class and the status text. DELETE gives DeleteRow and
				// the Delete text, ADD gives NewRow and the Add text, and anything else gets Even
				// or Odd by position with a full-width space. The count still includes added and
				// deleted rows: unchanged, added, unchanged gives Odd, NewRow, Odd.
				switch (info.Flag)
				{
					case DeviceInfo.AddDelFlag.DELETE:
						status = Comment.GetCommentTextString(CommentTemplate.Type.Device, "Delete");
						String deviceRowIdDelTag = "[DEVICE_TR_ID]";
						Int32 deviceRowIdDelTagPosition = htmlMain.IndexOf(deviceRowIdDelTag);
						// This continue applies to the foreach, so a missing row tag skips every
						// other field of this item; the count has already been raised.
						if (deviceRowIdDelTagPosition < 0) continue;
						htmlMain = htmlMain.Remove(deviceRowIdDelTagPosition, deviceRowIdDelTag.Length);
						htmlMain = htmlMain.Insert(deviceRowIdDelTagPosition, "DeleteRow");
						break;

					case DeviceInfo.AddDelFlag.ADD:
						status = Comment.GetCommentTextString(CommentTemplate.Type.Device, "Add");
						String deviceRowIdAddTag = "[DEVICE_TR_ID]";
						Int32 deviceRowIdAddTagPosition = htmlMain.IndexOf(deviceRowIdAddTag);
						if (deviceRowIdAddTagPosition < 0) continue;
						htmlMain = htmlMain.Remove(deviceRowIdAddTagPosition, deviceRowIdAddTag.Length);
						htmlMain = htmlMain.Insert(deviceRowIdAddTagPosition, "NewRow");
						break;

					case DeviceInfo.AddDelFlag.NO_CAHNGE:
					default:
						status = "　";
						String deviceRowIdTag = "[DEVICE_TR_ID]";
						Int32 deviceRowIdTagPosition = htmlMain.IndexOf(deviceRowIdTag);
						if (deviceRowIdTagPosition < 0) continue;
						htmlMain = htmlMain.Remove(deviceRowIdTagPosition, deviceRowIdTag.Length);
						htmlMain = htmlMain.Insert(deviceRowIdTagPosition, ((reportDeviceInfoNo % 2) == 0 ? "Even" : "Odd"));
						break;
				}

				// 連番
				String deviceSequentialTag = "[DEVICE_SEQUENTIAL]";
				Int32 deviceSequentialTagPosition = htmlMain.IndexOf(deviceSequentialTag);
				if (deviceSequentialTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(deviceSequentialTagPosition, deviceSequentialTag.Length);
				htmlMain = htmlMain.Insert(deviceSequentialTagPosition, reportDeviceInfoNo.ToString());

				// デバイスカテゴリ
				String deviceCategoryTag = "[DEVICE_CATEGORY]";
				Int32 deviceCategoryTagPosition = htmlMain.IndexOf(deviceCategoryTag);
				if (deviceCategoryTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(deviceCategoryTagPosition, deviceCategoryTag.Length);
				htmlMain = htmlMain.Insert(deviceCategoryTagPosition, WebUtility.HtmlEncode(info.ClassName));

				// デバイス名
				String deviceNameTag = "[DEVICE_NAME]";
				Int32 deviceNameTagPosition = htmlMain.IndexOf(deviceNameTag);
				if (deviceNameTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(deviceNameTagPosition, deviceNameTag.Length);
				htmlMain = htmlMain.Insert(deviceNameTagPosition, WebUtility.HtmlEncode(info.DeviceName));

				// 詳細情報
				String detailTag = "[DEVICE_DETAIL]";
				Int32 detailTagPosition = htmlMain.IndexOf(detailTag);
				if (detailTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(detailTagPosition, detailTag.Length);
				// The detail cell shows a full-width space when the description is blank or just
				// repeats the device name, such as both being "USB Hub".
				htmlMain = htmlMain.Insert(detailTagPosition, ((info.DeviceName == info.Description) || (info.Description.Trim().Length == 0)) ? "　" : WebUtility.HtmlEncode(info.Description));

				// 状態
				String statusTag = "[DEVICE_STATUS]";
				Int32 statusTagPosition = htmlMain.IndexOf(statusTag);
				if (statusTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(statusTagPosition, statusTag.Length);
				htmlMain = htmlMain.Insert(statusTagPosition, status);
			}

			// The tab is added only when at least one device row was written.
			AddMenuItem("Device", Comment.GetCommentTextString(CommentTemplate.Type.Device, "SheetName"));
			return true;
		}

		/// <summary>
		/// デバイスヘッダー部のHTMLを表示する
		/// </summary>
		private void EnableDeviceHeader()
		{
			// Unwraps the DEVICE_HEADER comment in place, putting its inner text plus a newline
			// where the comment was. An exception is thrown if the comment is absent, as on a
			// second call.
			Regex oRegex = new Regex("<!-- DEVICE_HEADER_START (.*?) DEVICE_HEADER_END -->", RegexOptions.Singleline);
			Match oMatch = oRegex.Match(htmlMain);
			if (!oMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}

			String deviceLogTemplateDate = oMatch.Groups[1].Value + "\n";

			Int32 deviceLogTemplatePosition = oMatch.Index;
			htmlMain = htmlMain.Remove(deviceLogTemplatePosition, oMatch.Groups[0].Value.Length);
			htmlMain = htmlMain.Insert(deviceLogTemplatePosition, deviceLogTemplateDate);
		}

		/// <summary>
		/// ディアイスログのテンプレートを行単位でコピー
		/// </summary>
		private void CopyDeviceRow()
		{
			// Inserts a copy of the DEVICE_DATA inner text before the comment, which stays as the
			// pattern; each new copy lands after the ones made before it.
			Regex oRegex = new Regex("<!-- DEVICE_DATA_START (.*?) DEVICE_DATA_END -->", RegexOptions.Singleline);
			Match oMatch = oRegex.Match(htmlMain);
			if (!oMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}

			String deviceDataTemplateDate = oMatch.Groups[1].Value + "\n";

			Int32 deviceDataTemplatePosition = oMatch.Index;
			htmlMain = htmlMain.Insert(deviceDataTemplatePosition, deviceDataTemplateDate);
		}




		/// <summary>
		/// イベントログの出力
		/// </summary>
		/// <param name="eventLogDataList">出力対象のイベントログ情報</param>
		/// <returns>true : 成功 / false : 失敗</returns>
		public override Boolean OutputEventLog(List<EventLogData> eventLogDataList)
		{
			// With no logs, the whole LOG page block is removed and false is returned, so no empty
			// page or tab appears.
			if (eventLogDataList == null || eventLogDataList.Count == 0)
			{
				Regex oRegex = new Regex("(<!-- LOG_START -->.*?<!-- LOG_END -->)", RegexOptions.Singleline);
				Match oMatch = oRegex.Match(htmlMain);
				if (oMatch.Success)
				{
					String eventLogTemplateDate = oMatch.Groups[1].Value;
					Int32 eventLogTemplatePosition = oMatch.Index;
					htmlMain = htmlMain.Remove(eventLogTemplatePosition, eventLogTemplateDate.Length);
				}
				return false;
			}

			// イベントログ部のHTMLを複製
			for (Int32 cnt = 0; cnt < eventLogDataList.Count - 1; cnt++)
			{
				CopyLogPageTemplate();
			}

			// 複製した各ページにログ情報を記入する
			foreach (EventLogData eventLogData in eventLogDataList)
			{
				if (eventLogData.EventErrorLogList.Count == 0)
				{
					this.DeleteEventLogTemplateRow();
				}
				else
				{
					for (Int32 num = 0; num < eventLogData.EventErrorLogList.Count; num++)
					{
						this.CopyEventLogRow();

						// 最終行の場合はテンプレート行を削除する
						if (num == eventLogData.EventErrorLogList.Count - 1)
						{
							this.DeleteEventLogTemplateRow();
						}
					}
				}
			}

			// Filling goes in the same list order. Each tag found is the first remaining one,
			// which lies on the current page because earlier pages' tags are already used. A
			// missing tag makes continue skip the rest of that log, including its chart, rows and
			// tab.
			foreach (EventLogData eventLogData in eventLogDataList)
			{
				// イベントログ名
				String eventLogNameTag = "[LOG_NAME]";
				Int32 eventLogNameTagPosition = htmlMain.IndexOf(eventLogNameTag);
				if (eventLogNameTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(eventLogNameTagPosition, eventLogNameTag.Length);
				htmlMain = htmlMain.Insert(eventLogNameTagPosition, eventLogData.LogName);

				// イベントログ名(表示用)
				String eventLogNameDisplayTag = "[LOG_NAME_DISPLAY]";
				Int32 eventLogNameDisplayTagPosition = htmlMain.IndexOf(eventLogNameDisplayTag);
				if (eventLogNameDisplayTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(eventLogNameDisplayTagPosition, eventLogNameDisplayTag.Length);
				// The Title comment text is used as a format string, with the result of
				// GetDisplayLogName for this log as {0}.
				htmlMain = htmlMain.Insert(eventLogNameDisplayTagPosition, String.Format(Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "Title"), GetDisplayLogName(eventLogData.LogName)));

				// 説明
				String descriptionTag = "[LOG_DESCRIPTION]";
				Int32 descriptionTagPosition = htmlMain.IndexOf(descriptionTag);
				if (descriptionTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(descriptionTagPosition, descriptionTag.Length);
				htmlMain = htmlMain.Insert(descriptionTagPosition, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "Comment"));

				// ログ情報の件数
				String summryTag = "[LOG_ERROR_SUMMARY]";
				Int32 summryTagPosition = htmlMain.IndexOf(summryTag);
				if (summryTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(summryTagPosition, summryTag.Length);
				htmlMain = htmlMain.Insert(summryTagPosition, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "ErrorMessageComment"));

				// 表ヘッダー名
				String headerDateTimeFirstTag = "[LOG_HEADERDATETIMEFIRST]";
				Int32 headerDateTimeFirstTagPosition = htmlMain.IndexOf(headerDateTimeFirstTag);
				if (headerDateTimeFirstTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(headerDateTimeFirstTagPosition, headerDateTimeFirstTag.Length);
				htmlMain = htmlMain.Insert(headerDateTimeFirstTagPosition, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderDateTimeFirst"));

				// 表ヘッダー名
				String headerDateTimeLastTag = "[LOG_HEADERDATETIMELAST]";
				Int32 headerDateTimeLastTagPosition = htmlMain.IndexOf(headerDateTimeLastTag);
				if (headerDateTimeLastTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(headerDateTimeLastTagPosition, headerDateTimeLastTag.Length);
				htmlMain = htmlMain.Insert(headerDateTimeLastTagPosition, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderDateTimeLast"));

				// ソース名
				String headerSource = "[LOG_HEADERSOURCE]";
				Int32 headerSourcePosition = htmlMain.IndexOf(headerSource);
				if (headerSourcePosition < 0) continue;
				htmlMain = htmlMain.Remove(headerSourcePosition, headerSource.Length);
				htmlMain = htmlMain.Insert(headerSourcePosition, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderSource"));

				// イベントID
				String headerEventId = "[LOG_HEADEREVENTID]";
				Int32 headerEventIdPosition = htmlMain.IndexOf(headerEventId);
				if (headerEventIdPosition < 0) continue;
				htmlMain = htmlMain.Remove(headerEventIdPosition, headerEventId.Length);
				htmlMain = htmlMain.Insert(headerEventIdPosition, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderEventID"));

				// カウント
				String headerCount = "[LOG_HEADERCOUNT]";
				Int32 headerCountPosition = htmlMain.IndexOf(headerCount);
				if (headerCountPosition < 0) continue;
				htmlMain = htmlMain.Remove(headerCountPosition, headerCount.Length);
				htmlMain = htmlMain.Insert(headerCountPosition, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderCount"));

				// メッセージ
				String headerMessage = "[LOG_HEADERMESSAGE]";
				Int32 headerMessagePosition = htmlMain.IndexOf(headerMessage);
				if (headerMessagePosition < 0) continue;
				htmlMain = htmlMain.Remove(headerMessagePosition, headerMessage.Length);
				htmlMain = htmlMain.Insert(headerMessagePosition, Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "HeaderMessage"));

				// 積み上げ棒グラフ
				List<BarChartData> barChartDataList = CreateEventLogBarChartData(eventLogData);

				// Each log gets its own 770 by 770 chart with horizontal bars, the legend on the
				// right, and the report's colours and font; Draw receives null as its first
				// argument and the data from CreateEventLogBarChartData.
				BarChart chart = new BarChart(770, 770, BarChart.Direction.HORIZONTAL, BarChart.LegendPosition.RIGHT);
				chart.DrawSumItemHorizontal = true;
				chart.CaptionColor = Color.FromArgb(reportFormatData.ColorText);
				chart.BackGroundColor = Color.FromArgb(reportFormatData.ColorBack);
				chart.LineColor = Color.FromArgb(reportFormatData.ColorBarChartLine);
				chart.BackColor1 = Color.FromArgb(reportFormatData.ColorBarChartBack1);
				chart.BackColor2 = Color.FromArgb(reportFormatData.ColorBarChartBack2);
				chart.UnitSymbol = Resources.LOG_UNIT_SYMBOL;
				chart.FontName = reportFormatData.FontName;
				chart.Draw(null, barChartDataList);

				// The chart image is copied into the working directory under its own file name and
				// attached, so the file name written into the HTML below matches a part of the
				// MHTML.
				File.Copy(chart.GetImageFilePath(), this.workingDirectory + Path.GetFileName(chart.GetImageFilePath()));
				mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(chart.GetImageFilePath()), "image/png"));

				// The page holds [LOG_IMAGE] twice, so the loop fills the first two remaining
				// occurrences with the chart's file name.
				for (Int32 loop = 0; loop < 2; loop++)
				{
					String logImageTag = "[LOG_IMAGE]";
					Int32 logImageTagPosition = htmlMain.IndexOf(logImageTag);
					if (logImageTagPosition >= 0)
					{
						htmlMain = htmlMain.Remove(logImageTagPosition, logImageTag.Length);
						htmlMain = htmlMain.Insert(logImageTagPosition, Path.GetFileName(chart.GetImageFilePath()));
					}
				}

				String logImageThumbnailTag = "[LOG_IMAGE_THUMBNAIL]";
				Int32 logImageThumbnailTagPosition = htmlMain.IndexOf(logImageThumbnailTag);
				// The event rows and this log's tab are filled only when the page has a thumbnail
				// tag.
				if (logImageThumbnailTagPosition >= 0)
				{
					htmlMain = htmlMain.Remove(logImageThumbnailTagPosition, logImageThumbnailTag.Length);
					htmlMain = htmlMain.Insert(logImageThumbnailTagPosition, Path.GetFileName(chart.GetImageFilePath()));

					Int32 summryErrorCnt = 0;
					foreach (EventErrorLogInfo eventLogInfo in eventLogData.EventErrorLogList)
					{
						summryErrorCnt++;
						// イベント情報の一覧
						String templateTrIdTag = "[LOG_TR_ID]";
						Int32 templateTrIdTagPosition = htmlMain.IndexOf(templateTrIdTag);
						if (templateTrIdTagPosition < 0) continue;
						htmlMain = htmlMain.Remove(templateTrIdTagPosition, templateTrIdTag.Length);
						// Striping restarts on each page: the first event row is Odd.
						htmlMain = htmlMain.Insert(templateTrIdTagPosition, ((summryErrorCnt % 2) == 0 ? "Even" : "Odd"));

						// 時間(初期
						String eventLogDataTimeTagFirst = "[LOG_FIRST_DATE]";
						Int32 eventLogDataTimeTagFirstPosition = htmlMain.IndexOf(eventLogDataTimeTagFirst);
						if (eventLogDataTimeTagFirstPosition < 0) continue;
						htmlMain = htmlMain.Remove(eventLogDataTimeTagFirstPosition, eventLogDataTimeTagFirst.Length);
						// Both times are written with a fixed pattern, four-digit year down to
						// seconds on a 24-hour clock.
						htmlMain = htmlMain.Insert(eventLogDataTimeTagFirstPosition, eventLogInfo.DateTimeFirst.ToString("yyyy/MM/dd HH:mm:ss"));

						// 時間(最終)
						String eventLogDataTimeTagLast = "[LOG_LAST_DATE]";
						Int32 eventLogDataTimeTagLastPosition = htmlMain.IndexOf(eventLogDataTimeTagLast);
						if (eventLogDataTimeTagLastPosition < 0) continue;
						htmlMain = htmlMain.Remove(eventLogDataTimeTagLastPosition, eventLogDataTimeTagLast.Length);
						htmlMain = htmlMain.Insert(eventLogDataTimeTagLastPosition, eventLogInfo.DateTimeLast.ToString("yyyy/MM/dd HH:mm:ss"));

						// ソース
						String eventLogDataSourceTag = "[LOG_SOURCE]";
						Int32 eventLogDataSourceTagPosition = htmlMain.IndexOf(eventLogDataSourceTag);
						if (eventLogDataSourceTagPosition < 0) continue;
						htmlMain = htmlMain.Remove(eventLogDataSourceTagPosition, eventLogDataSourceTag.Length);
						htmlMain = htmlMain.Insert(eventLogDataSourceTagPosition, WebUtility.HtmlEncode(eventLogInfo.Source));

						// イベントID
						String eventLogDataIdTag = "[LOG_EVENT_ID]";
						Int32 eventLogDataIdTagPosition = htmlMain.IndexOf(eventLogDataIdTag);
						if (eventLogDataIdTagPosition < 0) continue;
						htmlMain = htmlMain.Remove(eventLogDataIdTagPosition, eventLogDataIdTag.Length);
						htmlMain = htmlMain.Insert(eventLogDataIdTagPosition, eventLogInfo.EventId.ToString());

						// カウント
						String eventLogDataCountTag = "[LOG_COUNT]";
						Int32 eventLogDataCountTagPosition = htmlMain.IndexOf(eventLogDataCountTag);
						if (eventLogDataCountTagPosition < 0) continue;
						htmlMain = htmlMain.Remove(eventLogDataCountTagPosition, eventLogDataCountTag.Length);
						htmlMain = htmlMain.Insert(eventLogDataCountTagPosition, eventLogInfo.Count.ToString());

						// メッセージ
						String eventLogDataEventMessageTag = "[LOG_MESSAGE]";
						Int32 eventLogDataEventMessageTagPosition = htmlMain.IndexOf(eventLogDataEventMessageTag);
						if (eventLogDataEventMessageTagPosition < 0) continue;
						htmlMain = htmlMain.Remove(eventLogDataEventMessageTagPosition, eventLogDataEventMessageTag.Length);
						// The message is HTML-encoded first and only then are newlines turned into
						// <BR/>, so the added tags are not escaped.
						htmlMain = htmlMain.Insert(eventLogDataEventMessageTagPosition, WebUtility.HtmlEncode(eventLogInfo.Message).Replace("\n", "<BR/>"));
					}

					// The tab's internal name is the raw LogName, and its display text comes from
					// the SheetName format string with the display log name as {0}.
					this.AddMenuItem(eventLogData.LogName, String.Format(Comment.GetCommentTextString(CommentTemplate.Type.EventLogSummary, "SheetName"), GetDisplayLogName(eventLogData.LogName)));
				}
			}
			return true;
		}

		/// <summary>
		/// イベントログのテンプレートをページ単位でコピー
		/// </summary>
		private void CopyLogPageTemplate()
		{
			// Group 1 is the whole match, markers included, so the inserted text is a complete
			// page block. It goes before the first block, and since every copy is identical,
			// repeated calls simply add pages of the same template.
			Regex oRegex = new Regex("(<!-- LOG_START -->.*?<!-- LOG_END -->)", RegexOptions.Singleline);
			Match oMatch = oRegex.Match(htmlMain);
			if (!oMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}

			String logTemplateDate = oMatch.Groups[1].Value;

			Int32 logTemplatePosition = oMatch.Index;
			htmlMain = htmlMain.Insert(logTemplatePosition, logTemplateDate);
		}

		/// <summary>
		/// イベントログのテンプレートを行単位でコピー
		/// </summary>
		private void CopyEventLogRow()
		{
			// Adds one row before the first remaining LOG_DATA comment, which is the row template
			// of the page being filled.
			Regex oRegex = new Regex("<!-- LOG_DATA_START (.*?) LOG_DATA_END -->", RegexOptions.Singleline);
			Match oMatch = oRegex.Match(htmlMain);
			if (!oMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}

			String logDataTemplateDate = oMatch.Groups[1].Value + "\n";

			Int32 logDataTemplatePosition = oMatch.Index;
			htmlMain = htmlMain.Insert(logDataTemplatePosition, logDataTemplateDate);
		}

		/// <summary>
		/// イベントログテンプレート部の行を削除
		/// </summary>
		private void DeleteEventLogTemplateRow()
		{
			// Removes the whole first LOG_DATA comment so the next search reaches the following
			// page's template. Every page must pass through here once, whether or not it has rows,
			// or later logs would fill the wrong page.
			Regex oRegex = new Regex("<!-- LOG_DATA_START (.*?) LOG_DATA_END -->", RegexOptions.Singleline);
			Match oMatch = oRegex.Match(htmlMain);
			if (!oMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}

			Int32 logDataTemplatePosition = oMatch.Index;
			htmlMain = htmlMain.Remove(logDataTemplatePosition, oMatch.Groups[0].Length);
		}




		/// <summary>
		/// 差分の出力
		/// </summary>
		/// <param name="reportDeviceInfoList">出力対象のデバイス情報リスト</param>
		/// <param name="reportSoftwareInfoList">出力対象のソフトウェア情報リスト</param>
		/// <returns>true : 成功 / false : 失敗</returns>
		public override Boolean OutputDiffDeviceSoftware(List<DeviceInfo> reportDeviceInfoList, List<SoftwareInfo> reportSoftwareInfoList)
		{
			// Names the single tab for the whole difference report: Device when there are device
			// rows, otherwise Software. It stays empty only when both lists are empty, and then no
			// tab is added.
			String firstPageMenuName = String.Empty;

			// デバイス差分
			if (reportDeviceInfoList == null || reportDeviceInfoList.Count == 0)
			{
				Regex deviceRegex = new Regex("(<!-- DEVICE_START -->.*?<!-- DEVICE_END -->)", RegexOptions.Singleline);
				Match deviceMatch = deviceRegex.Match(htmlMain);
				if (deviceMatch.Success)
				{
					String deviceTemplateDate = deviceMatch.Groups[1].Value;
					Int32 deviceTemplatePosition = deviceMatch.Index;
					htmlMain = htmlMain.Remove(deviceTemplatePosition, deviceTemplateDate.Length);
				}
			}
			else
			{
				firstPageMenuName = "Device";
				this.OutputDiffDevice(reportDeviceInfoList);
			}

			// ソフトウェア差分
			if (reportSoftwareInfoList == null || reportSoftwareInfoList.Count == 0)
			{
				Regex softwareRegex = new Regex("(<!-- SOFTWARE_START -->.*?<!-- SOFTWARE_END -->)", RegexOptions.Singleline);
				Match softwareMatch = softwareRegex.Match(htmlMain);
				if (softwareMatch.Success)
				{
					String softwareTemplateDate = softwareMatch.Groups[1].Value;
					Int32 softwareTemplatePosition = softwareMatch.Index;
					htmlMain = htmlMain.Remove(softwareTemplatePosition, softwareTemplateDate.Length);
				}
				// Without software rows the print tag is cleared; with them it becomes
				// page-break-after:auto before OutputDiffSoftware fills the table.
				htmlMain = htmlMain.Replace("[PRINT_ATTRIBUTE]", String.Empty);
			}
			else
			{
				if (firstPageMenuName.Length < 1) firstPageMenuName = "Software";
				htmlMain = htmlMain.Replace("[PRINT_ATTRIBUTE]", "style=\"page-break-after:auto;\"");
				this.OutputDiffSoftware(reportSoftwareInfoList);
			}

			// When both lists are empty, both blocks have already been removed, and false is
			// returned without adding a tab.
			if (reportDeviceInfoList == null || reportDeviceInfoList.Count == 0)
			{
				if (reportSoftwareInfoList == null || reportSoftwareInfoList.Count == 0)
				{
					return false;
				}
			}

			// 全体
			AddMenuItem(firstPageMenuName, Comment.GetCommentTextString(CommentTemplate.Type.DiffDeviceSoftware, "SheetName"));
			return true;
		}

		/// <summary>
		/// デバイス差分の出力
		/// </summary>
		/// <param name="reportDeviceInfoList">出力対象のデバイス情報リスト</param>
		private void OutputDiffDevice(List<DeviceInfo> reportDeviceInfoList)
		{
			// デバイス差分ヘッダー表示
			EnableDiffDevice();

			// HTMLのヘッダー情報を置き換える
			htmlMain = htmlMain.Replace("[DEVICE_TITLE]", String.Format("{0} ({1})", Comment.GetCommentTextString(CommentTemplate.Type.Device, "Title"), Comment.GetCommentTextString(CommentTemplate.Type.DiffDeviceSoftware, "SheetName")));

			// Unlike OutputDevice, the difference table also has a user column, and its rows show
			// info.Status encoded instead of a text chosen from the flag.
			htmlMain = htmlMain.Replace("[DEVICE_HEADERNUMBER]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "Number"));
			htmlMain = htmlMain.Replace("[DEVICE_HEADERCATEGORY]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "Category"));
			htmlMain = htmlMain.Replace("[DEVICE_HEADERHARDWARENAME]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "HardwareName"));
			htmlMain = htmlMain.Replace("[DEVICE_HEADERDETAILSINFORMATION]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "DetailsInformation"));
			htmlMain = htmlMain.Replace("[DEVICE_HEADERUSER]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "User"));
			htmlMain = htmlMain.Replace("[DEVICE_HEADERSTATUS]", Comment.GetCommentTextString(CommentTemplate.Type.Device, "Status"));

			// デバイスソフトウェア行をコピー
			for (Int32 cnt = 0; cnt < reportDeviceInfoList.Count; cnt++)
			{
				// Row copies are made from DEVICE_DIFFDATA before filling starts, in the same
				// order as the list.
				CopyDiffDeviceRow();
			}

			Int32 reportDeviceInfoNo = 0;
			// Rows are filled in list order with plain Odd and Even striping, with no classes for
			// added or deleted rows; a missing tag skips the rest of that row.
			foreach (DeviceInfo info in reportDeviceInfoList)
			{
				reportDeviceInfoNo++;

				// クラス名(行ID)
				String deviceRowIdTag = "[DEVICE_TR_ID]";
				Int32 deviceRowIdTagPosition = htmlMain.IndexOf(deviceRowIdTag);
				if (deviceRowIdTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(deviceRowIdTagPosition, deviceRowIdTag.Length);
				htmlMain = htmlMain.Insert(deviceRowIdTagPosition, ((reportDeviceInfoNo % 2) == 0 ? "Even" : "Odd"));

				// 連番
				String deviceSequentialTag = "[DEVICE_SEQUENTIAL]";
				Int32 deviceSequentialTagPosition = htmlMain.IndexOf(deviceSequentialTag);
				if (deviceSequentialTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(deviceSequentialTagPosition, deviceSequentialTag.Length);
				htmlMain = htmlMain.Insert(deviceSequentialTagPosition, reportDeviceInfoNo.ToString());

				// デバイスカテゴリ
				String deviceCategoryTag = "[DEVICE_CATEGORY]";
				Int32 deviceCategoryTagPosition = htmlMain.IndexOf(deviceCategoryTag);
				if (deviceCategoryTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(deviceCategoryTagPosition, deviceCategoryTag.Length);
				htmlMain = htmlMain.Insert(deviceCategoryTagPosition, WebUtility.HtmlEncode(info.ClassName));

				// デバイス名
				String deviceNameTag = "[DEVICE_NAME]";
				Int32 deviceNameTagPosition = htmlMain.IndexOf(deviceNameTag);
				if (deviceNameTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(deviceNameTagPosition, deviceNameTag.Length);
				htmlMain = htmlMain.Insert(deviceNameTagPosition, WebUtility.HtmlEncode(info.DeviceName));

				// 詳細情報
				String detailTag = "[DEVICE_DETAIL]";
				Int32 detailTagPosition = htmlMain.IndexOf(detailTag);
				if (detailTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(detailTagPosition, detailTag.Length);
				// As in OutputDevice, a blank description or one equal to the device name becomes
				// a full-width space.
				htmlMain = htmlMain.Insert(detailTagPosition, ((info.DeviceName == info.Description) || (info.Description.Trim().Length == 0)) ? "　" : WebUtility.HtmlEncode(info.Description));

				// ユーザー
				String userTag = "[DEVICE_USER]";
				Int32 userTagPosition = htmlMain.IndexOf(userTag);
				if (userTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(userTagPosition, userTag.Length);
				htmlMain = htmlMain.Insert(userTagPosition, WebUtility.HtmlEncode(info.User));

				// 状態
				String statusTag = "[DEVICE_STATUS]";
				Int32 statusTagPosition = htmlMain.IndexOf(statusTag);
				if (statusTagPosition < 0) continue;
				htmlMain = htmlMain.Remove(statusTagPosition, statusTag.Length);
				htmlMain = htmlMain.Insert(statusTagPosition, WebUtility.HtmlEncode(info.Status));
			}
		}

		/// <summary>
		/// デバイス差分ログのテンプレートを行単位でコピー
		/// </summary>
		private void CopyDiffDeviceRow()
		{
			// Copies the DEVICE_DIFFDATA inner text plus a newline before the comment, which stays
			// as the pattern for later copies; an exception is thrown if the block is missing.
			Regex oRegex = new Regex("<!-- DEVICE_DIFFDATA_START (.*?) DEVICE_DIFFDATA_END -->", RegexOptions.Singleline);
			Match oMatch = oRegex.Match(htmlMain);
			if (!oMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}

			String deviceDataTemplateDate = oMatch.Groups[1].Value + "\n";

			Int32 deviceDataTemplatePosition = oMatch.Index;
			htmlMain = htmlMain.Insert(deviceDataTemplatePosition, deviceDataTemplateDate);
		}

		/// <summary>
		/// デバイス差分ヘッダー部のHTMLを表示 ＆ デバイスのHTMLを削除
		/// </summary>
		private void EnableDiffDevice()
		{
			// Switches the DEVICE section to the difference layout. It unwraps DEVICE_DIFFHEADER
			// and deletes the whole DEVICE_HEADER and DEVICE_DATA comments, so CopyDeviceRow and
			// EnableDeviceHeader throw on this document afterwards. All three comments must be
			// present or an exception is thrown.
			Regex diffHeaderRegex = new Regex("<!-- DEVICE_DIFFHEADER_START (.*?) DEVICE_DIFFHEADER_END -->", RegexOptions.Singleline);
			Match diffHeaderMatch = diffHeaderRegex.Match(htmlMain);
			if (!diffHeaderMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}

			String diffHeaderTemplateDate = diffHeaderMatch.Groups[1].Value + "\n";

			Int32 diffHeaderTemplatePosition = diffHeaderMatch.Index;
			// The whole comment is removed and its inner text put in the same place, leaving the
			// difference header as live HTML where the comment stood.
			htmlMain = htmlMain.Remove(diffHeaderTemplatePosition, diffHeaderMatch.Groups[0].Value.Length);
			htmlMain = htmlMain.Insert(diffHeaderTemplatePosition, diffHeaderTemplateDate);



			// 削除
			Regex deviceHeaderRegex = new Regex("<!-- DEVICE_HEADER_START (.*?) DEVICE_HEADER_END -->", RegexOptions.Singleline);
			Match deviceHeaderMatch = deviceHeaderRegex.Match(htmlMain);
			if (!deviceHeaderMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}

			Int32 deviceHeaderTemplatePosition = deviceHeaderMatch.Index;
			htmlMain = htmlMain.Remove(deviceHeaderTemplatePosition, deviceHeaderMatch.Groups[0].Value.Length);




			// 削除
			Regex deviceRegex = new Regex("<!-- DEVICE_DATA_START (.*?) DEVICE_DATA_END -->", RegexOptions.Singleline);
			Match deviceMatch = deviceRegex.Match(htmlMain);
			if (!deviceMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}

			Int32 deviceDataTemplatePosition = deviceMatch.Index;
			htmlMain = htmlMain.Remove(deviceDataTemplatePosition, deviceMatch.Groups[0].Value.Length);
		}


		/// <summary>
		/// 文字列ごとに割り当てた色を取得する
		/// </summary>
		private Color GetCheckupComparisonColorFromString(String str)
		{
			// The lock makes lookups and inserts on the shared map happen one at a time, so two
			// threads cannot give out colours at once.
			lock (_checkupComparisonColorMap)
			{
				if (_checkupComparisonColorMap.ContainsKey(str))
				{
					return _checkupComparisonColorMap[str];
				}

				// A new string takes the next colour from Property.COLOR_LIST, by how many strings
				// were seen before it, wrapping around: with four colours the fifth distinct
				// string gets COLOR_LIST[0] again. A string always keeps the colour it was first
				// given.
				Color color = Property.COLOR_LIST[_checkupComparisonColorMap.Count % Property.COLOR_LIST.Length];
				_checkupComparisonColorMap.Add(str, color);
				return color;
			}
		}

		#endregion
	}
}
