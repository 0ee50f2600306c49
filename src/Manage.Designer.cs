namespace POSLinkTest
{
    partial class Manage
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.RT_LB_SIGPATH = new System.Windows.Forms.Label();
            this.RT_TB_SIGPATH = new System.Windows.Forms.TextBox();
            this.saveBrowser = new System.Windows.Forms.Button();
            this.RT_BN_CANCEL = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // RT_LB_SIGPATH
            // 
            this.RT_LB_SIGPATH.AutoSize = true;
            this.RT_LB_SIGPATH.Location = new System.Drawing.Point(15, 23);
            this.RT_LB_SIGPATH.Name = "RT_LB_SIGPATH";
            this.RT_LB_SIGPATH.Size = new System.Drawing.Size(77, 13);
            this.RT_LB_SIGPATH.TabIndex = 0;
            this.RT_LB_SIGPATH.Text = "Signature Path";
            // 
            // RT_TB_SIGPATH
            // 
            this.RT_TB_SIGPATH.Location = new System.Drawing.Point(110, 20);
            this.RT_TB_SIGPATH.Name = "RT_TB_SIGPATH";
            this.RT_TB_SIGPATH.Size = new System.Drawing.Size(317, 20);
            this.RT_TB_SIGPATH.TabIndex = 1;
            // 
            // saveBrowser
            // 
            this.saveBrowser.Location = new System.Drawing.Point(440, 18);
            this.saveBrowser.Name = "saveBrowser";
            this.saveBrowser.Size = new System.Drawing.Size(75, 23);
            this.saveBrowser.TabIndex = 2;
            this.saveBrowser.Text = "Browse";
            this.saveBrowser.UseVisualStyleBackColor = true;
            this.saveBrowser.Click += new System.EventHandler(this.saveBrowser_Click);
            // 
            // RT_BN_CANCEL
            // 
            this.RT_BN_CANCEL.Location = new System.Drawing.Point(110, 60);
            this.RT_BN_CANCEL.Name = "RT_BN_CANCEL";
            this.RT_BN_CANCEL.Size = new System.Drawing.Size(100, 23);
            this.RT_BN_CANCEL.TabIndex = 3;
            this.RT_BN_CANCEL.Text = "Cancel";
            this.RT_BN_CANCEL.UseVisualStyleBackColor = true;
            this.RT_BN_CANCEL.Click += new System.EventHandler(this.RT_BN_CANCEL_Click);
            // 
            // Manage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.RT_LB_SIGPATH);
            this.Controls.Add(this.RT_TB_SIGPATH);
            this.Controls.Add(this.saveBrowser);
            this.Controls.Add(this.RT_BN_CANCEL);
            this.Name = "Manage";
            this.Size = new System.Drawing.Size(969, 600);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label RT_LB_SIGPATH;
        private System.Windows.Forms.TextBox RT_TB_SIGPATH;
        private System.Windows.Forms.Button saveBrowser;
        private System.Windows.Forms.Button RT_BN_CANCEL;
    }
}
