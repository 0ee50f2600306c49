/*
 * A user control that lets the user choose a folder path into RT_TB_SIGPATH and cancel a
 * transaction on its own PosLink instance, updating the wait form's message when that form is
 * showing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using POSLink;

namespace POSLinkTest
{
    public partial class Manage : UserControl
    {
        PosLink pg = new PosLink();
        WaitForm waitform_sample1 = new WaitForm();
        public Manage()
        {
            InitializeComponent();
        }

        private void saveBrowser_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog f = new FolderBrowserDialog();
            f.Description = "Please Select Save Path";
            // Only an OK result copies the chosen path, so dismissing the dialog leaves the text
            // box unchanged.
            if (f.ShowDialog() == DialogResult.OK)
            {
                RT_TB_SIGPATH.Text = f.SelectedPath;
            }
        }

        private void RT_BN_CANCEL_Click(object sender, EventArgs e)
        {
            pg.CancelTrans();

            // The cancel request is sent either way; the message changes only while the wait form
            // is visible.
            if (waitform_sample1.Visible)
            {
                waitform_sample1.Info0.Text = "POSLink is Cancelling,Please wait";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
