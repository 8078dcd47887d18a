/*
 * Wizard step where the user names the archive server (SQL Server "HOST\INSTANCE"), the database,
 * the user and the password. Next opens a connection with the timeouts of the detailed settings
 * and closes with DialogResult.Yes only when archiveDb holds a connected ArchiveDb; a failed
 * connection is shown and the form stays open. When the entries are the same as those of the
 * connection already held, that connection is kept, so the caller starts no new fetches. Back
 * closes with No, and Cancel asks for confirmation and closes with Cancel.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using ReportCreater;
using ReportWizard.Properties;


namespace ReportWizard {
	internal partial class FormDbConnect : Form {
		/// <summary>
		/// The connection made by the last successful Next; FormMain takes it over when it is a
		/// different object from the one it holds.
		/// </summary>
		public ArchiveDb archiveDb = null;

		/// <summary>
		/// The password of archiveDb, to tell whether the entries changed since it was made.
		/// </summary>
		private string archiveDbPassword = null;

		#region 初期化・破棄
		/// <summary>
		/// リソースのクリーンアップ
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FormDbConnect() {
			InitializeComponent();
			textBoxDbName.Text = ReportCreater.Properties.Resources.DEFAULT_ARCHIVE_DB_NAME;
			textBoxUserId.Text = ReportCreater.Properties.Resources.DEFAULT_ARCHIVE_USER;
		}


		public void SetVersionInfoString(string version, string expireDate) {
			labelVersion.Text = version;
			labelExpirationDate.Text = expireDate;
		}

		// 入力内容が接続済みの archiveDb と同じか
		private bool IsSameConnection() {
			return (archiveDb != null) && archiveDb.IsConnected()
				&& (archiveDb.ServerName == textBoxServer.Text)
				&& (archiveDb.DbName == textBoxDbName.Text)
				&& (archiveDb.UserId == textBoxUserId.Text)
				&& (archiveDbPassword == textBoxPassword.Text);
		}

		// ウィザードを続けられるかチェック
		private bool CheckForNext() {
			// アーカイブサーバーの指定チェック
			if (textBoxServer.Text.Trim().Length == 0) {
				Logger.Warning("{0}", Resources.MsgErrNoReportArchiveServer);
				MessageBox.Show(this, Resources.MsgErrNoReportArchiveServer,
					Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			if (IsSameConnection()) {
				return true;
			}

			// アーカイブＤＢに接続
			ArchiveDb newArchiveDb;
			try {
				newArchiveDb = new ArchiveDb(textBoxServer.Text, textBoxDbName.Text,
					textBoxUserId.Text, textBoxPassword.Text,
					Settings.Default.DbConnectTimeout, Settings.Default.DbCommandTimeout);
			} catch (Exception ex) {
				// 4060: the server answered but cannot open the database.
				SqlException sqlException = ex as SqlException;
				string message = (sqlException != null && sqlException.Number == 4060)
					? String.Format(Resources.MsgErrConectServer, textBoxServer.Text, textBoxDbName.Text)
					: String.Format("{0}\n\n{1}", Resources.ErrorConectServer, ex.Message);
				Logger.Error("{0}\n{1}", message, ex.ToString());
				MessageBox.Show(this, message,
					Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// 以前の接続を解放して置き換える
			if (archiveDb != null) {
				try {
					archiveDb.Cleannup();
				} catch (Exception ex) {
					Logger.Warning("{0}", ex.Message);
				}
			}
			archiveDb = newArchiveDb;
			archiveDbPassword = textBoxPassword.Text;
			return true;
		}

		// フォームが表示されたら
		private void FormDbConnect_Shown(object sender, EventArgs e) {
			// サーバー名 にフォーカスを当てる
			textBoxServer.Focus();
		}

		// 終了ボタン押下時
		private void buttonCancel_Click(object sender, EventArgs e) {
			if (MessageBox.Show(this, Resources.MsgWarningCancel, Resources.Warning, MessageBoxButtons.YesNo) == DialogResult.Yes) {
				// キャンセルで終了
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			} else {
				// 何もしない
				this.DialogResult = DialogResult.None;
			}
		}

		// 戻るボタン押下時
		private void buttonPrev_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.No;
			this.Close();
		}

		// 次へボタン押下時
		private void buttonNext_Click(object sender, EventArgs e) {
			if (CheckForNext()) {
				this.DialogResult = DialogResult.Yes;
				this.Close();
			}
		}
	}
}
