/*
 * Fills the security event-log detail section of an MHTML report by editing the HTML template text
 * held in htmlMain. OutputEventLogDetail first copies one hidden template row per entry, then
 * deletes the five templates, replaces the title, caption and header placeholders, and finally
 * fills the per-row placeholders group by group. The copy and delete helpers find each template by
 * its start and end comment markers and throw when one is missing. Every step works on the shared
 * htmlMain string, so the order of these calls matters.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System.Net;
using System.Net.Mail;

using ReportCreater;

namespace ReportCreater
{
	partial class MhtmlReport : ReportBase
	{
		private string reportOutFolderPath;		// 出力フォルダのパス
		private string reportFilename;			// 出力ファイルのファイル名

		private ReportFormatData reportFormatData;	// レポートフォーマットデータ

		private string workingDirectory;		// 作業フォルダのパス

		/// <summary>
		/// Every method here edits this string in place, and each Remove or Insert shifts later
		/// text, so every step searches again rather than reusing an earlier position.
		/// </summary>
		private string htmlMain;				// MHTMLファイルのメイン部分（=HTMLファイル）
		private string cssStyle;				// <style>タグ部分のCSSスタイル

		/// <summary>
		/// Mhtmlパート
		/// </summary>
		private MailMessage mhtmlMessage;		// Mhtmlパート
		private List<string> skipDataList;		// 出力をスキップするデータ名


		/// <summary>
		/// イベントログの詳細報告を出力する
		/// </summary>
		/// <param name="eventLogDetailList">CreateEventLogDetailの戻り値を設定する</param>
		/// <returns></returns>
		public override bool OutputEventLogDetail(List<EventLogDetail> eventLogDetailList)
		{
			// 不要になった<!-- LOG_DETAIL_START -->tag <!-- LOG_DETAIL_END -->
			// 要素を削除しておく
			if (eventLogDetailList == null || eventLogDetailList.Count == 0)
			{
				// Singleline lets the dot match line breaks, and the lazy .*? stops at the first
				// end marker, so the whole detail block is taken even when it spans many lines.
				Regex regex = new Regex(@"(<!-- LOG_DETAIL_START -->.*?<!-- LOG_DETAIL_END -->)", RegexOptions.Singleline);
				Match match = regex.Match(htmlMain);
				if (match.Success)
				{
					string strLogDetailTag = match.Groups[1].Value;

					int iTagPos = match.Index;
					htmlMain = htmlMain.Remove(iTagPos, strLogDetailTag.Length);
				}

				// Returning false here leaves the section out and adds no menu entry.
				return false;	// 出力対象のイベントログがない
			}

			// まず必要な数だけテンプレートの行をコピーする
			foreach (EventLogDetail detail in eventLogDetailList)
			{
				// Logon and logoff share the login row; any type not listed, including print, gets
				// the "other" row.
				switch (detail.LogType)
				{
				case SecurityLogType.LOGON_LOG:		// ログオン
				case SecurityLogType.LOGOFF_LOG:	// ログオフ
					CopyEventLogDetailLoginRow();
					break;
				case SecurityLogType.FILE_ACCESS_LOG:	// ファイルアクセス
					CopyEventLogDetailFileRow();
					break;
				case SecurityLogType.PROCESS_LOG:		// プロセス
					CopyEventLogDetailProcessRow();
					break;
				case SecurityLogType.ADMIN_OPERATION_LOG:	// 管理操作
					CopyEventLogDetailAdministratorRow();
					break;
				default:
					CopyEventLogDetailOtherRow();
					break;
				}
			}

			// The templates are removed only after all copies exist, because each copy is taken
			// from them; afterwards the placeholder searches can only reach copied rows.
			DeleteEventLogDetailTemplateRow();

			// 次に該当する部分を置換する
			string str;
			int iPos;

			str = "[LOGDETAIL_TITLE]";
			iPos = htmlMain.IndexOf(str);
			// A placeholder at index 0 or 1 is left as it is, and only the first occurrence of
			// each title or caption is replaced.
			if (iPos > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "Title"));
			}

			str = "[LOGDETAIL_CAPTION_LOGON]";
			iPos = htmlMain.IndexOf(str);
			if (iPos > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "CaptionLogon"));
			}

			str = "[LOGDETAIL_CAPTION_FILEACCESS]";
			iPos = htmlMain.IndexOf(str);
			if (iPos > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "CaptionFileAccess"));
			}

			str = "[LOGDETAIL_CAPTION_PROCESS]";
			iPos = htmlMain.IndexOf(str);
			if (iPos > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "CaptionProcess"));
			}

			str = "[LOGDETAIL_CAPTION_ADMINISTRATOR]";
			iPos = htmlMain.IndexOf(str);
			if (iPos > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "CaptionAdministrator"));
			}

			str = "[LOGDETAIL_CAPTION_OTHERLOG]";
			iPos = htmlMain.IndexOf(str);
			if (iPos > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "CaptionOtherLog"));
			}

			str = "[LOGDETAIL_HEADER_DATETIMEFIRST]";
			// Header placeholders are replaced in a loop, so every occurrence in the document gets
			// the text.
			while ((iPos = htmlMain.IndexOf(str)) > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderDateTimeFirst"));
			}

			str = "[LOGDETAIL_HEADER_DATETIMELAST]";
			while ((iPos = htmlMain.IndexOf(str)) > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderDateTimeLast"));
			}

			str = "[LOGDETAIL_HEADER_SERVER]";
			while ((iPos = htmlMain.IndexOf(str)) > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderServer"));
			}

			str = "[LOGDETAIL_HEADER_USER]";
			while ((iPos = htmlMain.IndexOf(str)) > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderUser"));
			}

			str = "[LOGDETAIL_HEADER_OPERATION]";
			while ((iPos = htmlMain.IndexOf(str)) > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderOperation"));
			}

			str = "[LOGDETAIL_HEADER_COUNT]";
			while ((iPos = htmlMain.IndexOf(str)) > 1)
			{
				htmlMain = htmlMain.Remove(iPos, str.Length);
				htmlMain = htmlMain.Insert(iPos, Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "HeaderCount"));
			}

			int iIndex;
			// There is one pass per row group, in the order login, file, process, administrator,
			// other. Each fill takes the first remaining placeholder, so rows only land in the
			// right table when the template's sections appear in this same order.
			for (iIndex = 0; iIndex <= 4; iIndex++)
			{
				// The counter restarts for each group. For example, the first logon row is 1 and
				// gets "Odd", the second is 2 and gets "Even", and the first file row is "Odd"
				// again.
				int iID = 0;

				foreach (EventLogDetail detail in eventLogDetailList)
				{
					switch (iIndex)
					{
					case 0:
						if (detail.LogType != SecurityLogType.LOGON_LOG && detail.LogType != SecurityLogType.LOGOFF_LOG)
						{
							continue;
						}
						break;
					case 1:
						if (detail.LogType != SecurityLogType.FILE_ACCESS_LOG)
						{
							continue;
						}
						break;
					case 2:
						if (detail.LogType != SecurityLogType.PROCESS_LOG)
						{
							continue;
						}
						break;
					case 3:
						if (detail.LogType != SecurityLogType.ADMIN_OPERATION_LOG)
						{
							continue;
						}
						break;
					case 4:
						if (detail.LogType != SecurityLogType.PRINT_LOG && detail.LogType != SecurityLogType.OTHER_LOG)
						{
							continue;
						}
						break;
					}

					iID++;

					str = "[LOGDETAIL_TR_ID]";
					iPos = htmlMain.IndexOf(str);
					// Each placeholder is filled only when the one before it was found, so a row
					// whose markers are missing stops filling at that point.
					if (iPos >= 0)
					{
						htmlMain = htmlMain.Remove(iPos, str.Length);
						htmlMain = htmlMain.Insert(iPos, iID % 2 == 0 ? "Even" : "Odd");

						str = "[LOG_DETAIL_FIRST_DATE]";
						iPos = htmlMain.IndexOf(str);
						if (iPos >= 0)
						{
							htmlMain = htmlMain.Remove(iPos, str.Length);
							// In a .NET custom format the "/" becomes the current culture's date
							// separator, and HH gives a 24-hour clock.
							htmlMain = htmlMain.Insert(iPos, detail.DateTimeFirst.ToString("yyyy/MM/dd HH:mm:ss"));

							str = "[LOG_DETAIL_LAST_DATE]";
							iPos = htmlMain.IndexOf(str);
							if (iPos >= 0)
							{
								htmlMain = htmlMain.Remove(iPos, str.Length);
								htmlMain = htmlMain.Insert(iPos, detail.DateTimeLast.ToString("yyyy/MM/dd HH:mm:ss"));

								str = "[LOG_DETAIL_SERVER]";
								iPos = htmlMain.IndexOf(str);
								if (iPos >= 0)
								{
									htmlMain = htmlMain.Remove(iPos, str.Length);
									// The computer, user and operation strings are HTML-encoded so
									// that characters such as < or & stay text, while dates and
									// counts are inserted as they are.
									htmlMain = htmlMain.Insert(iPos, WebUtility.HtmlEncode(detail.Computer));

									str = "[LOG_DETAIL_USER]";
									iPos = htmlMain.IndexOf(str);
									if (iPos >= 0)
									{
										htmlMain = htmlMain.Remove(iPos, str.Length);
										htmlMain = htmlMain.Insert(iPos, WebUtility.HtmlEncode(detail.User));

										str = "[LOG_DETAIL_OPERATION]";
										iPos = htmlMain.IndexOf(str);
										if (iPos >= 0)
										{
											htmlMain = htmlMain.Remove(iPos, str.Length);
											htmlMain = htmlMain.Insert(iPos, WebUtility.HtmlEncode(detail.Operation));

											str = "[LOG_DETAIL_COUNT]";
											iPos = htmlMain.IndexOf(str);
											if (iPos >= 0)
											{
												htmlMain = htmlMain.Remove(iPos, str.Length);
												htmlMain = htmlMain.Insert(iPos, detail.NumOfTimes.ToString());
											}
										}
									}
								}
							}
						}
					}
				}
			}

			AddMenuItem("LogDetail", Comment.GetCommentTextString(CommentTemplate.Type.SecurityLogDetail, "SheetName"));

			return true;
		}

		/// <summary>
		/// ログオン行をコピーする
		/// </summary>
		private void CopyEventLogDetailLoginRow()
		{
			// The section name is the common prefix of the row's _START and _END markers, for
			// example LOG_DETAIL_DATA_LOGIN_START.
			CopyEventLogDetailRow("LOG_DETAIL_DATA_LOGIN");
		}


		/// <summary>
		/// ファイルアクセス行をコピーする
		/// </summary>
		private void CopyEventLogDetailFileRow()
		{
			CopyEventLogDetailRow("LOG_DETAIL_DATA_FILE");
		}

		/// <summary>
		/// 実行プログラム行をコピーする
		/// </summary>
		private void CopyEventLogDetailProcessRow()
		{
			CopyEventLogDetailRow("LOG_DETAIL_DATA_PROCESS");
		}

		/// <summary>
		/// 管理者情報行をコピーする
		/// </summary>
		private void CopyEventLogDetailAdministratorRow()
		{
			CopyEventLogDetailRow("LOG_DETAIL_DATA_ADMINISTRATOR");
		}

		/// <summary>
		/// その他情報行をコピーする
		/// </summary>
		private void CopyEventLogDetailOtherRow()
		{
			CopyEventLogDetailRow("LOG_DETAIL_DATA_OTHER");
		}

		/// <summary>
		/// イベントログ詳細行をコピーする
		/// </summary>
		/// <param name="dataname">コピーする行の領域名</param>
		private void CopyEventLogDetailRow(string dataname)
		{
			// The section name goes into the pattern unescaped, which works for these names of
			// letters and underscores. The captured group is the row markup between the two
			// markers, with exactly one space on each side.
			Regex regex = new Regex(
				@"<!-- " + dataname + "_START (.*?) " + dataname + "_END -->",
				RegexOptions.Singleline);
			Match match = regex.Match(htmlMain);
			if (!match.Success)
			{
				// A template without the requested row section cannot be filled, so processing
				// stops here.
				throw (new Exception("Invalid HTML format"));
			}

			// 改行コードを入れないと、この前にある>との重複部分を削除してくれない場合がある
			string str = match.Groups[1].Value + "\n";
			int iPos = match.Index;
			// Inserting at the start of the template comment puts each copy just above it, so
			// copies of one kind stack in list order and the template stays in place for the next
			// copy.
			htmlMain = htmlMain.Insert(iPos, str);
		}

		/// <summary>
		/// イベントログ詳細行の原稿を削除する
		/// </summary>
		private void DeleteEventLogDetailTemplateRow()
		{
			string[] saDataName = new string[]{
				"LOGIN",
				"FILE",
				"PROCESS",
				"ADMINISTRATOR",
				"OTHER",
			};

			// All five templates must be present, even for kinds with no entries, or an exception
			// is thrown.
			for (int i = 0; i < saDataName.Length; i++)
			{
				string dataname = saDataName[i];
				Regex regex = new Regex(
					@"<!-- LOG_DETAIL_DATA_" + dataname + "_START .*? LOG_DETAIL_DATA_" + dataname + "_END -->",
					RegexOptions.Singleline);
				Match match = regex.Match(htmlMain);
				if (!match.Success)
				{
					throw (new Exception("Invalid HTML format"));
				}

				int iPos = match.Index;
				// Groups[0] is the whole match, so the comment markers are removed together with
				// the row markup.
				htmlMain = htmlMain.Remove(iPos, match.Groups[0].Length);
			}
		}
	}
}
