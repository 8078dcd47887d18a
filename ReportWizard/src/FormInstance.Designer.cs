namespace ReportWizard
{
    partial class FormInstance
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInstance));
            this.panelMain = new System.Windows.Forms.Panel();
            this.pictureBoxMainIcon = new System.Windows.Forms.PictureBox();
            this.labelNote1 = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelButton = new System.Windows.Forms.Panel();
            this.buttonCustomer = new System.Windows.Forms.Button();
            this.labelExpirationDate = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPrev = new System.Windows.Forms.Button();
            this.listViewSelectInstance = new System.Windows.Forms.ListView();
            this.columnHeaderInstanceName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderComputerName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderInstanceType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRowCount = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripListViewHeader = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripTextBoxFilter = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSelectClear = new System.Windows.Forms.ToolStripMenuItem();
            this.labelNote2 = new System.Windows.Forms.Label();
            this.labelNote3 = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).BeginInit();
            this.panelButton.SuspendLayout();
            this.contextMenuStripListViewHeader.SuspendLayout();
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
            this.pictureBoxMainIcon.TabIndex = 205;
            this.pictureBoxMainIcon.TabStop = false;
            // 
            // labelNote1
            // 
            this.labelNote1.Location = new System.Drawing.Point(29, 31);
            this.labelNote1.Name = "labelNote1";
            this.labelNote1.Size = new System.Drawing.Size(480, 36);
            this.labelNote1.TabIndex = 4;
            this.labelNote1.Text = "レポートを作成するインスタンスを指定してください。\r\n\r\nサーバーのスペックにもよりますが、レポートの作成には１インスタンスにつき5分程度かかります。";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelTitle.Location = new System.Drawing.Point(11, 8);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(260, 19);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "レポート作成インスタンスの指定";
            // 
            // panelButton
            // 
            this.panelButton.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelButton.Controls.Add(this.buttonCustomer);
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
            // buttonCustomer
            // 
            this.buttonCustomer.Location = new System.Drawing.Point(135, 10);
            this.buttonCustomer.Name = "buttonCustomer";
            this.buttonCustomer.Size = new System.Drawing.Size(120, 20);
            this.buttonCustomer.TabIndex = 70;
            this.buttonCustomer.Text = "宛先情報編集";
            this.buttonCustomer.UseVisualStyleBackColor = true;
            this.buttonCustomer.Click += new System.EventHandler(this.buttonCustomer_Click);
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
            // listViewSelectInstance
            // 
            this.listViewSelectInstance.CheckBoxes = true;
            this.listViewSelectInstance.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderInstanceName,
            this.columnHeaderComputerName,
            this.columnHeaderInstanceType,
            this.columnHeaderRowCount});
            this.listViewSelectInstance.FullRowSelect = true;
            this.listViewSelectInstance.GridLines = true;
            this.listViewSelectInstance.Location = new System.Drawing.Point(-2, 77);
            this.listViewSelectInstance.MultiSelect = false;
            this.listViewSelectInstance.Name = "listViewSelectInstance";
            this.listViewSelectInstance.ShowItemToolTips = true;
            this.listViewSelectInstance.Size = new System.Drawing.Size(597, 240);
            this.listViewSelectInstance.TabIndex = 50;
            this.listViewSelectInstance.UseCompatibleStateImageBehavior = false;
            this.listViewSelectInstance.View = System.Windows.Forms.View.Details;
            this.listViewSelectInstance.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewSelectInstance_ItemChecked);
            // 
            // columnHeaderInstanceName
            // 
            this.columnHeaderInstanceName.Text = "インスタンスID";
            this.columnHeaderInstanceName.Width = 140;
            // 
            // columnHeaderComputerName
            // 
            this.columnHeaderComputerName.Text = "監視元コンピューター名";
            this.columnHeaderComputerName.Width = 140;
            // 
            // columnHeaderInstanceType
            // 
            this.columnHeaderInstanceType.Text = "インスタンス種別";
            this.columnHeaderInstanceType.Width = 240;
            // 
            // columnHeaderRowCount
            // 
            this.columnHeaderRowCount.Text = "ログ件数";
            this.columnHeaderRowCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeaderRowCount.Width = 55;
            // 
            // contextMenuStripListViewHeader
            // 
            this.contextMenuStripListViewHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBoxFilter,
            this.toolStripSeparator1,
            this.toolStripMenuItemSelectAll,
            this.toolStripMenuItemSelectClear});
            this.contextMenuStripListViewHeader.Name = "contextMenuStripListViewHeader";
            this.contextMenuStripListViewHeader.Size = new System.Drawing.Size(301, 75);
            this.contextMenuStripListViewHeader.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripListViewHeader_ItemClicked);
            this.contextMenuStripListViewHeader.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStripListViewHeader_Closing);
            // 
            // toolStripTextBoxFilter
            // 
            this.toolStripTextBoxFilter.AutoToolTip = true;
            this.toolStripTextBoxFilter.Name = "toolStripTextBoxFilter";
            this.toolStripTextBoxFilter.Size = new System.Drawing.Size(240, 19);
            this.toolStripTextBoxFilter.Text = "<テキストフィルタリング>";
            this.toolStripTextBoxFilter.ToolTipText = "指定した文字列を含む行のみを表示します。";
            this.toolStripTextBoxFilter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolStripTextBoxFilter_KeyPress);
            this.toolStripTextBoxFilter.TextBox.Click += new System.EventHandler(this.toolStripTextBoxFilter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(297, 6);
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.AutoToolTip = true;
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            this.toolStripMenuItemSelectAll.Size = new System.Drawing.Size(300, 22);
            this.toolStripMenuItemSelectAll.Text = "全選択(&A)";
            this.toolStripMenuItemSelectAll.ToolTipText = "すべての項目をチェックします。";
            // 
            // toolStripMenuItemSelectClear
            // 
            this.toolStripMenuItemSelectClear.AutoToolTip = true;
            this.toolStripMenuItemSelectClear.Name = "toolStripMenuItemSelectClear";
            this.toolStripMenuItemSelectClear.Size = new System.Drawing.Size(300, 22);
            this.toolStripMenuItemSelectClear.Text = "全解除(&C)";
            this.toolStripMenuItemSelectClear.ToolTipText = "すべての項目のチェックを外します。";
            // 
            // labelNote2
            // 
            this.labelNote2.AutoSize = true;
            this.labelNote2.Location = new System.Drawing.Point(12, 320);
            this.labelNote2.Name = "labelNote2";
            this.labelNote2.Size = new System.Drawing.Size(309, 11);
            this.labelNote2.TabIndex = 51;
            this.labelNote2.Text = "※ 列ヘッダーを右クリックするとテキストフィルタリングを行うことができます。";
            // 
            // labelNote3
            // 
            this.labelNote3.Location = new System.Drawing.Point(257, 320);
            this.labelNote3.Name = "labelNote3";
            this.labelNote3.Size = new System.Drawing.Size(323, 11);
            this.labelNote3.TabIndex = 52;
            this.labelNote3.Text = "選択件数 0 / 0";
            this.labelNote3.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // FormInstance
            // 
            this.AcceptButton = this.buttonNext;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(592, 373);
            this.Controls.Add(this.labelNote2);
            this.Controls.Add(this.labelNote3);
            this.Controls.Add(this.listViewSelectInstance);
            this.Controls.Add(this.panelButton);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormInstance";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "BOM 5.0 レポート作成 ウィザード";
            this.Load += new System.EventHandler(this.FormInstance_Load);
            this.Shown += new System.EventHandler(this.FormInstance_Shown);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).EndInit();
            this.panelButton.ResumeLayout(false);
            this.panelButton.PerformLayout();
            this.contextMenuStripListViewHeader.ResumeLayout(false);
            this.contextMenuStripListViewHeader.PerformLayout();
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
        private System.Windows.Forms.ListView listViewSelectInstance;
        private System.Windows.Forms.ColumnHeader columnHeaderInstanceName;
        private System.Windows.Forms.ColumnHeader columnHeaderComputerName;
        private System.Windows.Forms.ColumnHeader columnHeaderInstanceType;
        private System.Windows.Forms.ColumnHeader columnHeaderRowCount;
        private System.Windows.Forms.PictureBox pictureBoxMainIcon;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripListViewHeader;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectClear;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxFilter;
        private System.Windows.Forms.Label labelNote2;
        private System.Windows.Forms.Label labelNote3;
        private System.Windows.Forms.Button buttonCustomer;
    }
}
