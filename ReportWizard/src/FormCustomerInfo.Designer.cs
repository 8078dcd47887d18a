namespace ReportWizard
{
    partial class FormCustomerInfo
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

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCustomerInfo));
            this.panelButton = new System.Windows.Forms.Panel();
            this.labelExpirationDate = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.dataGridViewEditCustomerInfo = new System.Windows.Forms.DataGridView();
            this.ColumnInstanceId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSourceServer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCustomerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnHonorific = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this.panelMain = new System.Windows.Forms.Panel();
            this.pictureBoxMainIcon = new System.Windows.Forms.PictureBox();
            this.labelNote1 = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEditCustomerInfo)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButton
            // 
            this.panelButton.Controls.Add(this.labelExpirationDate);
            this.panelButton.Controls.Add(this.labelVersion);
            this.panelButton.Controls.Add(this.buttonCancel);
            this.panelButton.Controls.Add(this.buttonAccept);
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
            // 
            // buttonAccept
            // 
            this.buttonAccept.Location = new System.Drawing.Point(361, 10);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(100, 20);
            this.buttonAccept.TabIndex = 90;
            this.buttonAccept.Text = "適用(&A)";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // dataGridViewEditCustomerInfo
            // 
            this.dataGridViewEditCustomerInfo.AllowUserToAddRows = false;
            this.dataGridViewEditCustomerInfo.AllowUserToDeleteRows = false;
            this.dataGridViewEditCustomerInfo.AllowUserToResizeRows = false;
            this.dataGridViewEditCustomerInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewEditCustomerInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnInstanceId,
            this.ColumnSourceServer,
            this.ColumnCustomerName,
            this.ColumnHonorific});
            this.dataGridViewEditCustomerInfo.Location = new System.Drawing.Point(-2, 76);
            this.dataGridViewEditCustomerInfo.Name = "dataGridViewEditCustomerInfo";
            this.dataGridViewEditCustomerInfo.RowHeadersVisible = false;
            this.dataGridViewEditCustomerInfo.RowTemplate.Height = 20;
            this.dataGridViewEditCustomerInfo.Size = new System.Drawing.Size(595, 259);
            this.dataGridViewEditCustomerInfo.TabIndex = 5;
            this.dataGridViewEditCustomerInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridViewEditCustomerInfo_MouseDown);
            this.dataGridViewEditCustomerInfo.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewEditCustomerInfo_CellMouseClick);
            // 
            // ColumnInstanceId
            // 
            this.ColumnInstanceId.HeaderText = "インスタンスID";
            this.ColumnInstanceId.Name = "ColumnInstanceId";
            this.ColumnInstanceId.ReadOnly = true;
            this.ColumnInstanceId.Width = 140;
            // 
            // ColumnSourceServer
            // 
            this.ColumnSourceServer.HeaderText = "監視元コンピューター名";
            this.ColumnSourceServer.Name = "ColumnSourceServer";
            this.ColumnSourceServer.ReadOnly = true;
            this.ColumnSourceServer.Width = 140;
            // 
            // ColumnCustomerName
            // 
            this.ColumnCustomerName.HeaderText = "宛先名称";
            this.ColumnCustomerName.Name = "ColumnCustomerName";
            this.ColumnCustomerName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnCustomerName.Width = 214;
            // 
            // ColumnHonorific
            // 
            this.ColumnHonorific.HeaderText = "敬称";
            this.ColumnHonorific.Name = "ColumnHonorific";
            this.ColumnHonorific.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnHonorific.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnHonorific.Width = 80;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemExport,
            this.toolStripMenuItemImport,
            this.toolStripSeparator1,
            this.toolStripMenuItemClear});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(183, 76);
            this.contextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip_ItemClicked);
            // 
            // toolStripMenuItemExport
            // 
            this.toolStripMenuItemExport.Name = "toolStripMenuItemExport";
            this.toolStripMenuItemExport.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItemExport.Text = "設定情報のエクスポート";
            // 
            // toolStripMenuItemImport
            // 
            this.toolStripMenuItemImport.Name = "toolStripMenuItemImport";
            this.toolStripMenuItemImport.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItemImport.Text = "設定情報のインポート";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(179, 6);
            // 
            // toolStripMenuItemClear
            // 
            this.toolStripMenuItemClear.Name = "toolStripMenuItemClear";
            this.toolStripMenuItemClear.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItemClear.Text = "設定情報の初期化";
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelMain.Controls.Add(this.pictureBoxMainIcon);
            this.panelMain.Controls.Add(this.labelNote1);
            this.panelMain.Controls.Add(this.labelTitle);
            this.panelMain.Location = new System.Drawing.Point(-2, -2);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(596, 80);
            this.panelMain.TabIndex = 7;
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
            this.labelNote1.Text = "サマリーシートに表示する宛先情報を編集することができます。\r\n\r\n表を右クリックすることで設定情報のエクスポート・インポートが行えます。\r\n";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelTitle.Location = new System.Drawing.Point(11, 8);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(146, 19);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "宛先情報の編集";
            // 
            // FormCustomerInfo
            // 
            this.AcceptButton = this.buttonAccept;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(592, 373);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.dataGridViewEditCustomerInfo);
            this.Controls.Add(this.panelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormCustomerInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "BOM 5.0 レポート作成 ウィザード - 宛先情報編集";
            this.Shown += new System.EventHandler(this.FormCustomerInfo_Shown);
            this.panelButton.ResumeLayout(false);
            this.panelButton.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewEditCustomerInfo)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelButton;
        private System.Windows.Forms.Label labelExpirationDate;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.DataGridView dataGridViewEditCustomerInfo;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExport;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemImport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClear;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.PictureBox pictureBoxMainIcon;
        private System.Windows.Forms.Label labelNote1;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnInstanceId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSourceServer;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCustomerName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnHonorific;
    }
}
