/*
 * Groups SQL Server monitoring results per service. For CPU, memory, I/O data bytes and data file
 * size, each SqlServerInfo carries a WatchInfo, a WatchSummary and a list of line chart series.
 * SQLServerInfoList gathers these rows and the table details for three periods, each with its own
 * start and end date.
 */
using System.Collections.Generic;

namespace ReportCreater {
	class SqlServerInfo {
		public string ServiceName;
		public WatchInfo CpuWatchInfo;
		public WatchInfo MemoryWatchInfo;
		public WatchInfo IoDataBytesWatchInfo;
		public WatchInfo DataFileSizeWatchInfo;
		public WatchSummary CpuSummary;
		public WatchSummary MemorySummary;
		public WatchSummary IoDataBytesSummary;
		public WatchSummary DataFileSizeSummary;

		public List<LineChartData> CpuLineChartDataList;
		public List<LineChartData> MemoryLineChartDataList;
		public List<LineChartData> IoDataBytesLineChartDataList;
		public List<LineChartData> DataFileSizeLineChartDataList;

		/// <summary>
		/// Every metric field starts null and is filled as data is found, so readers have to check
		/// for null.
		/// </summary>
		public SqlServerInfo( string ServiceName ) {
			this.ServiceName = ServiceName;
			CpuWatchInfo = null;
			MemoryWatchInfo = null;
			IoDataBytesWatchInfo = null;
			DataFileSizeWatchInfo = null;
			CpuSummary = null;
			MemorySummary = null;
			IoDataBytesSummary = null;
			DataFileSizeSummary = null;
			CpuLineChartDataList = null;
			MemoryLineChartDataList = null;
			IoDataBytesLineChartDataList = null;
			DataFileSizeLineChartDataList = null;
		}
	}

	class SQLServerInfoList {
		public List<SqlServerInfo> DataList;					// データリスト
		public List<SqlServerTableDetails> TableDetailsList;	// 詳細リスト

		public System.DateTime StartDate;					// データの開始日時
		public System.DateTime EndDate;						// データの終了日時

		/// <summary>
		/// The Last and BeforeLast groups have the same shape as the first group and hold the two
		/// earlier periods.
		/// </summary>
		public List<SqlServerInfo> DataListLast;			// データリスト
		public List<SqlServerTableDetails> TableDetailsListLast;	// 詳細リスト

		public System.DateTime StartDateLast;				// データの開始日時
		public System.DateTime EndDateLast;					// データの終了日時

		public List<SqlServerInfo> DataListBeforeLast;	// データリスト
		public List<SqlServerTableDetails> TableDetailsListBeforeLast;	// 詳細リスト

		public System.DateTime StartDateBeforeLast;		// データの開始日時
		public System.DateTime EndDateBeforeLast;			// データの終了日時

		public SQLServerInfoList() {
			DataList = new List<SqlServerInfo>();
			TableDetailsList = new List<SqlServerTableDetails>();
			// MinValue and MaxValue act as open bounds until a period's real dates are set; the
			// lists start empty rather than null.
			StartDate = System.DateTime.MinValue;
			EndDate = System.DateTime.MaxValue;

			DataListLast = new List<SqlServerInfo>();
			TableDetailsListLast = new List<SqlServerTableDetails>();
			StartDateLast = System.DateTime.MinValue;
			EndDateLast = System.DateTime.MaxValue;

			DataListBeforeLast = new List<SqlServerInfo>();
			TableDetailsListBeforeLast = new List<SqlServerTableDetails>();
			StartDateBeforeLast = System.DateTime.MinValue;
			EndDateBeforeLast = System.DateTime.MaxValue;
		}
	}
}
