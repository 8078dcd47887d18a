namespace ReportWizard {
	partial class FormDbConnect {
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDbConnect));
			this.pictureBoxMainIcon = new System.Windows.Forms.PictureBox();
			this.panelMain = new System.Windows.Forms.Panel();
			this.labelNote1 = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonPrev = new System.Windows.Forms.Button();
			this.panelButton = new System.Windows.Forms.Panel();
			this.labelExpirationDate = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelServer = new System.Windows.Forms.Label();
			this.textBoxServer = new System.Windows.Forms.TextBox();
			this.labelDbName = new System.Windows.Forms.Label();
			this.textBoxDbName = new System.Windows.Forms.TextBox();
			this.labelUserId = new System.Windows.Forms.Label();
			this.textBoxUserId = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).BeginInit();
			this.panelMain.SuspendLayout();
			this.panelButton.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBoxMainIcon
			// 
			this.pictureBoxMainIcon.BackColor = System.Drawing.Color.White;
			this.pictureBoxMainIcon.Image = global::ReportWizard.Properties.Resources.ImageMain;
			this.pictureBoxMainIcon.Location = new System.Drawing.Point(515, 3);
			this.pictureBoxMainIcon.Name = "pictureBoxMainIcon";
			this.pictureBoxMainIcon.Size = new System.Drawing.Size(64, 64);
			this.pictureBoxMainIcon.TabIndex = 205;
			this.pictureBoxMainIcon.TabStop = false;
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
			this.panelMain.TabIndex = 3;
			// 
			// labelNote1
			// 
			this.labelNote1.Location = new System.Drawing.Point(29, 31);
			this.labelNote1.Name = "labelNote1";
			this.labelNote1.Size = new System.Drawing.Size(480, 36);
			this.labelNote1.TabIndex = 4;
			this.labelNote1.Text = "レポートに出力するデータを保存しているアーカイブサーバーと、その接続情報を指定してください。";
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labelTitle.Location = new System.Drawing.Point(11, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(250, 19);
			this.labelTitle.TabIndex = 2;
			this.labelTitle.Text = "アーカイブサーバーへの接続";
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
			this.buttonPrev.Location = new System.Drawing.Point(261, 10);
			this.buttonPrev.Name = "buttonPrev";
			this.buttonPrev.Size = new System.Drawing.Size(100, 20);
			this.buttonPrev.TabIndex = 80;
			this.buttonPrev.Text = "< 戻る(&B)";
			this.buttonPrev.UseVisualStyleBackColor = true;
			this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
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
			this.panelButton.TabIndex = 4;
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
			// labelServer
			// 
			this.labelServer.AutoSize = true;
			this.labelServer.Location = new System.Drawing.Point(40, 113);
			this.labelServer.Name = "labelServer";
			this.labelServer.Size = new System.Drawing.Size(120, 12);
			this.labelServer.TabIndex = 50;
			this.labelServer.Text = "サーバー名(&S):";
			// 
			// textBoxServer
			// 
			this.textBoxServer.Location = new System.Drawing.Point(180, 110);
			this.textBoxServer.Name = "textBoxServer";
			this.textBoxServer.Size = new System.Drawing.Size(300, 19);
			this.textBoxServer.TabIndex = 51;
			// 
			// labelDbName
			// 
			this.labelDbName.AutoSize = true;
			this.labelDbName.Location = new System.Drawing.Point(40, 143);
			this.labelDbName.Name = "labelDbName";
			this.labelDbName.Size = new System.Drawing.Size(120, 12);
			this.labelDbName.TabIndex = 52;
			this.labelDbName.Text = "データベース名(&D):";
			// 
			// textBoxDbName
			// 
			this.textBoxDbName.Location = new System.Drawing.Point(180, 140);
			this.textBoxDbName.Name = "textBoxDbName";
			this.textBoxDbName.Size = new System.Drawing.Size(300, 19);
			this.textBoxDbName.TabIndex = 53;
			// 
			// labelUserId
			// 
			this.labelUserId.AutoSize = true;
			this.labelUserId.Location = new System.Drawing.Point(40, 173);
			this.labelUserId.Name = "labelUserId";
			this.labelUserId.Size = new System.Drawing.Size(120, 12);
			this.labelUserId.TabIndex = 54;
			this.labelUserId.Text = "ユーザー名(&U):";
			// 
			// textBoxUserId
			// 
			this.textBoxUserId.Location = new System.Drawing.Point(180, 170);
			this.textBoxUserId.Name = "textBoxUserId";
			this.textBoxUserId.Size = new System.Drawing.Size(300, 19);
			this.textBoxUserId.TabIndex = 55;
			// 
			// labelPassword
			// 
			this.labelPassword.AutoSize = true;
			this.labelPassword.Location = new System.Drawing.Point(40, 203);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(120, 12);
			this.labelPassword.TabIndex = 56;
			this.labelPassword.Text = "パスワード(&P):";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(180, 200);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(300, 19);
			this.textBoxPassword.TabIndex = 57;
			// 
			// FormDbConnect
			// 
			this.AcceptButton = this.buttonNext;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(592, 373);
			this.Controls.Add(this.labelServer);
			this.Controls.Add(this.textBoxServer);
			this.Controls.Add(this.labelDbName);
			this.Controls.Add(this.textBoxDbName);
			this.Controls.Add(this.labelUserId);
			this.Controls.Add(this.textBoxUserId);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.panelButton);
			this.Controls.Add(this.panelMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FormDbConnect";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "BOM 5.0 レポート作成 ウィザード";
			this.Shown += new System.EventHandler(this.FormDbConnect_Shown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			this.panelButton.ResumeLayout(false);
			this.panelButton.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.PictureBox pictureBoxMainIcon;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.Label labelNote1;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonPrev;
		private System.Windows.Forms.Panel panelButton;
		private System.Windows.Forms.Label labelExpirationDate;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelServer;
		private System.Windows.Forms.TextBox textBoxServer;
		private System.Windows.Forms.Label labelDbName;
		private System.Windows.Forms.TextBox textBoxDbName;
		private System.Windows.Forms.Label labelUserId;
		private System.Windows.Forms.TextBox textBoxUserId;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textBoxPassword;
	}
}
