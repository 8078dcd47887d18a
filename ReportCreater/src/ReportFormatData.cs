using System;
using System.Windows.Forms;

namespace ReportCreater {
	/// <summary>
	/// レポートフォーマットデータ
	/// </summary>
	class ReportFormatData {
		/// <summary>
		/// マシン名
		/// </summary>
		public string MachineName;
		/// <summary>
		/// シール番号
		/// </summary>
		public string SealNumber;

		public enum InstanceType {
			NONE = 0,
			Windows,
			Linux,
			VMware
		};
		public InstanceType MachineType;
		/// <summary>
		/// 発行年月(スタートとエンドの間の月じゃなくて「発行年月」という言葉をそのまま物理名にしている)
		/// </summary>
		public System.DateTime IssueMonth;
		/// <summary>
		/// 開始日時
		/// </summary>
		public System.DateTime StartDate;
		/// <summary>
		/// 終了日時
		/// </summary>
		public System.DateTime EndDate;

		/// <summary>
		/// マシン情報
		/// </summary>
		public MachineInfo MachineInfo;
		/// <summary>
		/// 評価版かどうか
		/// </summary>
		public bool EvaluationVersion;

		/// <summary>
		/// ロゴファイル
		/// </summary>
		public string LogoFile;

		/// <summary>
		/// フォント名
		/// </summary>
		public string FontName;

		/// <summary>
		/// テキスト色
		/// </summary>
		public int ColorText;
		/// <summary>
		/// 背景色
		/// </summary>
		public int ColorBack;
		/// <summary>
		/// タイトルのテキスト色
		/// </summary>
		public int ColorTitleText;
		/// <summary>
		/// タイトルの背景色
		/// </summary>
		public int ColorTitleBack;
		/// <summary>
		/// キャプションのテキスト色
		/// </summary>
		public int ColorCaptionText;
		/// <summary>
		/// キャプションの背景色
		/// </summary>
		public int ColorCaptionBack;
		/// <summary>
		/// テーブルヘッダのテキスト色
		/// </summary>
		public int ColorTableHeaderText;
		/// <summary>
		/// テーブルヘッダの背景色
		/// </summary>
		public int ColorTableHeaderBack;
		/// <summary>
		/// テーブルのテキスト色
		/// </summary>
		public int ColorTableText;
		/// <summary>
		/// テーブルの背景色(奇数行)
		/// </summary>
		public int ColorTableBackOdd;
		/// <summary>
		/// テーブルの背景色(偶数行)
		/// </summary>
		public int ColorTableBackEven;
		/// <summary>
		/// テーブルの枠線色
		/// </summary>
		public int ColorTableLine;
		/// <summary>
		/// テーブルの背景色(注意演出)
		/// </summary>
		public int ColorTableBackWarning;
		/// <summary>
		/// コメントのテキスト色
		/// </summary>
		public int ColorCommentText;
		/// <summary>
		/// コメントの背景色
		/// </summary>
		public int ColorCommentBack;
		/// <summary>
		/// ヒストグラムの線色
		/// </summary>
		public int ColorChartLine;
		/// <summary>
		/// ヒストグラムの前景色1
		/// </summary>
		public int ColorChartFore1;
		/// <summary>
		/// ヒストグラムの前景色2
		/// </summary>
		public int ColorChartFore2;
		/// <summary>
		/// ヒストグラムの背景色1
		/// </summary>
		public int ColorChartBack1;
		/// <summary>
		/// ヒストグラムの背景色2
		/// </summary>
		public int ColorChartBack2;
		/// <summary>
		/// 折れ線グラフの線色
		/// </summary>
		public int ColorLineChartLine;
		/// <summary>
		/// 折れ線グラフの前景色1
		/// </summary>
		public int ColorLineChartFore1;
		/// <summary>
		/// 折れ線グラフの前景色2
		/// </summary>
		public int ColorLineChartFore2;
		/// <summary>
		/// 折れ線グラフの背景色1
		/// </summary>
		public int ColorLineChartBack1;
		/// <summary>
		/// 折れ線グラフの背景色2
		/// </summary>
		public int ColorLineChartBack2;
		/// <summary>
		/// 棒グラフの線色
		/// </summary>
		public int ColorBarChartLine;
		/// <summary>
		/// 棒グラフの背景色1
		/// </summary>
		public int ColorBarChartBack1;
		/// <summary>
		/// 棒グラフの背景色2
		/// </summary>
		public int ColorBarChartBack2;

		public ReportFormatData() {
			MachineName = "";
			SealNumber = null;
			IssueMonth = System.DateTime.Now;
			StartDate = System.DateTime.Now.AddMonths( -1 );
			EndDate = System.DateTime.Now;
			EvaluationVersion = false;
		}

		/// <summary>
		/// RGBからBGRまたはその逆へ変換
		/// </summary>
		public void ChangeColorOrder() {
			ColorText				= ( ColorText				& 0xFF0000 ) >> 16 | ( ColorText				& 0x00FF00 ) | ( ColorText				& 0x0000FF ) << 16;
			ColorBack				= ( ColorBack				& 0xFF0000 ) >> 16 | ( ColorBack				& 0x00FF00 ) | ( ColorBack				& 0x0000FF ) << 16;
			ColorTitleText			= ( ColorTitleText			& 0xFF0000 ) >> 16 | ( ColorTitleText			& 0x00FF00 ) | ( ColorTitleText			& 0x0000FF ) << 16;
			ColorTitleBack			= ( ColorTitleBack			& 0xFF0000 ) >> 16 | ( ColorTitleBack			& 0x00FF00 ) | ( ColorTitleBack			& 0x0000FF ) << 16;
			ColorCaptionText		= ( ColorCaptionText		& 0xFF0000 ) >> 16 | ( ColorCaptionText			& 0x00FF00 ) | ( ColorCaptionText		& 0x0000FF ) << 16;
			ColorCaptionBack		= ( ColorCaptionBack		& 0xFF0000 ) >> 16 | ( ColorCaptionBack			& 0x00FF00 ) | ( ColorCaptionBack		& 0x0000FF ) << 16;
			ColorTableHeaderText	= ( ColorTableHeaderText	& 0xFF0000 ) >> 16 | ( ColorTableHeaderText		& 0x00FF00 ) | ( ColorTableHeaderText	& 0x0000FF ) << 16;
			ColorTableHeaderBack	= ( ColorTableHeaderBack	& 0xFF0000 ) >> 16 | ( ColorTableHeaderBack			& 0x00FF00 ) | ( ColorTableHeaderBack	& 0x0000FF ) << 16;
			ColorTableText			= ( ColorTableText			& 0xFF0000 ) >> 16 | ( ColorTableText			& 0x00FF00 ) | ( ColorTableText			& 0x0000FF ) << 16;
			ColorTableBackOdd		= ( ColorTableBackOdd		& 0xFF0000 ) >> 16 | ( ColorTableBackOdd		& 0x00FF00 ) | ( ColorTableBackOdd		& 0x0000FF ) << 16;
			ColorTableBackEven		= ( ColorTableBackEven		& 0xFF0000 ) >> 16 | ( ColorTableBackEven		& 0x00FF00 ) | ( ColorTableBackEven		& 0x0000FF ) << 16;
			ColorTableLine			= ( ColorTableLine			& 0xFF0000 ) >> 16 | ( ColorTableLine			& 0x00FF00 ) | ( ColorTableLine			& 0x0000FF ) << 16;
			ColorTableBackWarning	= ( ColorTableBackWarning	& 0xFF0000 ) >> 16 | ( ColorTableBackWarning	& 0x00FF00 ) | ( ColorTableBackWarning	& 0x0000FF ) << 16;
			ColorCommentText		= ( ColorCommentText		& 0xFF0000 ) >> 16 | ( ColorCommentText			& 0x00FF00 ) | ( ColorCommentText		& 0x0000FF ) << 16;
			ColorCommentBack		= ( ColorCommentBack		& 0xFF0000 ) >> 16 | ( ColorCommentBack			& 0x00FF00 ) | ( ColorCommentBack		& 0x0000FF ) << 16;
		}
	}
}
