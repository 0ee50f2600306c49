/*
 * Drives the Manage page on its own STA window thread through Ui.Run and Ui.Show, and reads its
 * private controls and fields by name with Ui.Field. The browse test sets up a timed answer for
 * the folder dialog before each click, then checks the path box after the click returns. The
 * cancel test holds the configured terminal port with a listener that never answers. It runs the
 * page's own PosLink on a second thread and checks that the page's Cancel button ends that
 * transaction quickly and changes the wait dialog's text.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using POSLink;
using Xunit;

namespace POSLinkTest.Tests
{
    public class ManageTests
    {
        [Fact]
        public void BrowseTakesTheChosenFolderOnOkAndKeepsTheOldOneOnCancel()
        {
            Ui.Run(() =>
            {
                Manage manage = new Manage();
                using (Ui.Show(manage))
                {
                    TextBox path = Ui.Field<TextBox>(manage, "RT_TB_SIGPATH");
                    Button browse = Ui.Field<Button>(manage, "saveBrowser");
                    // The path box is seeded with a marker so each assertion can tell a taken
                    // folder from a kept one.
                    path.Text = "earlier";
                    // This is set before the click so that its timer fires while the dialog is up;
                    // the assert right after the click relies on the dialog being answered within
                    // it.
                    Ui.WhenShown("DialogForm", dialog =>
                    {
                        TreeView folders = dialog.Controls.OfType<TreeView>().Single();
                        // Single fails the test if the first root holds no Personal node or
                        // several, rather than picking another folder.
                        folders.SelectedNode = folders.Nodes[0].Nodes.Cast<TreeNode>().Single(node => node.Text == "Personal");
                        ButtonOf(dialog, "OK").PerformClick();
                    });
                    browse.PerformClick();
                    // The box must get the folder's full path, not the node's label.
                    Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path.Text);

                    path.Text = "earlier";
                    Ui.WhenShown("DialogForm", dialog => ButtonOf(dialog, "Cancel").PerformClick());
                    browse.PerformClick();
                    Assert.Equal("earlier", path.Text);
                }
            });
        }

        [Fact]
        public void CancelEndsTheTransactionInProgressAndSaysSoInTheWaitDialog()
        {
            // The listener takes the same TerminalPort setting that PosLink connects to, and it
            // never writes, so ProcessTrans stays blocked reading until the connection is closed
            // under it.
            TcpListener silent = new TcpListener(IPAddress.Loopback, int.Parse(ConfigurationManager.AppSettings["TerminalPort"]));
            silent.Start();
            try
            {
                Ui.Run(() =>
                {
                    Manage manage = new Manage();
                    using (Ui.Show(manage))
                    {
                        Button cancel = Ui.Field<Button>(manage, "RT_BN_CANCEL");
                        WaitForm wait = Ui.Field<WaitForm>(manage, "waitform_sample1");
                        // The text is saved before any cancel, so the first click can be checked
                        // for changing nothing.
                        string waiting = wait.Info0.Text;
                        // Nothing in progress and no wait dialog up: no error and no notice.
                        cancel.PerformClick();
                        Assert.Equal(waiting, wait.Info0.Text);

                        // This is the page's own PosLink, so the page's Cancel button acts on this
                        // very transaction.
                        PosLink pg = Ui.Field<PosLink>(manage, "pg");
                        pg.ReportRequest = new ReportRequest();
                        pg.ReportRequest.TransType = "LOCALTOTALREPORT";
                        ProcessTransResult result = null;
                        // ProcessTrans blocks until an answer, a timeout or a closed socket, so it
                        // runs off the window thread, which must stay free to click Cancel.
                        Thread transaction = new Thread(() => result = pg.ProcessTrans());
                        transaction.Start();
                        // Kept, so the collector doesn't close it and reset the connection first.
                        TcpClient terminal = silent.AcceptTcpClient();
                        wait.Show();
                        // Both the cancel and the wait for the result are timed; together they
                        // must take under a second.
                        Stopwatch clock = Stopwatch.StartNew();
                        cancel.PerformClick();

                        Assert.True(transaction.Join(TimeSpan.FromSeconds(10)));
                        Assert.True(clock.ElapsedMilliseconds < 1000, "cancelled after " + clock.ElapsedMilliseconds + " ms");
                        // PosLink gives this exact ERROR message only when CancelTrans closed the
                        // socket, not for other network failures.
                        Assert.Equal(ProcessTransResultCode.ERROR, result.Code);
                        Assert.Equal("The transaction was cancelled.", result.Msg);
                        Assert.Equal("POSLink is Cancelling,Please wait", wait.Info0.Text);
                        wait.Close();
                        terminal.Close();
                    }
                });
            }
            finally
            {
                // The listener is stopped in finally so that the port is free for the next test,
                // since the tests run one after another on it.
                silent.Stop();
            }
        }

        /// <summary>
        /// A dialog button is found by its caption; Single fails the test when none or several
        /// match.
        /// </summary>
        private static Button ButtonOf(Form dialog, string text)
        {
            return dialog.Controls.OfType<Button>().Single(button => button.Text == text);
        }
    }
}
