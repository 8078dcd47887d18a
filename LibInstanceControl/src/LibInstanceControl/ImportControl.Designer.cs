namespace LibInstanceControl
{
    partial class ImportControl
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
            this.labelTemplates = new System.Windows.Forms.Label();
            this.listTemplates = new System.Windows.Forms.ListBox();
            this.btnAddFile = new System.Windows.Forms.Button();
            this.btnDelFile = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelTemplates
            // 
            this.labelTemplates.AutoSize = true;
            this.labelTemplates.Location = new System.Drawing.Point(8, 12);
            this.labelTemplates.Name = "labelTemplates";
            this.labelTemplates.Size = new System.Drawing.Size(125, 12);
            this.labelTemplates.TabIndex = 0;
            this.labelTemplates.Text = "監視テンプレートファイル(&M)：";
            // 
            // listTemplates
            // 
            this.listTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listTemplates.FormattingEnabled = true;
            this.listTemplates.HorizontalScrollbar = true;
            this.listTemplates.ItemHeight = 12;
            this.listTemplates.Location = new System.Drawing.Point(10, 30);
            this.listTemplates.Name = "listTemplates";
            this.listTemplates.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listTemplates.Size = new System.Drawing.Size(474, 196);
            this.listTemplates.TabIndex = 1;
            // 
            // btnAddFile
            // 
            this.btnAddFile.Location = new System.Drawing.Point(10, 234);
            this.btnAddFile.Name = "btnAddFile";
            this.btnAddFile.Size = new System.Drawing.Size(75, 23);
            this.btnAddFile.TabIndex = 2;
            this.btnAddFile.Text = "追加(&A)...";
            this.btnAddFile.UseVisualStyleBackColor = true;
            this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
            // 
            // btnDelFile
            // 
            this.btnDelFile.Location = new System.Drawing.Point(91, 234);
            this.btnDelFile.Name = "btnDelFile";
            this.btnDelFile.Size = new System.Drawing.Size(75, 23);
            this.btnDelFile.TabIndex = 3;
            this.btnDelFile.Text = "削除(&D)";
            this.btnDelFile.UseVisualStyleBackColor = true;
            this.btnDelFile.Click += new System.EventHandler(this.btnDelFile_Click);
            // 
            // ImportControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDelFile);
            this.Controls.Add(this.btnAddFile);
            this.Controls.Add(this.listTemplates);
            this.Controls.Add(this.labelTemplates);
            this.Name = "ImportControl";
            this.Size = new System.Drawing.Size(493, 414);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelTemplates;
        private System.Windows.Forms.ListBox listTemplates;
        private System.Windows.Forms.Button btnAddFile;
        private System.Windows.Forms.Button btnDelFile;
    }
}
