/*
 * Builds a report as one MHTML file by filling HTML and CSS templates held in resources and
 * packing them with images as the attachments of a mail message. StartOutput must run first: it
 * creates a fresh temporary working directory, loads the templates into htmlMain and cssStyle,
 * fills colours, title and watermark, and creates mhtmlMessage. Section methods then edit htmlMain
 * in place. They expand rows from commented-out blocks ("<!-- X_START ... X_END -->"), replace
 * bracketed tags, and add a tab through AddMenuItem. FinishOutput writes and attaches the CSS and
 * HTML, turns the message into MHTML text through Mhtml.ToMhtml, writes that to the output file
 * and deletes the working directory.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Security;
using System.Drawing;
using System.Drawing.Imaging;

namespace ReportCreater
{
	partial class MhtmlReport : ReportBase
	{
		#region Constructor

		/// <summary>
		/// Only stores where the finished file will go; no file or directory is touched until
		/// StartOutput and FinishOutput run.
		/// </summary>
		public MhtmlReport(string reportOutFolderPath, string reportFilename)
		{
			this.reportOutFolderPath = reportOutFolderPath;
			this.reportFilename = reportFilename;
		}
		~MhtmlReport()
		{
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Must be called before any section method and before FinishOutput, because it sets
		/// reportFormatData, workingDirectory, htmlMain, cssStyle and mhtmlMessage, which all of
		/// them use.
		/// </summary>
		public override void StartOutput(ReportFormatData reportFormatData)
		{
			this.reportFormatData = reportFormatData;

			// Tries the names MachineName_yyyyMM_0, then _1 and so on under the temp path, and
			// creates the first one that does not exist, so a folder left by an earlier run is
			// never reused; the loop has no upper bound and ends only when a directory is created.
			for (int i = 0; ; i++)
			{
				// The trailing separator lets later code build file paths by plain string
				// concatenation, such as workingDirectory + "style.css".
				workingDirectory = Path.GetTempPath() + String.Format("{0}_{1:yyyyMM}_{2}", this.reportFormatData.MachineName, this.reportFormatData.IssueMonth, i) + Path.DirectorySeparatorChar;
				if (!Directory.Exists(workingDirectory))
				{
					Directory.CreateDirectory(workingDirectory);
					break;
				}
			}
			//テンプレートファイルをリソースから読む。
			htmlMain = Properties.Resources.template_main;
			cssStyle = Properties.Resources.template_style;

			// A MailMessage needs a sender and a recipient to be constructed; here it only
			// collects the parts that FinishOutput turns into MHTML.
			mhtmlMessage = new MailMessage("BOMReportCreater@reports.example", "BOMReportUser@reports.example");
			mhtmlMessage.Subject = "BOM Report";

			//CSSスタイルを置換。
			cssStyle = cssStyle.Replace("[FONT_NAME]", this.reportFormatData.FontName);
			// The mask keeps the low 24 bits, the RGB part of an ARGB value, and X6 pads to six
			// hex digits: 0xFF0000FF becomes "#0000FF". Each colour tag below uses the same
			// conversion.
			cssStyle = cssStyle.Replace("[COLOR_TEXT]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorText));
			cssStyle = cssStyle.Replace("[COLOR_BACK]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorBack));
			cssStyle = cssStyle.Replace("[COLOR_TITLE_TEXT]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorTitleText));
			cssStyle = cssStyle.Replace("[COLOR_TITLE_BACK]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorTitleBack));
			cssStyle = cssStyle.Replace("[COLOR_CAPTION_BACK]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorCaptionBack));
			cssStyle = cssStyle.Replace("[COLOR_CAPTION_TEXT]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorCaptionText));
			cssStyle = cssStyle.Replace("[COLOR_TABLE_HEADER_TEXT]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorTableHeaderText));
			cssStyle = cssStyle.Replace("[COLOR_TABLE_HEADER_BACK]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorTableHeaderBack));
			cssStyle = cssStyle.Replace("[COLOR_TABLE_TEXT]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorTableText));
			cssStyle = cssStyle.Replace("[COLOR_TABLE_BACK_ODD]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorTableBackOdd));
			cssStyle = cssStyle.Replace("[COLOR_TABLE_BACK_EVEN]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorTableBackEven));
			cssStyle = cssStyle.Replace("[COLOR_TABLE_BORDER]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorTableLine));
			cssStyle = cssStyle.Replace("[COLOR_COMMENT_TEXT]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorCommentText));
			cssStyle = cssStyle.Replace("[COLOR_COMMENT_BACK]", String.Format("#{0:X6}", 0x00FFFFFF & this.reportFormatData.ColorCommentBack));

			//評価版透かしを適用。
			if (this.reportFormatData.EvaluationVersion)
			{
				// The watermark image is saved and attached so that the relative
				// url(./EvaluationVersion.gif) used by both the body CSS and the fixed overlay div
				// has a matching part in the message.
				Properties.Resources.EvaluationVersion.Save(workingDirectory + "EvaluationVersion.gif", ImageFormat.Gif);
				mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + "EvaluationVersion.gif", "image/png"));
				cssStyle = cssStyle.Replace("[BODY_OPTION]", @"background-image:url(./EvaluationVersion.gif);");
				htmlMain = htmlMain.Replace("[EVALUATION_VERSION]", "<div id='EVALUATION_VERSION' style='z-index:1; width:100%; height:100%; position:fixed; top:0px; left:0px; filter:Alpha(opacity=50); background-image:url(./EvaluationVersion.gif);'></div>");
			}
			else
			{
				// Without the watermark both tags are still replaced, with empty text, so no
				// bracketed tag is left in the output.
				cssStyle = cssStyle.Replace("[BODY_OPTION]", "");
				htmlMain = htmlMain.Replace("[EVALUATION_VERSION]", "");
			}

			//タイトルを置換。
			string titleString = String.Format(" [{0}] {1:yyyy/MM/dd}～{2:yyyy/MM/dd}", this.reportFormatData.MachineName, this.reportFormatData.StartDate, this.reportFormatData.EndDate);
			htmlMain = htmlMain.Replace("[TITLE_STRING]", titleString);
		}

		/// <summary>
		/// Must come after StartOutput and every section method, because it writes out htmlMain and
		/// cssStyle as they are now and then disposes mhtmlMessage.
		/// </summary>
		public override void FinishOutput()
		{
			// File.Copy is called without overwrite; the working directory was created empty by
			// StartOutput, so the logo's file name is free unless a section already put a file of
			// that name there.
			File.Copy(Property.LogoImageFile, workingDirectory + Path.GetFileName(Property.LogoImageFile));
			mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(Property.LogoImageFile), "image/png"));

			//他に添付するファイルを作成して添付。
			Properties.Resources.tab_left.Save(workingDirectory + "tab_left.png", ImageFormat.Png);
			Properties.Resources.tab_right.Save(workingDirectory + "tab_right.png", ImageFormat.Png);
			mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + "tab_left.png", "image/png"));
			mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + "tab_right.png", "image/png"));

			//HTMLファイルとCSSファイルを作成して添付。
			StreamWriter sw;
			// style.css and main.html are written only here, so every replacement made by
			// StartOutput and the section methods is included; both are written as UTF-8.
			sw = new StreamWriter(workingDirectory + "style.css", false, Encoding.UTF8);
			sw.WriteLine(cssStyle);
			sw.Close();
			mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + "style.css", "text/css"));

			sw = new StreamWriter(workingDirectory + "main.html", false, Encoding.UTF8);
			sw.WriteLine(htmlMain);
			sw.Close();
			mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + "main.html", "text/html"));

			//MHTMLファイルを作成。
			string mhtmlFile = Path.Combine(reportOutFolderPath, reportFilename);
			// FileMode.Create replaces any existing file of the same name, and the MHTML text is
			// written with Encoding.Default, not with the UTF-8 used for the parts.
			sw = new StreamWriter(new FileStream(mhtmlFile, FileMode.Create), Encoding.Default);
			sw.Write(Mhtml.ToMhtml(mhtmlMessage));
			sw.Close();
			// The message is disposed before the directory is deleted, because its attachments
			// were created from files inside that directory.
			mhtmlMessage.Dispose();

			try
			{
				// The recursive delete removes the copied logo, the tab images, any chart images
				// copied in by sections, and the written HTML and CSS.
				Directory.Delete(workingDirectory, true);
			}
			catch
			{
				//削除できなくても大したことではないので
				//例外が起こってもなにもしない。
			}

			System.GC.Collect();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Fills the software difference table. It unwraps the diff header, writes the comment
		/// texts into the header cells, copies one template row per item, and then fills the rows
		/// in list order. Only OutputDiffDeviceSoftware calls it, and only with a non-empty list.
		/// </summary>
		private void OutputDiffSoftware(List<SoftwareInfo> reportSoftwareInfoList)
		{
			//要素を有効にしてタイトルを置換。
			EnableDiffSoftware();
			// The section title is written as "Title (SheetName)", with the software title first
			// and the difference sheet name in brackets.
			htmlMain = htmlMain.Replace("[SOFTWARE_TITLE]", String.Format("{0} ({1})", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Title"), Comment.GetCommentTextString(CommentTemplate.Type.DiffDeviceSoftware, "SheetName")));

			htmlMain = htmlMain.Replace("[SOFTWARE_HEADERNUMBER]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Number"));
			htmlMain = htmlMain.Replace("[SOFTWARE_HEADERVENDOR]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Vendor"));
			htmlMain = htmlMain.Replace("[SOFTWARE_HEADERNAME]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Name"));
			htmlMain = htmlMain.Replace("[SOFTWARE_HEADERVERSION]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Version"));
			htmlMain = htmlMain.Replace("[SOFTWARE_HEADERUSER]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "User"));
			htmlMain = htmlMain.Replace("[SOFTWARE_HEADERSTATUS]", Comment.GetCommentTextString(CommentTemplate.Type.Software, "Status"));

			//ひな形データをコピー。
			for (int i = 0; i < reportSoftwareInfoList.Count; i++)
			{
				CopyDiffSoftwareRow();
			}

			//コピーしたデータと置換。
			int no = 0;
			foreach (SoftwareInfo item in reportSoftwareInfoList)
			{
				no++;
				// Each tag is replaced at its first remaining occurrence. A field is filled only
				// if the tag before it was found, so a row copy that lacks one tag keeps every
				// later tag of that row unfilled.
				var fdl = "[SOFTWARE_TR_ID]";
				var fpid = htmlMain.IndexOf(fdl);
				if (fpid >= 0)
				{
					htmlMain = htmlMain.Remove(fpid, fdl.Length);
					// Numbering starts at 1, so the first row gets class Odd, the second Even, the
					// third Odd.
					htmlMain = htmlMain.Insert(fpid, ((no % 2) == 0) ? "Even" : "Odd");

					var fdl1 = "[SOFTWARE_SEQUENTIAL]";
					var fndid1 = htmlMain.IndexOf(fdl1);
					if (fndid1 >= 0)
					{
						htmlMain = htmlMain.Remove(fndid1, fdl1.Length);
						htmlMain = htmlMain.Insert(fndid1, no.ToString());

						var fdl2 = "[SOFTWARE_VENDOR]";
						var fndid2 = htmlMain.IndexOf(fdl2);
						if (fndid2 >= 0)
						{
							htmlMain = htmlMain.Remove(fndid2, fdl2.Length);
							// A vendor that is empty or only whitespace becomes a full-width space
							// so the cell is not empty; other values are HTML-encoded. The version
							// cell below follows the same rule.
							htmlMain = htmlMain.Insert(fndid2, (item.Vendor.Trim().Length == 0) ? "　" : WebUtility.HtmlEncode(item.Vendor));

							var fdl3 = "[SOFTWARE_NAME]";
							var fndid3 = htmlMain.IndexOf(fdl3);
							if (fndid3 >= 0)
							{
								htmlMain = htmlMain.Remove(fndid3, fdl3.Length);
								htmlMain = htmlMain.Insert(fndid3, WebUtility.HtmlEncode(item.Name));

								var fdl4 = "[SOFTWARE_VERSION]";
								var fndid4 = htmlMain.IndexOf(fdl4);
								if (fndid4 >= 0)
								{
									htmlMain = htmlMain.Remove(fndid4, fdl4.Length);
									htmlMain = htmlMain.Insert(fndid4, (item.Version.Trim().Length == 0) ? "　" : WebUtility.HtmlEncode(item.Version));

									var fdl5 = "[SOFTWARE_USER]";
									var fndid5 = htmlMain.IndexOf(fdl5);
									if (fndid5 >= 0)
									{
										htmlMain = htmlMain.Remove(fndid5, fdl5.Length);
										htmlMain = htmlMain.Insert(fndid5, WebUtility.HtmlEncode(item.User));

										var fdl6 = "[SOFTWARE_STATUS]";
										var fndid6 = htmlMain.IndexOf(fdl6);
										if (fndid6 >= 0)
										{
											htmlMain = htmlMain.Remove(fndid6, fdl6.Length);
											htmlMain = htmlMain.Insert(fndid6, item.Status);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies the inner text of the first SOFTWARE_DIFFDATA comment, adds a newline, and
		/// inserts it just before that comment. The comment stays in place as the pattern for the
		/// next copy. Singleline lets the lazy group span line breaks, and a template without the
		/// block causes an exception.
		/// </summary>
		private void CopyDiffSoftwareRow()
		{
			//コピーするデータを抽出する。
			Regex dataRegex = new Regex(@"<!-- SOFTWARE_DIFFDATA_START (.*?) SOFTWARE_DIFFDATA_END -->", RegexOptions.Singleline);
			Match dataMatch = dataRegex.Match(htmlMain);
			if (!dataMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}
			String dataString = dataMatch.Groups[1].Value + "\n";
			int index = dataMatch.Index;

			//データをコピー。
			htmlMain = htmlMain.Insert(index, dataString);
		}

		/// <summary>
		/// Switches the software section to the diff layout. It unwraps the SOFTWARE_DIFFHEADER
		/// comment and deletes the whole SOFTWARE_HEADER and SOFTWARE_DATA comments. Each of the
		/// three must exist or an exception is thrown, so a second call on the same document
		/// throws.
		/// </summary>
		private void EnableDiffSoftware()
		{
			//正規表現で要素の有効化。
			Regex itemRegex = new Regex("<!-- SOFTWARE_DIFFHEADER_START (.*?) SOFTWARE_DIFFHEADER_END -->", RegexOptions.Singleline);
			Match itemMatch = itemRegex.Match(htmlMain);
			if (!itemMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}
			String itemString = itemMatch.Groups[1].Value + "\n";
			int index = itemMatch.Index;
			// Removing the whole match (Groups[0]) and inserting the inner text at the same index
			// turns the commented block into live HTML in the same spot.
			htmlMain = htmlMain.Remove(index, itemMatch.Groups[0].Value.Length);
			htmlMain = htmlMain.Insert(index, itemString);

			//正規表現で要素の有効化。
			itemRegex = new Regex("<!-- SOFTWARE_HEADER_START (.*?) SOFTWARE_HEADER_END -->", RegexOptions.Singleline);
			itemMatch = itemRegex.Match(htmlMain);
			if (!itemMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}
			itemString = itemMatch.Groups[1].Value + "\n";
			index = itemMatch.Index;
			htmlMain = htmlMain.Remove(index, itemMatch.Groups[0].Value.Length);

			//正規表現で要素の有効化。
			itemRegex = new Regex("<!-- SOFTWARE_DATA_START (.*?) SOFTWARE_DATA_END -->", RegexOptions.Singleline);
			itemMatch = itemRegex.Match(htmlMain);
			if (!itemMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}
			itemString = itemMatch.Groups[1].Value + "\n";
			index = itemMatch.Index;
			htmlMain = htmlMain.Remove(index, itemMatch.Groups[0].Value.Length);
		}
		#endregion
		/// <summary>
		/// Fills the disk quota section with a domain table and a logon table, then adds its tab.
		/// Both current lists are required: if either is null or empty, the whole DISKQUOTA block
		/// is cut out and false is returned. The previous lists are used only by the items' diff
		/// methods, which compare usage with the previous data.
		/// </summary>
		public override bool OutputDiskQuota(
			 List<DiskQuotaDomainInfo> diskQuotaDomainInfoList,
			 List<DiskQuotaUserInfo> diskQuotaUserInfoList,
			 List<DiskQuotaDomainInfo> diskQuotaDomainInfoListLast,
			 List<DiskQuotaUserInfo> diskQuotaUserInfoListLast)
		{
			//データが無ければ何もしない。
			if (diskQuotaDomainInfoList == null || diskQuotaDomainInfoList.Count == 0
			 || diskQuotaUserInfoList == null || diskQuotaUserInfoList.Count == 0)
			{
				Regex blockRegex = new Regex(@"(<!-- DISKQUOTA_START -->.*?<!-- DISKQUOTA_END -->)", RegexOptions.Singleline);
				Match blockMatch = blockRegex.Match(htmlMain);
				if (blockMatch.Success)
				{
					String blockString = blockMatch.Groups[1].Value;
					int index = blockMatch.Index;
					htmlMain = htmlMain.Remove(index, blockString.Length);
				}
				return false;
			}

			//タイトルを置換。
			string titleSTR = "[DISKQUOTA_TITLE]";
			// Only the first [DISKQUOTA_TITLE] is replaced, while String.Replace below changes
			// every occurrence of the other header tags.
			var titleIndex = htmlMain.IndexOf(titleSTR);
			if (titleIndex > -1)
			{
				htmlMain = htmlMain.Remove(titleIndex, titleSTR.Length);
				htmlMain = htmlMain.Insert(titleIndex, Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "Title"));
			}

			htmlMain = htmlMain.Replace("[DISKQUOTA_COMMENT]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "Comment"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_CAPTIONDOMAIN]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "CaptionDomain"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_CAPTIONLOGON]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "CaptionLogon"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_HEADERDOMAIN]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderDomain"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_HEADERDRIVE]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderDrive"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_HEADERUSED]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderUsed"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_HEADERRESERVED]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderReserved"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_HEADERDRIVESIZE]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderDriveSize"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_HEADERLASTRATIO]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderLastRatio"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_HEADERLOGON]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderLogon"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_HEADERWARNING]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderWarning"));
			htmlMain = htmlMain.Replace("[DISKQUOTA_HEADERLIMIT]", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "HeaderLimit"));


			// Domain rows are copied and filled before the logon rows are copied. The two kinds of
			// row use different tags (DISKQUOTA_ against DISKQUOTA_LOGON_), so filling one table
			// never uses up the other table's tags.
			for (int i = 0; i < diskQuotaDomainInfoList.Count; i++)
			{
				CopyDiskQuotaRow("DOMAIN");
			}

			int datano = 0;
			foreach (DiskQuotaDomainInfo item in diskQuotaDomainInfoList)
			{
				datano++;

				var fdl = "[DISKQUOTA_TR_ID]";
				var fpid = htmlMain.IndexOf(fdl);
				if (fpid >= 0)
				{
					htmlMain = htmlMain.Remove(fpid, fdl.Length);
					htmlMain = htmlMain.Insert(fpid, ((datano % 2) == 0) ? "Even" : "Odd");

					var fdl1 = "[DISKQUOTA_DOMAIN]";
					var fndid1 = htmlMain.IndexOf(fdl1);
					if (fndid1 >= 0)
					{
						htmlMain = htmlMain.Remove(fndid1, fdl1.Length);
						htmlMain = htmlMain.Insert(fndid1, WebUtility.HtmlEncode(item.Domain));

						var fdl2 = "[DISKQUOTA_DISK]";
						var fndid2 = htmlMain.IndexOf(fdl2);
						if (fndid2 >= 0)
						{
							htmlMain = htmlMain.Remove(fndid2, fdl2.Length);
							htmlMain = htmlMain.Insert(fndid2, WebUtility.HtmlEncode(item.Disk));

							var fdl3 = "[DISKQUOTA_USED]";
							var fndid3 = htmlMain.IndexOf(fdl3);
							if (fndid3 >= 0)
							{
								string ds;
								// The used-space cell is tinted with ColorTableBackWarning as soon
								// as usage reaches WarningLimit; with used 500 and a warning limit
								// of 500, it is already highlighted.
								if (item.DiskSpaceUsed >= item.WarningLimit)
								{
									ds = string.Format("<td bgcolor=\"#{1:X6}\" style=\"text-align:right; border-right:none;\">{0}</td>"
													, item.GetDiskSpaceUsedString(), 0x00FFFFFF & reportFormatData.ColorTableBackWarning);
								}
								else
								{
									ds = string.Format("<td style=\"text-align:right; border-right:none;\">{0}</td>"
													, item.GetDiskSpaceUsedString());
								}
								htmlMain = htmlMain.Remove(fndid3, fdl3.Length);
								htmlMain = htmlMain.Insert(fndid3, ds);

								var fdl4 = "[DISKQUOTA_LASTRATIO]";
								var fndid4 = htmlMain.IndexOf(fdl4);
								if (fndid4 >= 0)
								{
									string s;
									// The change cell is tinted only when GetDiskSpaceUsedDiff
									// against the previous domain list is above 5; a value of
									// exactly 5 stays plain.
									if (item.GetDiskSpaceUsedDiff(diskQuotaDomainInfoListLast) > 5)
									{
										s = string.Format("<td bgcolor=\"#{1:X6}\" style=\"text-align:left; border-left:none;\">{0}</td>"
														, item.GetDiskSpaceUsedDiffString(diskQuotaDomainInfoListLast), 0x00FFFFFF & reportFormatData.ColorTableBackWarning);
									}
									else
									{
										s = string.Format("<td style=\"text-align:left; border-left:none;\">{0}</td>"
														, item.GetDiskSpaceUsedDiffString(diskQuotaDomainInfoListLast));
									}
									htmlMain = htmlMain.Remove(fndid4, fdl4.Length);
									htmlMain = htmlMain.Insert(fndid4, s);

									var fdl5 = "[DISKQUOTA_RESERVED]";
									var fndid5 = htmlMain.IndexOf(fdl5);
									if (fndid5 >= 0)
									{
										htmlMain = htmlMain.Remove(fndid5, fdl5.Length);
										// Domain rows show Limit in the reserved column and
										// DiskLimit as the drive size, each formatted by
										// GetSystemUnitsValueWithSiPrefix with "B" appended.
										htmlMain = htmlMain.Insert(fndid5, GetSystemUnitsValueWithSiPrefix(item.Limit) + "B");

										var fdl6 = "[DISKQUOTA_DRIVESIZE]";
										var fndid6 = htmlMain.IndexOf(fdl6);
										if (fndid6 >= 0)
										{
											htmlMain = htmlMain.Remove(fndid6, fdl6.Length);
											htmlMain = htmlMain.Insert(fndid6, GetSystemUnitsValueWithSiPrefix(item.DiskLimit) + "B");
										}
									}
								}
							}
						}
					}
				}

			}

			for (int i = 0; i < diskQuotaUserInfoList.Count; i++)
			{
				CopyDiskQuotaRow("LOGON");
			}

			datano = 0;
			foreach (DiskQuotaUserInfo item in diskQuotaUserInfoList)
			{
				datano++;

				var fdl = "[DISKQUOTA_LOGON_TR_ID]";
				var fpid = htmlMain.IndexOf(fdl);
				if (fpid >= 0)
				{
					htmlMain = htmlMain.Remove(fpid, fdl.Length);
					htmlMain = htmlMain.Insert(fpid, ((datano % 2) == 0) ? "Even" : "Odd");

					var fdl1 = "[DISKQUOTA_LOGON_LOGONNAME]";
					var fndid1 = htmlMain.IndexOf(fdl1);
					if (fndid1 >= 0)
					{
						htmlMain = htmlMain.Remove(fndid1, fdl1.Length);
						htmlMain = htmlMain.Insert(fndid1, WebUtility.HtmlEncode(item.User));

						var fdl2 = "[DISKQUOTA_LOGON_DISK]";
						var fndid2 = htmlMain.IndexOf(fdl2);
						if (fndid2 >= 0)
						{
							htmlMain = htmlMain.Remove(fndid2, fdl2.Length);
							htmlMain = htmlMain.Insert(fndid2, WebUtility.HtmlEncode(item.Disk));

							var fdl3 = "[DISKQUOTA_LOGON_USED]";
							var fndid3 = htmlMain.IndexOf(fdl3);
							if (fndid3 >= 0)
							{
								string ds;
								if (item.DiskSpaceUsed >= item.WarningLimit)
								{
									ds = string.Format("<td bgcolor=\"#{1:X6}\" style=\"text-align:right; border-right:none;\">{0}</td>"
													, item.GetDiskSpaceUsedString(), 0x00FFFFFF & reportFormatData.ColorTableBackWarning);
								}
								else
								{
									ds = string.Format("<td style=\"text-align:right; border-right:none;\">{0}</td>"
													, item.GetDiskSpaceUsedString());
								}
								htmlMain = htmlMain.Remove(fndid3, fdl3.Length);
								htmlMain = htmlMain.Insert(fndid3, ds);

								var fdl4 = "[DISKQUOTA_LOGON_LASTRATIO]";
								var fndid4 = htmlMain.IndexOf(fdl4);
								if (fndid4 >= 0)
								{
									string s;
									if (item.GetDiskSpaceUsedDiff(diskQuotaUserInfoListLast) > 5)
									{
										s = string.Format("<td bgcolor=\"#{1:X6}\" style=\"text-align:left; border-left:none;\">{0}</td>"
														, item.GetDiskSpaceUsedDiffString(diskQuotaUserInfoListLast), 0x00FFFFFF & reportFormatData.ColorTableBackWarning);
									}
									else
									{
										s = string.Format("<td style=\"text-align:left; border-left:none;\">{0}</td>"
														, item.GetDiskSpaceUsedDiffString(diskQuotaUserInfoListLast));
									}
									htmlMain = htmlMain.Remove(fndid4, fdl4.Length);
									htmlMain = htmlMain.Insert(fndid4, s);

									var fdl5 = "[DISKQUOTA_LOGON_WARNING]";
									var fndid5 = htmlMain.IndexOf(fdl5);
									if (fndid5 >= 0)
									{
										htmlMain = htmlMain.Remove(fndid5, fdl5.Length);
										// Logon rows show WarningLimit and Limit in these two
										// columns instead of the domain row's reserved size and
										// drive size.
										htmlMain = htmlMain.Insert(fndid5, GetSystemUnitsValueWithSiPrefix(item.WarningLimit) + "B");

										var fdl6 = "[DISKQUOTA_LOGON_LIMIT]";
										var fndid6 = htmlMain.IndexOf(fdl6);
										if (fndid6 >= 0)
										{
											htmlMain = htmlMain.Remove(fndid6, fdl6.Length);
											htmlMain = htmlMain.Insert(fndid6, GetSystemUnitsValueWithSiPrefix(item.Limit) + "B");
										}
									}
								}
							}
						}
					}
				}
			}

			// The tab is added only after both tables are filled; the early return above adds
			// none.
			AddMenuItem("DiskQuota", Comment.GetCommentTextString(CommentTemplate.Type.DiskQuota, "SheetName"));
			return true;
		}

		/// <summary>
		/// Works like the other row copiers, choosing the DISKQUOTA_DOMAIN_DATA or
		/// DISKQUOTA_LOGON_DATA block by rowtype. This pattern expects the comment to close with "
		/// //--&gt;", so a block ending in a plain "--&gt;" is not matched and an exception is
		/// thrown.
		/// </summary>
		private void CopyDiskQuotaRow(string rowtype)
		{
			var fdl = string.Format(@"<!-- DISKQUOTA_{0}_DATA_START (.*?) DISKQUOTA_{0}_DATA_END //-->", rowtype);
			//コピーするデータを抽出する。
			Regex dataRegex = new Regex(fdl, RegexOptions.Singleline);
			Match dataMatch = dataRegex.Match(htmlMain);
			if (!dataMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}
			String dataString = dataMatch.Groups[1].Value + "\n";
			int index = dataMatch.Index;

			//データをコピー。
			htmlMain = htmlMain.Insert(index, dataString);
		}

		//チェックアップ項目ごとの値を取得できるように 色情報を格納するための辞書。
		private Dictionary<String, System.Drawing.Color> _checkupComparisonColorMap = new Dictionary<String, Color>();

		/// <summary>
		/// Adds one tab. It copies the TABS_ITEM template just before itself, then replaces the
		/// first [TABS_SHEET_NAME] with the internal name and the first [TABS_SHEET_NAME_DISPLAY]
		/// with the display text. Each new copy lands after the earlier ones, so tabs appear in
		/// call order. An exception is thrown if the block or either tag is missing.
		/// </summary>
		private void AddMenuItem(string menuItemName, string menuItemDisplayName)
		{
			//メニューHTMLを作成して挿入。
			Regex itemRegex = new Regex(@"<!-- TABS_ITEM_START (.*?) TABS_ITEM_END -->", RegexOptions.Singleline);
			Match itemMatch = itemRegex.Match(htmlMain);
			if (!itemMatch.Success)
			{
				throw new Exception("Invalid HTML format");
			}
			String itemString = itemMatch.Groups[1].Value + "\n";
			int index = itemMatch.Index;
			htmlMain = htmlMain.Insert(index, itemString);

			//メニュー名を置換。
			String sheetNameTag = @"[TABS_SHEET_NAME]";
			int sheetNameIndex = htmlMain.IndexOf(sheetNameTag);
			if (sheetNameIndex < 0)
			{
				throw new Exception("Invalid HTML format");
			}
			htmlMain = htmlMain.Remove(sheetNameIndex, sheetNameTag.Length);
			htmlMain = htmlMain.Insert(sheetNameIndex, menuItemName);

			//メニュー名（表示用）を置換。
			String sheetNameDisplayTag = @"[TABS_SHEET_NAME_DISPLAY]";
			int sheetNameDisplayIndex = htmlMain.IndexOf(sheetNameDisplayTag);
			if (sheetNameDisplayIndex < 0)
			{
				throw new Exception("Invalid HTML format");
			}
			htmlMain = htmlMain.Remove(sheetNameDisplayIndex, sheetNameDisplayTag.Length);
			htmlMain = htmlMain.Insert(sheetNameDisplayIndex, menuItemDisplayName);
		}
	}

	//--------------------------------------------------------------------------
}
