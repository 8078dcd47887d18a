/*
 * Static command-line options of the report generator, filled by Parse from the whole argv
 * (the executable path first, as Environment.GetCommandLineArgs gives it). The option names are
 * those the wizard emits (ReportWizard FormMain.GetCommandLineText); options the wizard does not
 * emit can be passed through its -V option.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using ReportCreater.Properties;

namespace ReportCreater
{
    /// <summary>
    /// 本ソリューションのプロパティ
    /// </summary>
    public static class Property
    {
        // ライセンス
        public static string LicenseKey;
        /// <summary>
        /// CheckLicense rejects the licence unless this value is exactly "0".
        /// </summary>
        public static string Mark;
        /// <summary>
        /// CheckLicense decodes this through License.GetTermValidity into the expiry date it
        /// compares with the current time.
        /// </summary>
        public static string Data;

        // 入出力ファイル
        public static string CommentTemplateFile;
        public static string LogoImageFile;
        public static string LogoFooterImageFile;
        /// <summary>
        /// Base folder for every report path; the per-user path overload adds a company subfolder
        /// below it.
        /// </summary>
        public static string OutputFolderPath;
        /// <summary>
        /// Matched against the MHTML, ExcelPDF, ExcelXLSX and Excel resource strings; any other
        /// value makes every report path builder return null and stops the run.
        /// </summary>
        public static string OutputType;
        /// <summary>
        /// When non-empty, customer data comes from this workbook and BomUpdateDbFile is ignored.
        /// </summary>
        public static string UserInfoFile;
        /// <summary>
        /// XML file that ConnectBOMUpdateDb reads to fill the BomUpdate* fields.
        /// </summary>
        public static string BomUpdateDbFile;
        public static string BomUpdateRefFile;
        /// <summary>
        /// Record of finished instances; in resume mode the instances listed there are skipped.
        /// </summary>
        public static string SuccessInstanceFile;
        public static string LogLevel;

        // アーカイブサーバ
        public static string ArchiveServer;
        public static string ArchiveServerUser;
        /// <summary>
        /// Encrypted form, decrypted by Crypt; it takes precedence over the plain form whenever it
        /// is non-empty.
        /// </summary>
        public static string ArchiveServerPassword;
        /// <summary>
        /// Used unchanged only when the encrypted password is empty; Parse fails if both are empty.
        /// </summary>
        public static string ArchiveServerPasswordPlane;
        public static string ArchiveServerDbName;
        /// <summary>
        /// Defaults to 15 for connect and 300 for command; both also apply to the BOMUpdateDb
        /// connection.
        /// </summary>
        public static int DbConnectTimeout;
        public static int DbCommandTimeout;

        // BOM Update Server（設定ファイルから）
        public static string BomUpdateDb;
        public static string BomUpdateUser;
        public static string BomUpdatePass;
        public static string BomUpdateDbName;

        // 対象
        public static List<string> SelectedInstance;
        /// <summary>
        /// Paired with SelectedInstance by position: entry n applies to the n-th instance, in this
        /// list and in the honorific list.
        /// </summary>
        public static List<string> SelectedCustomerName;
        public static List<string> SelectedCustomerHonorific;
        /// <summary>
        /// Feature keys such as NodeGraph or NodeDiskQuota, plus "__Name__" entries that select
        /// single event logs.
        /// </summary>
        public static List<string> SelectedFeature;
        /// <summary>
        /// Reset to null by Parse and filled by Create from range entries.
        /// </summary>
        public static string MinSetupId;
        public static string MaxSetupId;
        /// <summary>
        /// Parsed as yyyyMM, so it is always the first day of a month; its yyyyMM text goes into
        /// every file name.
        /// </summary>
        public static DateTime OutputMonth;
        public static DateTime OutputPeriodStart;
        public static DateTime OutputPeriodEnd;

        // 出力形式
        public static double SamplingInterval;
        public static string FontName;
        public static bool OutputFileOverWrite;
        public static bool OutputDetailDelimit;
        public static bool DiffDeviceSoftware;
        public static bool DisplayCommentInDetailChart;
        public static bool DisplayCommentInOtherChart;
        public static int ServerChartScale;
        public static int NetWorkChartScale;
        /// <summary>
        /// Any value other than "Stacked" makes the event log bars offset each source by the totals
        /// of the sources before it.
        /// </summary>
        public static string EventlogChartType;
        public static string DetailGraphOrientation;
        public static bool ResumeMode;
        public static bool NFormatFileName;
        /// <summary>
        /// True exactly when a user_info file is given; it is derived in Parse and has no option of
        /// its own.
        /// </summary>
        public static bool OTS;

        // 色
        public static Color ColorText, ColorBack, ColorTitleText, ColorTitleBack, ColorCaptionText, ColorCaptionBack;
        public static Color ColorTableHeaderText, ColorTableHeaderBack, ColorTableText, ColorTableBackOdd, ColorTableBackEven;
        public static Color ColorTableBackWarning, ColorTableLine, ColorCommentText, ColorCommentBack;
        public static Color ColorChartLine, ColorChartFore1, ColorChartFore2, ColorChartBack1, ColorChartBack2;
        public static Color ColorLineChartLine, ColorLineChartFore1, ColorLineChartFore2, ColorLineChartBack1, ColorLineChartBack2;
        public static Color ColorBarChartLine, ColorBarChartBack1, ColorBarChartBack2;

        /// <summary>
        /// 系列ごとに順に割り当てる色
        /// </summary>
        public static readonly Color[] COLOR_LIST = new Color[]
        {
            Color.RoyalBlue, Color.OrangeRed, Color.ForestGreen, Color.Gold, Color.MediumPurple,
            Color.DeepSkyBlue, Color.Chocolate, Color.HotPink, Color.OliveDrab, Color.SlateGray,
        };

        /// <summary>
        /// プロセス詳細グラフに描く特異日の番号
        /// </summary>
        public static readonly string[] NUMBER_LIST = new string[] { "1", "2", "3", "4", "5", "6" };

        /// <summary>
        /// コマンドラインを解析する
        /// </summary>
        /// <param name="args">実行ファイルのパスを含むコマンドライン</param>
        /// <returns>true:成功 false:必須の値がない、または値が不正</returns>
        public static bool Parse(string[] args)
        {
            // Every field is reassigned on each call, so nothing carries over from an earlier
            // Parse.
            CommandLine cmd = new CommandLine(args);

            LicenseKey = cmd.GetValue("l");
            Mark = cmd.GetValue("m");
            Data = cmd.GetValue("d");
            CommentTemplateFile = cmd.GetValue("template");
            LogoImageFile = cmd.GetValue("logo");
            LogoFooterImageFile = cmd.GetValue("logoFooter");
            // A resource default is used only when HasParam reports the option absent.
            FontName = cmd.HasParam("font") ? cmd.GetValue("font") : Resources.DEFAULT_FONT;
            // Flags are true on presence alone; any value given with them is ignored.
            OutputFileOverWrite = cmd.HasParam("file_overwrite");
            OutputDetailDelimit = cmd.HasParam("chart_delimit");
            DiffDeviceSoftware = cmd.HasParam("diff_device_software");
            DisplayCommentInDetailChart = cmd.HasParam("display_comment");
            DisplayCommentInOtherChart = cmd.HasParam("display_comment_other");
            EventlogChartType = cmd.GetValue("eventlog_chart_type");
            DetailGraphOrientation = cmd.HasParam("orientation") ? cmd.GetValue("orientation") : Resources.DEFAULT_DETAIL_GRAPH_ORIENTATION;

            ArchiveServer = cmd.GetValue("server");
            ArchiveServerUser = cmd.HasParam("user") ? cmd.GetValue("user") : Resources.DEFAULT_ARCHIVE_USER;
            ArchiveServerPassword = cmd.GetValue("password");
            ArchiveServerPasswordPlane = cmd.GetValue("password_plane");
            ArchiveServerDbName = cmd.HasParam("db_name") ? cmd.GetValue("db_name") : Resources.DEFAULT_ARCHIVE_DB_NAME;

            OutputType = cmd.GetValue("output_type");
            OutputFolderPath = cmd.GetValue("output_folder");
            UserInfoFile = cmd.GetValue("user_info");
            OTS = UserInfoFile.Length > 0;
            BomUpdateDbFile = cmd.GetValue("bom_update_db_file");
            BomUpdateRefFile = cmd.GetValue("bom_update_ref_file");
            SuccessInstanceFile = cmd.GetValue("success_instance_file");
            ResumeMode = cmd.HasParam("resume");
            NFormatFileName = cmd.HasParam("n_format_file_name");
            LogLevel = cmd.HasParam("log_level") ? cmd.GetValue("log_level") : null;

            // A null list becomes an empty one, so later Count and Contains calls always have a
            // list.
            SelectedInstance = cmd.GetValueList("i") ?? new List<string>();
            SelectedCustomerName = cmd.GetValueList("icn") ?? new List<string>();
            SelectedCustomerHonorific = cmd.GetValueList("ich") ?? new List<string>();
            SelectedFeature = cmd.GetValueList("f") ?? new List<string>();
            MinSetupId = null;
            MaxSetupId = null;

            // The &= operator evaluates its right side even when ret is already false, so every
            // option is parsed and every out field assigned; ret ends false if any one fails.
            bool ret = true;
            // TryParseExact needs the exact digit layout: yyyyMM takes six digits, year then
            // month, and an empty value fails.
            ret &= ParseDate(cmd, "output_month", "yyyyMM", out OutputMonth);
            ret &= ParseDate(cmd, "output_period_s", "yyyyMMdd", out OutputPeriodStart);
            ret &= ParseDate(cmd, "output_period_e", "yyyyMMdd", out OutputPeriodEnd);
            // An absent numeric option takes the default given here without failing.
            ret &= ParseInt(cmd, "connect_to", 15, out DbConnectTimeout);
            ret &= ParseInt(cmd, "command_to", 300, out DbCommandTimeout);
            ret &= ParseInt(cmd, "server_chart_scale", 0, out ServerChartScale);
            ret &= ParseInt(cmd, "network_chart_scale", 0, out NetWorkChartScale);

            // Defaults to 60. The invariant culture makes the dot the decimal separator whatever
            // the system locale. Zero, negative or unparsable values fail, and a failed TryParse
            // leaves the field at 0.
            SamplingInterval = 60;
            if (cmd.HasParam("sampling_interval") &&
                (!double.TryParse(cmd.GetValue("sampling_interval"), NumberStyles.Float, CultureInfo.InvariantCulture, out SamplingInterval) || SamplingInterval <= 0))
            {
                ret = false;
            }

            ret &= ParseColor(cmd, "color_text", Resources.DEFAULT_COLOR_TEXT, out ColorText);
            ret &= ParseColor(cmd, "color_back", Resources.DEFAULT_COLOR_BACK, out ColorBack);
            ret &= ParseColor(cmd, "color_title_text", Resources.DEFAULT_COLOR_TITLE_TEXT, out ColorTitleText);
            ret &= ParseColor(cmd, "color_title_back", Resources.DEFAULT_COLOR_TITLE_BACK, out ColorTitleBack);
            ret &= ParseColor(cmd, "color_caption_text", Resources.DEFAULT_COLOR_CAPTION_TEXT, out ColorCaptionText);
            ret &= ParseColor(cmd, "color_caption_back", Resources.DEFAULT_COLOR_CAPTION_BACK, out ColorCaptionBack);
            ret &= ParseColor(cmd, "color_table_header_text", Resources.DEFAULT_COLOR_TABLE_HEADER_TEXT, out ColorTableHeaderText);
            ret &= ParseColor(cmd, "color_table_header_back", Resources.DEFAULT_COLOR_TABLE_HEADER_BACK, out ColorTableHeaderBack);
            ret &= ParseColor(cmd, "color_table_text", Resources.DEFAULT_COLOR_TABLE_TEXT, out ColorTableText);
            ret &= ParseColor(cmd, "color_table_back_odd", Resources.DEFAULT_COLOR_TABLE_BACK_ODD, out ColorTableBackOdd);
            ret &= ParseColor(cmd, "color_table_back_even", Resources.DEFAULT_COLOR_TABLE_BACK_EVEN, out ColorTableBackEven);
            ret &= ParseColor(cmd, "color_table_back_warning", Resources.DEFAULT_COLOR_TABLE_BACK_WARING, out ColorTableBackWarning);
            ret &= ParseColor(cmd, "color_table_line", Resources.DEFAULT_COLOR_TABLE_LINE, out ColorTableLine);
            ret &= ParseColor(cmd, "color_comment_text", Resources.DEFAULT_COLOR_COMMENT_TEXT, out ColorCommentText);
            ret &= ParseColor(cmd, "color_comment_back", Resources.DEFAULT_COLOR_COMMENT_BACK, out ColorCommentBack);
            ret &= ParseColor(cmd, "color_chart_line", Resources.DEFAULT_COLOR_RADAR_CHART_LINE, out ColorChartLine);
            ret &= ParseColor(cmd, "color_chart_fore1", Resources.DEFAULT_COLOR_RADAR_CHART_FORE1, out ColorChartFore1);
            ret &= ParseColor(cmd, "color_chart_fore2", Resources.DEFAULT_COLOR_RADAR_CHART_FORE2, out ColorChartFore2);
            ret &= ParseColor(cmd, "color_chart_back1", Resources.DEFAULT_COLOR_RADAR_CHART_BACK1, out ColorChartBack1);
            ret &= ParseColor(cmd, "color_chart_back2", Resources.DEFAULT_COLOR_RADAR_CHART_BACK2, out ColorChartBack2);
            ret &= ParseColor(cmd, "color_line_chart_line", Resources.DEFAULT_COLOR_LINE_CHART_LINE, out ColorLineChartLine);
            ret &= ParseColor(cmd, "color_line_chart_fore1", Resources.DEFAULT_COLOR_LINE_CHART_FORE1, out ColorLineChartFore1);
            ret &= ParseColor(cmd, "color_line_chart_fore2", Resources.DEFAULT_COLOR_LINE_CHART_FORE2, out ColorLineChartFore2);
            ret &= ParseColor(cmd, "color_line_chart_back1", Resources.DEFAULT_COLOR_LINE_CHART_BACK1, out ColorLineChartBack1);
            ret &= ParseColor(cmd, "color_line_chart_back2", Resources.DEFAULT_COLOR_LINE_CHART_BACK2, out ColorLineChartBack2);
            ret &= ParseColor(cmd, "color_bar_chart_line", Resources.DEFAULT_COLOR_BAR_CHART_LINE, out ColorBarChartLine);
            ret &= ParseColor(cmd, "color_bar_chart_back1", Resources.DEFAULT_COLOR_BAR_CHART_BACK1, out ColorBarChartBack1);
            ret &= ParseColor(cmd, "color_bar_chart_back2", Resources.DEFAULT_COLOR_BAR_CHART_BACK2, out ColorBarChartBack2);

            // 必須項目
            foreach (string name in new string[] { "l", "m", "d", "template", "server", "output_type", "output_folder", "output_month", "output_period_s", "output_period_e" })
            {
                // Each of these counts as missing when its value has zero length, so the three
                // dates are checked both for format above and for presence here.
                if (cmd.GetValue(name).Length == 0)
                {
                    ret = false;
                }
            }
            if (ArchiveServerPassword.Length == 0 && ArchiveServerPasswordPlane.Length == 0)
            {
                ret = false;
            }
            // A range entry counts as one instance here; Create expands it later.
            if (SelectedInstance.Count == 0 || SelectedFeature.Count == 0)
            {
                ret = false;
            }
            return ret;
        }

        private static bool ParseDate(CommandLine cmd, string name, string format, out DateTime value)
        {
            return DateTime.TryParseExact(cmd.GetValue(name), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
        }

        /// <summary>
        /// Returns true with the default when the option is absent. When it is present int.TryParse
        /// decides, and on failure it sets value to 0 and the method returns false.
        /// </summary>
        private static bool ParseInt(CommandLine cmd, string name, int defaultValue, out int value)
        {
            value = defaultValue;
            return !cmd.HasParam(name) || int.TryParse(cmd.GetValue(name), out value);
        }

        /// <summary>
        /// 色の解析：オプションは10進のARGB値、既定値は16進の文字列
        /// </summary>
        private static bool ParseColor(CommandLine cmd, string name, string defaultHex, out Color value)
        {
            // The default hex string is converted first, so value keeps the default both when the
            // option is absent and when its text fails to parse; "FF000000", for example, gives
            // opaque black.
            value = Color.FromArgb(Convert.ToInt32(defaultHex, 16));
            uint argb;
            if (!cmd.HasParam(name))
            {
                return true;
            }
            if (!uint.TryParse(cmd.GetValue(name), out argb))
            {
                return false;
            }
            // The decimal text is read as uint so values with full alpha fit, then cast to int
            // with the same bits: 4294901760, which is 0xFFFF0000, gives opaque red.
            value = Color.FromArgb((int)argb);
            return true;
        }
    }
}
