/*
 * Parses a SQL Server table-size message into a two-level map from database name to table name to
 * TableDetail. The first line of the message names the instance. Each following CRLF-terminated
 * line holds a database and table pair, a type, five counts and a comment, all separated by pipes.
 * Add sums repeated pairs. Callers then read database names and per-database table lists,
 * optionally leaving out system entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ReportCreater {
	class SqlServerTableDetails {
		public class TableDetail {
			public string DbName { get; set; }
			public string TableName { get; set; }
			public string TableType { get; set; }
			public UInt64 Rows { get; set; }
			public UInt64 ReservedSize { get; set; }
			public UInt64 DataSize { get; set; }
			public UInt64 IndexSize { get; set; }
			public UInt64 UnusedSize { get; set; }

			public TableDetail( string DbName, string TableName, string TableType, UInt64 Rows, UInt64 ReservedSize, UInt64 DataSize, UInt64 IndexSize, UInt64 UnusedSize ) {
				this.DbName = DbName;
				this.TableName = TableName;
				this.TableType = TableType;
				this.Rows = Rows;
				this.ReservedSize = ReservedSize;
				this.DataSize = DataSize;
				this.IndexSize = IndexSize;
				this.UnusedSize = UnusedSize;
			}
		}

		/// <summary>
		/// 測定日時
		/// </summary>
		public DateTime Date { get; private set; }

		/// <summary>
		/// インスタンス名
		/// </summary>
		public string InstanceName { get; set; }

		/// <summary>
		/// 詳細データ
		/// </summary>
		public Dictionary<string, Dictionary<string, TableDetail>> Map { get; private set; }

		private string _message { get; set; }

		public SqlServerTableDetails( DateTime date ) {
			Date = date;
			InstanceName = null;
			Map = new Dictionary<string, Dictionary<string, TableDetail>>();
			_message = null;
		}

		/// <summary>
		/// 指定したメッセージを解析する
		/// </summary>
		public bool Parse( string message ) {
			_message = message;

			// インスタンス名を取得
			Regex r = new Regex( @"^SQL Server\(([^\)]+)\)\r\n" );
			// The instance line must open the message and end in CRLF; otherwise Parse returns
			// false before reading any record.
			Match m = r.Match( message );
			if ( m.Success == false )
				return false;
			InstanceName = m.Groups[ 1 ].Value;

			// データベース毎のデータを取得
			Regex r2 = new Regex( @"^([^\r\n]+)\|([^|\r\n]+)\|([0-9]+)\|([0-9]+)\|([0-9]+)\|([0-9]+)\|([0-9]+)\|([^|\r\n]*)\r\n", RegexOptions.Multiline );
			// Group 1 is greedy, so extra pipes in a name stay in it and the last seven fields
			// anchor at the line end. For example, db|dbo.t|U|10|64|32|16|16|\r\n gives db|dbo.t
			// as group 1. A final line without CRLF is not matched.
			MatchCollection mc = r2.Matches( message );
			foreach ( Match m2 in mc ) {
				try {
					string strDbTableName = m2.Groups[ 1 ].Value;
					string strTableType = m2.Groups[ 2 ].Value;
					// A value too large for UInt64 throws, and the empty catch skips just that
					// line.
					UInt64 rows = UInt64.Parse( m2.Groups[ 3 ].Value );
					UInt64 reservedSize = UInt64.Parse( m2.Groups[ 4 ].Value );
					UInt64 dataSize = UInt64.Parse( m2.Groups[ 5 ].Value );
					UInt64 indexSize = UInt64.Parse( m2.Groups[ 6 ].Value );
					UInt64 unusedSize = UInt64.Parse( m2.Groups[ 7 ].Value );
					string commentString = m2.Groups[ 8 ].Value;

					string tableName = "";
					string dbName = "";

					//データベース名にセパレータが入ることがあるのでCSVでパースする。
					List<string> lstColumns = ParseCsv( strDbTableName, '|' );
					// Exactly two columns are required; otherwise a single-pipe regex is tried,
					// and a name that splits into three or more parts is skipped.
					if ( lstColumns != null && lstColumns.Count == 2 ) {
						dbName = lstColumns[ 0 ];
						tableName = lstColumns[ 1 ];

					} else {
						Match mc2 = Regex.Match( strDbTableName, @"^([^|]+)\|([^|]+)$" );
						if ( mc2.Success == true ) {
							dbName = mc2.Groups[ 1 ].Value;
							tableName = mc2.Groups[ 2 ].Value;
						} else {
							continue;
						}
					}

					// データベース名、テーブル名ごとに登録
					Add( dbName, tableName, strTableType, rows, reservedSize, dataSize, indexSize, unusedSize );
				} catch {
				}
			}

			// Map also holds entries from earlier Parse or Add calls, so this fails only while the
			// map is still empty.
			if ( Map.Count <= 0 )
				return false;

			return true;
		}

		/// <summary>
		/// The first record creates the entry and fixes its TableType; later records add their
		/// figures, so rows of 10 and then 5 give 15.
		/// </summary>
		public void Add( string dbName, string tableName, string tableType, UInt64 rows, UInt64 reservedSize, UInt64 dataSize, UInt64 indexSize, UInt64 unusedSize ) {
			if ( Map.ContainsKey( dbName ) == false ) {
				Map.Add( dbName, new Dictionary<string, TableDetail>() );
			}
			if ( Map[ dbName ].ContainsKey( tableName ) == false ) {
				Map[ dbName ].Add( tableName, new TableDetail( dbName, tableName, tableType, rows, reservedSize, dataSize, indexSize, unusedSize ) );
			} else {
				Map[ dbName ][ tableName ].Rows += rows;
				Map[ dbName ][ tableName ].ReservedSize += reservedSize;
				Map[ dbName ][ tableName ].DataSize += dataSize;
				Map[ dbName ][ tableName ].IndexSize += indexSize;
				Map[ dbName ][ tableName ].UnusedSize += unusedSize;
			}
		}

		/// <summary>
		/// When the flag is set, the five listed system databases are skipped; the order of the
		/// result follows dictionary enumeration.
		/// </summary>
		public List<string> GetDbNameList( Boolean IgnoreSystemTable ) {
			List<string> tmp = new List<string>();

			foreach ( var target in Map.Keys ) {
				if ( IgnoreSystemTable ) {
					switch ( target ) {
					case "master":
					case "model":
					case "msdb":
					case "Resource":
					case "tempdb":
						continue;
					}
				}
				tmp.Add( target );
			}
			return tmp;
		}
		/// <summary>
		/// When asked, leaves out type S after trimming and upper-casing. It sorts by ReservedSize
		/// descending, places any table named Other last, and returns null instead of an empty
		/// list, including for an unknown database.
		/// </summary>
		public List<TableDetail> GetTableDetailList( string dbName, Boolean IgnoreSystemTable ) {
			List<TableDetail> tmp = new List<TableDetail>();

			if ( Map.ContainsKey( dbName ) ) {
				foreach ( var target in Map[ dbName ].Values ) {
					if ( IgnoreSystemTable && target.TableType.Trim().ToUpper() == "S" )
						continue;
					tmp.Add( target );
				}

				tmp.Sort( ( obj1, obj2 ) => {
					if ( obj1.TableName == "Other" && obj2.TableName != "Other" ) {
						return 1;
					}
					if ( obj1.TableName != "Other" && obj2.TableName == "Other" ) {
						return -1;
					}
					if ( obj1.ReservedSize > obj2.ReservedSize ) {
						return -1;
					}
					if ( obj1.ReservedSize < obj2.ReservedSize ) {
						return 1;
					}
					return 0;
				} );
			}

			if ( tmp.Count <= 0 )
				return null;

			return tmp;
		}
		/// <summary>
		/// Splits on the delimiter outside double quotes. A quote toggles quoted mode, the opening
		/// quote of a field is dropped, and a doubled quote inside quotes yields one quote. For
		/// example, "a|b"|c gives a|b and c; unbalanced quotes give null.
		/// </summary>
		private List<string> ParseCsv( string inputStr, char delimiter ) {
			List<string> lstColumns = new List<string>();
			StringBuilder sbTemp = new StringBuilder();
			Boolean bInString = false;
			Boolean bFirstQuote = true;
			foreach ( var myChar in inputStr ) {
				if ( myChar == '"' ) {
					bInString = !bInString;
				}

				if ( bInString ) {
					if ( myChar != '"' || bFirstQuote == false ) {
						sbTemp.Append( myChar );
					}
					bFirstQuote = false;

				} else if ( myChar == delimiter ) {
					lstColumns.Add( sbTemp.ToString() );
					sbTemp.Remove( 0, sbTemp.Length );
					bFirstQuote = true;

				} else {
					if ( myChar != '"' ) {
						sbTemp.Append( myChar );
					}
					bFirstQuote = false;

				}
			}

			//パースに失敗している場合はnullを返却
			if ( bInString )
				return null;

			// The last column is added after the loop, so an empty string yields one empty column.
			lstColumns.Add( sbTemp.ToString() );

			return lstColumns;
		}
	}
}
