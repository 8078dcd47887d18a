namespace LibInstanceControl
{
    partial class AccountControl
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
            this.radioLocalSystem = new System.Windows.Forms.RadioButton();
            this.radioAccount = new System.Windows.Forms.RadioButton();
            this.labelAccount = new System.Windows.Forms.Label();
            this.textAccount = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // radioLocalSystem
            // 
            this.radioLocalSystem.AutoSize = true;
            this.radioLocalSystem.Checked = true;
            this.radioLocalSystem.Location = new System.Drawing.Point(10, 12);
            this.radioLocalSystem.Name = "radioLocalSystem";
            this.radioLocalSystem.Size = new System.Drawing.Size(185, 16);
            this.radioLocalSystem.TabIndex = 0;
            this.radioLocalSystem.TabStop = true;
            this.radioLocalSystem.Text = "ローカルシステムアカウント(&L)";
            this.radioLocalSystem.UseVisualStyleBackColor = true;
            this.radioLocalSystem.CheckedChanged += new System.EventHandler(this.radioAccount_CheckedChanged);
            this.radioLocalSystem.Click += new System.EventHandler(this.radioAccount_Click);
            // 
            // radioAccount
            // 
            this.radioAccount.AutoSize = true;
            this.radioAccount.Location = new System.Drawing.Point(10, 40);
            this.radioAccount.Name = "radioAccount";
            this.radioAccount.Size = new System.Drawing.Size(113, 16);
            this.radioAccount.TabIndex = 1;
            this.radioAccount.Text = "アカウントを指定する(&A)";
            this.radioAccount.UseVisualStyleBackColor = true;
            this.radioAccount.CheckedChanged += new System.EventHandler(this.radioAccount_CheckedChanged);
            this.radioAccount.Click += new System.EventHandler(this.radioAccount_Click);
            // 
            // labelAccount
            // 
            this.labelAccount.AutoSize = true;
            this.labelAccount.Location = new System.Drawing.Point(28, 68);
            this.labelAccount.Name = "labelAccount";
            this.labelAccount.Size = new System.Drawing.Size(197, 12);
            this.labelAccount.TabIndex = 2;
            this.labelAccount.Text = "アカウント名(&U)：　(ドメイン\\ユーザー名)";
            // 
            // textAccount
            // 
            this.textAccount.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.textAccount.Location = new System.Drawing.Point(40, 86);
            this.textAccount.MaxLength = 256;
            this.textAccount.Name = "textAccount";
            this.textAccount.Size = new System.Drawing.Size(280, 19);
            this.textAccount.TabIndex = 3;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(28, 116);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(84, 12);
            this.labelPassword.TabIndex = 4;
            this.labelPassword.Text = "パスワード(&P)：";
            // 
            // textPassword
            // 
            this.textPassword.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textPassword.Location = new System.Drawing.Point(40, 134);
            this.textPassword.MaxLength = 256;
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = '*';
            this.textPassword.Size = new System.Drawing.Size(280, 19);
            this.textPassword.TabIndex = 5;
            // 
            // AccountControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textPassword);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textAccount);
            this.Controls.Add(this.labelAccount);
            this.Controls.Add(this.radioAccount);
            this.Controls.Add(this.radioLocalSystem);
            this.Name = "AccountControl";
            this.Size = new System.Drawing.Size(493, 414);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton radioLocalSystem;
        private System.Windows.Forms.RadioButton radioAccount;
        private System.Windows.Forms.Label labelAccount;
        private System.Windows.Forms.TextBox textAccount;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textPassword;
    }
}
