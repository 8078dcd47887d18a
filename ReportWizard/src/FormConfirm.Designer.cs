namespace ReportWizard
{
	partial class FormConfirm
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfirm));
			this.panelMain = new System.Windows.Forms.Panel();
			this.pictureBoxMainIcon = new System.Windows.Forms.PictureBox();
			this.labelNote1 = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.panelButton = new System.Windows.Forms.Panel();
			this.labelExpirationDate = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonPrev = new System.Windows.Forms.Button();
			this.richTextBoxConfirm = new System.Windows.Forms.RichTextBox();
			this.buttonComfirmClipbordCopy = new System.Windows.Forms.Button();
			this.textBoxConfirmCommandLine = new System.Windows.Forms.TextBox();
			this.labelConfirmCommandLine = new System.Windows.Forms.Label();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).BeginInit();
			this.panelButton.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelMain.Controls.Add(this.pictureBoxMainIcon);
			this.panelMain.Controls.Add(this.labelNote1);
			this.panelMain.Controls.Add(this.labelTitle);
			this.panelMain.Location = new System.Drawing.Point(-1, -1);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(596, 80);
			this.panelMain.TabIndex = 2;
			// 
			// pictureBoxMainIcon
			// 
			this.pictureBoxMainIcon.BackColor = System.Drawing.Color.White;
			this.pictureBoxMainIcon.Image = global::ReportWizard.Properties.Resources.ImageMain;
			this.pictureBoxMainIcon.Location = new System.Drawing.Point(515, 3);
			this.pictureBoxMainIcon.Name = "pictureBoxMainIcon";
			this.pictureBoxMainIcon.Size = new System.Drawing.Size(64, 64);
			this.pictureBoxMainIcon.TabIndex = 507;
			this.pictureBoxMainIcon.TabStop = false;
			// 
			// labelNote1
			// 
			this.labelNote1.Location = new System.Drawing.Point(29, 31);
			this.labelNote1.Name = "labelNote1";
			this.labelNote1.Size = new System.Drawing.Size(480, 36);
			this.labelNote1.TabIndex = 4;
			this.labelNote1.Text = "レポートの出力設定を確認し、問題がなければ[開始]をクリックしてください。";
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelTitle.Location = new System.Drawing.Point(11, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(146, 19);
			this.labelTitle.TabIndex = 2;
			this.labelTitle.Text = "出力設定の確認";
			// 
			// panelButton
			// 
			this.panelButton.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelButton.Controls.Add(this.labelExpirationDate);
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
			this.labelExpirationDate.Size = new System.Drawing.Size(110, 11);
			this.labelExpirationDate.TabIndex = 101;
			this.labelExpirationDate.Text = "有効期限 yyyy/MM/dd";
			// 
			// labelVersion
			// 
			this.labelVersion.AutoSize = true;
			this.labelVersion.Location = new System.Drawing.Point(13, 10);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(116, 11);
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
			this.buttonNext.Text = "開始(&S)";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonPrev
			// 
			this.buttonPrev.Location = new System.Drawing.Point(261, 10);
			this.buttonPrev.Name = "buttonPrev";
			this.buttonPrev.Size = new System.Drawing.Size(100, 20);
			this.buttonPrev.TabIndex = 80;
			this.buttonPrev.Text = "< 戻る(&B)";
			this.buttonPrev.UseVisualStyleBackColor = true;
			this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
			// 
			// richTextBoxConfirm
			// 
			this.richTextBoxConfirm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richTextBoxConfirm.Cursor = System.Windows.Forms.Cursors.Default;
			this.richTextBoxConfirm.Location = new System.Drawing.Point(-1, 82);
			this.richTextBoxConfirm.Name = "richTextBoxConfirm";
			this.richTextBoxConfirm.ReadOnly = true;
			this.richTextBoxConfirm.Size = new System.Drawing.Size(595, 197);
			this.richTextBoxConfirm.TabIndex = 402;
			this.richTextBoxConfirm.Text = "";
			// 
			// buttonComfirmClipbordCopy
			// 
			this.buttonComfirmClipbordCopy.Location = new System.Drawing.Point(452, 310);
			this.buttonComfirmClipbordCopy.Name = "buttonComfirmClipbordCopy";
			this.buttonComfirmClipbordCopy.Size = new System.Drawing.Size(128, 20);
			this.buttonComfirmClipbordCopy.TabIndex = 505;
			this.buttonComfirmClipbordCopy.Text = "クリップボードへコピー(&C)";
			this.buttonComfirmClipbordCopy.UseVisualStyleBackColor = true;
			this.buttonComfirmClipbordCopy.Click += new System.EventHandler(this.buttonComfirmClipbordCopy_Click);
			// 
			// textBoxConfirmCommandLine
			// 
			this.textBoxConfirmCommandLine.BackColor = System.Drawing.SystemColors.Window;
			this.textBoxConfirmCommandLine.ForeColor = System.Drawing.SystemColors.InactiveCaption;
			this.textBoxConfirmCommandLine.Location = new System.Drawing.Point(12, 310);
			this.textBoxConfirmCommandLine.Name = "textBoxConfirmCommandLine";
			this.textBoxConfirmCommandLine.ReadOnly = true;
			this.textBoxConfirmCommandLine.Size = new System.Drawing.Size(434, 18);
			this.textBoxConfirmCommandLine.TabIndex = 504;
			this.textBoxConfirmCommandLine.Text = "ここにコマンドラインテキストが設定されます。";
			// 
			// labelConfirmCommandLine
			// 
			this.labelConfirmCommandLine.AutoSize = true;
			this.labelConfirmCommandLine.Location = new System.Drawing.Point(14, 296);
			this.labelConfirmCommandLine.Name = "labelConfirmCommandLine";
			this.labelConfirmCommandLine.Size = new System.Drawing.Size(139, 11);
			this.labelConfirmCommandLine.TabIndex = 506;
			this.labelConfirmCommandLine.Text = "コマンドライン実行用文字列(&L)";
			// 
			// FormConfirm
			// 
			this.AcceptButton = this.buttonNext;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(592, 373);
			this.Controls.Add(this.buttonComfirmClipbordCopy);
			this.Controls.Add(this.textBoxConfirmCommandLine);
			this.Controls.Add(this.labelConfirmCommandLine);
			this.Controls.Add(this.richTextBoxConfirm);
			this.Controls.Add(this.panelButton);
			this.Controls.Add(this.panelMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FormConfirm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "BOM 5.0 レポート作成 ウィザード";
			this.Load += new System.EventHandler(this.FormConfirm_Load);
			this.Shown += new System.EventHandler(this.FormConfirm_Shown);
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).EndInit();
			this.panelButton.ResumeLayout(false);
			this.panelButton.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.Panel panelButton;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonPrev;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelExpirationDate;
		private System.Windows.Forms.Label labelNote1;
		private System.Windows.Forms.RichTextBox richTextBoxConfirm;
		private System.Windows.Forms.Button buttonComfirmClipbordCopy;
		private System.Windows.Forms.TextBox textBoxConfirmCommandLine;
		private System.Windows.Forms.Label labelConfirmCommandLine;
		private System.Windows.Forms.PictureBox pictureBoxMainIcon;
	}
}
