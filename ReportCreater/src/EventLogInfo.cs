using System;
using System.Collections.Generic;
using System.Globalization;

namespace ReportCreater {
	/// <summary>
	/// イベントログ
	/// </summary>
	class EventLogInfo {
		/// <summary>
		/// イベントログ名
		/// </summary>
		public string LogName { get; private set; }

		/// <summary>
		/// 時間
		/// </summary>
		public DateTime Time { get; private set; }

		/// <summary>
		/// ソース名
		/// </summary>
		public String Source { get; private set; }

		/// <summary>
		/// イベント種別
		/// </summary>
		public String EventType { get; private set; }
		/// <summary>
		/// イベントID
		/// </summary>
		public Int64 EventId { get; private set; }
		/// <summary>
		/// イベント分類
		/// </summary>
		public String Category { get; private set; }
		/// <summary>
		/// コンピュータ名
		/// </summary>
		public String Computer { get; private set; }
		/// <summary>
		/// ユーザ
		/// </summary>
		public String User { get; private set; }
		/// <summary>
		/// メッセージ
		/// </summary>
		public String Message { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EventLogInfo( string logName,
			string time, String source, string eventType, string eventId, string category,
			string computer, string user, string message ) {

			this.LogName = logName;
			this.Time = DateTime.ParseExact( time, "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.CurrentCulture );
			this.Source = source;
			switch ( eventType ) {
			case "1": this.EventType = "エラー"; break;
			case "2": this.EventType = "警告"; break;
			case "4": this.EventType = "情報"; break;
			case "8": this.EventType = "成功の監査"; break;
			case "16": this.EventType = "失敗の監査"; break;
			case "32": this.EventType = "重大"; break;
			case "64": this.EventType = "詳細"; break;
			default: this.EventType = eventType; break;
			}
			this.EventId = Int64.Parse( eventId );
			this.Category = category;
			this.Computer = computer;
			this.User = user;
			this.Message = message;
		}
	}

	/// <summary>
	/// イベントログ数
	/// </summary>
	class EventLogNum : IComparable {
		/// <summary>
		/// ソース名
		/// </summary>
		public String Source {
			get;
			private set;
		}

		/// <summary>
		/// Critical
		/// </summary>
		public UInt32 Critical {
			get;
			set;
		}

		/// <summary>
		/// Error
		/// </summary>
		public UInt32 Error {
			get;
			set;
		}

		/// <summary>
		/// Warning
		/// </summary>
		public UInt32 Warning {
			get;
			set;
		}

		/// <summary>
		/// Information
		/// </summary>
		public UInt32 Information {
			get;
			set;
		}

		/// <summary>
		/// Verbose
		/// </summary>
		public UInt32 Verbose {
			get;
			set;
		}

		/// <summary>
		/// SuccessAudit
		/// </summary>
		public UInt32 SuccessAudit {
			get;
			set;
		}

		/// <summary>
		/// FailureAudit
		/// </summary>
		public UInt32 FailureAudit {
			get;
			set;
		}

		/// <summary>
		/// その他
		/// </summary>
		public UInt32 Others {
			get;
			set;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EventLogNum( String Source ) {
			this.Source = Source;
			Critical = 0;
			Error = 0;
			Warning = 0;
			Information = 0;
			Verbose = 0;
			SuccessAudit = 0;
			FailureAudit = 0;
			Others = 0;
		}

		/// <summary>
		/// 合計を返す
		/// </summary>
		/// <remarks>処理中などに値が変わる可能性があるのでゲッターメソッドで定義する</remarks>
		/// <returns>合計値</returns>
		public UInt32 GetSum() {
			return Critical + Error
				 + Warning + Information + Verbose
				 + SuccessAudit + FailureAudit + Others;
		}

		/// <summary>
		/// 比較メソッド
		/// </summary>
		/// <param name="obj">比較対象オブジェクト</param>
		/// <returns>ソートのための比較結果</returns>
		public int CompareTo( object obj ) {
			EventLogNum target = obj as EventLogNum;
			if ( target == null ) {
				return 1;
			}

			return (int)( GetSum() - target.GetSum() );
		}
	}

	/// <summary>
	/// 日時以外の全てのキーになる構造体
	/// </summary>
	struct EventLogInfoKey
	{
		public string Source;
		public Int64 EventId;

		public EventLogInfoKey( string Source, Int64 EventId ) {
			this.Source = Source;
			this.EventId = EventId;
		}
	}

	/// <summary>
	/// エラー頻発イベントログ
	/// </summary>
	class EventErrorLogInfo : IComparable {
		/// <summary>
		/// ソース名
		/// </summary>
		public String Source {
			get;
			private set;
		}

		/// <summary>
		/// イベントID
		/// </summary>
		public Int64 EventId {
			get;
			private set;
		}

		/// <summary>
		/// 初回発生日時
		/// </summary>
		public DateTime DateTimeFirst {
			get;
			set;
		}

		/// <summary>
		/// 最終発生日時
		/// </summary>
		public DateTime DateTimeLast {
			get;
			set;
		}

		/// <summary>
		/// 件数
		/// </summary>
		public UInt32 Count {
			get;
			set;
		}

		/// <summary>
		/// メッセージ
		/// </summary>
		public String Message {
			get;
			set;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EventErrorLogInfo( string Source, Int64 EventId, DateTime FirstDate ) {
			this.Source = Source;
			this.EventId = EventId;
			DateTimeFirst = FirstDate;
			DateTimeLast = FirstDate;
			Count = 0;
			Message = null;
		}

		/// <summary>
		/// 比較メソッド
		/// </summary>
		/// <param name="obj">比較対象オブジェクト</param>
		/// <returns>ソートのための比較結果</returns>
		public int CompareTo( object obj ) {
			EventErrorLogInfo target = obj as EventErrorLogInfo;
			if ( target == null ) {
				return 1;
			}

			return (int)( Count - target.Count );
		}
	}

	/// <summary>
	/// イベントログに対してまとめて操作するためのデータ
	/// </summary>
	class EventLogData {
		/// <summary>
		/// イベントログ名
		/// </summary>
		public string LogName { get; private set; }

		/// <summary>
		/// イベントログ数リスト
		/// </summary>
		public List<EventLogNum> EventLogNumList { get; private set; }

		/// <summary>
		/// エラー頻発イベントログリスト
		/// </summary>
		public List<EventErrorLogInfo> EventErrorLogList { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EventLogData( string LogName, List<EventLogNum> EventLogNumList, List<EventErrorLogInfo> EventErrorLogList ) {
			this.LogName = LogName;
			this.EventLogNumList = EventLogNumList;
			this.EventErrorLogList = EventErrorLogList;
		}
	}
	
	/// <summary>
	/// シークレットログのキー項目
	/// </summary>
	struct EventLogDetailKey
	{
		public SecurityLogType LogType;
		public string User;
		public string Computer;
		public string Target;
		public string Operation;

		public EventLogDetailKey( SecurityLogType LogType, String User, String Computer, String Target, String Operation ) {
			this.LogType = LogType;
			this.User = User;
			this.Computer = Computer;
			this.Target = Target;
			this.Operation = Operation;
		}
	}

	/// <summary>
	/// シークレットログ
	/// </summary>
	class EventLogDetail : IComparable {
		/// <summary>
		/// ログ種別
		/// </summary>
		public SecurityLogType LogType { get; private set; }

		/// <summary>
		/// UserName
		/// </summary>
		public String User {
			get;
			private set;
		}

		/// <summary>
		/// Computer
		/// </summary>
		public String Computer {
			get;
			private set;
		}

		/// <summary>
		/// 対象
		/// </summary>
		public String Target {
			get;
			private set;
		}

		/// <summary>
		/// 操作内容
		/// </summary>
		public String Operation {
			get;
			private set;
		}

		/// <summary>
		/// 初回発生日時
		/// </summary>
		public DateTime DateTimeFirst {
			get;
			set;
		}

		/// <summary>
		/// 最終発生日時
		/// </summary>
		public DateTime DateTimeLast {
			get;
			set;
		}

		/// <summary>
		/// 発生回数
		/// </summary>
		public UInt32 NumOfTimes {
			get;
			set;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EventLogDetail(
			SecurityLogType LogType,
			 String User,
			 String Computer,
			 String Target,
			 String Operation,
			DateTime DateTimeFirst,
			DateTime DateTimeLast
			) {

			this.LogType = LogType;
			this.User = User;
			this.Computer = Computer;
			this.Target = Target;
			this.Operation = Operation;
			this.DateTimeFirst = DateTimeFirst;
			this.DateTimeLast = DateTimeLast;
			NumOfTimes = 0;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EventLogDetail(
			EventLogDetailKey securityLogKey,
			DateTime DateTimeFirst,
			DateTime DateTimeLast
			)
		{

			LogType = securityLogKey.LogType;
			User = securityLogKey.User;
			Computer = securityLogKey.Computer;
			Target = securityLogKey.Target;
			Operation = securityLogKey.Operation;
			this.DateTimeFirst = DateTimeFirst;
			this.DateTimeLast = DateTimeLast;
			NumOfTimes = 0;
		}

		/// <summary>
		/// 比較メソッド
		/// </summary>
		/// <param name="obj">比較対象オブジェクト</param>
		/// <returns>ソートのための比較結果</returns>
		public int CompareTo( object obj ) {
			EventLogDetail target = obj as EventLogDetail;
			if ( target == null ) {
				return 1;
			}

			return (int)( NumOfTimes - target.NumOfTimes );
		}
	}
}
