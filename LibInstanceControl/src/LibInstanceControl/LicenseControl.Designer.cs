namespace LibInstanceControl
{
  partial class LicenseControl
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
			this.label1 = new System.Windows.Forms.Label();
			this.textLicense1 = new System.Windows.Forms.TextBox();
			this.textLicense2 = new System.Windows.Forms.TextBox();
			this.textLicense3 = new System.Windows.Forms.TextBox();
			this.textLicense4 = new System.Windows.Forms.TextBox();
			this.textLicense5 = new System.Windows.Forms.TextBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.textKeyInfo = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.lineLabel = new System.Windows.Forms.Label();
			this.btnCheck = new System.Windows.Forms.Button();
			this.tableLayoutLicensePanel = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutLicensePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 44);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "ライセンスキー(&L)";
			// 
			// textLicense1
			// 
			this.textLicense1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textLicense1.ImeMode = System.Windows.Forms.ImeMode.Alpha;
			this.textLicense1.Location = new System.Drawing.Point(3, 3);
			this.textLicense1.MaxLength = 25;
			this.textLicense1.Name = "textLicense1";
			this.textLicense1.Size = new System.Drawing.Size(56, 19);
			this.textLicense1.TabIndex = 0;
			this.textLicense1.TextChanged += new System.EventHandler(this.textLicense1_TextChanged);
			// 
			// textLicense2
			// 
			this.textLicense2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textLicense2.ImeMode = System.Windows.Forms.ImeMode.Alpha;
			this.textLicense2.Location = new System.Drawing.Point(65, 3);
			this.textLicense2.MaxLength = 5;
			this.textLicense2.Name = "textLicense2";
			this.textLicense2.Size = new System.Drawing.Size(56, 19);
			this.textLicense2.TabIndex = 1;
			this.textLicense2.TextChanged += new System.EventHandler(this.textLicense_TextChanged);
			// 
			// textLicense3
			// 
			this.textLicense3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textLicense3.ImeMode = System.Windows.Forms.ImeMode.Alpha;
			this.textLicense3.Location = new System.Drawing.Point(127, 3);
			this.textLicense3.MaxLength = 5;
			this.textLicense3.Name = "textLicense3";
			this.textLicense3.Size = new System.Drawing.Size(56, 19);
			this.textLicense3.TabIndex = 2;
			this.textLicense3.TextChanged += new System.EventHandler(this.textLicense_TextChanged);
			// 
			// textLicense4
			// 
			this.textLicense4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textLicense4.ImeMode = System.Windows.Forms.ImeMode.Alpha;
			this.textLicense4.Location = new System.Drawing.Point(189, 3);
			this.textLicense4.MaxLength = 5;
			this.textLicense4.Name = "textLicense4";
			this.textLicense4.Size = new System.Drawing.Size(56, 19);
			this.textLicense4.TabIndex = 3;
			this.textLicense4.TextChanged += new System.EventHandler(this.textLicense_TextChanged);
			// 
			// textLicense5
			// 
			this.textLicense5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textLicense5.ImeMode = System.Windows.Forms.ImeMode.Alpha;
			this.textLicense5.Location = new System.Drawing.Point(251, 3);
			this.textLicense5.MaxLength = 5;
			this.textLicense5.Name = "textLicense5";
			this.textLicense5.Size = new System.Drawing.Size(60, 19);
			this.textLicense5.TabIndex = 4;
			this.textLicense5.TextChanged += new System.EventHandler(this.textLicense_TextChanged);
			// 
			// btnClear
			// 
			this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClear.Location = new System.Drawing.Point(336, 72);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(75, 23);
			this.btnClear.TabIndex = 4;
			this.btnClear.Text = "クリア(&C)";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(7, 100);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(89, 12);
			this.label3.TabIndex = 5;
			this.label3.Text = "キーの詳細情報：";
			// 
			// textKeyInfo
			// 
			this.textKeyInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.textKeyInfo.Location = new System.Drawing.Point(12, 115);
			this.textKeyInfo.Name = "textKeyInfo";
			this.textKeyInfo.ReadOnly = true;
			this.textKeyInfo.Size = new System.Drawing.Size(312, 19);
			this.textKeyInfo.TabIndex = 6;
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 4);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(309, 12);
			this.label4.TabIndex = 0;
			this.label4.Text = "インスタンスの作成ごとに有効なライセンスキーを入力してください。";
			// 
			// lineLabel
			// 
			this.lineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lineLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lineLabel.Location = new System.Drawing.Point(9, 26);
			this.lineLabel.Name = "lineLabel";
			this.lineLabel.Size = new System.Drawing.Size(394, 2);
			this.lineLabel.TabIndex = 1;
			// 
			// btnCheck
			// 
			this.btnCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCheck.Location = new System.Drawing.Point(336, 111);
			this.btnCheck.Name = "btnCheck";
			this.btnCheck.Size = new System.Drawing.Size(75, 23);
			this.btnCheck.TabIndex = 7;
			this.btnCheck.Text = "確認(&F)";
			this.btnCheck.UseVisualStyleBackColor = true;
			this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
			// 
			// tableLayoutLicensePanel
			// 
			this.tableLayoutLicensePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutLicensePanel.ColumnCount = 5;
			this.tableLayoutLicensePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutLicensePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutLicensePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutLicensePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutLicensePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this.tableLayoutLicensePanel.Controls.Add(this.textLicense1, 0, 0);
			this.tableLayoutLicensePanel.Controls.Add(this.textLicense2, 1, 0);
			this.tableLayoutLicensePanel.Controls.Add(this.textLicense3, 2, 0);
			this.tableLayoutLicensePanel.Controls.Add(this.textLicense4, 3, 0);
			this.tableLayoutLicensePanel.Controls.Add(this.textLicense5, 4, 0);
			this.tableLayoutLicensePanel.Location = new System.Drawing.Point(9, 68);
			this.tableLayoutLicensePanel.Name = "tableLayoutLicensePanel";
			this.tableLayoutLicensePanel.RowCount = 1;
			this.tableLayoutLicensePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutLicensePanel.Size = new System.Drawing.Size(314, 27);
			this.tableLayoutLicensePanel.TabIndex = 3;
			// 
			// LicenseControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutLicensePanel);
			this.Controls.Add(this.lineLabel);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.textKeyInfo);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnCheck);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.label1);
			this.Name = "LicenseControl";
			this.Size = new System.Drawing.Size(413, 432);
			this.tableLayoutLicensePanel.ResumeLayout(false);
			this.tableLayoutLicensePanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textLicense1;
		private System.Windows.Forms.TextBox textLicense2;
		private System.Windows.Forms.TextBox textLicense3;
		private System.Windows.Forms.TextBox textLicense4;
		private System.Windows.Forms.TextBox textLicense5;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textKeyInfo;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lineLabel;
		private System.Windows.Forms.Button btnCheck;
		private System.Windows.Forms.TableLayoutPanel tableLayoutLicensePanel;
  }
}
