namespace LibEnvironmentControl
{
    partial class SNMPControl
    {
        /// <summary>
        /// 必要なデザイナー変数です。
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

        #region コンポーネント デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.radioVersion3 = new System.Windows.Forms.RadioButton();
            this.radioVersion2c = new System.Windows.Forms.RadioButton();
            this.radioVersion1 = new System.Windows.Forms.RadioButton();
            this.comboPriv = new System.Windows.Forms.ComboBox();
            this.comboAuth = new System.Windows.Forms.ComboBox();
            this.textPrivKey = new System.Windows.Forms.TextBox();
            this.textAuthKey = new System.Windows.Forms.TextBox();
            this.textEngineID = new BomEasySettingWizard.Common.HexTextBox();
            this.textUser = new System.Windows.Forms.TextBox();
            this.textCommunity = new System.Windows.Forms.TextBox();
            this.textPort = new BomEasySettingWizard.Common.NumericTextBox();
            this.textManager = new System.Windows.Forms.TextBox();
            this.labelCommunityDefault = new System.Windows.Forms.Label();
            this.labelPrivKey = new System.Windows.Forms.Label();
            this.labelPriv = new System.Windows.Forms.Label();
            this.labelAuthKey = new System.Windows.Forms.Label();
            this.labelAuth = new System.Windows.Forms.Label();
            this.labelEngineID0x = new System.Windows.Forms.Label();
            this.labelEngineID = new System.Windows.Forms.Label();
            this.labelUser = new System.Windows.Forms.Label();
            this.labelCommunity = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelPortDefault = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelManager = new System.Windows.Forms.Label();
            this.labelMibFolder = new System.Windows.Forms.Label();
            this.textMibFolder = new System.Windows.Forms.TextBox();
            this.panelVersion = new System.Windows.Forms.Panel();
            this.panelVersion.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioVersion3
            // 
            this.radioVersion3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioVersion3.AutoSize = true;
            this.radioVersion3.Location = new System.Drawing.Point(205, 18);
            this.radioVersion3.Name = "radioVersion3";
            this.radioVersion3.Size = new System.Drawing.Size(35, 16);
            this.radioVersion3.TabIndex = 3;
            this.radioVersion3.Text = "v&3";
            this.radioVersion3.UseVisualStyleBackColor = true;
            this.radioVersion3.CheckedChanged += new System.EventHandler(this.radioVersion_CheckedChanged);
            // 
            // radioVersion2c
            // 
            this.radioVersion2c.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioVersion2c.AutoSize = true;
            this.radioVersion2c.Location = new System.Drawing.Point(158, 18);
            this.radioVersion2c.Name = "radioVersion2c";
            this.radioVersion2c.Size = new System.Drawing.Size(41, 16);
            this.radioVersion2c.TabIndex = 2;
            this.radioVersion2c.Text = "v&2c";
            this.radioVersion2c.UseVisualStyleBackColor = true;
            this.radioVersion2c.CheckedChanged += new System.EventHandler(this.radioVersion_CheckedChanged);
            // 
            // radioVersion1
            // 
            this.radioVersion1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioVersion1.AutoSize = true;
            this.radioVersion1.Checked = true;
            this.radioVersion1.Location = new System.Drawing.Point(117, 18);
            this.radioVersion1.Name = "radioVersion1";
            this.radioVersion1.Size = new System.Drawing.Size(35, 16);
            this.radioVersion1.TabIndex = 1;
            this.radioVersion1.TabStop = true;
            this.radioVersion1.Text = "v&1";
            this.radioVersion1.UseVisualStyleBackColor = true;
            this.radioVersion1.CheckedChanged += new System.EventHandler(this.radioVersion_CheckedChanged);
            // 
            // comboPriv
            // 
            this.comboPriv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPriv.FormattingEnabled = true;
            this.comboPriv.Location = new System.Drawing.Point(113, 279);
            this.comboPriv.Name = "comboPriv";
            this.comboPriv.Size = new System.Drawing.Size(123, 20);
            this.comboPriv.TabIndex = 19;
            this.comboPriv.SelectedIndexChanged += new System.EventHandler(this.comboPriv_SelectedIndexChanged);
            // 
            // comboAuth
            // 
            this.comboAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAuth.FormattingEnabled = true;
            this.comboAuth.Location = new System.Drawing.Point(113, 240);
            this.comboAuth.Name = "comboAuth";
            this.comboAuth.Size = new System.Drawing.Size(123, 20);
            this.comboAuth.TabIndex = 15;
            this.comboAuth.SelectedIndexChanged += new System.EventHandler(this.comboAuth_SelectedIndexChanged);
            // 
            // textPrivKey
            // 
            this.textPrivKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textPrivKey.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textPrivKey.Location = new System.Drawing.Point(323, 280);
            this.textPrivKey.MaxLength = 4000;
            this.textPrivKey.Name = "textPrivKey";
            this.textPrivKey.PasswordChar = '*';
            this.textPrivKey.Size = new System.Drawing.Size(165, 19);
            this.textPrivKey.TabIndex = 21;
            // 
            // textAuthKey
            // 
            this.textAuthKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textAuthKey.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textAuthKey.Location = new System.Drawing.Point(323, 241);
            this.textAuthKey.MaxLength = 4000;
            this.textAuthKey.Name = "textAuthKey";
            this.textAuthKey.PasswordChar = '*';
            this.textAuthKey.Size = new System.Drawing.Size(165, 19);
            this.textAuthKey.TabIndex = 17;
            // 
            // textEngineID
            // 
            this.textEngineID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textEngineID.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textEngineID.Location = new System.Drawing.Point(134, 202);
            this.textEngineID.MaxLength = 64;
            this.textEngineID.Name = "textEngineID";
            this.textEngineID.Size = new System.Drawing.Size(354, 19);
            this.textEngineID.TabIndex = 13;
            // 
            // textUser
            // 
            this.textUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textUser.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textUser.Location = new System.Drawing.Point(113, 163);
            this.textUser.MaxLength = 4000;
            this.textUser.Name = "textUser";
            this.textUser.Size = new System.Drawing.Size(375, 19);
            this.textUser.TabIndex = 10;
            // 
            // textCommunity
            // 
            this.textCommunity.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textCommunity.Location = new System.Drawing.Point(113, 124);
            this.textCommunity.MaxLength = 256;
            this.textCommunity.Name = "textCommunity";
            this.textCommunity.Size = new System.Drawing.Size(276, 19);
            this.textCommunity.TabIndex = 7;
            this.textCommunity.Text = "public";
            // 
            // textPort
            // 
            this.textPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textPort.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textPort.Location = new System.Drawing.Point(113, 46);
            this.textPort.MaxLength = 5;
            this.textPort.Name = "textPort";
            this.textPort.Size = new System.Drawing.Size(68, 19);
            this.textPort.TabIndex = 3;
            this.textPort.Text = "162";
            this.textPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textManager
            // 
            this.textManager.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textManager.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textManager.Location = new System.Drawing.Point(113, 7);
            this.textManager.MaxLength = 256;
            this.textManager.Name = "textManager";
            this.textManager.Size = new System.Drawing.Size(375, 19);
            this.textManager.TabIndex = 1;
            // 
            // labelCommunityDefault
            // 
            this.labelCommunityDefault.AutoSize = true;
            this.labelCommunityDefault.Location = new System.Drawing.Point(395, 127);
            this.labelCommunityDefault.Name = "labelCommunityDefault";
            this.labelCommunityDefault.Size = new System.Drawing.Size(93, 12);
            this.labelCommunityDefault.TabIndex = 8;
            this.labelCommunityDefault.Text = "(デフォルト：public)";
            // 
            // labelPrivKey
            // 
            this.labelPrivKey.AutoSize = true;
            this.labelPrivKey.Location = new System.Drawing.Point(247, 283);
            this.labelPrivKey.Name = "labelPrivKey";
            this.labelPrivKey.Size = new System.Drawing.Size(70, 12);
            this.labelPrivKey.TabIndex = 20;
            this.labelPrivKey.Text = "暗号キー(&J)：";
            // 
            // labelPriv
            // 
            this.labelPriv.AutoSize = true;
            this.labelPriv.Location = new System.Drawing.Point(9, 283);
            this.labelPriv.Name = "labelPriv";
            this.labelPriv.Size = new System.Drawing.Size(86, 12);
            this.labelPriv.TabIndex = 18;
            this.labelPriv.Text = "暗号化方式(&S)：";
            // 
            // labelAuthKey
            // 
            this.labelAuthKey.AutoSize = true;
            this.labelAuthKey.Location = new System.Drawing.Point(247, 244);
            this.labelAuthKey.Name = "labelAuthKey";
            this.labelAuthKey.Size = new System.Drawing.Size(70, 12);
            this.labelAuthKey.TabIndex = 16;
            this.labelAuthKey.Text = "認証キー(&K)：";
            // 
            // labelAuth
            // 
            this.labelAuth.AutoSize = true;
            this.labelAuth.Location = new System.Drawing.Point(9, 244);
            this.labelAuth.Name = "labelAuth";
            this.labelAuth.Size = new System.Drawing.Size(74, 12);
            this.labelAuth.TabIndex = 14;
            this.labelAuth.Text = "認証方式(&T)：";
            // 
            // labelEngineID0x
            // 
            this.labelEngineID0x.AutoSize = true;
            this.labelEngineID0x.Location = new System.Drawing.Point(111, 205);
            this.labelEngineID0x.Name = "labelEngineID0x";
            this.labelEngineID0x.Size = new System.Drawing.Size(17, 12);
            this.labelEngineID0x.TabIndex = 12;
            this.labelEngineID0x.Text = "0x";
            // 
            // labelEngineID
            // 
            this.labelEngineID.AutoSize = true;
            this.labelEngineID.Location = new System.Drawing.Point(9, 205);
            this.labelEngineID.Name = "labelEngineID";
            this.labelEngineID.Size = new System.Drawing.Size(74, 12);
            this.labelEngineID.TabIndex = 11;
            this.labelEngineID.Text = "エンジンID(&E)：";
            // 
            // labelUser
            // 
            this.labelUser.AutoSize = true;
            this.labelUser.Location = new System.Drawing.Point(9, 166);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new System.Drawing.Size(67, 12);
            this.labelUser.TabIndex = 9;
            this.labelUser.Text = "ユーザー(&U)：";
            // 
            // labelCommunity
            // 
            this.labelCommunity.AutoSize = true;
            this.labelCommunity.Location = new System.Drawing.Point(9, 127);
            this.labelCommunity.Name = "labelCommunity";
            this.labelCommunity.Size = new System.Drawing.Size(87, 12);
            this.labelCommunity.TabIndex = 6;
            this.labelCommunity.Text = "コミュニティ名(&C)：";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(9, 20);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(91, 12);
            this.labelVersion.TabIndex = 0;
            this.labelVersion.Text = "SNMP バージョン：";
            // 
            // labelPortDefault
            // 
            this.labelPortDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPortDefault.AutoSize = true;
            this.labelPortDefault.Location = new System.Drawing.Point(188, 49);
            this.labelPortDefault.Name = "labelPortDefault";
            this.labelPortDefault.Size = new System.Drawing.Size(81, 12);
            this.labelPortDefault.TabIndex = 4;
            this.labelPortDefault.Text = "(デフォルト：162)";
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(9, 49);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(54, 12);
            this.labelPort.TabIndex = 2;
            this.labelPort.Text = "ポート(&P)：";
            // 
            // labelManager
            // 
            this.labelManager.AutoSize = true;
            this.labelManager.Location = new System.Drawing.Point(9, 10);
            this.labelManager.Name = "labelManager";
            this.labelManager.Size = new System.Drawing.Size(85, 12);
            this.labelManager.TabIndex = 0;
            this.labelManager.Text = "マネージャー(&M)：";
            // 
            // labelMibFolder
            // 
            this.labelMibFolder.AutoSize = true;
            this.labelMibFolder.Location = new System.Drawing.Point(9, 317);
            this.labelMibFolder.Name = "labelMibFolder";
            this.labelMibFolder.Size = new System.Drawing.Size(76, 12);
            this.labelMibFolder.TabIndex = 22;
            this.labelMibFolder.Text = "MIBフォルダー：";
            // 
            // textMibFolder
            // 
            this.textMibFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textMibFolder.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textMibFolder.Location = new System.Drawing.Point(113, 314);
            this.textMibFolder.MaxLength = 4000;
            this.textMibFolder.Name = "textMibFolder";
            this.textMibFolder.ReadOnly = true;
            this.textMibFolder.Size = new System.Drawing.Size(375, 19);
            this.textMibFolder.TabIndex = 23;
            this.textMibFolder.Text = "$(InstallDir)\\Common\\snmp\\mibs";
            // 
            // panelVersion
            // 
            this.panelVersion.Controls.Add(this.radioVersion3);
            this.panelVersion.Controls.Add(this.radioVersion2c);
            this.panelVersion.Controls.Add(this.labelVersion);
            this.panelVersion.Controls.Add(this.radioVersion1);
            this.panelVersion.Location = new System.Drawing.Point(0, 71);
            this.panelVersion.Name = "panelVersion";
            this.panelVersion.Size = new System.Drawing.Size(260, 47);
            this.panelVersion.TabIndex = 5;
            // 
            // SNMPControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboPriv);
            this.Controls.Add(this.comboAuth);
            this.Controls.Add(this.textMibFolder);
            this.Controls.Add(this.textPrivKey);
            this.Controls.Add(this.textAuthKey);
            this.Controls.Add(this.textEngineID);
            this.Controls.Add(this.textUser);
            this.Controls.Add(this.textCommunity);
            this.Controls.Add(this.textPort);
            this.Controls.Add(this.textManager);
            this.Controls.Add(this.labelCommunityDefault);
            this.Controls.Add(this.labelPrivKey);
            this.Controls.Add(this.labelMibFolder);
            this.Controls.Add(this.labelPriv);
            this.Controls.Add(this.labelAuthKey);
            this.Controls.Add(this.labelAuth);
            this.Controls.Add(this.labelEngineID0x);
            this.Controls.Add(this.labelEngineID);
            this.Controls.Add(this.labelUser);
            this.Controls.Add(this.labelCommunity);
            this.Controls.Add(this.labelPortDefault);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.labelManager);
            this.Controls.Add(this.panelVersion);
            this.Name = "SNMPControl";
            this.Size = new System.Drawing.Size(493, 414);
            this.panelVersion.ResumeLayout(false);
            this.panelVersion.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton radioVersion3;
        private System.Windows.Forms.RadioButton radioVersion2c;
        private System.Windows.Forms.RadioButton radioVersion1;
        private System.Windows.Forms.ComboBox comboPriv;
        private System.Windows.Forms.ComboBox comboAuth;
        private System.Windows.Forms.TextBox textPrivKey;
        private System.Windows.Forms.TextBox textAuthKey;
        private BomEasySettingWizard.Common.HexTextBox textEngineID;
        private System.Windows.Forms.TextBox textUser;
        private System.Windows.Forms.TextBox textCommunity;
        private BomEasySettingWizard.Common.NumericTextBox textPort;
        private System.Windows.Forms.TextBox textManager;
        private System.Windows.Forms.Label labelCommunityDefault;
        private System.Windows.Forms.Label labelPrivKey;
        private System.Windows.Forms.Label labelPriv;
        private System.Windows.Forms.Label labelAuthKey;
        private System.Windows.Forms.Label labelAuth;
        private System.Windows.Forms.Label labelEngineID0x;
        private System.Windows.Forms.Label labelEngineID;
        private System.Windows.Forms.Label labelUser;
        private System.Windows.Forms.Label labelCommunity;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelPortDefault;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Label labelManager;
        private System.Windows.Forms.Label labelMibFolder;
        private System.Windows.Forms.TextBox textMibFolder;
        private System.Windows.Forms.Panel panelVersion;
    }
}
