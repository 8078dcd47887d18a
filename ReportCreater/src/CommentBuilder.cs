/*
 * Reads comment templates from an XML settings file when constructed, then uses them to pick a
 * status, an icon path and comment text for each monitored item and for the overall outline.
 * LoadSettings sorts the elements under the Comment root into three lists. The first holds range
 * templates for resource metrics, the second holds outline templates keyed on per-status counts,
 * and the third holds plain text entries keyed by category and kind. GetState, GetIconPath and
 * GetCommentString all go through GetCommentTemplate, which takes the first range template of the
 * item's type whose average and maximum ranges hold the summary values. The two outline methods
 * keep the last matching outline template, while GetCommentTextString returns the first matching
 * text entry.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace ReportCreater
{
    /// <summary>
    /// アイコンとコメントを自動で貼り付ける処理に関するクラスです。
    /// </summary>
    internal class CommentBuilder
    {
        /// <summary>小アイコンExcellentのファイルパスを保持します。</summary>
        private IconFile _iconExcellent =     new IconFile(Properties.Resources.Excellent);
        /// <summary>小アイコンGoodのファイルパスを保持します。</summary>
        private IconFile _iconGood =    new IconFile(Properties.Resources.Good);
        /// <summary>小アイコンWarningのファイルパスを保持します。</summary>
        private IconFile _iconWarning = new IconFile(Properties.Resources.Warning);
        /// <summary>小アイコンBadのファイルパスを保持します。</summary>
        private IconFile _iconBad =     new IconFile(Properties.Resources.Bad);
        /// <summary>小アイコンNoneのファイルパスを保持します。</summary>
        private IconFile _iconNone =    new IconFile(Properties.Resources.None);

        /// <summary>大アイコンExcellentのファイルパスを保持します。</summary>
        private IconFile _iconExcellentLarge =     new IconFile(Properties.Resources.Excellent_Large);
        /// <summary>大アイコンGoodのファイルパスを保持します。</summary>
        private IconFile _iconGoodLarge =    new IconFile(Properties.Resources.Good_Large);
        /// <summary>大アイコンWarningのファイルパスを保持します。</summary>
        private IconFile _iconWarningLarge = new IconFile(Properties.Resources.Warning_Large);
        /// <summary>大アイコンBadのファイルパスを保持します。</summary>
        private IconFile _iconBadLarge =     new IconFile(Properties.Resources.Bad_Large);
        /// <summary>大アイコンNoneのファイルパスを保持します。</summary>
        private IconFile _iconNoneLarge =    new IconFile(Properties.Resources.None_Large);
        /// <summary>コメントのひな形を保持します。</summary>
        private List<CommentTemplate> _templateList;
        /// <summary>
        /// Outline templates in file order. GetOutlineState and GetCommentOutlineString scan the
        /// whole list without stopping, so when several entries match, the later one wins.
        /// </summary>
        private List<CommentOutlineTemplate> _templateOutlineList;
        /// <summary>
        /// Text entries in file order. GetCommentTextString stops at the first entry with the same
        /// category and kind, so any later duplicate is never returned.
        /// </summary>
        private List<CommentText> _templateTextList;

        #region コメント情報構造体
        /// <summary>
        /// コメント情報を管理します。
        /// </summary>
        private struct CommentKey
        {
            public CommentTemplate.Type CommentType;
            public WatchInfo WatchInformation;

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="commentType"></param>
            /// <param name="watchInformation"></param>
            public CommentKey(CommentTemplate.Type commentType,WatchInfo watchInformation)
            {
                CommentType = commentType;
                WatchInformation = watchInformation;
            }
        }
        #endregion
        /// <summary>
        /// イニシャルコンストラクタ
        /// </summary>
        public CommentBuilder()
        {
            // Templates are read during construction, so the settings file must be loadable by
            // then. A missing file, an unrecognised tag or status, or a non-numeric range
            // attribute makes the constructor throw.
            LoadSettings();
        }

        /// <summary>
        /// 状態を取得します。
        /// </summary>
        /// <param name="watchInfo">監視情報のデータ</param>
        /// <param name="watchSummary">監視情報の集計データ</param>
        /// <returns>状態</returns>
        public CommentTemplateState GetState(WatchInfo watchInfo, WatchSummary watchSummary)
        {
            // When no template applies, this falls back to NONE. That covers null inputs and a
            // metric with no template category. Callers therefore cannot tell a missing template
            // from one whose status is None.
            CommentTemplate template = GetCommentTemplate(watchInfo, watchSummary);

            if (template != null)
            {
                return template.TmplStatus;
            }
            else
            {
                return CommentTemplateState.NONE;
            }
        }

        /// <summary>
        /// 状態を取得します。
        /// </summary>
        /// <param name="numOfExcellent"></param>
        /// <param name="numOfGood"></param>
        /// <param name="numOfWarning"></param>
        /// <param name="numOfBad"></param>
        /// <returns>状態</returns>
        public CommentTemplateState GetOutlineState(int numOfExcellent, int numOfGood, int numOfWarning, int numOfBad)
        {
            // Holds the most recent matching template; it stays null if nothing matches.
            CommentOutlineTemplate tmp = null;

            // Each of the four counts is checked with the template's own CheckRange against the
            // range string read from the XML. All four must pass. There is no break, so when two
            // templates both accept the same counts, the one later in the file decides the state.
            foreach (CommentOutlineTemplate template in _templateOutlineList)
            {
                if (template.CheckRange(numOfExcellent,template.NumOfExcelent) &&
                    template.CheckRange(numOfGood,template.NumOfGood) &&
                    template.CheckRange(numOfWarning,template.NumOfWarning) &&
                    template.CheckRange(numOfBad,template.NumOfBad))
                {
                    tmp = template;
                }
            }

            // With no matching outline template the state is NONE rather than null, which matches
            // the result GetState gives for a missing template.
            if (tmp == null)
            {
                return CommentTemplateState.NONE;
            }
            else
            {
                return tmp.TmplStatus;
            }
        }

        /// <summary>
        /// アイコンファイルを取得します。
        /// </summary>
        /// <param name="state">状態</param>
        /// <returns>ICONファイルのパス</returns>
        public string GetIconPath(CommentTemplateState state)
        {
            // Maps each of the five states to its small icon path.
            if (state == CommentTemplateState.Excellent)
            {
                return _iconExcellent.GetFilePath();
            }
            else if (state == CommentTemplateState.Good)
            {
                return _iconGood.GetFilePath();
            }
            else if (state == CommentTemplateState.Warning)
            {
                return _iconWarning.GetFilePath();
            }
            else if (state == CommentTemplateState.Bad)
            {
                return _iconBad.GetFilePath();
            }
            else if (state == CommentTemplateState.NONE)
            {
                return _iconNone.GetFilePath();
            }
            else
            {
                // Any state value other than the five handled above yields null, so callers must
                // handle a missing path.
                return null;
            }
        }

        /// <summary>
        /// 大アイコンファイルを取得します。
        /// </summary>
        /// <param name="state">状態</param>
        /// <returns>ICONファイルのパス</returns>
        public string GetLargeIconPath(CommentTemplateState state)
        {
            // Uses the same state-to-icon mapping as the small-icon version, but returns the large
            // icon files.
            if (state == CommentTemplateState.Excellent)
            {
                return _iconExcellentLarge.GetFilePath();
            }
            else if (state == CommentTemplateState.Good)
            {
                return _iconGoodLarge.GetFilePath();
            }
            else if (state == CommentTemplateState.Warning)
            {
                return _iconWarningLarge.GetFilePath();
            }
            else if (state == CommentTemplateState.Bad)
            {
                return _iconBadLarge.GetFilePath();
            }
            else if (state == CommentTemplateState.NONE)
            {
                return _iconNoneLarge.GetFilePath();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// アイコンファイルを取得します。
        /// </summary>
        /// <param name="watchInfo">監視情報のデータ</param>
        /// <param name="watchSummary">監視情報の集計データ</param>
        /// <returns>ICONファイルのパス</returns>
        public string GetIconPath(WatchInfo watchInfo, WatchSummary watchSummary)
        {
            // Uses the same mapping as GetIconPath(CommentTemplateState), applied to the matched
            // template's status. Unlike GetState, a missing template gives null here, not the None
            // icon.
            CommentTemplate template = GetCommentTemplate(watchInfo, watchSummary);

            if (template != null)
            {
                if (template.TmplStatus == CommentTemplateState.Excellent)
                {
                    return _iconExcellent.GetFilePath();
                }
                else if (template.TmplStatus == CommentTemplateState.Good)
                {
                    return _iconGood.GetFilePath();
                }
                else if (template.TmplStatus == CommentTemplateState.Warning)
                {
                    return _iconWarning.GetFilePath();
                }
                else if (template.TmplStatus == CommentTemplateState.Bad)
                {
                    return _iconBad.GetFilePath();
                }
                else if (template.TmplStatus == CommentTemplateState.NONE)
                {
                    return _iconNone.GetFilePath();
                }
                else
                {
                    // A status outside the five handled values also gives null.
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// コメントを取得します。
        /// </summary>
        /// <param name="watchInfo">監視情報のデータ</param>
        /// <param name="watchSummary">監視情報の集計データ</param>
        /// <returns>コメントの文字列</returns>
        public string GetCommentString(WatchInfo watchInfo,
                                       WatchSummary watchSummary)
        {
            // Uses the same template lookup as GetState, so the icon, the state and the comment
            // for one item always come from the same template.
            CommentTemplate template = GetCommentTemplate(watchInfo, watchSummary);

            if (template == null)
            {
                // No template, including the case of null inputs, means no comment at all. This
                // differs from the outline and text getters, which return an empty string.
                return null;
            }
            else
            {
                // The argument order fixes the placeholder numbers used in template text. {0} is
                // ApplNum, {7} is WatchUnitSymbol, {8} is ValueCount, {9} is ValueAvarage and {15}
                // is DifferenceTotal. For example, "avg {9}{7}" with an average of 42 and a unit
                // symbol of % gives "avg 42%". Reordering these arguments changes the meaning of
                // every template, and a placeholder above {15} makes string.Format throw a
                // FormatException.
                string comment = string.Format(template.CommentFormat,
                                               watchInfo.ApplNum,
                                               watchInfo.WatchNum,
                                               watchInfo.WatchName,
                                               watchInfo.WatchObjectName,
                                               watchInfo.WatchValueName,
                                               watchInfo.WatchOptionValue,
                                               watchInfo.WatchScale,
                                               watchInfo.WatchUnitSymbol,
                                               watchSummary.ValueCount,
                                               watchSummary.ValueAvarage,
                                               watchSummary.ValueMax,
                                               watchSummary.ValueMin,
                                               watchSummary.ValueLimit,
                                               watchSummary.ValueMaxTime,
                                               watchSummary.ValueMinTime,
                                               watchSummary.DifferenceTotal);
                return comment;
            }
        }

        /// <summary>
        /// 総合所見のコメントを取得する
        /// </summary>
        /// <param name="numOfExcellent"></param>
        /// <param name="numOfGood"></param>
        /// <param name="numOfWarning"></param>
        /// <param name="numOfBad"></param>
        /// <returns>コメントの文字列</returns>
        public string GetCommentOutlineString(int numOfExcellent, int numOfGood, int numOfWarning, int numOfBad)
        {
            // Uses the same last-match rule as GetOutlineState, so the returned text and the
            // outline state come from the same template.
            CommentOutlineTemplate template = null;

            foreach (CommentOutlineTemplate tmp in _templateOutlineList)
            {
                if (tmp.CheckRange(numOfExcellent,tmp.NumOfExcelent) &&
                    tmp.CheckRange(numOfGood,tmp.NumOfGood) &&
                    tmp.CheckRange(numOfWarning,tmp.NumOfWarning) &&
                    tmp.CheckRange(numOfBad,tmp.NumOfBad))
                {
                    template = tmp;
                }
            }

            if (template == null)
            {
                // Without a matching template the outline comment is an empty string, not null.
                return "";
            }
            else
            {
                // The outline text is returned as stored, without string.Format, so braces in it
                // are not treated as placeholders.
                return template.CommentFormat;
            }
        }

        /// <summary>
        /// String型のComment情報を取得する
        /// </summary>
        /// <param name="category">コメント種別</param>
        /// <param name="kind">サブコメント種別</param>
        /// <returns>コメントの文字列</returns>
        public string GetCommentTextString(CommentTemplate.Type category, string kind)
        {
            // Matching compares the category and the kind exactly, and the kind comparison is
            // case-sensitive. An entry whose kind attribute was absent has an empty kind, so it
            // only matches a request for "".
            foreach (CommentText template in _templateTextList)
            {
                if (category == template.CommentCategory &&
                    kind == template.Kind)
                {
                    return template.CommentFormat;
                }
            }
            // An unmatched category or kind yields an empty string rather than null.
            return "";
        }

        /// <summary>
        /// 文字列中の特殊文字をエスケープします。
        /// </summary>
        /// <param name="str">文字列</param>
        /// <returns>処理後の文字列</returns>
        private string ToRegexString(string str)
        {
            // Puts a backslash before each of the listed regular-expression metacharacters, and
            // only those. For example, "C:(x).log" becomes "C:\(x\)\.log".
            return str.Replace("(", "\\(").Replace(")", "\\)")
                      .Replace("[", "\\[").Replace("]", "\\]")
                      .Replace("^", "\\^").Replace("$", "\\$")
                      .Replace("?", "\\?").Replace("*", "\\*")
                      .Replace("+", "\\+").Replace(".", "\\.")
                      .Replace("|", "\\|");
        }

        /// <summary>
        /// コメントのひな形を作る。
        /// </summary>
        private void LoadSettings()
        {
            // These locals are shared by the branches of the parameter switch below. Each branch
            // assigns the values it uses before building its template.
            CommentTemplateState status;
            int avgStart;
            int avgEnd;
            int maxStart;
            int maxEnd;
            string commentTemplate;

            // The lists are recreated here, so loading again replaces all earlier templates
            // instead of appending to them.
            _templateList = new List<CommentTemplate>();
            _templateOutlineList = new List<CommentOutlineTemplate>();
            _templateTextList = new List<CommentText>();

            // アプリケーション設定値XMLを読み込む。
            XmlDocument document = new XmlDocument();
            // With no resolver set, the document does not fetch external DTDs or entities that the
            // settings file may reference.
            document.XmlResolver = null;

            // XmlDocument.Load throws if the file cannot be opened or is not well-formed XML, and
            // that exception stops construction.
            document.Load(Property.CommentTemplateFile);

            // The tag switch reassigns this for every element before it is used, because unmatched
            // tags throw. The NONE start value is therefore never passed to the parameter switch.
            CommentTemplate.Type type = CommentTemplate.Type.NONE;
            // Only top-level element nodes named Comment are processed. The XML declaration,
            // comments and elements with other names at this level are skipped.
            foreach (object node in document)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == "Comment")
                {
                    // Each child of Comment is one template. Whitespace and comment nodes are not
                    // elements, so the continue below skips them.
                    foreach (object anode in element)
                    {
                        XmlElement anElement = anode as XmlElement;
                        if (anElement == null)
                            continue;

                        // TagNameの言語化
                        switch (anElement.Name)
                        {
                            // Tag names are matched case-sensitively against this fixed set. Any
                            // other name, such as "cpu", throws and aborts the whole load.
                            case "Cpu":
                                type = CommentTemplate.Type.Cpu;
                                break;
                            case "Memory":
                                type = CommentTemplate.Type.Memory;
                                break;
                            case "VMemory":
                                type = CommentTemplate.Type.VMemory;
                                break;
                            case "DiskStress":
                                type = CommentTemplate.Type.DiskStress;
                                break;
                            case "Disk":
                                type = CommentTemplate.Type.Disk;
                                break;
                            case "NetTraffic":
                                type = CommentTemplate.Type.NetTraffic;
                                break;
                            case "PacketLoss":
                                type = CommentTemplate.Type.PacketLoss;
                                break;
                            case "LinuxCpu":
                                type = CommentTemplate.Type.LinuxCpu;
                                break;
                            case "LinuxMemory":
                                type = CommentTemplate.Type.LinuxMemory;
                                break;
                            case "LinuxVMemory":
                                type = CommentTemplate.Type.LinuxVMemory;
                                break;
                            case "LinuxDiskStress":
                                type = CommentTemplate.Type.LinuxDiskStress;
                                break;
                            case "LinuxDisk":
                                type = CommentTemplate.Type.LinuxDisk;
                                break;
                            case "LinuxNetTraffic":
                                type = CommentTemplate.Type.LinuxNetTraffic;
                                break;
                            case "LinuxPacketLoss":
                                type = CommentTemplate.Type.LinuxPacketLoss;
                                break;
                            case "Outline":
                                type = CommentTemplate.Type.Outline;
                                break;
                            case "General":
                                type = CommentTemplate.Type.General;
                                break;
                            case "Summary":
                                type = CommentTemplate.Type.Summary;
                                break;
                            case "CheckupComparison":
                                type = CommentTemplate.Type.CheckupComparison;
                                break;
                            case "DetailChart":
                                type = CommentTemplate.Type.DetailChart;
                                break;
                            case "SystemBasicInfo":
                                type = CommentTemplate.Type.SystemBasicInfo;
                                break;
                            case "DiffDeviceSoftware":
                                type = CommentTemplate.Type.DiffDeviceSoftware;
                                break;
                            case "Device":
                                type = CommentTemplate.Type.Device;
                                break;
                            case "Software":
                                type = CommentTemplate.Type.Software;
                                break;
                            case "ProcessDetail":
                                type = CommentTemplate.Type.ProcessDetail;
                                break;
                            case "SqlServer":
                                type = CommentTemplate.Type.SqlServer;
                                break;
                            case "DiskQuota":
                                type = CommentTemplate.Type.DiskQuota;
                                break;
                            case "EventLogSummary":
                                type = CommentTemplate.Type.EventLogSummary;
                                break;
                            case "SecurityLogDetail":
                                type = CommentTemplate.Type.SecurityLogDetail;
                                break;
                            default:
                                throw new Exception(anElement.Name + "タグを認識できませんでした。");
                        }

                        // パラメータ取得処理
                        switch (type)
                        {
                            // Every metric category needs a status and four integer bounds.
                            // GetAttribute returns an empty string for a missing attribute, and
                            // int.Parse rejects that, so an absent bound throws a FormatException.
                            case CommentTemplate.Type.Cpu:
                            case CommentTemplate.Type.Memory:
                            case CommentTemplate.Type.VMemory:
                            case CommentTemplate.Type.DiskStress:
                            case CommentTemplate.Type.Disk:
                            case CommentTemplate.Type.NetTraffic:
                            case CommentTemplate.Type.PacketLoss:
                            case CommentTemplate.Type.LinuxCpu:
                            case CommentTemplate.Type.LinuxMemory:
                            case CommentTemplate.Type.LinuxVMemory:
                            case CommentTemplate.Type.LinuxDiskStress:
                            case CommentTemplate.Type.LinuxDisk:
                            case CommentTemplate.Type.LinuxNetTraffic:
                            case CommentTemplate.Type.LinuxPacketLoss:
                                // Status text is matched case-sensitively. For example, "good" or
                                // a missing status attribute throws.
                                switch (anElement.GetAttribute("status"))
                                {
                                    case "Excellent":
                                        status = CommentTemplateState.Excellent;
                                        break;
                                    case "Good":
                                        status = CommentTemplateState.Good;
                                        break;
                                    case "Warning":
                                        status = CommentTemplateState.Warning;
                                        break;
                                    case "Bad":
                                        status = CommentTemplateState.Bad;
                                        break;
                                    case "None":
                                        status = CommentTemplateState.NONE;
                                        break;
                                    default:
                                        throw new Exception(anElement.GetAttribute("status") + "アトリビュートを認識できませんでした。");
                                }

                                // For example, avg_start="30" avg_end="60" max_start="0"
                                // max_end="80" stores ranges that GetCommentTemplate tests as 30 ≤
                                // average < 60 and 0 ≤ max < 80.
                                avgStart = int.Parse(anElement.GetAttribute("avg_start"));
                                avgEnd = int.Parse(anElement.GetAttribute("avg_end"));
                                maxStart = int.Parse(anElement.GetAttribute("max_start"));
                                maxEnd = int.Parse(anElement.GetAttribute("max_end"));
                                // Only the first child node's value becomes the template, and an
                                // element with no children gets an empty template.
                                commentTemplate = anElement.FirstChild != null ? anElement.FirstChild.Value : "";

                                _templateList.Add(new CommentTemplate(type,
                                                                      status,
                                                                      avgStart, avgEnd,
                                                                      maxStart, maxEnd,
                                                                      commentTemplate));
                                break;
                            case CommentTemplate.Type.Outline:
                                // Outline entries use the same status names, but their four count
                                // limits are kept as raw attribute strings.
                                // CommentOutlineTemplate.CheckRange interprets those strings at
                                // lookup time.
                                switch (anElement.GetAttribute("status"))
                                {
                                    case "Excellent":
                                        status = CommentTemplateState.Excellent;
                                        break;
                                    case "Good":
                                        status = CommentTemplateState.Good;
                                        break;
                                    case "Warning":
                                        status = CommentTemplateState.Warning;
                                        break;
                                    case "Bad":
                                        status = CommentTemplateState.Bad;
                                        break;
                                    case "None":
                                        status = CommentTemplateState.NONE;
                                        break;
                                    default:
                                        throw new Exception(anElement.GetAttribute("status") + "アトリビュートを認識できませんでした。");
                                }

                                string numOfExcellent = anElement.GetAttribute("num_of_excellent");
                                string numOfGood      = anElement.GetAttribute("num_of_good");
                                string numOfWarning   = anElement.GetAttribute("num_of_warning");
                                string numOfBad       = anElement.GetAttribute("num_of_bad");

                                commentTemplate = anElement.FirstChild != null ? anElement.FirstChild.Value : "";
                                _templateOutlineList.Add(new CommentOutlineTemplate(status,
                                                                                    numOfExcellent, numOfGood, numOfWarning, numOfBad,
                                                                                    commentTemplate));
                                break;
                            // These categories carry a kind attribute and a text body. A missing
                            // kind becomes an empty string, and no status or ranges are read.
                            case CommentTemplate.Type.General:
                            case CommentTemplate.Type.Summary:
                            case CommentTemplate.Type.CheckupComparison:
                            case CommentTemplate.Type.DetailChart:
                            case CommentTemplate.Type.SystemBasicInfo:
                            case CommentTemplate.Type.DiffDeviceSoftware:
                            case CommentTemplate.Type.Device:
                            case CommentTemplate.Type.Software:
                            case CommentTemplate.Type.ProcessDetail:
                            case CommentTemplate.Type.SqlServer:
                            case CommentTemplate.Type.DiskQuota:
                            case CommentTemplate.Type.EventLogSummary:
                            case CommentTemplate.Type.SecurityLogDetail:
                                string kind = anElement.GetAttribute("kind");
                                commentTemplate = anElement.FirstChild != null ? anElement.FirstChild.Value : "";
                                // Any CRLF pair in the text entries is reduced to LF. Metric and
                                // outline templates keep their text as read.
                                commentTemplate = commentTemplate.Replace("\r\n", "\n");

                                _templateTextList.Add(new CommentText(type, kind, commentTemplate));
                                break;
                            default:
                                throw new Exception(anElement.Name + "タグを解析できませんでした。");
                        }
                    }
                }

            }
        }

        /// <summary>
        /// コメントのひな形を取得する。
        /// </summary>
        /// <param name="watchInfo"></param>
        /// <param name="watchSummary"></param>
        /// <returns></returns>
        private CommentTemplate GetCommentTemplate(WatchInfo watchInfo,
                                                   WatchSummary watchSummary)
        {
            // Either input being null means no template. Every public caller then reports NONE, a
            // null path or a null comment.
            if (watchInfo == null || watchSummary == null)
            {
                return null;
            }

            // 判定項目
            CommentTemplate.Type type = CommentTemplate.GetType(watchInfo.WatchKind,
                                                                watchInfo.WatchObjectName,
                                                                watchInfo.WatchValueName,
                                                                watchInfo.WatchOptionValue);
            // The template category is derived from the watch kind, object, value and option. NONE
            // means the item has no category, so no template can apply.
            if (type == CommentTemplate.Type.NONE)
            {
                return null;
            }

            CommentTemplate outTemplate = null;
            // Templates are tested in file order, and the loop stops at the first one that
            // qualifies. The order of entries within a category is therefore significant when
            // ranges overlap.
            foreach (CommentTemplate template in _templateList)
            {
                // 種別が同じものを探す
                if (template.TmplType == type)
                {
                    // An average upper bound of 100 or more is widened to int.MaxValue so that it
                    // has no ceiling. For example, with avg_end="100", an average of exactly 100
                    // still matches despite the strict less-than test. The stored template is
                    // changed in place, so the widening persists for later calls.
                    if (template.EndAvr >= 100)
                    {
                        template.EndAvr = int.MaxValue;
                    }

                    // The maximum's upper bound is widened the same way, so max_end of 100 or more
                    // accepts any maximum at or above max_start.
                    if (template.EndMax >= 100)
                    {
                        template.EndMax = int.MaxValue;
                    }

                    // A 0 to 0 average range could never pass the half-open test below, because
                    // nothing is both at least 0 and below 0. This branch lets such a template
                    // match exactly when the average is 0.
                    if (template.StartAvr == 0 &&
                        template.EndAvr == 0 &&
                        watchSummary.ValueAvarage == 0)
                    {
                        outTemplate = template;
                    }
                    else if (watchSummary.ValueAvarage >= template.StartAvr &&
                             watchSummary.ValueAvarage < template.EndAvr &&
                             watchSummary.ValueMax >= template.StartMax &&
                             watchSummary.ValueMax < template.EndMax)
                    {
                        // Both ranges are half-open, with the start included and the end excluded.
                        // With averages 30 to 60 and maxima 0 to 80, an average of 45 and a
                        // maximum of 79 match, but a maximum of 80 falls through to later
                        // templates.
                        outTemplate = template;
                    }

                    if (outTemplate != null)
                    {
                        // Stop at the first hit so that a later overlapping template cannot
                        // replace it.
                        break;
                    }
                }
            }

            // Null here means no template of the item's category covered its values.
            return outTemplate;
        }
    }
}
