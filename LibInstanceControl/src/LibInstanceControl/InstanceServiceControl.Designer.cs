namespace LibInstanceControl
{
    partial class InstanceServiceControl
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
            this.labelInstanceType = new System.Windows.Forms.Label();
            this.cmbInstanceType = new System.Windows.Forms.ComboBox();
            this.labelComputer = new System.Windows.Forms.Label();
            this.textComputer = new System.Windows.Forms.TextBox();
            this.groupInstanceId = new System.Windows.Forms.GroupBox();
            this.radioComputer = new System.Windows.Forms.RadioButton();
            this.radioSelect = new System.Windows.Forms.RadioButton();
            this.textInstanceId = new System.Windows.Forms.TextBox();
            this.labelStartType = new System.Windows.Forms.Label();
            this.cmbStartType = new System.Windows.Forms.ComboBox();
            this.groupInstanceId.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelInstanceType
            // 
            this.labelInstanceType.AutoSize = true;
            this.labelInstanceType.Location = new System.Drawing.Point(8, 12);
            this.labelInstanceType.Name = "labelInstanceType";
            this.labelInstanceType.Size = new System.Drawing.Size(131, 12);
            this.labelInstanceType.TabIndex = 0;
            this.labelInstanceType.Text = "監視するコンピューター(&T)：";
            // 
            // cmbInstanceType
            // 
            this.cmbInstanceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInstanceType.FormattingEnabled = true;
            this.cmbInstanceType.Location = new System.Drawing.Point(24, 30);
            this.cmbInstanceType.Name = "cmbInstanceType";
            this.cmbInstanceType.Size = new System.Drawing.Size(300, 20);
            this.cmbInstanceType.TabIndex = 1;
            this.cmbInstanceType.SelectedIndexChanged += new System.EventHandler(this.cmbInstanceType_SelectedIndexChanged);
            // 
            // labelComputer
            // 
            this.labelComputer.AutoSize = true;
            this.labelComputer.Location = new System.Drawing.Point(8, 62);
            this.labelComputer.Name = "labelComputer";
            this.labelComputer.Size = new System.Drawing.Size(317, 12);
            this.labelComputer.TabIndex = 2;
            this.labelComputer.Text = "コンピューター名(&C)：　(Linux・VMware は ホスト名:ポート も可)";
            // 
            // textComputer
            // 
            this.textComputer.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textComputer.Location = new System.Drawing.Point(24, 80);
            this.textComputer.MaxLength = 256;
            this.textComputer.Name = "textComputer";
            this.textComputer.Size = new System.Drawing.Size(300, 19);
            this.textComputer.TabIndex = 3;
            // 
            // groupInstanceId
            // 
            this.groupInstanceId.Controls.Add(this.radioComputer);
            this.groupInstanceId.Controls.Add(this.radioSelect);
            this.groupInstanceId.Controls.Add(this.textInstanceId);
            this.groupInstanceId.Location = new System.Drawing.Point(8, 114);
            this.groupInstanceId.Name = "groupInstanceId";
            this.groupInstanceId.Size = new System.Drawing.Size(476, 78);
            this.groupInstanceId.TabIndex = 4;
            this.groupInstanceId.TabStop = false;
            this.groupInstanceId.Text = "インスタンスID";
            // 
            // radioComputer
            // 
            this.radioComputer.AutoSize = true;
            this.radioComputer.Checked = true;
            this.radioComputer.Location = new System.Drawing.Point(15, 20);
            this.radioComputer.Name = "radioComputer";
            this.radioComputer.Size = new System.Drawing.Size(203, 16);
            this.radioComputer.TabIndex = 0;
            this.radioComputer.TabStop = true;
            this.radioComputer.Text = "ローカルコンピューターのIDを使用する(&L)";
            this.radioComputer.UseVisualStyleBackColor = true;
            this.radioComputer.CheckedChanged += new System.EventHandler(this.radioInstanceId_CheckedChanged);
            // 
            // radioSelect
            // 
            this.radioSelect.AutoSize = true;
            this.radioSelect.Location = new System.Drawing.Point(15, 46);
            this.radioSelect.Name = "radioSelect";
            this.radioSelect.Size = new System.Drawing.Size(88, 16);
            this.radioSelect.TabIndex = 1;
            this.radioSelect.Text = "指定する(&I)：";
            this.radioSelect.UseVisualStyleBackColor = true;
            this.radioSelect.CheckedChanged += new System.EventHandler(this.radioInstanceId_CheckedChanged);
            // 
            // textInstanceId
            // 
            this.textInstanceId.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textInstanceId.Location = new System.Drawing.Point(116, 44);
            this.textInstanceId.MaxLength = 64;
            this.textInstanceId.Name = "textInstanceId";
            this.textInstanceId.Size = new System.Drawing.Size(200, 19);
            this.textInstanceId.TabIndex = 2;
            // 
            // labelStartType
            // 
            this.labelStartType.AutoSize = true;
            this.labelStartType.Location = new System.Drawing.Point(8, 206);
            this.labelStartType.Name = "labelStartType";
            this.labelStartType.Size = new System.Drawing.Size(149, 12);
            this.labelStartType.TabIndex = 5;
            this.labelStartType.Text = "サービスのスタートアップの種類(&S)：";
            // 
            // cmbStartType
            // 
            this.cmbStartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStartType.FormattingEnabled = true;
            this.cmbStartType.Location = new System.Drawing.Point(24, 224);
            this.cmbStartType.Name = "cmbStartType";
            this.cmbStartType.Size = new System.Drawing.Size(200, 20);
            this.cmbStartType.TabIndex = 6;
            // 
            // InstanceServiceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbStartType);
            this.Controls.Add(this.labelStartType);
            this.Controls.Add(this.groupInstanceId);
            this.Controls.Add(this.textComputer);
            this.Controls.Add(this.labelComputer);
            this.Controls.Add(this.cmbInstanceType);
            this.Controls.Add(this.labelInstanceType);
            this.Name = "InstanceServiceControl";
            this.Size = new System.Drawing.Size(493, 414);
            this.groupInstanceId.ResumeLayout(false);
            this.groupInstanceId.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelInstanceType;
        private System.Windows.Forms.ComboBox cmbInstanceType;
        private System.Windows.Forms.Label labelComputer;
        private System.Windows.Forms.TextBox textComputer;
        private System.Windows.Forms.GroupBox groupInstanceId;
        private System.Windows.Forms.RadioButton radioComputer;
        private System.Windows.Forms.RadioButton radioSelect;
        private System.Windows.Forms.TextBox textInstanceId;
        private System.Windows.Forms.Label labelStartType;
        private System.Windows.Forms.ComboBox cmbStartType;
    }
}
