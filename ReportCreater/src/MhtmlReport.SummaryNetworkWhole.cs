/*
 * Fills the network, overall-judgement and icon parts of the MHTML summary report, and builds the
 * multi-machine overview page. Every step works on the shared htmlMain string: the per-machine
 * methods swap bracketed placeholders in an already loaded template, while OutputWholeSummary
 * builds a new page and overwrites htmlMain. Images are referenced in the HTML by bare file name
 * only. Each image is therefore copied into workingDirectory and attached to mhtmlMessage as
 * image/png under that name. OutputNetworkPart adds to the shared skipDataList, which
 * OutputOtherPart reads, so the network part has to run first for its exclusions to be reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace ReportCreater
{
	partial class MhtmlReport : ReportBase
	{
		/// <summary>
		/// Lays the first two NICs out over eight numbered table slots: [NIC_NAME_n], [NIC_DESC_n],
		/// [NIC_DETAIL_n] and [NIC_ICON_n] for n = 1..8. It also gathers the chart labels, values
		/// and comment text for the network radar chart. One slot is used per diagnosis item found,
		/// and each NIC's name cell spans the rows its items took.
		/// </summary>
		private void OutputNetworkPart(ReportSummaryData reportSummaryData)
		{
			List<string> networkItemNames = new List<string>();
			List<double> networkValues = new List<double>();
			StringBuilder networkComment = new StringBuilder();

			// The section heading comes from the summary comment template, not from the diagnosis
			// data.
			htmlMain = htmlMain.Replace("[NETWORK_DIAGNOSIS]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NetworkDiagnosis"));

			// Numbers the NIC label ("NIC1", "NIC2"). It only advances once a NIC has actually
			// written a name cell, so a NIC with no items doesn't use up a number.
			int nicNameCount = 1;

			// loop is the next free slot (1-based). loopStart is the first slot of the NIC being
			// laid out, where its rowspan name cell will go.
			int loop = 1;
			int loopStart = loop;
			// Only the first two entries of NicNameList are shown; with zero or one NIC the outer
			// loop runs that many times.
			int nicItemCount = 2;
			if (reportSummaryData.NicNameList.Count < 2) {
				nicItemCount = reportSummaryData.NicNameList.Count;
			}
			// NIC毎に処理を行う
			for (int nicCount = 0; nicCount < nicItemCount; nicCount++)
			{
				string nicName = reportSummaryData.NicNameList[nicCount];
				string itemNo = "NIC" + nicNameCount;
				// NIC以下の項目毎に処理を行う
				// 入力 → 出力 → 送受信 → エラー入力 → エラー出力
				for (int nicItemNo = 0; nicItemNo < 5; nicItemNo++)
				{
					// 各項目の診断データを抽出する
					DiagnosisData diagnosisData = null;
					string itemName = null;
					string itemShortName = null;
					// Picks the item for this pass, in the order in, out, total, input errors,
					// output errors. A map with no entry for this NIC leaves diagnosisData null,
					// and that item takes no slot.
					switch (nicItemNo)
					{
						case 0:
							if (reportSummaryData.NicUsedInMap.ContainsKey(nicName))
							{
								diagnosisData = reportSummaryData.NicUsedInMap[nicName];
								itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInItemName");
								itemShortName = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInItemShortName"), itemNo);
							}
							break;
						case 1:
							if (reportSummaryData.NicUsedOutMap.ContainsKey(nicName))
							{
								diagnosisData = reportSummaryData.NicUsedOutMap[nicName];
								itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutItemName");
								itemShortName = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutItemShortName"), itemNo);
							}
							break;
						// The total item is only shown when the in or out figure is missing. So a
						// NIC fills at most four slots: 4 with both in and out, 1+1+2 with one of
						// them, 1+2 with neither. Two NICs therefore fit the eight slots.
						case 2:
							if (!(reportSummaryData.NicUsedInMap.ContainsKey(nicName))
								|| !(reportSummaryData.NicUsedOutMap.ContainsKey(nicName)))
							{
								if (reportSummaryData.NicUsedTotalMap.ContainsKey(nicName))
								{
									diagnosisData = reportSummaryData.NicUsedTotalMap[nicName];
									itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicItemName");
									itemShortName = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicItemShortName"), itemNo);
								}
							}
							break;
						case 3:
							if (reportSummaryData.NicErrsInMap.ContainsKey(nicName))
							{
								diagnosisData = reportSummaryData.NicErrsInMap[nicName];
								itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInLossItemName");
								itemShortName = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicInLossItemShortName"), itemNo);
							}
							break;
						case 4:
							if (reportSummaryData.NicErrsOutMap.ContainsKey(nicName))
							{
								diagnosisData = reportSummaryData.NicErrsOutMap[nicName];
								itemName = Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutLossItemName");
								itemShortName = string.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "NicOutLossItemShortName"), itemNo);
							}
							break;
					}
					// Slot number loop is filled only for items that exist, so shown items are
					// packed into consecutive slots with no gaps.
					if (diagnosisData != null)
					{
						
						htmlMain = htmlMain.Replace("[NIC_DESC_" + loop + "]", itemName);
						htmlMain = htmlMain.Replace("[NIC_DETAIL_" + loop + "]", diagnosisData.DisplayString);
						htmlMain = htmlMain.Replace("[NIC_ICON_" + loop + "]", Path.GetFileName(Comment.GetIconPath(diagnosisData.Information, diagnosisData.SummaryData)));
						
						// Remembers items whose data had skipped samples; OutputOtherPart later
						// lists these names in the overall comment.
						if(diagnosisData.SummaryData.SkipDataCount > 0)
						{
							skipDataList.Add(diagnosisData.Information.WatchName);
						}
						
						// The chart label, chart value and comment text are added in the same
						// order as the slots, so label i and value i always describe the same
						// item.
						networkItemNames.Add(itemShortName);
						networkValues.Add(diagnosisData.DisplayValue);
						networkComment.Append(Comment.GetCommentString(diagnosisData.Information, diagnosisData.SummaryData));
						
						// The slot limit is 8. When this item took slot 8, the NIC's name cell is
						// closed right away and the inner loop stops.
						loop ++;
						// 最大本数を超えた場合、複数行に亘るセルを結合する
						if (loop > 8)
						{
							// Example: second NIC starts at loopStart 5 and reaches loop 9 after
							// four items. The rowspan is 9 - 5 = 4, written at [NIC_NAME_5]; slots
							// 6..8 get empty names so their rows are covered by the span.
							if(loop - loopStart <= 0) {
								break;
							}

							// The label is shown in bold with the NIC's real name below it in
							// parentheses; {1} and {0} are swapped on purpose relative to argument
							// order.
							String tmpNicName=String.Format("<b>{1}</b><br>({0})", nicName, itemNo);
							htmlMain = htmlMain.Replace("[NIC_NAME_" + loopStart + "]", String.Format("<td id=\"NicName\" width=20% rowspan={1}>{0}</td>", tmpNicName, loop - loopStart));
							nicNameCount++;
							// The first slot already holds the spanning cell. The remaining slots
							// of this NIC get an empty string rather than a cell, because the
							// rowspan covers them.
							loopStart++;

							// After this loop loopStart equals loop, so the closing block after
							// the inner loop sees no pending rows and doesn't write the name cell
							// twice.
							for (; loopStart < loop; loopStart++)
							{
								htmlMain = htmlMain.Replace("[NIC_NAME_" + loopStart + "]", "");
							}

							break;
						}
					}
				}
				// Normal end of a NIC that didn't hit the limit. Example: first NIC with four
				// items goes from loopStart 1 to loop 5, gets rowspan=4 at [NIC_NAME_1], blanks at
				// 2..4, and the next NIC starts at 5. A NIC with no items skips this, leaving
				// nicNameCount unchanged.
				if(loop - loopStart > 0){
					String tmpNicName=String.Format("<b>{1}</b><br>({0})", nicName, itemNo);
					htmlMain = htmlMain.Replace("[NIC_NAME_" + loopStart + "]", String.Format("<td id=\"NicName\" width=20% rowspan={1}>{0}</td>", tmpNicName, loop - loopStart));
					nicNameCount++;
					loopStart++;
					
					for (; loopStart < loop; loopStart++)
					{
						htmlMain = htmlMain.Replace("[NIC_NAME_" + loopStart + "]", "");
					}
				}
				
				// Stops the outer loop once all eight slots are used, even if more NICs remain.
				if (loop > 8) {
					break;
				}

			}

			// Unused slots get a full-width-space placeholder and the NONE icon, so no bracketed
			// placeholder stays in the output. Once loop is past 8 this loop does nothing.
			for (; loop <= 8; loop++)
			{
				htmlMain = htmlMain.Replace("[NIC_NAME_" + loop + "]", "<td>　</td>");
				htmlMain = htmlMain.Replace("[NIC_DESC_" + loop + "]", "　");
				htmlMain = htmlMain.Replace("[NIC_DETAIL_" + loop + "]", "　");
				// Only the file name is inserted; the icon itself has to be attached to the
				// message elsewhere (see CopyIconFile), or the reference won't resolve.
				htmlMain = htmlMain.Replace("[NIC_ICON_" + loop + "]", Path.GetFileName(Comment.GetIconPath(CommentTemplateState.NONE)));
			}

			// Colours and font come from reportFormatData, stored as ARGB integers.
			RadarChart radarChart = new RadarChart(520, 520);
			radarChart.CaptionColor = Color.FromArgb(reportFormatData.ColorText);
			radarChart.BackGroundColor = Color.FromArgb(reportFormatData.ColorBack);
			radarChart.ForeColor1 = Color.FromArgb(reportFormatData.ColorChartFore1);
			radarChart.ForeColor2 = Color.FromArgb(reportFormatData.ColorChartFore2);
			radarChart.BackColor1 = Color.FromArgb(reportFormatData.ColorChartBack1);
			radarChart.BackColor2 = Color.FromArgb(reportFormatData.ColorChartBack2);
			radarChart.LineColor = Color.FromArgb(reportFormatData.ColorChartLine);
			radarChart.FontName = reportFormatData.FontName;
			// The full-size chart is drawn from the values gathered above with the network chart
			// scale; with no NIC items both lists are empty.
			radarChart.Draw(networkItemNames, networkValues, Property.NetWorkChartScale);
			htmlMain = htmlMain.Replace("[CHART_NIC]", Path.GetFileName(radarChart.GetImageFilePath()));
			// The image is copied into workingDirectory under its own file name and attached with
			// that name, matching the bare file name put into [CHART_NIC]. File.Copy without
			// overwrite throws if a file of that name is already there.
			File.Copy(radarChart.GetImageFilePath(), workingDirectory + Path.GetFileName(radarChart.GetImageFilePath()));
			mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(radarChart.GetImageFilePath()), "image/png"));

			// The same RadarChart object is resized and drawn again for the thumbnail, using the
			// server chart scale instead of the network one. The image path is read again after
			// this draw for the thumbnail placeholder and attachment.
			radarChart.Resize(220, 220);
			radarChart.Draw(networkItemNames, networkValues, Property.ServerChartScale);
			htmlMain = htmlMain.Replace("[CHART_NIC_THUMBNAIL]", Path.GetFileName(radarChart.GetImageFilePath()));
			File.Copy(radarChart.GetImageFilePath(), workingDirectory + Path.GetFileName(radarChart.GetImageFilePath()));
			mhtmlMessage.Attachments.Add(new Attachment(workingDirectory + Path.GetFileName(radarChart.GetImageFilePath()), "image/png"));

			// An empty comment is replaced with a full-width space so the comment cell is never
			// left empty.
			if (networkComment.Length > 0)
			{
				htmlMain = htmlMain.Replace("[COMMENT_NIC]", networkComment.ToString());
			}
			else
			{
				htmlMain = htmlMain.Replace("[COMMENT_NIC]", "　");
			}
		}
		/// <summary>
		/// Sorts every diagnosis of one machine into the four result states and derives the overall
		/// verdict. It fills the outline, comment, overall icon, status text and overall comment
		/// placeholders. Unlike OutputNetworkPart, it counts all NICs and all five NIC maps,
		/// including totals that the table hides.
		/// </summary>
		private void OutputOtherPart(ReportSummaryData reportSummaryData)
		{
			int numOfExcellent = 0;
			int numOfGood = 0;
			int numOfWarning = 0;
			int numOfBad = 0;

			var excellentItemNames = new StringBuilder();
			var goodItemNames = new StringBuilder();
			var warningItemNames = new StringBuilder();
			var badItemNames = new StringBuilder();

			// Fixed items go first, then each disk, then the NIC maps in a set order. The names
			// inside each state list follow this order.
			var diagnosisDataList = new List<DiagnosisData>();
			diagnosisDataList.Add(reportSummaryData.CpuDiagnosis);
			diagnosisDataList.Add(reportSummaryData.MemoryDiagnosis);
			diagnosisDataList.Add(reportSummaryData.VMemoryDiagnosis);
			diagnosisDataList.Add(reportSummaryData.HddStressDiagnosis);
			foreach(KeyValuePair<string, DiagnosisData> pair in reportSummaryData.HddUsedDiagnosisList)
			{
				diagnosisDataList.Add(pair.Value);
			}
			foreach(KeyValuePair<string, DiagnosisData> pair in reportSummaryData.NicUsedInMap)
			{
				diagnosisDataList.Add(pair.Value);
			}
			foreach(KeyValuePair<string, DiagnosisData> pair in reportSummaryData.NicUsedOutMap)
			{
				diagnosisDataList.Add(pair.Value);
			}
			foreach(KeyValuePair<string, DiagnosisData> pair in reportSummaryData.NicUsedTotalMap)
			{
				diagnosisDataList.Add(pair.Value);
			}
			foreach(KeyValuePair<string, DiagnosisData> pair in reportSummaryData.NicErrsInMap)
			{
				diagnosisDataList.Add(pair.Value);
			}
			foreach(KeyValuePair<string, DiagnosisData> pair in reportSummaryData.NicErrsOutMap)
			{
				diagnosisDataList.Add(pair.Value);
			}

			// The four fixed diagnoses may be null; these are skipped and not counted.
			diagnosisDataList.ForEach(delegate(DiagnosisData diagnosisData)
			{
				if (diagnosisData == null)
				{
					return;
				}
				CommentTemplateState state = Comment.GetState(diagnosisData.Information, diagnosisData.SummaryData);
				// Names are joined with ", " only between entries, e.g. CPU then Memory as Good
				// gives "CPU, Memory" and numOfGood 2.
				switch (state)
				{
					case CommentTemplateState.Excellent:
						{
							if (numOfExcellent > 0)
							{
								excellentItemNames.Append(", ");
							}
							excellentItemNames.Append(diagnosisData.Information.WatchName);
							numOfExcellent++;
							break;
						}
					case CommentTemplateState.Good:
						{
							if (numOfGood > 0)
							{
								goodItemNames.Append(", ");
							}
							goodItemNames.Append(diagnosisData.Information.WatchName);
							numOfGood++;
							break;
						}
					case CommentTemplateState.Warning:
						{
							if (numOfWarning > 0)
							{
								warningItemNames.Append(", ");
							}
							warningItemNames.Append(diagnosisData.Information.WatchName);
							numOfWarning++;
							break;
						}
					case CommentTemplateState.Bad:
						{
							if (numOfBad > 0)
							{
								badItemNames.Append(", ");
							}
							badItemNames.Append(diagnosisData.Information.WatchName);
							numOfBad++;
							break;
						}
					// NONE and any other state are neither counted nor named, so they don't affect
					// the overall state.
					default:
						{
							break;
						}
				}
			});
			htmlMain = htmlMain.Replace("[SUMMARY_EVALUATIONOUTLINE]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "EvaluationOutline"));
			htmlMain = htmlMain.Replace("[SUMMARY_COMMENT]", Comment.GetCommentTextString(CommentTemplate.Type.Summary, "Comment"));

			// The overall state comes only from the four counts; the same state picks the large
			// icon and the status text.
			CommentTemplateState outlineState = Comment.GetOutlineState(numOfExcellent, numOfGood, numOfWarning, numOfBad);

			htmlMain = htmlMain.Replace("[DIAGNOSIS_OVERALL_ICON]", Path.GetFileName(Comment.GetLargeIconPath(outlineState)));
			// The status text is the enum member's name followed by " !!", so renaming enum
			// members changes the report text.
			htmlMain = htmlMain.Replace("[DIAGNOSIS_OVERALL_STATUS]", outlineState.ToString() + " !!");

			// The outline template is chosen by the counts and gets the name lists as {0} bad, {1}
			// warning, {2} good, {3} excellent. A template that uses a placeholder whose list is
			// empty simply shows nothing there.
			String judge =  Comment.GetCommentOutlineString(numOfExcellent, numOfGood, numOfWarning, numOfBad);
			judge = String.Format(judge,badItemNames,warningItemNames,goodItemNames,excellentItemNames);
			
			// skipDataList is a field shared with OutputNetworkPart. NIC entries only appear here
			// if that method ran first for this machine.
			if (skipDataList.Count > 0) {
				string prog = "";
				foreach( string str in skipDataList){
					prog += str;
					prog += ", ";
				}
				// Example: "CPU", "NIC1" builds "CPU, NIC1, ", and TrimEnd removes the trailing
				// comma and space to give "CPU, NIC1". A name that itself ends in a comma or space
				// is trimmed too.
				prog = prog.TrimEnd(new char[]{' ', ','});
				// Two newlines set the exclusion note apart from the verdict text.
				judge += "\n\n";
				judge += String.Format(Comment.GetCommentTextString(CommentTemplate.Type.Summary, "CommentUnexpectedExclusion"), prog);
			}
				
			// This is the last placeholder filled here, so every earlier change to judge ends up
			// in the report.
			htmlMain = htmlMain.Replace("[DIAGNOSIS_OVERALL_COMMNENT]", judge);
		}

		/// <summary>
		/// Copies the small and large icons for all five states into workingDirectory and attaches
		/// each one as image/png. Icon placeholders across the report hold only file names, and
		/// this is how they resolve inside the MHTML message.
		/// </summary>
		private void CopyIconFile(string workingDirectory)
		{
			string path = null;
			path = Comment.GetIconPath(CommentTemplateState.Excellent);
			// Paths are built by plain concatenation with this.workingDirectory, so that value has
			// to end with a directory separator. File.Copy without overwrite throws if an icon is
			// already there, so this runs once per working directory.
			File.Copy(path, this.workingDirectory + Path.GetFileName(path));
			mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(path), "image/png"));
			path = Comment.GetIconPath(CommentTemplateState.Good);
			File.Copy(path, this.workingDirectory + Path.GetFileName(path));
			mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(path), "image/png"));
			path = Comment.GetIconPath(CommentTemplateState.Warning);
			File.Copy(path, this.workingDirectory + Path.GetFileName(path));
			mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(path), "image/png"));
			path = Comment.GetIconPath(CommentTemplateState.Bad);
			File.Copy(path, this.workingDirectory + Path.GetFileName(path));
			mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(path), "image/png"));
			// NONE is copied as well because empty NIC slots and items with no result refer to it.
			path = Comment.GetIconPath(CommentTemplateState.NONE);
			File.Copy(path, this.workingDirectory + Path.GetFileName(path));
			mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(path), "image/png"));

			// Large icons are the ones GetLargeIconPath returns for [DIAGNOSIS_OVERALL_ICON]; all
			// five states are needed, since any of them may be the overall state.
			path = Comment.GetLargeIconPath(CommentTemplateState.Excellent);
			File.Copy(path, this.workingDirectory + Path.GetFileName(path));
			mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(path), "image/png"));
			path = Comment.GetLargeIconPath(CommentTemplateState.Good);
			File.Copy(path, this.workingDirectory + Path.GetFileName(path));
			mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(path), "image/png"));
			path = Comment.GetLargeIconPath(CommentTemplateState.Warning);
			File.Copy(path, this.workingDirectory + Path.GetFileName(path));
			mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(path), "image/png"));
			path = Comment.GetLargeIconPath(CommentTemplateState.Bad);
			File.Copy(path, this.workingDirectory + Path.GetFileName(path));
			mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(path), "image/png"));
			path = Comment.GetLargeIconPath(CommentTemplateState.NONE);
			File.Copy(path, this.workingDirectory + Path.GetFileName(path));
			mhtmlMessage.Attachments.Add(new Attachment(this.workingDirectory + Path.GetFileName(path), "image/png"));
		}
		
		/// <summary>
		/// Builds a complete HTML page with one table row per machine and replaces htmlMain with
		/// it; it doesn't fill a template. It returns false only for a null or empty list, and true
		/// otherwise, even if every machine is skipped.
		/// </summary>
		public override bool OutputWholeSummary(List<AllReportData> allReportDataList)
		{
			if (allReportDataList == null || allReportDataList.Count == 0)
			{
				return false;
			}
			StringBuilder sb = new StringBuilder();
			sb.Append("<html>");
			sb.Append("<head>");
			// The page is declared UTF-8 because the headers and cell symbols are non-ASCII text.
			sb.Append("<meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\" />");
			sb.Append("<link rel=\"stylesheet\" type=\"text/css\" href=\"style.css\" />");
			sb.Append("<style TYPE=\"text/css\">");
			sb.Append("a {text-decoration:none;} ");
			// The mask drops the alpha byte of the ARGB colour and X06 pads to six hex digits,
			// e.g. 0xFF336699 gives "336699" and 0x0000FF gives "0000FF". All four link states use
			// the same colour, so links don't change colour after a visit.
			sb.Append("a:link {color:#" + string.Format("{0:X06}",reportFormatData.ColorTableHeaderText & 0xFFFFFF) + ";} ");
			sb.Append("a:active {color:#" + string.Format("{0:X06}", reportFormatData.ColorTableHeaderText & 0xFFFFFF) + ";} ");
			sb.Append("a:visited {color:#" + string.Format("{0:X06}", reportFormatData.ColorTableHeaderText & 0xFFFFFF) + ";} ");
			sb.Append("a:hover {color:#" + string.Format("{0:X06}", reportFormatData.ColorTableHeaderText & 0xFFFFFF) + ";} ");
			// Tooltips are CSS only: the span inside each header link stays hidden until the mouse
			// hovers over the link.
			sb.Append("a.tooltip span {display:none; text-align:left; padding:2px 3px; margin-left:8px; width:200px;}");
			sb.Append("a.tooltip:hover span{display:inline; position:absolute; background:#ffffff; border:1px solid #cccccc; color:#6c6c6c;}");
			sb.Append("</style>");
			sb.Append("</head>");
			sb.Append("<body>");
			sb.Append("<div id=\"InstanceOutline\">");
			sb.Append("<h2>");
			sb.Append(string.Format("インスタンス概要情報　({0:yyyy/MM/dd}～{1:yyyy/MM/dd})", reportFormatData.StartDate, reportFormatData.EndDate));
			sb.Append("</h2>");
			sb.Append("<table border=\"1\" width=\"100%\" cellpadding=\"0\" cellspacing=\"0\">");
			sb.Append("<tr>");
			sb.Append("<th><a href=# class=tooltip>コンピューター名<span>");
			// The resource texts hold a literal backslash-n sequence, which is turned into an HTML
			// line break here.
			sb.Append(global::ReportCreater.Properties.Resources.NOTE_COMPUTER_NAME.Replace("\\n", "<br/>"));
			sb.Append("</span></a></th>");
			sb.Append("<th><a href=# class=tooltip>OS名<span>");
			sb.Append(global::ReportCreater.Properties.Resources.NOTE_OS_NAME.Replace("\\n", "<br/>"));
			sb.Append("</span></a></th>");
			sb.Append("<th><a href=# class=tooltip>バージョン<span>");
			sb.Append(global::ReportCreater.Properties.Resources.NOTE_VERSION.Replace("\\n", "<br/>"));
			sb.Append("</span></a></th>");
			// The remarks column is added only when Property.OTS is set, and the row code adds its
			// cell under the same condition. The two checks must stay in step, or the columns
			// shift.
			if (Property.OTS)
			{
				sb.Append("<th><a href=# class=tooltip>備考<span>");
				sb.Append(global::ReportCreater.Properties.Resources.NOTE_REMARKS.Replace("\\n", "<br/>"));
				sb.Append("</span></a></th>");
			}
			sb.Append("<th><a href=# class=tooltip>CPU<span>");
			sb.Append(global::ReportCreater.Properties.Resources.NOTE_CPU.Replace("\\n", "<br/>"));
			sb.Append("</span></a></th>");
			sb.Append("<th><a href=# class=tooltip>Mem<span>");
			sb.Append(global::ReportCreater.Properties.Resources.NOTE_MEM.Replace("\\n", "<br/>"));
			sb.Append("</span></a></th>");
			sb.Append("<th><a href=# class=tooltip>HDD<span>");
			sb.Append(global::ReportCreater.Properties.Resources.NOTE_HDD.Replace("\\n", "<br/>"));
			sb.Append("</span></a></th>");
			sb.Append("<th><a href=# class=tooltip>NIC<span>");
			sb.Append(global::ReportCreater.Properties.Resources.NOTE_NIC.Replace("\\n", "<br/>"));
			sb.Append("</span></a></th>");
			sb.Append("<th><a href=# class=tooltip>ハードウェア<span>");
			sb.Append(global::ReportCreater.Properties.Resources.NOTE_DEVICE.Replace("\\n", "<br/>"));
			sb.Append("</span></a></th>");
			sb.Append("<th><a href=# class=tooltip>ソフトウェア<span>");
			sb.Append(global::ReportCreater.Properties.Resources.NOTE_SOFTWARE.Replace("\\n", "<br/>"));
			sb.Append("</span></a></th>");
			sb.Append("</tr>");
			// num counts only rows actually written, so the Odd/Even row ids alternate over shown
			// machines and start at Odd.
			int num = 0;
			foreach (AllReportData reportData in allReportDataList)
			{
				// A machine with no name gets no row at all, so every row written has a non-empty
				// machine name.
				if (reportData.MachineInfo.MachineName == null || reportData.MachineInfo.MachineName.Length == 0)
				{
					continue;
				}
				num++;
				sb.Append("<tr id=\"");
				sb.Append((num % 2) == 0 ? "Even" : "Odd");
				sb.Append("\">");
				string machineName = reportData.MachineInfo.MachineName;
				if (machineName != null && machineName.Length > 0)
				{
					sb.Append("<td>");
					sb.Append(machineName);
					sb.Append("</td>");
				}
				else
				{
					sb.Append("<td bgcolor=\"#C0C0C0\">　</td>");
				}
				string osName = reportData.MachineInfo.OsName;
				if (osName != null && osName.Length > 0)
				{
					sb.Append("<td>");
					sb.Append(osName);
					sb.Append("</td>");
				}
				else
				{
					sb.Append("<td bgcolor=\"#C0C0C0\">　</td>");
				}
				string spName = reportData.MachineInfo.SpName;
				if (spName != null && spName.Length > 0)
				{
					sb.Append("<td>");
					sb.Append(spName);
					sb.Append("</td>");
				}
				else
				{
					sb.Append("<td bgcolor=\"#C0C0C0\">　</td>");
				}
				// A missing UserInfo still gives an empty cell, so the OTS column stays in line.
				if (Property.OTS)
				{
					if (reportData.UserInfo != null)
					{
						sb.Append("<td>");
						sb.Append(reportData.UserInfo.SealNumber);
						sb.Append("</td>");
					}
					else
					{
						sb.Append("<td>　</td>");
					}
				}
				// A machine with no SummaryData gets grey cells in all four resource columns; with
				// SummaryData but a null diagnosis the state stays NONE and shows "―".
				if (reportData.SummaryData != null)
				{
					CommentTemplateState state = CommentTemplateState.NONE;
					String localS = "　";
					if (reportData.SummaryData.CpuDiagnosis != null)
					{
						DiagnosisData diagnosisData = reportData.SummaryData.CpuDiagnosis;
						state = Comment.GetState(diagnosisData.Information, diagnosisData.SummaryData);
					}
					// Excellent and Good share one symbol, so this column doesn't show the
					// difference between them.
					switch (state)
					{
						case CommentTemplateState.Excellent:
						case CommentTemplateState.Good:
							localS="○";
							break;
						case CommentTemplateState.Warning:
							localS="△";
							break;
						case CommentTemplateState.Bad:
							localS="×";
							break;
						default:
							localS="―";
							break;
					}
					sb.Append("<td align=center>");
					sb.Append(localS);
					sb.Append("</td>");
				}
				else
				{
					sb.Append("<td bgcolor=\"#C0C0C0\">　</td>");
				}
				if (reportData.SummaryData != null)
				{
					CommentTemplateState state = CommentTemplateState.NONE;
					String localS = "　";
					if (reportData.SummaryData.MemoryDiagnosis != null)
					{
						DiagnosisData diagnosisData = reportData.SummaryData.MemoryDiagnosis;
						state = Comment.GetState(diagnosisData.Information, diagnosisData.SummaryData);
					}
					// Memory and virtual memory share one cell. Comparing with < keeps the state
					// with the larger underlying enum value, so the declaration order of
					// CommentTemplateState decides which result is shown.
					if (reportData.SummaryData.VMemoryDiagnosis != null)
					{
						DiagnosisData diagnosisData = reportData.SummaryData.VMemoryDiagnosis;
						CommentTemplateState tmpState = Comment.GetState(diagnosisData.Information, diagnosisData.SummaryData);
						if (state < tmpState)
						{
							state = tmpState;
						}
					}
					switch (state)
					{
						case CommentTemplateState.Excellent:
						case CommentTemplateState.Good:
							localS="○";
							break;
						case CommentTemplateState.Warning:
							localS="△";
							break;
						case CommentTemplateState.Bad:
							localS="×";
							break;
						default:
							localS="―";
							break;
					}
					sb.Append("<td align=center>");
					sb.Append(localS);
					sb.Append("</td>");
				}
				else
				{
					sb.Append("<td bgcolor=\"#C0C0C0\">　</td>");
				}
				if (reportData.SummaryData != null)
				{
					CommentTemplateState state = CommentTemplateState.NONE;
					String localS = "　";
					if (reportData.SummaryData.HddStressDiagnosis != null)
					{
						DiagnosisData diagnosisData = reportData.SummaryData.HddStressDiagnosis;
						state = Comment.GetState(diagnosisData.Information, diagnosisData.SummaryData);
					}
					// The HDD cell combines the stress result with the usage result of each disk
					// in diskInfoList. Disks with no entry in HddUsedDiagnosisList are skipped.
					foreach (DiskInfo diskInfo in reportData.SummaryData.diskInfoList)
					{
						if (reportData.SummaryData.HddUsedDiagnosisList.ContainsKey(diskInfo.DeviceID))
						{
							DiagnosisData diagnosisData = reportData.SummaryData.HddUsedDiagnosisList[diskInfo.DeviceID];
							CommentTemplateState tmpState = Comment.GetState(diagnosisData.Information, diagnosisData.SummaryData);
							if (state < tmpState)
							{
								state = tmpState;
							}
						}
					}
					switch (state)
					{
						case CommentTemplateState.Excellent:
						case CommentTemplateState.Good:
							localS="○";
							break;
						case CommentTemplateState.Warning:
							localS="△";
							break;
						case CommentTemplateState.Bad:
							localS="×";
							break;
						default:
							localS="―";
							break;
					}
					sb.Append("<td align=center>");
					sb.Append(localS);
					sb.Append("</td>");
				}
				else
				{
					sb.Append("<td bgcolor=\"#C0C0C0\">　</td>");
				}
				if (reportData.SummaryData != null)
				{
					CommentTemplateState state = CommentTemplateState.NONE;
					String localS = "　";
					// Unlike the NIC table, this covers every NIC and all five maps, total
					// included, using the same larger-enum-value rule.
					foreach (string nicName in reportData.SummaryData.NicNameList)
					{
						for (int nicItemNo = 0; nicItemNo < 5; nicItemNo++)
						{
							DiagnosisData diagnosisData = null;
							switch (nicItemNo)
							{
								case 0:
									if (reportData.SummaryData.NicUsedInMap.ContainsKey(nicName))
									{
										diagnosisData = reportData.SummaryData.NicUsedInMap[nicName];
									}
									break;
								case 1:
									if (reportData.SummaryData.NicUsedOutMap.ContainsKey(nicName))
									{
										diagnosisData = reportData.SummaryData.NicUsedOutMap[nicName];
									}
									break;
								case 2:
									if (reportData.SummaryData.NicUsedTotalMap.ContainsKey(nicName))
									{
										diagnosisData = reportData.SummaryData.NicUsedTotalMap[nicName];
									}
									break;
								case 3:
									if (reportData.SummaryData.NicErrsInMap.ContainsKey(nicName))
									{
										diagnosisData = reportData.SummaryData.NicErrsInMap[nicName];
									}
									break;
								case 4:
									if (reportData.SummaryData.NicErrsOutMap.ContainsKey(nicName))
									{
										diagnosisData = reportData.SummaryData.NicErrsOutMap[nicName];
									}
									break;
							}
							if (diagnosisData != null)
							{
								CommentTemplateState tmpState = Comment.GetState(diagnosisData.Information, diagnosisData.SummaryData);
								if (state < tmpState)
								{
									state = tmpState;
								}
							}
						}
					}
					switch (state)
					{
						case CommentTemplateState.Excellent:
						case CommentTemplateState.Good:
							localS="○";
							break;
						case CommentTemplateState.Warning:
							localS="△";
							break;
						case CommentTemplateState.Bad:
							localS="×";
							break;
						default:
							localS="―";
							break;
					}
					sb.Append("<td align=center>");
					sb.Append(localS);
					sb.Append("</td>");
				}
				else
				{
					sb.Append("<td bgcolor=\"#C0C0C0\">　</td>");
				}
				// Each row in the list is checked; only the ADD and DELETE flags matter. A null
				// list gives a grey cell, and an empty one gives "―".
				if (reportData.DeviceInfoList != null)
				{
					bool hasDeleteDevice = false;
					bool hasAddDevice = false;
					foreach (DeviceInfo deviceInfo in reportData.DeviceInfoList)
					{
						switch (deviceInfo.Flag)
						{
							case DeviceInfo.AddDelFlag.DELETE:
								hasDeleteDevice = true;
								break;
							case DeviceInfo.AddDelFlag.ADD:
								hasAddDevice = true;
								break;
						}
					}
					sb.Append("<td align=center>");
					// The text is put together from parts: additions only gives "追加有り", deletions
					// only "削除有り", both "追加／削除有り", and neither gives "―".
					sb.Append((hasAddDevice ? "追加" : "") + ((hasAddDevice && hasDeleteDevice) ? "／" : "") + (hasDeleteDevice ? "削除" : "") + ((hasAddDevice || hasDeleteDevice) ? "有り" : "―"));
					sb.Append("</td>");
				}
				else
				{
					sb.Append("<td bgcolor=\"#C0C0C0\">　</td>");
				}
				if (reportData.SoftwareInfoList != null)
				{
					bool hasDeleteSoftware = false;
					bool hasAddSoftware = false;
					foreach (SoftwareInfo softwareInfo in reportData.SoftwareInfoList)
					{
						switch (softwareInfo.Flag)
						{
							case SoftwareInfo.AddDelFlag.DELETE:
								hasDeleteSoftware = true;
								break;
							case SoftwareInfo.AddDelFlag.ADD:
								hasAddSoftware = true;
								break;
						}
					}
					sb.Append("<td align=center>");
					sb.Append((hasAddSoftware ? "追加" : "") + ((hasAddSoftware && hasDeleteSoftware) ? "／" : "") + (hasDeleteSoftware ? "削除" : "") + ((hasAddSoftware || hasDeleteSoftware) ? "有り" : "―"));
					sb.Append("</td>");
				}
				else
				{
					sb.Append("<td bgcolor=\"#C0C0C0\">　</td>");
				}
				sb.Append("</tr>");
			}
			sb.Append("</table>");
			sb.Append("</div>");
			sb.Append("</body>");
			sb.Append("</html>");
			// Everything built so far in htmlMain is replaced by this page.
			htmlMain = sb.ToString();
			return true;
		}
	}
}
