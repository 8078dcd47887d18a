namespace ReportCreater.Properties
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	public class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if ((resourceMan == null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ReportCreater.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		public static global::System.Drawing.Bitmap Bad
		{
			get
			{
				object obj = ResourceManager.GetObject("Bad", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static global::System.Drawing.Bitmap Bad_Large
		{
			get
			{
				object obj = ResourceManager.GetObject("Bad_Large", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static string DEFAULT_ARCHIVE_DB_NAME
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_ARCHIVE_DB_NAME", resourceCulture);
			}
		}

		public static string DEFAULT_ARCHIVE_USER
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_ARCHIVE_USER", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_BACK
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_BACK", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_BAR_CHART_BACK1
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_BAR_CHART_BACK1", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_BAR_CHART_BACK2
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_BAR_CHART_BACK2", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_BAR_CHART_LINE
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_BAR_CHART_LINE", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_CAPTION_BACK
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_CAPTION_BACK", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_CAPTION_TEXT
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_CAPTION_TEXT", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_COMMENT_BACK
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_COMMENT_BACK", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_COMMENT_TEXT
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_COMMENT_TEXT", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_LINE_CHART_BACK1
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_LINE_CHART_BACK1", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_LINE_CHART_BACK2
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_LINE_CHART_BACK2", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_LINE_CHART_FORE1
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_LINE_CHART_FORE1", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_LINE_CHART_FORE2
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_LINE_CHART_FORE2", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_LINE_CHART_LINE
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_LINE_CHART_LINE", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_RADAR_CHART_BACK1
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_RADAR_CHART_BACK1", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_RADAR_CHART_BACK2
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_RADAR_CHART_BACK2", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_RADAR_CHART_FORE1
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_RADAR_CHART_FORE1", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_RADAR_CHART_FORE2
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_RADAR_CHART_FORE2", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_RADAR_CHART_LINE
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_RADAR_CHART_LINE", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TABLE_BACK_ERROR
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TABLE_BACK_ERROR", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TABLE_BACK_EVEN
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TABLE_BACK_EVEN", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TABLE_BACK_ODD
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TABLE_BACK_ODD", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TABLE_BACK_WARING
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TABLE_BACK_WARING", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TABLE_HEADER_BACK
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TABLE_HEADER_BACK", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TABLE_HEADER_TEXT
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TABLE_HEADER_TEXT", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TABLE_LINE
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TABLE_LINE", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TABLE_TEXT
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TABLE_TEXT", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TEXT
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TEXT", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TITLE_BACK
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TITLE_BACK", resourceCulture);
			}
		}

		public static string DEFAULT_COLOR_TITLE_TEXT
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_COLOR_TITLE_TEXT", resourceCulture);
			}
		}

		public static string DEFAULT_DETAIL_GRAPH_ORIENTATION
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_DETAIL_GRAPH_ORIENTATION", resourceCulture);
			}
		}

		public static string DEFAULT_FONT
		{
			get
			{
				return ResourceManager.GetString("DEFAULT_FONT", resourceCulture);
			}
		}

		public static string DIRECTION_LANDSCAPE
		{
			get
			{
				return ResourceManager.GetString("DIRECTION_LANDSCAPE", resourceCulture);
			}
		}

		public static string DIRECTION_PORTRAIT
		{
			get
			{
				return ResourceManager.GetString("DIRECTION_PORTRAIT", resourceCulture);
			}
		}

		public static string EVALUATION
		{
			get
			{
				return ResourceManager.GetString("EVALUATION", resourceCulture);
			}
		}

		public static global::System.Drawing.Bitmap EvaluationVersion
		{
			get
			{
				object obj = ResourceManager.GetObject("EvaluationVersion", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static string Excel
		{
			get
			{
				return ResourceManager.GetString("Excel", resourceCulture);
			}
		}

		public static global::System.Drawing.Bitmap Excellent
		{
			get
			{
				object obj = ResourceManager.GetObject("Excellent", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static global::System.Drawing.Bitmap Excellent_Large
		{
			get
			{
				object obj = ResourceManager.GetObject("Excellent_Large", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static string ExcelPDF
		{
			get
			{
				return ResourceManager.GetString("ExcelPDF", resourceCulture);
			}
		}

		public static string ExcelXLSX
		{
			get
			{
				return ResourceManager.GetString("ExcelXLSX", resourceCulture);
			}
		}

		public static global::System.Drawing.Bitmap Good
		{
			get
			{
				object obj = ResourceManager.GetObject("Good", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static global::System.Drawing.Bitmap Good_Large
		{
			get
			{
				object obj = ResourceManager.GetObject("Good_Large", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static string LOG_UNIT_SYMBOL
		{
			get
			{
				return ResourceManager.GetString("LOG_UNIT_SYMBOL", resourceCulture);
			}
		}

		public static string MCT_CONT_YELLOW
		{
			get
			{
				return ResourceManager.GetString("MCT_CONT_YELLOW", resourceCulture);
			}
		}

		public static string MCT_EQUAL
		{
			get
			{
				return ResourceManager.GetString("MCT_EQUAL", resourceCulture);
			}
		}

		public static string MCT_GREATER
		{
			get
			{
				return ResourceManager.GetString("MCT_GREATER", resourceCulture);
			}
		}

		public static string MCT_GREATER_EQUAL
		{
			get
			{
				return ResourceManager.GetString("MCT_GREATER_EQUAL", resourceCulture);
			}
		}

		public static string MCT_IN_LIST
		{
			get
			{
				return ResourceManager.GetString("MCT_IN_LIST", resourceCulture);
			}
		}

		public static string MCT_LESS
		{
			get
			{
				return ResourceManager.GetString("MCT_LESS", resourceCulture);
			}
		}

		public static string MCT_LESS_EQUAL
		{
			get
			{
				return ResourceManager.GetString("MCT_LESS_EQUAL", resourceCulture);
			}
		}

		public static string MCT_NONE
		{
			get
			{
				return ResourceManager.GetString("MCT_NONE", resourceCulture);
			}
		}

		public static string MCT_NOT_EQUAL
		{
			get
			{
				return ResourceManager.GetString("MCT_NOT_EQUAL", resourceCulture);
			}
		}

		public static string MCT_NOT_IN_LIST
		{
			get
			{
				return ResourceManager.GetString("MCT_NOT_IN_LIST", resourceCulture);
			}
		}

		public static string MCT_OUT_OF_RANGE
		{
			get
			{
				return ResourceManager.GetString("MCT_OUT_OF_RANGE", resourceCulture);
			}
		}

		public static string MCT_WITHIN_RANGE
		{
			get
			{
				return ResourceManager.GetString("MCT_WITHIN_RANGE", resourceCulture);
			}
		}

		public static string MHTML
		{
			get
			{
				return ResourceManager.GetString("MHTML", resourceCulture);
			}
		}

		public static string MsgCanceled
		{
			get
			{
				return ResourceManager.GetString("MsgCanceled", resourceCulture);
			}
		}

		public static string MsgCanceling
		{
			get
			{
				return ResourceManager.GetString("MsgCanceling", resourceCulture);
			}
		}

		public static string MsgErrArgument
		{
			get
			{
				return ResourceManager.GetString("MsgErrArgument", resourceCulture);
			}
		}

		public static string MsgErrComException
		{
			get
			{
				return ResourceManager.GetString("MsgErrComException", resourceCulture);
			}
		}

		public static string MsgErrDecodePassword
		{
			get
			{
				return ResourceManager.GetString("MsgErrDecodePassword", resourceCulture);
			}
		}

		public static string MsgErrInvalidLicense
		{
			get
			{
				return ResourceManager.GetString("MsgErrInvalidLicense", resourceCulture);
			}
		}

		public static string MsgErrOpenUserInfoFile
		{
			get
			{
				return ResourceManager.GetString("MsgErrOpenUserInfoFile", resourceCulture);
			}
		}

		public static string MsgErrUnsupportedFormat
		{
			get
			{
				return ResourceManager.GetString("MsgErrUnsupportedFormat", resourceCulture);
			}
		}

		public static string MsgInfoConnectArchiveServer
		{
			get
			{
				return ResourceManager.GetString("MsgInfoConnectArchiveServer", resourceCulture);
			}
		}

		public static string MsgInfoGetBasicInfo
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetBasicInfo", resourceCulture);
			}
		}

		public static string MsgInfoGetChart
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetChart", resourceCulture);
			}
		}

		public static string MsgInfoGetCheckupComparison
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetCheckupComparison", resourceCulture);
			}
		}

		public static string MsgInfoGetDevice
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetDevice", resourceCulture);
			}
		}

		public static string MsgInfoGetDiffDeviceSoftware
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetDiffDeviceSoftware", resourceCulture);
			}
		}

		public static string MsgInfoGetDiskQuota
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetDiskQuota", resourceCulture);
			}
		}

		public static string MsgInfoGetEventLogSummary
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetEventLogSummary", resourceCulture);
			}
		}

		public static string MsgInfoGetProcessDetail
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetProcessDetail", resourceCulture);
			}
		}

		public static string MsgInfoGetSecurityLogDetail
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetSecurityLogDetail", resourceCulture);
			}
		}

		public static string MsgInfoGetSoftware
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetSoftware", resourceCulture);
			}
		}

		public static string MsgInfoGetSqlServer
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetSqlServer", resourceCulture);
			}
		}

		public static string MsgInfoGetSummary
		{
			get
			{
				return ResourceManager.GetString("MsgInfoGetSummary", resourceCulture);
			}
		}

		public static string MsgInfoLoadUserInfoFile
		{
			get
			{
				return ResourceManager.GetString("MsgInfoLoadUserInfoFile", resourceCulture);
			}
		}

		public static string MsgInfoOutputBasicInfo
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputBasicInfo", resourceCulture);
			}
		}

		public static string MsgInfoOutputChart
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputChart", resourceCulture);
			}
		}

		public static string MsgInfoOutputCheckupComparison
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputCheckupComparison", resourceCulture);
			}
		}

		public static string MsgInfoOutputDevice
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputDevice", resourceCulture);
			}
		}

		public static string MsgInfoOutputDiffDeviceSoftware
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputDiffDeviceSoftware", resourceCulture);
			}
		}

		public static string MsgInfoOutputDiskQuota
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputDiskQuota", resourceCulture);
			}
		}

		public static string MsgInfoOutputEventLogSummary
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputEventLogSummary", resourceCulture);
			}
		}

		public static string MsgInfoOutputProcessDetail
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputProcessDetail", resourceCulture);
			}
		}

		public static string MsgInfoOutputSecurityLogDetail
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputSecurityLogDetail", resourceCulture);
			}
		}

		public static string MsgInfoOutputSoftware
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputSoftware", resourceCulture);
			}
		}

		public static string MsgInfoOutputSqlServer
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputSqlServer", resourceCulture);
			}
		}

		public static string MsgInfoOutputSummary
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputSummary", resourceCulture);
			}
		}

		public static string MsgInfoOutputWholeReport
		{
			get
			{
				return ResourceManager.GetString("MsgInfoOutputWholeReport", resourceCulture);
			}
		}

		public static string MsgInfoReportFinished
		{
			get
			{
				return ResourceManager.GetString("MsgInfoReportFinished", resourceCulture);
			}
		}

		public static string MsgInfoReportStart
		{
			get
			{
				return ResourceManager.GetString("MsgInfoReportStart", resourceCulture);
			}
		}

		public static string MsgInfoSaveFile
		{
			get
			{
				return ResourceManager.GetString("MsgInfoSaveFile", resourceCulture);
			}
		}

		public static string MsgWarningNodata
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodata", resourceCulture);
			}
		}

		public static string MsgWarningNodataBasicInfo
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataBasicInfo", resourceCulture);
			}
		}

		public static string MsgWarningNodataChart
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataChart", resourceCulture);
			}
		}

		public static string MsgWarningNodataCheckupComparison
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataCheckupComparison", resourceCulture);
			}
		}

		public static string MsgWarningNodataDevice
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataDevice", resourceCulture);
			}
		}

		public static string MsgWarningNodataDiffDeviceSoftware
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataDiffDeviceSoftware", resourceCulture);
			}
		}

		public static string MsgWarningNodataDiskQuota
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataDiskQuota", resourceCulture);
			}
		}

		public static string MsgWarningNodataEventLogSummary
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataEventLogSummary", resourceCulture);
			}
		}

		public static string MsgWarningNodataProcessDetail
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataProcessDetail", resourceCulture);
			}
		}

		public static string MsgWarningNodataSecurityLogDetail
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataSecurityLogDetail", resourceCulture);
			}
		}

		public static string MsgWarningNodataSoftware
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataSoftware", resourceCulture);
			}
		}

		public static string MsgWarningNodataSqlServer
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataSqlServer", resourceCulture);
			}
		}

		public static string MsgWarningNodataSummary
		{
			get
			{
				return ResourceManager.GetString("MsgWarningNodataSummary", resourceCulture);
			}
		}

		public static global::System.Drawing.Bitmap None
		{
			get
			{
				object obj = ResourceManager.GetObject("None", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static global::System.Drawing.Bitmap None_Large
		{
			get
			{
				object obj = ResourceManager.GetObject("None_Large", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static string NOTE_COMPUTER_NAME
		{
			get
			{
				return ResourceManager.GetString("NOTE_COMPUTER_NAME", resourceCulture);
			}
		}

		public static string NOTE_CPU
		{
			get
			{
				return ResourceManager.GetString("NOTE_CPU", resourceCulture);
			}
		}

		public static string NOTE_DEVICE
		{
			get
			{
				return ResourceManager.GetString("NOTE_DEVICE", resourceCulture);
			}
		}

		public static string NOTE_HDD
		{
			get
			{
				return ResourceManager.GetString("NOTE_HDD", resourceCulture);
			}
		}

		public static string NOTE_MEM
		{
			get
			{
				return ResourceManager.GetString("NOTE_MEM", resourceCulture);
			}
		}

		public static string NOTE_NIC
		{
			get
			{
				return ResourceManager.GetString("NOTE_NIC", resourceCulture);
			}
		}

		public static string NOTE_OS_NAME
		{
			get
			{
				return ResourceManager.GetString("NOTE_OS_NAME", resourceCulture);
			}
		}

		public static string NOTE_REMARKS
		{
			get
			{
				return ResourceManager.GetString("NOTE_REMARKS", resourceCulture);
			}
		}

		public static string NOTE_SOFTWARE
		{
			get
			{
				return ResourceManager.GetString("NOTE_SOFTWARE", resourceCulture);
			}
		}

		public static string NOTE_VERSION
		{
			get
			{
				return ResourceManager.GetString("NOTE_VERSION", resourceCulture);
			}
		}

		public static global::System.Drawing.Bitmap tab_left
		{
			get
			{
				object obj = ResourceManager.GetObject("tab_left", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static global::System.Drawing.Bitmap tab_right
		{
			get
			{
				object obj = ResourceManager.GetObject("tab_right", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static string template_main
		{
			get
			{
				return ResourceManager.GetString("template_main", resourceCulture);
			}
		}

		public static string template_style
		{
			get
			{
				return ResourceManager.GetString("template_style", resourceCulture);
			}
		}

		public static string Usage
		{
			get
			{
				return ResourceManager.GetString("Usage", resourceCulture);
			}
		}

		public static string VMEMNAME_LINUX
		{
			get
			{
				return ResourceManager.GetString("VMEMNAME_LINUX", resourceCulture);
			}
		}

		public static string VMEMNAME_WIN
		{
			get
			{
				return ResourceManager.GetString("VMEMNAME_WIN", resourceCulture);
			}
		}

		public static global::System.Drawing.Bitmap Warning
		{
			get
			{
				object obj = ResourceManager.GetObject("Warning", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static global::System.Drawing.Bitmap Warning_Large
		{
			get
			{
				object obj = ResourceManager.GetObject("Warning_Large", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
	}
}
