namespace LibInstanceControl
{
    partial class InstancesControl
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true、破棄しない場合は false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxArchive = new System.Windows.Forms.GroupBox();
            this.radioRemote = new System.Windows.Forms.RadioButton();
            this.radioNone = new System.Windows.Forms.RadioButton();
            this.panelArchiveSelect = new System.Windows.Forms.Panel();
            this.labelArchiveInterval = new System.Windows.Forms.Label();
            this.cmbArchiveInterval = new System.Windows.Forms.ComboBox();
            this.textRemote = new System.Windows.Forms.TextBox();
            this.btnReference = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkServiceStart = new System.Windows.Forms.CheckBox();
            this.checkMonAutoMake = new System.Windows.Forms.CheckBox();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.listViewInstances = new System.Windows.Forms.ListView();
            this.groupBoxArchive.SuspendLayout();
            this.panelArchiveSelect.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxArchive
            // 
            this.groupBoxArchive.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupBoxArchive.Controls.Add(this.radioRemote);
            this.groupBoxArchive.Controls.Add(this.radioNone);
            this.groupBoxArchive.Controls.Add(this.panelArchiveSelect);
            this.groupBoxArchive.Location = new System.Drawing.Point(4, 4);
            this.groupBoxArchive.Name = "groupBoxArchive";
            this.groupBoxArchive.Size = new System.Drawing.Size(490, 104);
            this.groupBoxArchive.TabIndex = 0;
            this.groupBoxArchive.TabStop = false;
            this.groupBoxArchive.Text = "BOM 6.0 アーカイブデータベース設定";
            // 
            // radioRemote
            // 
            this.radioRemote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioRemote.AutoSize = true;
            this.radioRemote.Location = new System.Drawing.Point(15, 46);
            this.radioRemote.Name = "radioRemote";
            this.radioRemote.Size = new System.Drawing.Size(141, 16);
            this.radioRemote.TabIndex = 1;
            this.radioRemote.Text = "リモートコンピューター(&R)：";
            this.radioRemote.UseVisualStyleBackColor = true;
            this.radioRemote.CheckedChanged += new System.EventHandler(radio_CheckedChanged);
            // 
            // radioNone
            // 
            this.radioNone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioNone.AutoSize = true;
            this.radioNone.Checked = true;
            this.radioNone.Location = new System.Drawing.Point(15, 17);
            this.radioNone.Name = "radioNone";
            this.radioNone.Size = new System.Drawing.Size(90, 16);
            this.radioNone.TabIndex = 0;
            this.radioNone.TabStop = true;
            this.radioNone.Text = "設定しない(&L)";
            this.radioNone.UseVisualStyleBackColor = true;
            this.radioNone.CheckedChanged += new System.EventHandler(radio_CheckedChanged);
            // 
            // panelArchiveSelect
            // 
            this.panelArchiveSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelArchiveSelect.Controls.Add(this.labelArchiveInterval);
            this.panelArchiveSelect.Controls.Add(this.cmbArchiveInterval);
            this.panelArchiveSelect.Controls.Add(this.textRemote);
            this.panelArchiveSelect.Controls.Add(this.btnReference);
            this.panelArchiveSelect.Location = new System.Drawing.Point(43, 17);
            this.panelArchiveSelect.Name = "panelArchiveSelect";
            this.panelArchiveSelect.Size = new System.Drawing.Size(441, 81);
            this.panelArchiveSelect.TabIndex = 2;
            // 
            // labelArchiveInterval
            // 
            this.labelArchiveInterval.AutoSize = true;
            this.labelArchiveInterval.Location = new System.Drawing.Point(19, 60);
            this.labelArchiveInterval.Name = "labelArchiveInterval";
            this.labelArchiveInterval.Size = new System.Drawing.Size(92, 12);
            this.labelArchiveInterval.TabIndex = 2;
            this.labelArchiveInterval.Text = "アーカイブ間隔(&I)：";
            // 
            // cmbArchiveInterval
            // 
            this.cmbArchiveInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbArchiveInterval.FormattingEnabled = true;
            this.cmbArchiveInterval.Location = new System.Drawing.Point(119, 57);
            this.cmbArchiveInterval.Name = "cmbArchiveInterval";
            this.cmbArchiveInterval.Size = new System.Drawing.Size(234, 20);
            this.cmbArchiveInterval.TabIndex = 3;
            // 
            // textRemote
            // 
            this.textRemote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textRemote.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textRemote.Location = new System.Drawing.Point(119, 27);
            this.textRemote.MaxLength = 256;
            this.textRemote.Name = "textRemote";
            this.textRemote.Size = new System.Drawing.Size(234, 19);
            this.textRemote.TabIndex = 0;
            // 
            // btnReference
            // 
            this.btnReference.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReference.Location = new System.Drawing.Point(363, 26);
            this.btnReference.Name = "btnReference";
            this.btnReference.Size = new System.Drawing.Size(75, 23);
            this.btnReference.TabIndex = 1;
            this.btnReference.Text = "参照(&S)...";
            this.btnReference.UseVisualStyleBackColor = true;
            this.btnReference.Click += new System.EventHandler(btnReference_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.checkServiceStart);
            this.groupBox2.Controls.Add(this.checkMonAutoMake);
            this.groupBox2.Controls.Add(this.btnDel);
            this.groupBox2.Controls.Add(this.btnEdit);
            this.groupBox2.Controls.Add(this.btnAdd);
            this.groupBox2.Controls.Add(this.listViewInstances);
            this.groupBox2.Location = new System.Drawing.Point(4, 114);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(490, 244);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "インスタンス";
            // 
            // checkServiceStart
            // 
            this.checkServiceStart.AutoSize = true;
            this.checkServiceStart.Location = new System.Drawing.Point(6, 213);
            this.checkServiceStart.Name = "checkServiceStart";
            this.checkServiceStart.Size = new System.Drawing.Size(254, 16);
            this.checkServiceStart.TabIndex = 5;
            this.checkServiceStart.Text = "インストール後に監視インスタンスを起動しない(&K)";
            this.checkServiceStart.UseVisualStyleBackColor = true;
            // 
            // checkMonAutoMake
            // 
            this.checkMonAutoMake.AutoSize = true;
            this.checkMonAutoMake.Location = new System.Drawing.Point(6, 191);
            this.checkMonAutoMake.Name = "checkMonAutoMake";
            this.checkMonAutoMake.Size = new System.Drawing.Size(215, 16);
            this.checkMonAutoMake.TabIndex = 4;
            this.checkMonAutoMake.Text = "監視項目を環境に合わせて補完する(&M)";
            this.checkMonAutoMake.UseVisualStyleBackColor = true;
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(168, 151);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(75, 23);
            this.btnDel.TabIndex = 3;
            this.btnDel.Text = "削除(&D)";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(btnDel_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(87, 151);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(75, 23);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "編集(&E)";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(btnEdit_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(6, 151);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "追加(&A)";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(btnAdd_Click);
            // 
            // listViewInstances
            // 
            this.listViewInstances.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewInstances.FullRowSelect = true;
            this.listViewInstances.GridLines = true;
            this.listViewInstances.Location = new System.Drawing.Point(6, 18);
            this.listViewInstances.Name = "listViewInstances";
            this.listViewInstances.Size = new System.Drawing.Size(478, 126);
            this.listViewInstances.TabIndex = 0;
            this.listViewInstances.UseCompatibleStateImageBehavior = false;
            // 
            // InstancesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBoxArchive);
            this.Name = "InstancesControl";
            this.Size = new System.Drawing.Size(497, 427);
            this.groupBoxArchive.ResumeLayout(false);
            this.groupBoxArchive.PerformLayout();
            this.panelArchiveSelect.ResumeLayout(false);
            this.panelArchiveSelect.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        public static string InstanceType2Name( INSTANCE_TYPE type )
        {
            string[] res = {
                BomEasySettingWizard.PubResource.InstanceLocalComputer, 
                BomEasySettingWizard.PubResource.InstanceRemoteComputer, 
                BomEasySettingWizard.PubResource.InstanceLinuxComputer,
                BomEasySettingWizard.PubResource.InstanceVmwareComputer,
                BomEasySettingWizard.PubResource.InstanceUnknown};
            return res[ (int)type ];
        }
        
        #endregion

        private System.Windows.Forms.GroupBox groupBoxArchive;
        private System.Windows.Forms.TextBox textRemote;
        private System.Windows.Forms.RadioButton radioRemote;
        private System.Windows.Forms.RadioButton radioNone;
        private System.Windows.Forms.Button btnReference;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ListView listViewInstances;
        private System.Windows.Forms.ComboBox cmbArchiveInterval;
        private System.Windows.Forms.Label labelArchiveInterval;
        private System.Windows.Forms.Panel panelArchiveSelect;
        private System.Windows.Forms.CheckBox checkMonAutoMake;
        private System.Windows.Forms.CheckBox checkServiceStart;

        protected Instance _editInstance;          // 編集中のインスタンス	
    }
}
