using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ReportWizard
{
    partial class FormPeriod
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を妥当でない場合は、false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPeriod));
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
            this.dateTimePickerOutputMonth = new System.Windows.Forms.DateTimePicker();
            this.comboBoxPeriodOutputType = new System.Windows.Forms.ComboBox();
            this.labelPeriodOutputType = new System.Windows.Forms.Label();
            this.buttonBrowseFolder = new System.Windows.Forms.Button();
            this.textBoxOutputFolder = new System.Windows.Forms.TextBox();
            this.labelOutputDirectory = new System.Windows.Forms.Label();
            this.labelOutputPeriod = new System.Windows.Forms.Label();
            this.dateTimePickerPeriodEnd = new System.Windows.Forms.DateTimePicker();
            this.labelOutputPeriodMiddle = new System.Windows.Forms.Label();
            this.dateTimePickerPeriodStart = new System.Windows.Forms.DateTimePicker();
            this.labelOutputMonth = new System.Windows.Forms.Label();
            this.dateTimePickerOutputYear = new System.Windows.Forms.DateTimePicker();
            this.labelNote2 = new System.Windows.Forms.Label();
            this.labelWarning = new System.Windows.Forms.Label();
            this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).BeginInit();
            this.panelButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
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
            this.pictureBoxMainIcon.TabIndex = 121;
            this.pictureBoxMainIcon.TabStop = false;
            // 
            // labelNote1
            // 
            this.labelNote1.Location = new System.Drawing.Point(29, 31);
            this.labelNote1.Name = "labelNote1";
            this.labelNote1.Size = new System.Drawing.Size(480, 36);
            this.labelNote1.TabIndex = 4;
            this.labelNote1.Text = "レポートの出力期間と出力形態、出力フォルダーを指定してください。";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelTitle.Location = new System.Drawing.Point(11, 8);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(209, 19);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "レポート出力期間の指定";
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
            this.labelExpirationDate.Size = new System.Drawing.Size(123, 12);
            this.labelExpirationDate.TabIndex = 101;
            this.labelExpirationDate.Text = "有効期限 yyyy/MM/dd";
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
            this.buttonPrev.Location = new System.Drawing.Point(261, 10);
            this.buttonPrev.Name = "buttonPrev";
            this.buttonPrev.Size = new System.Drawing.Size(100, 20);
            this.buttonPrev.TabIndex = 80;
            this.buttonPrev.Text = "< 戻る(&B)";
            this.buttonPrev.UseVisualStyleBackColor = true;
            this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
            // 
            // dateTimePickerOutputMonth
            // 
            this.dateTimePickerOutputMonth.CustomFormat = "M月";
            this.dateTimePickerOutputMonth.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerOutputMonth.Location = new System.Drawing.Point(157, 102);
            this.dateTimePickerOutputMonth.Name = "dateTimePickerOutputMonth";
            this.dateTimePickerOutputMonth.ShowUpDown = true;
            this.dateTimePickerOutputMonth.Size = new System.Drawing.Size(48, 19);
            this.dateTimePickerOutputMonth.TabIndex = 115;
            this.dateTimePickerOutputMonth.ValueChanged += new System.EventHandler(this.dateTimePickerOutputMonth_ValueChanged);
            // 
            // comboBoxPeriodOutputType
            // 
            this.comboBoxPeriodOutputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPeriodOutputType.FormattingEnabled = true;
            this.comboBoxPeriodOutputType.Items.AddRange(new object[] {
            "MHTML (MIME Encapsulation of Aggregate HTML)"});
            this.comboBoxPeriodOutputType.Location = new System.Drawing.Point(87, 150);
            this.comboBoxPeriodOutputType.Name = "comboBoxPeriodOutputType";
            this.comboBoxPeriodOutputType.Size = new System.Drawing.Size(291, 20);
            this.comboBoxPeriodOutputType.TabIndex = 118;
            this.comboBoxPeriodOutputType.SelectedIndexChanged += new System.EventHandler(this.comboBoxPeriodOutputType_SelectedIndexChanged);
            // 
            // labelPeriodOutputType
            // 
            this.labelPeriodOutputType.AutoSize = true;
            this.labelPeriodOutputType.Location = new System.Drawing.Point(14, 156);
            this.labelPeriodOutputType.Name = "labelPeriodOutputType";
            this.labelPeriodOutputType.Size = new System.Drawing.Size(53, 12);
            this.labelPeriodOutputType.TabIndex = 113;
            this.labelPeriodOutputType.Text = "出力形態";
            // 
            // buttonBrowseFolder
            // 
            this.buttonBrowseFolder.Location = new System.Drawing.Point(527, 175);
            this.buttonBrowseFolder.Name = "buttonBrowseFolder";
            this.buttonBrowseFolder.Size = new System.Drawing.Size(53, 20);
            this.buttonBrowseFolder.TabIndex = 120;
            this.buttonBrowseFolder.Text = "参照(&R)";
            this.buttonBrowseFolder.UseVisualStyleBackColor = true;
            this.buttonBrowseFolder.Click += new System.EventHandler(this.buttonBrowseFolder_Click);
            // 
            // textBoxOutputFolder
            // 
            this.textBoxOutputFolder.Location = new System.Drawing.Point(87, 175);
            this.textBoxOutputFolder.Name = "textBoxOutputFolder";
            this.textBoxOutputFolder.Size = new System.Drawing.Size(434, 19);
            this.textBoxOutputFolder.TabIndex = 119;
            // 
            // labelOutputDirectory
            // 
            this.labelOutputDirectory.AutoSize = true;
            this.labelOutputDirectory.Location = new System.Drawing.Point(14, 178);
            this.labelOutputDirectory.Name = "labelOutputDirectory";
            this.labelOutputDirectory.Size = new System.Drawing.Size(74, 12);
            this.labelOutputDirectory.TabIndex = 112;
            this.labelOutputDirectory.Text = "出力フォルダー";
            // 
            // labelOutputPeriod
            // 
            this.labelOutputPeriod.AutoSize = true;
            this.labelOutputPeriod.Location = new System.Drawing.Point(14, 130);
            this.labelOutputPeriod.Name = "labelOutputPeriod";
            this.labelOutputPeriod.Size = new System.Drawing.Size(53, 12);
            this.labelOutputPeriod.TabIndex = 110;
            this.labelOutputPeriod.Text = "出力期間";
            // 
            // dateTimePickerPeriodEnd
            // 
            this.dateTimePickerPeriodEnd.Location = new System.Drawing.Point(231, 126);
            this.dateTimePickerPeriodEnd.Name = "dateTimePickerPeriodEnd";
            this.dateTimePickerPeriodEnd.Size = new System.Drawing.Size(116, 19);
            this.dateTimePickerPeriodEnd.TabIndex = 117;
            this.dateTimePickerPeriodEnd.ValueChanged += new System.EventHandler(this.dateTimePickerPeriodEnd_ValueChanged);
            // 
            // labelOutputPeriodMiddle
            // 
            this.labelOutputPeriodMiddle.AutoSize = true;
            this.labelOutputPeriodMiddle.Location = new System.Drawing.Point(209, 130);
            this.labelOutputPeriodMiddle.Name = "labelOutputPeriodMiddle";
            this.labelOutputPeriodMiddle.Size = new System.Drawing.Size(17, 12);
            this.labelOutputPeriodMiddle.TabIndex = 111;
            this.labelOutputPeriodMiddle.Text = "～";
            // 
            // dateTimePickerPeriodStart
            // 
            this.dateTimePickerPeriodStart.Location = new System.Drawing.Point(87, 126);
            this.dateTimePickerPeriodStart.Name = "dateTimePickerPeriodStart";
            this.dateTimePickerPeriodStart.Size = new System.Drawing.Size(116, 19);
            this.dateTimePickerPeriodStart.TabIndex = 116;
            this.dateTimePickerPeriodStart.ValueChanged += new System.EventHandler(this.dateTimePickerPeriodStart_ValueChanged);
            // 
            // labelOutputMonth
            // 
            this.labelOutputMonth.AutoSize = true;
            this.labelOutputMonth.Location = new System.Drawing.Point(14, 106);
            this.labelOutputMonth.Name = "labelOutputMonth";
            this.labelOutputMonth.Size = new System.Drawing.Size(41, 12);
            this.labelOutputMonth.TabIndex = 109;
            this.labelOutputMonth.Text = "出力月";
            // 
            // dateTimePickerOutputYear
            // 
            this.dateTimePickerOutputYear.CustomFormat = "yyyy年";
            this.dateTimePickerOutputYear.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerOutputYear.Location = new System.Drawing.Point(87, 102);
            this.dateTimePickerOutputYear.Name = "dateTimePickerOutputYear";
            this.dateTimePickerOutputYear.ShowUpDown = true;
            this.dateTimePickerOutputYear.Size = new System.Drawing.Size(64, 19);
            this.dateTimePickerOutputYear.TabIndex = 114;
            this.dateTimePickerOutputYear.ValueChanged += new System.EventHandler(this.dateTimePickerOutputYear_ValueChanged);
            // 
            // labelNote2
            // 
            this.labelNote2.AutoSize = true;
            this.labelNote2.Location = new System.Drawing.Point(85, 196);
            this.labelNote2.Name = "labelNote2";
            this.labelNote2.Size = new System.Drawing.Size(442, 12);
            this.labelNote2.TabIndex = 121;
            this.labelNote2.Text = "レポートは出力フォルダーに「コンピューター名_出力月」のファイル名フォーマットで出力されます。";
            // 
            // labelWarning
            // 
            this.labelWarning.Location = new System.Drawing.Point(88, 220);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(493, 48);
            this.labelWarning.TabIndex = 122;
            this.labelWarning.Text = "レポート出力中にコンピューターを操作すると予期せぬエラーが発生することがあります。\r\n出力中は他のアプリケーションを操作しないでください。";
            this.labelWarning.Visible = false;
            // 
            // pictureBoxWarning
            // 
            this.pictureBoxWarning.Image = global::ReportWizard.Properties.Resources.ImageWarning;
            this.pictureBoxWarning.Location = new System.Drawing.Point(33, 220);
            this.pictureBoxWarning.Name = "pictureBoxWarning";
            this.pictureBoxWarning.Size = new System.Drawing.Size(48, 48);
            this.pictureBoxWarning.TabIndex = 123;
            this.pictureBoxWarning.TabStop = false;
            this.pictureBoxWarning.Visible = false;
            // 
            // FormPeriod
            // 
            this.AcceptButton = this.buttonNext;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(592, 373);
            this.Controls.Add(this.pictureBoxWarning);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.labelNote2);
            this.Controls.Add(this.dateTimePickerOutputMonth);
            this.Controls.Add(this.comboBoxPeriodOutputType);
            this.Controls.Add(this.labelPeriodOutputType);
            this.Controls.Add(this.buttonBrowseFolder);
            this.Controls.Add(this.textBoxOutputFolder);
            this.Controls.Add(this.labelOutputDirectory);
            this.Controls.Add(this.labelOutputPeriod);
            this.Controls.Add(this.dateTimePickerPeriodEnd);
            this.Controls.Add(this.labelOutputPeriodMiddle);
            this.Controls.Add(this.dateTimePickerPeriodStart);
            this.Controls.Add(this.labelOutputMonth);
            this.Controls.Add(this.dateTimePickerOutputYear);
            this.Controls.Add(this.panelButton);
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormPeriod";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "BOM 5.0 レポート作成 ウィザード";
            this.Load += new System.EventHandler(this.FormPeriod_Load);
            this.Shown += new System.EventHandler(this.FormPeriod_Shown);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMainIcon)).EndInit();
            this.panelButton.ResumeLayout(false);
            this.panelButton.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Panel panelMain;
        private Panel panelButton;
        private Button buttonCancel;
        private Button buttonNext;
        private Button buttonPrev;
        private Label labelTitle;
        private Label labelVersion;
        private Label labelExpirationDate;
        private Label labelNote1;
        private DateTimePicker dateTimePickerOutputMonth;
        private ComboBox comboBoxPeriodOutputType;
        private Label labelPeriodOutputType;
        private Button buttonBrowseFolder;
        private TextBox textBoxOutputFolder;
        private Label labelOutputDirectory;
        private Label labelOutputPeriod;
        private DateTimePicker dateTimePickerPeriodEnd;
        private Label labelOutputPeriodMiddle;
        private DateTimePicker dateTimePickerPeriodStart;
        private Label labelOutputMonth;
        private DateTimePicker dateTimePickerOutputYear;
        private PictureBox pictureBoxMainIcon;
        private Label labelNote2;
        private Label labelWarning;
        private PictureBox pictureBoxWarning;
        private FolderBrowserDialog folderBrowserDialog;
    }
}
