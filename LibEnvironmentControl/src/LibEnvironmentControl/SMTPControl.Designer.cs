namespace LibEnvironmentControl {
    partial class SMTPControl {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent() {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnDetailSetting2 = new System.Windows.Forms.Button();
            this.textFrom2 = new System.Windows.Forms.TextBox();
            this.textPort2 = new BomEasySettingWizard.Common.NumericTextBox();
            this.textServer2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnDetailSetting1 = new System.Windows.Forms.Button();
            this.textFrom1 = new System.Windows.Forms.TextBox();
            this.textPort1 = new BomEasySettingWizard.Common.NumericTextBox();
            this.textServer1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.btnDetailSetting2);
            this.groupBox2.Controls.Add(this.textFrom2);
            this.groupBox2.Controls.Add(this.textPort2);
            this.groupBox2.Controls.Add(this.textServer2);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(8, 160);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(482, 140);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "SMTP サーバー2";
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(161, 52);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(75, 12);
            this.label8.TabIndex = 4;
            this.label8.Text = "(デフォルト：25)";
            // 
            // btnDetailSetting2
            // 
            this.btnDetailSetting2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDetailSetting2.Location = new System.Drawing.Point(8, 111);
            this.btnDetailSetting2.Name = "btnDetailSetting2";
            this.btnDetailSetting2.Size = new System.Drawing.Size(114, 23);
            this.btnDetailSetting2.TabIndex = 7;
            this.btnDetailSetting2.Text = "詳細設定(&T)...";
            this.btnDetailSetting2.UseVisualStyleBackColor = true;
            this.btnDetailSetting2.Click += new System.EventHandler(this.btnDetailSetting2_Click);
            // 
            // textFrom2
            // 
            this.textFrom2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textFrom2.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textFrom2.Location = new System.Drawing.Point(87, 80);
            this.textFrom2.MaxLength = 256;
            this.textFrom2.Name = "textFrom2";
            this.textFrom2.Size = new System.Drawing.Size(383, 19);
            this.textFrom2.TabIndex = 6;
            // 
            // textPort2
            // 
            this.textPort2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textPort2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textPort2.Location = new System.Drawing.Point(87, 49);
            this.textPort2.MaxLength = 5;
            this.textPort2.Name = "textPort2";
            this.textPort2.Size = new System.Drawing.Size(64, 19);
            this.textPort2.TabIndex = 3;
            this.textPort2.Text = "25";
            this.textPort2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textServer2
            // 
            this.textServer2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textServer2.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textServer2.Location = new System.Drawing.Point(87, 18);
            this.textServer2.MaxLength = 256;
            this.textServer2.Name = "textServer2";
            this.textServer2.Size = new System.Drawing.Size(383, 19);
            this.textServer2.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 12);
            this.label4.TabIndex = 5;
            this.label4.Text = "送信元(&R)：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 12);
            this.label5.TabIndex = 2;
            this.label5.Text = "ポート(&O)：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 21);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(67, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "サーバー(&V)：";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.btnDetailSetting1);
            this.groupBox1.Controls.Add(this.textFrom1);
            this.groupBox1.Controls.Add(this.textPort1);
            this.groupBox1.Controls.Add(this.textServer1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(8, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(482, 140);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SMTP サーバー1";
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(161, 52);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(75, 12);
            this.label7.TabIndex = 4;
            this.label7.Text = "(デフォルト：25)";
            // 
            // btnDetailSetting1
            // 
            this.btnDetailSetting1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDetailSetting1.Location = new System.Drawing.Point(8, 111);
            this.btnDetailSetting1.Name = "btnDetailSetting1";
            this.btnDetailSetting1.Size = new System.Drawing.Size(114, 23);
            this.btnDetailSetting1.TabIndex = 7;
            this.btnDetailSetting1.Text = "詳細設定(&D)...";
            this.btnDetailSetting1.UseVisualStyleBackColor = true;
            this.btnDetailSetting1.Click += new System.EventHandler(this.btnDetailSetting1_Click);
            // 
            // textFrom1
            // 
            this.textFrom1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textFrom1.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textFrom1.Location = new System.Drawing.Point(87, 80);
            this.textFrom1.MaxLength = 256;
            this.textFrom1.Name = "textFrom1";
            this.textFrom1.Size = new System.Drawing.Size(383, 19);
            this.textFrom1.TabIndex = 6;
            // 
            // textPort1
            // 
            this.textPort1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textPort1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textPort1.Location = new System.Drawing.Point(87, 49);
            this.textPort1.MaxLength = 5;
            this.textPort1.Name = "textPort1";
            this.textPort1.Size = new System.Drawing.Size(64, 19);
            this.textPort1.TabIndex = 3;
            this.textPort1.Text = "25";
            this.textPort1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textServer1
            // 
            this.textServer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textServer1.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textServer1.Location = new System.Drawing.Point(87, 18);
            this.textServer1.MaxLength = 256;
            this.textServer1.Name = "textServer1";
            this.textServer1.Size = new System.Drawing.Size(383, 19);
            this.textServer1.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "送信元(&F)：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "ポート(&P)：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "サーバー(&S)：";
            // 
            // SMTPControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "SMTPControl";
            this.Size = new System.Drawing.Size(493, 414);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnDetailSetting2;
        private System.Windows.Forms.TextBox textFrom2;
        private BomEasySettingWizard.Common.NumericTextBox textPort2;
        private System.Windows.Forms.TextBox textServer2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnDetailSetting1;
        private System.Windows.Forms.TextBox textFrom1;
        private BomEasySettingWizard.Common.NumericTextBox textPort1;
        private System.Windows.Forms.TextBox textServer1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
