/*
 * Wizard step where the user names the customer information spreadsheet. On load the text box is
 * filled from the saved setting. Next checks that the file exists and parses, keeps the parsed
 * result in UserInfoData, stores the path and closes with DialogResult.Yes. Back stores the path
 * without checking and closes with No. Cancel asks for confirmation and closes with Cancel. The
 * caller reads DialogResult and UserInfoData once the form has closed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ReportCreater;
using ReportWizard.Properties;


namespace ReportWizard {
	internal partial class FormUserInfo : Form {
		public ArchiveDb ArchiveDb;

		/// <summary>
		/// Assigned only when Next succeeds; it stays null if the form closes any other way.
		/// </summary>
		public UserInfoExcel UserInfoData;


		public DateTime OutputYearMonth = DateTime.Now;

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
		public FormUserInfo() {
			InitializeComponent();
		}


		public void SetVersionInfoString(string version, string expireDate) {
			labelVersion.Text = version;
			labelExpirationDate.Text = expireDate;
		}

		// フォームでの設定を設定
		private void SetFromProperty() {
			textBoxUserInfoFile.Text = Settings.Default.UserInfoFile;
		}

		// フォームにない設定を設定
		private void SetToProperty() {
			Settings.Default.UserInfoFile = textBoxUserInfoFile.Text;
		}

		// ウィザードを続けられるかチェック
		private bool CheckForNext() {
			// ユーザー情報EXCEL のファイル存在チェック
			if (!File.Exists(textBoxUserInfoFile.Text)) {
				string message = String.Format(Resources.MsgErrNotFound, textBoxUserInfoFile.Text);
				Logger.Warning("{0}", message);
				MessageBox.Show(this,
					message,
					Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// ユーザー情報EXCEL のファイル読み込み
			UserInfoExcel userInfoExcel = new UserInfoExcel();
			// The parsed object is stored only after Parse succeeds, so a failed attempt leaves
			// any earlier UserInfoData in place.
			if (!userInfoExcel.Parse(textBoxUserInfoFile.Text)) {
				string message = ReportCreater.Properties.Resources.MsgErrOpenUserInfoFile;
				Logger.Warning("{0}", message);
				MessageBox.Show(this, message,
				Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			UserInfoData = userInfoExcel;

			return true;
		}

		// フォームが読み込まれたら
		private void FormUserInfo_Load(object sender, EventArgs e) {
			SetFromProperty();
		}

		// フォームが表示されたら
		private void FormUserInfo_Shown(object sender, EventArgs e) {
			// 対象ユーザー情報ファイル にフォーカスを当てる
			textBoxUserInfoFile.Focus();
		}

		// 終了ボタン押下時
		private void buttonCancel_Click(object sender, EventArgs e) {
			// The button's designer DialogResult of Cancel is applied before this handler runs, so
			// answering No has to reset it to None to keep the form open.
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
			// Going back keeps whatever path was typed, even an invalid one, so it reappears when
			// the step is shown again.
			SetToProperty();
			this.DialogResult = DialogResult.No;
			this.Close();
		}

		// 次へボタン押下時
		private void buttonNext_Click(object sender, EventArgs e) {
			// The setting is updated only after the file exists and parses, so a bad path is never
			// stored through Next.
			if (CheckForNext()) {
				SetToProperty();
				this.DialogResult = DialogResult.Yes;
				this.Close();
			}
		}

		// ファイル(ユーザ情報)選択
		private void buttonBrowseLogo_Click(object sender, EventArgs e) {
			try {
				// An invalid path makes the Path methods throw. That exception is ignored, so the
				// dialog still opens with its default folder.
				if (textBoxUserInfoFile.Text.Length > 0) {
					openFileDialog.InitialDirectory = Path.GetDirectoryName(textBoxUserInfoFile.Text);
					openFileDialog.FileName = Path.GetFileName(textBoxUserInfoFile.Text);
				}
			} catch {
				// do nothing
			}
			// If the dialog is cancelled, the text box keeps its previous value.
			DialogResult dr = openFileDialog.ShowDialog();
			if (dr != DialogResult.OK) {
				return;
			}

			// ファイル名を設定
			textBoxUserInfoFile.Text = openFileDialog.FileName;
		}

	}
}
