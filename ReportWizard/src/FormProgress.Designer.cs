namespace ReportWizard
{
    internal partial class FormProgress
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProgress));
            this.panelButton = new System.Windows.Forms.Panel();
            this.labelExpirationDate = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonAbort = new System.Windows.Forms.Button();
            this.buttonEnd = new System.Windows.Forms.Button();
            this.richTextBoxProgressLog = new System.Windows.Forms.RichTextBox();
            this.checkBoxProgressOpenExplorer = new System.Windows.Forms.CheckBox();
            this.pictureBoxProgressAnimation = new System.Windows.Forms.PictureBox();
            this.labelWarning = new System.Windows.Forms.Label();
            this.labelProgressDetails = new System.Windows.Forms.Label();
            this.labelProgress = new System.Windows.Forms.Label();
            this.progressBarProgress = new System.Windows.Forms.ProgressBar();
            this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
            this.panelButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProgressAnimation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButton
            // 
            this.panelButton.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelButton.Controls.Add(this.labelExpirationDate);
            this.panelButton.Controls.Add(this.labelVersion);
            this.panelButton.Controls.Add(this.buttonAbort);
            this.panelButton.Controls.Add(this.buttonEnd);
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
            // buttonAbort
            // 
            this.buttonAbort.Location = new System.Drawing.Point(481, 10);
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.Size = new System.Drawing.Size(100, 20);
            this.buttonAbort.TabIndex = 100;
            this.buttonAbort.Text = "中断";
            this.buttonAbort.UseVisualStyleBackColor = true;
            this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.Enabled = false;
            this.buttonEnd.Location = new System.Drawing.Point(361, 10);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(100, 20);
            this.buttonEnd.TabIndex = 90;
            this.buttonEnd.Text = "終了(&X)";
            this.buttonEnd.UseVisualStyleBackColor = true;
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // richTextBoxProgressLog
            // 
            this.richTextBoxProgressLog.Location = new System.Drawing.Point(12, 93);
            this.richTextBoxProgressLog.Name = "richTextBoxProgressLog";
            this.richTextBoxProgressLog.ReadOnly = true;
            this.richTextBoxProgressLog.Size = new System.Drawing.Size(426, 200);
            this.richTextBoxProgressLog.TabIndex = 511;
            this.richTextBoxProgressLog.Text = "";
            this.richTextBoxProgressLog.TextChanged += new System.EventHandler(this.richTextBoxProgressLog_TextChanged);
            // 
            // checkBoxProgressOpenExplorer
            // 
            this.checkBoxProgressOpenExplorer.AutoSize = true;
            this.checkBoxProgressOpenExplorer.Checked = true;
            this.checkBoxProgressOpenExplorer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxProgressOpenExplorer.Location = new System.Drawing.Point(18, 308);
            this.checkBoxProgressOpenExplorer.Name = "checkBoxProgressOpenExplorer";
            this.checkBoxProgressOpenExplorer.Size = new System.Drawing.Size(120, 16);
            this.checkBoxProgressOpenExplorer.TabIndex = 510;
            this.checkBoxProgressOpenExplorer.Text = "出力フォルダーを開く";
            this.checkBoxProgressOpenExplorer.UseVisualStyleBackColor = true;
            this.checkBoxProgressOpenExplorer.Visible = false;
            // 
            // pictureBoxProgressAnimation
            // 
            this.pictureBoxProgressAnimation.Image = global::ReportWizard.Properties.Resources.ProgressAnimation;
            this.pictureBoxProgressAnimation.Location = new System.Drawing.Point(444, 93);
            this.pictureBoxProgressAnimation.Name = "pictureBoxProgressAnimation";
            this.pictureBoxProgressAnimation.Size = new System.Drawing.Size(150, 200);
            this.pictureBoxProgressAnimation.TabIndex = 509;
            this.pictureBoxProgressAnimation.TabStop = false;
            this.pictureBoxProgressAnimation.DoubleClick += new System.EventHandler(this.pictureBoxProgressAnimation_DoubleClick);
            // 
            // labelWarning
            // 
            this.labelWarning.AutoSize = true;
            this.labelWarning.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelWarning.Location = new System.Drawing.Point(32, 74);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(517, 15);
            this.labelWarning.TabIndex = 508;
            this.labelWarning.Text = "レポート出力中は他のアプリケーションを操作しないでください。";
            this.labelWarning.Visible = false;
            // 
            // labelProgressDetails
            // 
            this.labelProgressDetails.AutoSize = true;
            this.labelProgressDetails.Location = new System.Drawing.Point(12, 33);
            this.labelProgressDetails.Name = "labelProgressDetails";
            this.labelProgressDetails.Size = new System.Drawing.Size(133, 12);
            this.labelProgressDetails.TabIndex = 507;
            this.labelProgressDetails.Text = "サーバーに接続しています。";
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(12, 22);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(84, 12);
            this.labelProgress.TabIndex = 506;
            this.labelProgress.Text = "処理しています。";
            // 
            // progressBarProgress
            // 
            this.progressBarProgress.Location = new System.Drawing.Point(12, 47);
            this.progressBarProgress.Name = "progressBarProgress";
            this.progressBarProgress.Size = new System.Drawing.Size(568, 24);
            this.progressBarProgress.TabIndex = 505;
            // 
            // pictureBoxWarning
            // 
            this.pictureBoxWarning.Image = global::ReportWizard.Properties.Resources.ImageWarning;
            this.pictureBoxWarning.Location = new System.Drawing.Point(12, 74);
            this.pictureBoxWarning.Name = "pictureBoxWarning";
            this.pictureBoxWarning.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxWarning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxWarning.TabIndex = 512;
            this.pictureBoxWarning.TabStop = false;
            this.pictureBoxWarning.Visible = false;
            // 
            // FormProgress
            // 
            this.AcceptButton = this.buttonEnd;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(592, 373);
            this.Controls.Add(this.pictureBoxWarning);
            this.Controls.Add(this.richTextBoxProgressLog);
            this.Controls.Add(this.checkBoxProgressOpenExplorer);
            this.Controls.Add(this.pictureBoxProgressAnimation);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.labelProgressDetails);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.progressBarProgress);
            this.Controls.Add(this.panelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "BOM 5.0 レポート作成 ウィザード";
            this.Load += new System.EventHandler(this.FormProgress_Load);
            this.Shown += new System.EventHandler(this.FormProgress_Shown);
            this.panelButton.ResumeLayout(false);
            this.panelButton.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProgressAnimation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panelButton;
        private System.Windows.Forms.Button buttonAbort;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelExpirationDate;
        private System.Windows.Forms.Button buttonEnd;
        private System.Windows.Forms.RichTextBox richTextBoxProgressLog;
        private System.Windows.Forms.CheckBox checkBoxProgressOpenExplorer;
        private System.Windows.Forms.PictureBox pictureBoxProgressAnimation;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.Label labelProgressDetails;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.ProgressBar progressBarProgress;
        private System.Windows.Forms.PictureBox pictureBoxWarning;
    }
}
