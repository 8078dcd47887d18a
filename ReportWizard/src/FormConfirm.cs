/*
 * Final wizard page that shows the chosen report settings and a copyable command line, then lets
 * the user start, go back or cancel. The caller fills the public result fields and
 * CommandLineText, and SetVersionInfoString if used, before showing the form. This order matters
 * because the Load handler renders the fields only once. The form closes with DialogResult Yes to
 * start, which happens only after a licence check and a settings save. It closes with No to go
 * back, or with Cancel once the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ReportCreater;

namespace ReportWizard
{
	internal partial class FormConfirm : Form
	{
		#region 結果
		
		/// <summary>
		/// アーカイブDB名
		/// </summary>
		public string ArchiveDb = "";
		/// <summary>
		/// 出力年月
		/// </summary>
		public DateTime OutputYearMonth = DateTime.Now;
		/// <summary>
		/// 出力開始日
		/// </summary>
		public DateTime OutputStartDate = DateTime.Now;
		/// <summary>
		/// 出力終了日
		/// </summary>
		public DateTime OutputEndDate = DateTime.Now;
		/// <summary>
		/// 出力形式
		/// </summary>
		public string OutputType = "";
		/// <summary>
		/// 出力先フォルダ
		/// </summary>
		public string OutputFolder = "";
		/// <summary>
		/// 選択したインスタンスのリスト
		/// </summary>
		public List<string> InstanceList = new List<string>();
		/// <summary>
		/// 選択したフィーチャのリスト
		/// </summary>
		public List<string> FeatureList = new List<string>();
		
		/// <summary>
		/// コマンドライン用文字列。
		/// </summary>
		public string CommandLineText;

		#endregion
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FormConfirm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// バージョン情報と有効期限を文字列で設定する
		/// </summary>
		public void SetVersionInfoString(string version, string expireDate)
		{
			labelVersion.Text = version;
			labelExpirationDate.Text = expireDate;
		}

		/// <summary>
		/// 確認文字列をセットする
		/// </summary>
		private void SetConfirmString()
		{
			richTextBoxConfirm.Clear();

			// 確認メッセージ作成
			StringBuilder builder = new StringBuilder();

			builder.Append(Properties.Resources.ArchiveServer);
			builder.Append(": ");
			builder.Append(ArchiveDb);
			builder.Append("\n");

			builder.Append(Properties.Resources.OutputMonth);
			builder.Append(": ");
			// In custom formats "/" is the current culture's date separator, so the separator
			// shown follows the culture rather than always being a slash.
			builder.Append(this.OutputYearMonth.ToString("yyyy/MM"));
			builder.Append("\n");

			builder.Append(Properties.Resources.OutputPeriod);
			builder.Append(": ");
			builder.Append(this.OutputStartDate.ToString("yyyy/MM/dd"));
			builder.Append(" - ");
			builder.Append(this.OutputEndDate.ToString("yyyy/MM/dd"));
			builder.Append("\n");

			builder.Append(Properties.Resources.OutputType);
			builder.Append(": ");
			builder.Append(this.OutputType);
			builder.Append("\n");

			builder.Append(Properties.Resources.OutputFolder);
			builder.Append(": ");
			builder.Append(this.OutputFolder);
			builder.Append("\n");

			// Instances and sheets are listed one per line, each indented by a full-width space;
			// an empty list leaves only its heading line.
			builder.Append(Properties.Resources.OutputInstanceList);
			builder.Append(":\n");
			foreach(string name in InstanceList)
			{
				builder.Append("　");
				builder.Append(name);
				builder.Append("\n");
			}
			builder.Append(Properties.Resources.OutputSheetList);
			builder.Append(":\n");
			foreach (string name in FeatureList)
			{
				builder.Append("　");
				builder.Append(name);
				builder.Append("\n");
			}

			// 表示
			richTextBoxConfirm.Text = builder.ToString();
			// コマンドライン実行用文字列
			textBoxConfirmCommandLine.Text = CommandLineText;
		}

		/// <summary>
		/// 処理を開始する直前の確認処理をする
		/// エラー時は処理を開始しないように、falseを返す。
		/// </summary>
		/// <returns>
		/// true: 処理開始可能。
		/// false: 処理開始不可能。
		/// </returns>
		private bool CheckForNext()
		{
			LicenseInfo licenseInfo = LicenseInfo.GetActiveLicenseInfo();
			// A licence whose expiration is exactly now or earlier counts as expired, the same as
			// having no active licence.
			if ( licenseInfo == null ||
				licenseInfo.GetExpirationDate() <= DateTime.Now)
			{
				// The message is both logged and shown, and returning false keeps the form open
				// without saving settings.
				Logger.Warning(Properties.Resources.MsgErrNoLicenseInfo);
				MessageBox.Show(this, Properties.Resources.MsgErrNoLicenseInfo,
					Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return true;
		}
		#region ハンドラ定義
		/// <summary>
		/// ロード時処理
		/// </summary>
		private void FormConfirm_Load(object sender, EventArgs e)
		{
			SetConfirmString();
		}

		/// <summary>
		/// 表示後の処理
		/// </summary>
		private void FormConfirm_Shown(object sender, EventArgs e)
		{
			// 起動時にアクティブにならないので、Focus
			this.buttonNext.Focus();
		}

		/// <summary>
		/// キャンセルボタン押下
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// This button is also the form's CancelButton, so Esc arrives here too; answering No
			// needs DialogResult None because the button's own Cancel result would otherwise close
			// the form after this handler.
			if (MessageBox.Show(this, Properties.Resources.MsgWarningCancel,
				Properties.Resources.Warning, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
			else
			{
				this.DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// 戻るボタン押下
		/// </summary>
		private void buttonPrev_Click(object sender, EventArgs e)
		{
			// No tells the caller to return to the previous page; settings are not saved on this
			// path.
			this.DialogResult = DialogResult.No;
			this.Close();
		}

		/// <summary>
		/// 開始ボタン押下
		/// </summary>
		private void buttonNext_Click(object sender, EventArgs e)
		{
			if (!CheckForNext())
			{
				return;
			}

			// 設定内容を保存后、処理開始
			Properties.Settings.Default.Save();
			// Settings are saved only after the licence check passes, and Yes tells the caller to
			// begin processing.
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}

		/// <summary>
		/// クリップボートにコピーする
		/// </summary>
		private void buttonComfirmClipbordCopy_Click(object sender, EventArgs e)
		{
			// Copies what the read-only command line box shows, which is CommandLineText once Load
			// has run.
			Clipboard.SetText(this.textBoxConfirmCommandLine.Text);
		}
		#endregion
	}
}
