namespace POSLinkTest
{
    partial class WaitForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.Info0 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Info0
            // 
            this.Info0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Info0.Location = new System.Drawing.Point(0, 0);
            this.Info0.Name = "Info0";
            this.Info0.Size = new System.Drawing.Size(300, 80);
            this.Info0.TabIndex = 0;
            this.Info0.Text = "Processing,Please wait";
            this.Info0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WaitForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 80);
            this.ControlBox = false;
            this.Controls.Add(this.Info0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "WaitForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Please wait";
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Label Info0;
    }
}
