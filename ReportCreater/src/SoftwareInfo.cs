/*
 * Holds one installed-software entry, turning a yyyyMMdd install date into yyyy/MM/dd text while
 * keeping the parsed date. CompareTo orders entries by vendor, name and version, while Equals also
 * requires the same install date text and status.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace ReportCreater {
	/// <summary>
	/// ソフトウェア情報データ
	/// </summary>
	class SoftwareInfo : IComparable, IEquatable<SoftwareInfo> {
		/// <summary>
		/// 名前
		/// </summary>
		public string Name { get; private set; }
		/// <summary>
		/// ベンダー
		/// </summary>
		public string Vendor { get; private set; }
		/// <summary>
		/// バージョン
		/// </summary>
		public string Version { get; private set; }
		/// <summary>
		/// ユーザ
		/// </summary>
		public string User { get; private set; }
		/// <summary>
		/// インストール日
		/// </summary>
		public string InstallDate { get; set; }
		/// <summary>
		/// インストール日(日付データ)
		/// </summary>
		public DateTime InstallDateDateTime { get; private set; }
		/// <summary>
		/// 状態
		/// </summary>
		public string Status { get; set; }


		/// <summary>
		/// 追加削除フラグの種別
		/// </summary>
		public enum AddDelFlag {
			ADD,
			DELETE,
			NO_CAHNGE
		}
		/// <summary>
		/// Neither constructor sets this, so it starts as ADD, the enum's zero value.
		/// </summary>
		public AddDelFlag Flag { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SoftwareInfo( string name, string vender, string version, string user, string installDate, string status ) {
			this.Name = name;
			this.Vendor = vender;
			this.Version = version;
			this.User = user;
			this.Status = status;

			DateTime date;
			// On success the display text is reformatted; on failure the raw text is kept and
			// InstallDateDateTime is DateTime.MinValue, which lets callers tell unparsed dates
			// apart.
			if ( DateTime.TryParseExact( installDate, "yyyyMMdd", CultureInfo.CurrentCulture, DateTimeStyles.None, out date ) ) {
				this.InstallDateDateTime = date;
				this.InstallDate = date.ToString( "yyyy/MM/dd" );
			} else {
				this.InstallDateDateTime = DateTime.MinValue;
				this.InstallDate = installDate;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SoftwareInfo( string name, string vender, string version, string installDate ) : this( name, vender, version, "(N/A)", installDate, "" ) {
		}

		/// <summary>
		/// IComparableメソッド
		/// </summary>
		public int CompareTo( object obj ) {
			// Null or an object of another type returns 1, which places this entry after it.
			SoftwareInfo target = obj as SoftwareInfo;
			if ( target == null ) {
				return 1;
			}
			if ( this.Vendor.CompareTo( target.Vendor ) != 0 ) {
				return this.Vendor.CompareTo( target.Vendor );
			}
			if ( this.Name.CompareTo( target.Name ) != 0 ) {
				return this.Name.CompareTo( target.Name );
			}
			if ( this.Version.CompareTo( target.Version ) != 0 ) {
				return this.Version.CompareTo( target.Version );
			}
			return 0;
		}

		/// <summary>
		/// IEquatableメソッド
		/// </summary>
		public bool Equals( SoftwareInfo other ) {
			// Broader than CompareTo: two entries that sort as equal still differ here if their
			// install date text or status differ.
			return this.Name == other.Name && this.Vendor == other.Vendor && this.Version == other.Version
				&& this.InstallDate == other.InstallDate && this.Status == other.Status;
		}
	}
}
