/*
 * Aggregates disk quota readings into two kinds of report row. DiskQuotaDomainInfo sums usage,
 * warning level and limit across all readings for one domain and disk. DiskQuotaUserInfo keys on a
 * "Domain\User" string plus disk and averages usage over its Add calls. Callers create a row, feed
 * readings through Add, and then read usage as a percentage of the limit when a limit is known, or
 * as a raw number otherwise. Change since a previous period is found by searching a list of
 * earlier rows for the same key and subtracting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ReportCreater {
	/// <summary>
	/// ディスク使用量情報データ(ドメイン別)
	/// </summary>
	class DiskQuotaDomainInfo : IComparable<DiskQuotaDomainInfo>, IEquatable<DiskQuotaDomainInfo> {
		/// <summary>
		/// ドメイン名
		/// </summary>
		public string Domain;
		/// <summary>
		/// ディスク名
		/// </summary>
		public string Disk;
		/// <summary>
		/// ディスク使用量
		/// </summary>
		public UInt64 DiskSpaceUsed { get { return _diskSpaceUsedTotal; } }
		/// <summary>
		/// ディスク制限リミット
		/// </summary>
		public UInt64 WarningLimit { get { return _warningLimitTotal; } }
		/// <summary>
		/// ディスク制限値
		/// </summary>
		public UInt64 Limit { get { return _limitTotal; } }
		/// <summary>
		/// ディスク全体の容量
		/// </summary>
		public UInt64 DiskLimit;

		/// <summary>
		/// ディスク使用量
		/// </summary>
		private UInt64 _diskSpaceUsedTotal;
		/// <summary>
		/// ディスク制限リミット
		/// </summary>
		private UInt64 _warningLimitTotal;
		/// <summary>
		/// ディスク制限値
		/// </summary>
		private UInt64 _limitTotal;
		/// <summary>
		/// 何個の値が足されたか
		/// </summary>
		private UInt64 _valueCount;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DiskQuotaDomainInfo( string Domain, string Disk ) {
			this.Domain = Domain;
			this.Disk = Disk;
		}

		/// <summary>
		/// ディスク使用量情報を追加する
		/// </summary>
		public void Add( UInt64 diskSpaceUsed, UInt64 warningLimit, UInt64 limit, UInt64 diskLimit ) {
			// 意味のない数値は足し込まない
			if ( ( limit > 0 ) && ( limit < UInt64.MaxValue ) ) {
				// Only readings with a limit strictly between 0 and UInt64.MaxValue are summed, so
				// either DiskSpaceUsed and Limit are both 0 or Limit is positive. For example,
				// readings of (30 used, 100 limit) and (50, 200) give 80 / 300 = 26.67 %, and a
				// reading with limit 0 adds nothing.
				this._diskSpaceUsedTotal += diskSpaceUsed;
				this._warningLimitTotal += warningLimit;
				this._limitTotal += limit;
				this._valueCount++;
			}

			// 単純上書きでよい箇所
			DiskLimit = diskLimit;
		}

		/// <summary>
		/// 使用量文字列(制限値があれば％)
		/// </summary>
		public string GetDiskSpaceUsedString() {
			// Limit is the summed limit, so the percentage covers the whole domain; with no
			// counted readings both totals are 0 and the result is "0".
			if ( Limit > 0 ) {
				return string.Format( "{0:0.00} %", 100.0 * DiskSpaceUsed / Limit );
			}
			return DiskSpaceUsed.ToString();
		}
		/// <summary>
		/// 使用量
		/// </summary>
		public double GetDiskSpaceUsed() {
			if ( Limit > 0 ) {
				return 100.0 * DiskSpaceUsed / Limit;
			}
			return DiskSpaceUsed;
		}
		/// <summary>
		/// 使用量増減値文字列
		/// </summary>
		public string GetDiskSpaceUsedDiffString( List<DiskQuotaDomainInfo> lastInfoList ) {
			// Finds the row with the same Domain and Disk in the earlier list by linear search,
			// using the first match; "(N/A)" is returned when none matches.
			DiskQuotaDomainInfo lastInfo = null;
			foreach ( var info in lastInfoList ) {
				if ( this.Domain == info.Domain && this.Disk == info.Disk ) {
					lastInfo = info;
					break;
				}
			}
			if ( lastInfo == null ) {
				return "(N/A)";
			}

			// Each branch subtracts the smaller value from the larger because the totals are
			// UInt64 and a negative difference would wrap; the sign is written into the text
			// instead. Percentages are taken against the current Limit, so 60 now, 40 before and
			// limit 200 give (+10.00 %).
			if ( Limit > 0 ) {
				if ( DiskSpaceUsed >= lastInfo.DiskSpaceUsed ) {
					return string.Format( "(+{0:0.00} %)", 100.0 * ( DiskSpaceUsed - lastInfo.DiskSpaceUsed ) / Limit );
				} else {
					return string.Format( "(-{0:0.00} %)", 100.0 * ( lastInfo.DiskSpaceUsed - DiskSpaceUsed ) / Limit );
				}
			} else {
				if ( DiskSpaceUsed >= lastInfo.DiskSpaceUsed ) {
					return string.Format( "(+{0})", DiskSpaceUsed - lastInfo.DiskSpaceUsed );
				} else {
					return string.Format( "(-{0})", lastInfo.DiskSpaceUsed - DiskSpaceUsed );
				}
			}
		}
		/// <summary>
		/// 使用量増減値
		/// </summary>
		public double GetDiskSpaceUsedDiff( List<DiskQuotaDomainInfo> lastInfoList ) {
			// Numeric, signed form of the change; returns 0 when no earlier row matches, which is
			// the same value as no change.
			DiskQuotaDomainInfo lastInfo = null;
			foreach ( var info in lastInfoList ) {
				if ( this.Domain == info.Domain && this.Disk == info.Disk ) {
					lastInfo = info;
					break;
				}
			}
			if ( lastInfo == null ) {
				return 0;
			}

			if ( Limit > 0 ) {
				if ( DiskSpaceUsed >= lastInfo.DiskSpaceUsed ) {
					return 100.0 * ( DiskSpaceUsed - lastInfo.DiskSpaceUsed ) / Limit;
				} else {
					// Negated after an ordered subtraction so the UInt64 result never wraps; for
					// example, 40 now, 60 before and limit 200 give -10.
					return -100.0 * ( lastInfo.DiskSpaceUsed - DiskSpaceUsed ) / Limit;
				}
			} else {
				if ( DiskSpaceUsed >= lastInfo.DiskSpaceUsed ) {
					return ( DiskSpaceUsed - lastInfo.DiskSpaceUsed );
				} else {
					return -1.0 * ( lastInfo.DiskSpaceUsed - DiskSpaceUsed );
				}
			}
		}

		#region IComparable<DiskQuotaDomainInfo> メンバ
		/// <summary>
		/// Orders by Domain, then Disk, with culture-sensitive string comparison; as an explicit
		/// member it is reached through IComparable&lt;DiskQuotaDomainInfo&gt;, as the default
		/// comparer in List&lt;T&gt;.Sort does.
		/// </summary>
		int IComparable<DiskQuotaDomainInfo>.CompareTo( DiskQuotaDomainInfo other ) {
			int retVal = this.Domain.CompareTo(other.Domain);
			if ( retVal != 0 ) {
				return retVal;
			}
			retVal = this.Disk.CompareTo( other.Disk );
			if ( retVal != 0 ) {
				return retVal;
			}
			return 0;
		}
		#endregion
		#region IEquatable<DiskQuotaDomainInfo> メンバ
		/// <summary>
		/// Equality on the Domain and Disk key only; it is reached where
		/// EqualityComparer&lt;T&gt;.Default applies, such as List&lt;T&gt;.Contains.
		/// </summary>
		bool IEquatable<DiskQuotaDomainInfo>.Equals( DiskQuotaDomainInfo other ) {
			if ( this.Domain != other.Domain || this.Disk != other.Disk ) {
				return false;
			}
			return true;
		}
		#endregion
	}
	/// <summary>
	/// ディスク使用量情報データ（ユーザ別）
	/// </summary>
	class DiskQuotaUserInfo : IComparable<DiskQuotaUserInfo>, IEquatable<DiskQuotaUserInfo> {
		/// <summary>
		/// ユーザ名(ドメイン名、ユーザ名)
		/// </summary>
		public string User;
		/// <summary>
		/// ディスク名
		/// </summary>
		public string Disk;
		/// <summary>
		/// ディスク使用量
		/// </summary>
		public UInt64 DiskSpaceUsed { get {
				// Average of all usage values passed to Add, truncated by integer division, so 100
				// and 201 give 150; before the first Add it returns 0 so nothing divides by zero.
				if ( _valueCount <= 0 )
					return 0;
				return _diskSpaceUsedTotal / _valueCount; 
			} }
		/// <summary>
		/// ディスク制限リミット
		/// </summary>
		public UInt64 WarningLimit;
		/// <summary>
		/// ディスク制限値
		/// </summary>
		public UInt64 Limit;

		/// <summary>
		/// ディスク使用量
		/// </summary>
		private UInt64 _diskSpaceUsedTotal;
		/// <summary>
		/// 何個の値が足されたか
		/// </summary>
		private UInt64 _valueCount;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DiskQuotaUserInfo( string Domain, string User, string Disk ) {
			// User holds the combined domain and user name, and every lookup and comparison below
			// matches on that combined string.
			this.User = string.Format("{0}\\{1}", Domain, User);
			this.Disk = Disk;
		}

		/// <summary>
		/// ディスク使用量情報を追加する
		/// </summary>
		public void Add( UInt64 diskSpaceUsed, UInt64 warningLimit, UInt64 limit ) {
			// Unlike the domain row, usage is summed on every call; WarningLimit and Limit keep
			// only the latest call's values, with UInt64.MaxValue stored as 0 so the formatters
			// fall back to raw usage.
			this._diskSpaceUsedTotal += diskSpaceUsed;
			this.WarningLimit = ( warningLimit >= UInt64.MaxValue ) ? 0 : warningLimit;
			this.Limit = ( limit >= UInt64.MaxValue ) ? 0 : limit;
			this._valueCount++;
		}

		/// <summary>
		/// 使用量文字列(制限値があれば％)
		/// </summary>
		public string GetDiskSpaceUsedString() {
			if ( Limit > 0 ) {
				return string.Format( "{0:0.00} %", 100.0 * DiskSpaceUsed / Limit );
			}
			return DiskSpaceUsed.ToString();
		}
		/// <summary>
		/// 使用量
		/// </summary>
		public double GetDiskSpaceUsed() {
			if ( Limit > 0 ) {
				return 100.0 * DiskSpaceUsed / Limit;
			}
			return DiskSpaceUsed;
		}
		/// <summary>
		/// 使用量増減値文字列
		/// </summary>
		public string GetDiskSpaceUsedDiffString( List<DiskQuotaUserInfo> lastInfoList ) {
			// Matches on combined User and Disk; the change logic mirrors the domain row but works
			// on averages instead of totals.
			DiskQuotaUserInfo lastInfo = null;
			foreach ( var info in lastInfoList ) {
				if ( this.User == info.User && this.Disk == info.Disk ) {
					lastInfo = info;
					break;
				}
			}
			if ( lastInfo == null ) {
				return "(N/A)";
			}

			if ( Limit > 0 ) {
				if ( DiskSpaceUsed >= lastInfo.DiskSpaceUsed ) {
					return string.Format( "(+{0:0.00} %)", 100.0 * ( DiskSpaceUsed - lastInfo.DiskSpaceUsed ) / Limit );
				} else {
					return string.Format( "(-{0:0.00} %)", 100.0 * ( lastInfo.DiskSpaceUsed - DiskSpaceUsed ) / Limit );
				}
			} else {
				if ( DiskSpaceUsed >= lastInfo.DiskSpaceUsed ) {
					return string.Format( "(+{0})", DiskSpaceUsed - lastInfo.DiskSpaceUsed );
				} else {
					return string.Format( "(-{0})", lastInfo.DiskSpaceUsed - DiskSpaceUsed );
				}
			}
		}
		/// <summary>
		/// 使用量増減値
		/// </summary>
		public double GetDiskSpaceUsedDiff( List<DiskQuotaUserInfo> lastInfoList ) {
			DiskQuotaUserInfo lastInfo = null;
			foreach ( var info in lastInfoList ) {
				if ( this.User == info.User && this.Disk == info.Disk ) {
					lastInfo = info;
					break;
				}
			}
			if ( lastInfo == null ) {
				return 0;
			}

			if ( Limit > 0 ) {
				if ( DiskSpaceUsed >= lastInfo.DiskSpaceUsed ) {
					return 100.0 * ( DiskSpaceUsed - lastInfo.DiskSpaceUsed ) / Limit;
				} else {
					return -100.0 * ( lastInfo.DiskSpaceUsed - DiskSpaceUsed ) / Limit;
				}
			} else {
				if ( DiskSpaceUsed >= lastInfo.DiskSpaceUsed ) {
					return ( DiskSpaceUsed - lastInfo.DiskSpaceUsed );
				} else {
					return -1.0 * ( lastInfo.DiskSpaceUsed - DiskSpaceUsed );
				}
			}
		}

		#region IComparable<DiskQuotaUserInfo> メンバ
		/// <summary>
		/// Sorts by the combined user name, then Disk.
		/// </summary>
		int IComparable<DiskQuotaUserInfo>.CompareTo( DiskQuotaUserInfo other ) {
			int retVal = this.User.CompareTo( other.User );
			if ( retVal != 0 ) {
				return retVal;
			}
			retVal = this.Disk.CompareTo( other.Disk );
			if ( retVal != 0 ) {
				return retVal;
			}
			return 0;
		}
		#endregion
		#region IEquatable<DiskQuotaUserInfo> メンバ
		bool IEquatable<DiskQuotaUserInfo>.Equals( DiskQuotaUserInfo other ) {
			if ( this.User != other.User || this.Disk != other.Disk ) {
				return false;
			}
			return true;
		}
		#endregion
	}
}
