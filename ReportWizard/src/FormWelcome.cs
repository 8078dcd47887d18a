/*
 * Shows the wizard's first page as a fixed dialog and reports the user's choice to the caller
 * through DialogResult: Yes for Next, or Cancel once a cancel is confirmed. The caller fills the
 * version and expiry labels through SetVersionInfoString before showing the form. The config
 * button hands those same label texts to a single FormConfig, created in the constructor, and
 * opens it modally. The Back button stays disabled because there is no earlier page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ReportWizard
{
    /// <summary>
    /// ウェルカム画面です。
    /// </summary>
    class FormWelcome : Form
    {
        /// <summary>
        /// コンフィグ画面を保持します。
        /// </summary>
        private FormConfig _formConfig;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this null check keeps Dispose from
            // throwing, and base.Dispose still releases the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // _formConfig is never added to Controls, so base.Dispose does not reach it; this form
            // created it in the constructor and disposes it here, only on the disposing path.
            if (disposing && (_formConfig != null))
            {
                _formConfig.Dispose();
            }
            // The base call comes last, after this class has released what it owns, and it runs
            // whether or not disposing is true.
            base.Dispose(disposing);
        }

        #region デザイナで生成されたコード

        /// <summary>
        /// デザイナのサポートに必要なメソッドです。コードエディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWelcome));
            this.pictureBoxSideImage = new System.Windows.Forms.PictureBox();
            this.pictureBoxMainIcon = new System.Windows.Forms.PictureBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.labelNote1 = new System.Windows.Forms.Label();
            this.labelNote2 = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelButton = new System.Windows.Forms.Panel();
            this.labelExpirationDate = new System.Windows.Forms.Label();
            this.buttonConfig = new System.Windows.Forms.Button();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPrev = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSideImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxSideImage
            // 
            this.pictureBoxSideImage.Image = global::ReportWizard.Properties.Resources.ImageSide;
            this.pictureBoxSideImage.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxSideImage.Name = "pictureBoxSideImage";
            this.pictureBoxSideImage.Size = new System.Drawing.Size(196, 377);
            this.pictureBoxSideImage.TabIndex = 0;
            this.pictureBoxSideImage.TabStop = false;
            // 
            // pictureBoxMainIcon
            // 
            this.pictureBoxMainIcon.BackColor = System.Drawing.Color.White;
            this.pictureBoxMainIcon.Image = global::ReportWizard.Properties.Resources.ImageMain;
            this.pictureBoxMainIcon.Location = new System.Drawing.Point(107, 24);
            this.pictureBoxMainIcon.Name = "pictureBoxMainIcon";
            this.pictureBoxMainIcon.Size = new System.Drawing.Size(64, 64);
            this.pictureBoxMainIcon.TabIndex = 1;
            this.pictureBoxMainIcon.TabStop = false;
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelMain.Controls.Add(this.labelNote1);
            this.panelMain.Controls.Add(this.labelNote2);
            this.panelMain.Controls.Add(this.labelTitle);
            this.panelMain.Controls.Add(this.pictureBoxMainIcon);
            this.panelMain.Controls.Add(this.pictureBoxSideImage);
            this.panelMain.Location = new System.Drawing.Point(-1, -1);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(596, 332);
            this.panelMain.TabIndex = 2;
            // 
            // labelNote1
            // 
            this.labelNote1.Location = new System.Drawing.Point(204, 51);
            this.labelNote1.Name = "labelNote1";
            this.labelNote1.Size = new System.Drawing.Size(366, 235);
            this.labelNote1.TabIndex = 4;
            this.labelNote1.Text = resources.GetString("labelNote1.Text");
            // 
            // labelNote2
            // 
            this.labelNote2.Location = new System.Drawing.Point(202, 286);
            this.labelNote2.Name = "labelNote2";
            this.labelNote2.Size = new System.Drawing.Size(377, 42);
            this.labelNote2.TabIndex = 3;
            this.labelNote2.Text = "続けるには[次へ]をクリックしてください。\r\n[詳細設定]をクリックすると、データーベースの接続設定やレポートの配色設定を変更" +
                "できます。";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelTitle.Location = new System.Drawing.Point(202, 8);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(268, 19);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "レポート作成 ウィザードへようこそ";
            // 
            // panelButton
            // 
            this.panelButton.Controls.Add(this.labelExpirationDate);
            this.panelButton.Controls.Add(this.buttonConfig);
            this.panelButton.Controls.Add(this.labelVersion);
            this.panelButton.Controls.Add(this.buttonCancel);
            this.panelButton.Controls.Add(this.buttonNext);
            this.panelButton.Controls.Add(this.buttonPrev);
            this.panelButton.Location = new System.Drawing.Point(-2, 334);
            this.panelButton.Name = "panelButton";
            this.panelButton.Size = new System.Drawing.Size(596, 44);
            this.panelButton.TabIndex = 3;
            // 
            // labelExpirationDate
            // 
            this.labelExpirationDate.AutoSize = true;
            this.labelExpirationDate.Location = new System.Drawing.Point(13, 21);
            this.labelExpirationDate.Name = "labelExpirationDate";
            this.labelExpirationDate.Size = new System.Drawing.Size(123, 12);
            this.labelExpirationDate.TabIndex = 101;
            this.labelExpirationDate.Text = "有効期限 yyyy/MM/dd";
            // 
            // buttonConfig
            // 
            this.buttonConfig.Location = new System.Drawing.Point(141, 10);
            this.buttonConfig.Name = "buttonConfig";
            this.buttonConfig.Size = new System.Drawing.Size(100, 20);
            this.buttonConfig.TabIndex = 70;
            this.buttonConfig.Text = "詳細設定";
            this.buttonConfig.UseVisualStyleBackColor = true;
            this.buttonConfig.Click += new System.EventHandler(this.buttonConfig_Click);
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(13, 10);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(126, 12);
            this.labelVersion.TabIndex = 3;
            this.labelVersion.Text = "Version 5.0.2.0 (評価版)";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(481, 10);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 20);
            this.buttonCancel.TabIndex = 100;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(361, 10);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(100, 20);
            this.buttonNext.TabIndex = 90;
            this.buttonNext.Text = "次へ(&N) >";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonPrev
            // 
            this.buttonPrev.Enabled = false;
            this.buttonPrev.Location = new System.Drawing.Point(261, 10);
            this.buttonPrev.Name = "buttonPrev";
            this.buttonPrev.Size = new System.Drawing.Size(100, 20);
            this.buttonPrev.TabIndex = 80;
            this.buttonPrev.Text = "< 戻る(&B)";
            this.buttonPrev.UseVisualStyleBackColor = true;
            // 
            // FormWelcome
            // 
            this.AcceptButton = this.buttonNext;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(592, 373);
            this.Controls.Add(this.panelButton);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormWelcome";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "BOM 5.0 レポート作成 ウィザード";
            this.Load += new System.EventHandler(this.FormWelcome_Load);
            this.Shown += new System.EventHandler(this.FormWelcome_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSideImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelButton.ResumeLayout(false);
            this.panelButton.PerformLayout();
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBoxSideImage;
        private System.Windows.Forms.PictureBox pictureBoxMainIcon;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelButton;
        /// <summary>
        /// buttonCancel is also the form's CancelButton, so pressing Esc raises the same Click
        /// handler and its Yes/No confirmation instead of closing the form at once.
        /// </summary>
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// buttonNext is the form's AcceptButton, so pressing Enter takes the same path to a Yes
        /// result as a click does.
        /// </summary>
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonPrev;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelNote2;
        private System.Windows.Forms.Button buttonConfig;
        private System.Windows.Forms.Label labelExpirationDate;
        private System.Windows.Forms.Label labelNote1;
        #endregion


        #region Constructors

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public FormWelcome()
        {
            // InitializeComponent creates the labels and wires the event handlers, so
            // SetVersionInfoString and the click handlers work only after the constructor has
            // returned.
            InitializeComponent();
            // One FormConfig is created per welcome form and reused, so whatever state it holds
            // carries over between openings of the config dialog.
            _formConfig = new FormConfig();
        }

        #endregion


        #region public メソッド

        /// <summary>
        /// Replaces the designer placeholder texts; call it before the config button is used so the
        /// config dialog receives the real strings.
        /// </summary>
        public void SetVersionInfoString(string version, string expireDate)
        {
            // The labels are the only place these strings are kept, and buttonConfig_Click reads
            // them back; after SetVersionInfoString("Version 5.1", "A"), for example, the config
            // dialog also shows "Version 5.1" and "A".
            labelVersion.Text = version;
            labelExpirationDate.Text = expireDate;
        }

        #endregion


        #region イベントハンドラ

        /// <summary>
        /// Load時の処理を行います。
        /// </summary>
        private void FormWelcome_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shownイベントの処理を行います。
        /// </summary>
        private void FormWelcome_Shown(object sender, EventArgs e)
        {
            // Focus is set in Shown rather than in Load because a control cannot take focus before
            // the form is visible.
            this.buttonNext.Focus();
        }

        /// <summary>
        /// 「詳細設定」ボタンを押したときの処理を行います。
        /// </summary>
        private void buttonConfig_Click(object sender, EventArgs e)
        {
            // Places the config dialog over this form, then copies the texts currently shown so
            // both screens display identical version and expiry.
            _formConfig.Location = this.Location;
            _formConfig.SetVersionInfoString(this.labelVersion.Text, this.labelExpirationDate.Text);
            // ShowDialog blocks until the config dialog closes, and its result is ignored; a form
            // closed after ShowDialog is hidden rather than disposed, so the same instance can be
            // shown again on the next click.
            _formConfig.ShowDialog();
        }

        /// <summary>
        /// 「キャンセル」ボタンを押したときの処理を行います。
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The button's own DialogResult is Cancel, so a click would close the modal form by
            // itself; only a Yes answer lets that happen.
            if (MessageBox.Show(this, Properties.Resources.MsgWarningCancel, Properties.Resources.Warning, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                // Returning here skips the reset below, which would otherwise overwrite Cancel
                // with None and keep the form open.
                return;
            }
            // Resetting to None after a No answer overrides the button's Cancel result and keeps
            // the dialog open.
            this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// 「次へ」ボタンを押したときの処理を行います。
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // 次の画面へ
            this.DialogResult = DialogResult.Yes;
            // The caller reads Yes as "go to the next page"; Close ends the modal loop.
            this.Close();
        }

        #endregion
    }
}
