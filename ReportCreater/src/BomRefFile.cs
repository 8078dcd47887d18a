/*
 * Keeps a tab-separated, Shift_JIS reference file with one row per generated report, plus a
 * sibling error log. The constructor prepares the file: it deletes it and its log when overwriting
 * outside resume mode, creates it if absent, and writes the 18-column header only when it is
 * empty. WriteCustomerInfo builds an 18-item row from a customer and a report file, checks each
 * item's byte length and characters, and appends the row only if every check passes. WriteErrLog
 * appends timestamped lines to the log, and GetNFormatBaseName composes a name from the two kind
 * codes, an SRS id and a month.
 */
using System;
using System.IO;
using System.Text;

namespace ReportCreater
{
	/// <summary>
	/// 参照ファイルクラス
	/// </summary>
	/// <remarks>
	/// 2010/10/18 データ連携対応：契約更新日項目の追加
	/// </remarks>
	class BomRefFile
	{
		//レポート区分、サービス区分
		public static string CON_SVC_KIND = "01";
		public static string CON_RPT_KIND = "01";
		/// <summary>
		/// Sets the size of the header array and the row array, and must match the 18 entries of
		/// the length table in WriteCustomerInfo.
		/// </summary>
		public const int MAX_ITEM = 18; 

		public string RefFilePath { get; private set; }
		public string ErrLog { get; private set; }

		public BomRefFile(string filePath)
		{
			this.RefFilePath = filePath;
			// For example, "ref.txt" gives the log "ref.txt.err".
			this.ErrLog = filePath + ".err"; //エラーログも同じフォルダに同じファイル名で作る
			FileInfo fileInfo = new FileInfo(this.RefFilePath);

			//上書
			if (Property.OutputFileOverWrite && !Property.ResumeMode && File.Exists(this.RefFilePath))
			{
				// Both files are removed so a fresh run starts empty; in resume mode the existing
				// rows are kept and new rows are appended.
				File.Delete(this.RefFilePath);
				File.Delete(this.ErrLog);

				// FileInfo caches file state, so it is refreshed before Length is read; Length
				// throws for a file that is not there.
				fileInfo.Refresh();
			}

			//なければ作成する
			if (!File.Exists(this.RefFilePath))
			{
				using (FileStream fs = fileInfo.Create())
				{
					fs.Close();
				}

				fileInfo.Refresh();
			}

			//サイズが０であればヘッダーを書く
			if (fileInfo.Length <= 0)
			{
				// The header is written only into an empty file, so reopening a file that already
				// has rows does not add a second header.
				this.WriteHeader();
			}
		}

		//項目見出し：BOM連携統一フォーマット被参照機能　18項目
		public static string[] GetHeaderItem()
		{
			// 2017.02.01
			// １７項目から１８項目に変更
		    return new string[MAX_ITEM]
		    {
		        "操作区分",
		        "設置先管理番号",
		        "アルファコード",
		        "サービス区分",
		        "レポート区分",
		        "年月",
		        "レポートID",
		        "紐付ID",
		        "レポート名",
		        "レポートファイル名",
		        "ファイル種類区分",
		        "ファイルサイズ",
		        "属性",
		        "検索キーワード",
		        "レポート公開日",
		        "旧設置先管理番号",
		        "旧アルファコード",
		        "契約更新日"
		    };
		}

		//ヘッダー(見出し)
		private void WriteHeader()
		{
			this.WriteLine(GetHeaderItem());
		}

		/// <summary>
		/// 顧客情報を、参照ファイルに書き出す。
		/// </summary>
		/// <param name="cust">出力するための顧客情報</param>
		/// <param name="reportPath">レポートファイルのパス</param>
		/// <param name="msg">エラーメッセージ</param>
		/// <returns></returns>
		public bool WriteCustomerInfo(CustomerInfo cust, string reportPath, out string msg)
		{
			//各項目の最大長さ
			int[] length = {1, 10, 10, 2, 2, 6, 25, 25, 256, 256, 2, 10, 256, 256, 8, 10, 10, 8};	// 2017.02.01

			//項目に使用禁止文字  デフォルト = {’\t’, ’\r’,’\n’, ’"', ','}
			char[] notUsedChar = { '\t', '\r', '\n', '\"', ',' };

			bool ret = true;
			// The report file must exist, because its Length is read below.
			FileInfo reportInfo = new FileInfo(reportPath);
			// Limits are counted in Shift_JIS bytes, the encoding the rows are written in, so one
			// full-width character uses two bytes of a limit.
			Encoding encoding = Encoding.GetEncoding("Shift_JIS");

			msg = "";
			string[] items = new string[MAX_ITEM];

			// A null customer returns false before anything is written.
			if (cust == null)
			{
				msg = "出力できる顧客情報がありません。";
				ret = false;
				return ret;
			}

			//操作区分	1		固定値"1"
			items[0] = "1";
			//設置先管理番号	10		空白にする
			items[1] = "";
			//アルファコード	10		アルファコード
			items[2] = cust.CustomerAlphaCode;
			//　	サービス区分	2
			items[3] = CON_SVC_KIND;
			//　	レポート区分	2
			items[4] = CON_RPT_KIND;
			//　	年月	6		"yyyyMM"
			items[5] = Property.OutputMonth.ToString("yyyyMM");
			//　	レポートID	25		SRS　 ＋ 年月
			items[6] = cust.SrsId + items[5];
			//　	紐付ID	25		SRS
			items[7] = cust.SrsId;
			//　	レポート名	256		○○年○○月度サーバ稼働レポート
			items[8] = string.Format("{0}年{1}月度サーバ稼働レポート", Property.OutputMonth.Year, Property.OutputMonth.Month);
			//　	レポートファイル名	256
			items[9] = reportInfo.Name;
			//　	ファイル種類区分	2
			items[10] = "01";
			//　	ファイルサイズ	10		単位はKB
			items[11] = (reportInfo.Length / 1024) + "KB";	// 単位はKB
			//　	属性	256		ホスト名
			items[12] = cust.HostName;
			//　	検索キーワード	256		空白にする
			items[13] = "";
			//　	レポート公開日	8		作成した時点での日付("yyyyMMdd")
			items[14] = DateTime.Now.ToString("yyyyMMdd");
			//　	旧設置先管理番号	10		空白にする
			items[15] = "";
			//　	旧アルファコード	10		旧アルファコード
			items[16] = cust.CustomerAlphaCodeOld;
			//　   契約更新日           8       先頭8桁
			if (string.IsNullOrEmpty(cust.CustomerAlphaCodeDate))
			{
				items[17] = "";
			}
			else
			{
				if (cust.CustomerAlphaCodeDate.Length > 8)
				{
					// Keeps only the first eight characters, e.g. "20170201123000" becomes
					// "20170201".
					items[17] = cust.CustomerAlphaCodeDate.Substring(0, 8);
				}
				else
				{
					items[17] = cust.CustomerAlphaCodeDate;
				}
			}

			//(1) バイト長が制限を超えている出力項目がないかどうかチェック
			//(2) 使用を許されていない文字が入力項目にないかチェック
			for (int i = 0; i < MAX_ITEM; i++)
            {
                if (!string.IsNullOrEmpty(items[i]))
				{
                    // For example, a 2,500,000-byte report gives 2500000 / 1024 = 2441, written as
                    // "2441KB", which is 6 bytes and within the 10-byte limit.
                    if (encoding.GetByteCount(items[i]) > length[i])
					{
						string[] item = BomRefFile.GetHeaderItem();
						msg = string.Format("\"{0}\"がサイズ超過です。SRS番号：{1}、指定サイズ：{2}、値「{3}」", item[i], cust.SrsId, length[i], items[i]);
						ret = false;
						// The loop stops at the first failing item, so msg describes only that
						// one; null or empty items skip both checks.
						break;
					}
                    // Tabs separate columns and line breaks end a row, so these characters would
                    // break the row layout.
                    if (items[i].IndexOfAny(notUsedChar) >= 0)
					{
						string[] item = BomRefFile.GetHeaderItem();
						msg = string.Format("\"{0}\"で使用禁止文字が使われています。SRS番号：{1}、値「{2}」", item[i], cust.SrsId, items[i]);
						ret = false;
						break;
					}
				}
			}

			//全ての項目に問題がなければ
			if (ret)
			{
				//出力する。
				this.WriteLine(items);
			}

			return ret;
		}

		//文字列を一行出力する
		public void WriteLine(string[] items)
		{
			StringBuilder sb = new StringBuilder();

			//項目と項目の間にタブを入れる
			foreach (string item in items)
			{
				if (sb.Length > 0)
				{
					sb.Append('\t');
				}

				if (string.IsNullOrEmpty(item))
				{
					sb.Append(string.Empty);
				}
				else
				{
					sb.Append(item);
				}
            }

			// The file is opened in append mode and closed on every call, so each row is on disk
			// once the call returns.
			using (StreamWriter sw = new StreamWriter(this.RefFilePath, true, Encoding.GetEncoding("shift_jis")))
			{
				sw.WriteLine(sb.ToString());
			}
		}

		//エラーログに記録する
		public void WriteErrLog(params string[] items)
		{
			// The "G" format uses the current culture's short date and long time.
			StringBuilder sb = new StringBuilder(DateTime.Now.ToString("G"));

			using (StreamWriter sw = new StreamWriter(this.ErrLog, true, Encoding.GetEncoding("shift_jis")))
			{
				sb.Append(":").Append(string.Join(" ", items));
				sw.WriteLine(sb.ToString());
			}
		}

		//-------------------------------------static
		//nfxの名称を作る
		public static string GetNFormatBaseName(string srsId, string outputMonth)
		{
			// For example, srsId "S001" and outputMonth "201702" give "REP0101_S001201702".
			string formatName = String.Format("REP{0}{1}_{2}{3}",
				BomRefFile.CON_SVC_KIND,
				BomRefFile.CON_RPT_KIND,
				srsId,
				outputMonth
				);

			return formatName;
		}

	}
}
