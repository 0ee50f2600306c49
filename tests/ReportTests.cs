/*
 * Drives the Report page against the terminal port named in appSettings. One test starts
 * Terminal.exe over a temporary batch file and checks the totals and one detail record that come
 * back through the page's fields. Other tests check the message box for a request with no command,
 * a refused connection, a listener that never answers, and a wait dialog slow to be created.
 * Message boxes are caught and closed by Ui.MessageBoxOf, which returns their caption and text
 * joined by ": ". IsEnabled lets pending messages run before it checks that the host window is
 * usable again.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace POSLinkTest.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// The port is read once and shared by the Terminal.exe process, the silent listener and
        /// the PosLink setting of the same name.
        /// </summary>
        private static readonly int Port = int.Parse(ConfigurationManager.AppSettings["TerminalPort"]);

        [Fact]
        public void TotalsThenADetailComeFromTheTerminalsBatch()
        {
            string batch = Path.GetTempFileName();
            // A header row plus four records: three are CREDIT (1000 + 250 + 300 = 1550 cents) and
            // one is DEBIT; three are VISA, and of those the second VISA record is the RETURN with
            // RefNum 14.
            File.WriteAllLines(batch, new[]
            {
                "EDCType,CardType,PaymentType,Amount,RefNum,AuthCode,ECRRefNum,Timestamp",
                "CREDIT,VISA,SALE,1000,11,AU11,EC11,20261201090000",
                "CREDIT,MASTERCARD,SALE,250,12,AU12,EC12,20261201091000",
                "DEBIT,VISA,SALE,700,13,AU13,EC13,20261201092000",
                "CREDIT,VISA,RETURN,300,14,AU14,EC14,20261201093000"
            });
            Process terminal = StartTerminal(batch);
            try
            {
                Ui.Run(() =>
                {
                    Report report = new Report();
                    using (Form host = Ui.Show(report))
                    {
                        Ui.Field<ComboBox>(report, "RT_CB_TransType").SelectedItem = "LOCALTOTALREPORT";
                        // CREDIT filters the batch to records 1, 2 and 4, giving count 3 and
                        // amount 1550. DebitCount is 0 because the terminal totals only the
                        // filtered records.
                        Ui.Field<ComboBox>(report, "RT_CB_EDCType").SelectedItem = "CREDIT";
                        // A line break and a space test the percent-encoding both ways, since the
                        // terminal echoes ExtData back unchanged.
                        Ui.Field<TextBox>(report, "RT_TB_ExtData").Text = "TIP=1\r\nNOTE=a b";
                        Ui.Field<Button>(report, "RT_BN_STP").PerformClick();

                        Assert.Equal("3", Ui.Field<TextBox>(report, "RS_TB_CreditCount").Text);
                        Assert.Equal("1550", Ui.Field<TextBox>(report, "RS_TB_CreditAmount").Text);
                        Assert.Equal("3", Ui.Field<TextBox>(report, "RS_TB_TotalRecord").Text);
                        Assert.Equal("0", Ui.Field<TextBox>(report, "RS_TB_DebitCount").Text);
                        Assert.Equal("TIP=1\r\nNOTE=a b", Ui.Field<TextBox>(report, "RS_TB_ExtData").Text);
                        Assert.True(Ui.Field<GroupBox>(report, "GB_Report_Response").Visible);
                        // The host window must be enabled again once the request is done.
                        Assert.True(IsEnabled(host));

                        // The card list's "VISA   " names the VISA records; RecordNum counts them from 1.
                        Ui.Field<ComboBox>(report, "RT_CB_TransType").SelectedItem = "LOCALDETAILREPORT";
                        Ui.Field<ComboBox>(report, "RT_CB_CardType").SelectedItem = "VISA   ";
                        Ui.Field<TextBox>(report, "RT_TB_RecordNum").Text = "2";
                        Ui.Field<Button>(report, "RT_BN_STP").PerformClick();

                        // Still CREDIT, now also VISA: records 1 and 4 match, so TotalRecord is 2
                        // and RecordNum 2 picks record 4, RefNum 14, a RETURN.
                        Assert.Equal("2", Ui.Field<TextBox>(report, "RS_TB_TotalRecord").Text);
                        Assert.Equal("2", Ui.Field<TextBox>(report, "RS_TB_RecordNumber").Text);
                        Assert.Equal("14", Ui.Field<TextBox>(report, "RS_TB_RefNum").Text);
                        Assert.Equal("RETURN", Ui.Field<TextBox>(report, "RS_TB_PaymentType").Text);
                        Assert.True(Ui.Field<GroupBox>(report, "GB_Report_Response").Visible);
                        Assert.True(IsEnabled(host));
                    }
                });
            }
            finally
            {
                terminal.Kill();
                File.Delete(batch);
            }
        }

        [Fact]
        public void AFailedRequestShowsTheErrorAndKeepsTheResponseHidden()
        {
            Ui.Run(() =>
            {
                Report report = new Report();
                using (Form host = Ui.Show(report))
                {
                    Button start = Ui.Field<Button>(report, "RT_BN_STP");
                    // With no TransType chosen, PosLink fails with its not-set message before
                    // connecting, and the response group stays hidden.
                    Assert.Equal("Error Processing Manage: The report command is not set.", Ui.MessageBoxOf(start));
                    Assert.False(Ui.Field<GroupBox>(report, "GB_Report_Response").Visible);

                    // Nothing listens on the terminal's port.
                    Ui.Field<ComboBox>(report, "RT_CB_TransType").SelectedItem = "LOCALTOTALREPORT";
                    // Only the prefix is checked, as the rest of the socket error's message is not
                    // fixed.
                    Assert.StartsWith("Error Processing Manage: Connection refused", Ui.MessageBoxOf(start));
                    Assert.False(Ui.Field<GroupBox>(report, "GB_Report_Response").Visible);
                    Assert.True(IsEnabled(host));
                }
            });
        }

        [Fact]
        public void AWaitDialogSlowToAppearIsStillClosed()
        {
            Ui.Run(() =>
            {
                Report report = new Report();
                // The page's wait dialog is swapped by reflection before the page is shown, so the
                // page works with the slow one.
                typeof(Report).GetField("waitform_sample1", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(report, new SlowWaitForm());
                using (Form host = Ui.Show(report))
                {
                    Button start = Ui.Field<Button>(report, "RT_BN_STP");
                    // The request fails at once, well within the dialog's 500 ms of creation; the
                    // host being enabled again is what shows the dialog was still closed.
                    Assert.Equal("Error Processing Manage: The report command is not set.", Ui.MessageBoxOf(start));
                    Assert.True(IsEnabled(host));
                }
            });
        }

        /// <summary>A wait dialog whose window takes longer to make than the terminal takes to answer.</summary>
        private class SlowWaitForm : WaitForm
        {
            /// <summary>
            /// Only window creation is slowed; every other message goes straight to the base.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                const int WM_CREATE = 0x1;
                if (m.Msg == WM_CREATE)
                {
                    Thread.Sleep(500);
                }
                base.WndProc(ref m);
            }
        }

        [Fact]
        public void ATerminalThatNeverAnswersGivesActionTimeout()
        {
            // The listener is started but never accepts, so the connect succeeds through the
            // listen backlog, yet no answer ever comes and PosLink's read runs into
            // TerminalTimeout.
            TcpListener silent = new TcpListener(IPAddress.Loopback, Port);
            silent.Start();
            try
            {
                Ui.Run(() =>
                {
                    Report report = new Report();
                    using (Ui.Show(report))
                    {
                        Ui.Field<ComboBox>(report, "RT_CB_TransType").SelectedItem = "LOCALTOTALREPORT";
                        // The box's caption is empty and its text is "Action Timeout.", which is
                        // why the result starts with ": ".
                        Assert.Equal(": Action Timeout.", Ui.MessageBoxOf(Ui.Field<Button>(report, "RT_BN_STP")));
                    }
                });
            }
            finally
            {
                silent.Stop();
            }
        }

        private static bool IsEnabled(Form host)
        {
            // DoEvents runs queued messages first, so anything the page posted after the click has
            // taken effect before Enabled is read.
            Application.DoEvents();
            return host.Enabled;
        }

        private static Process StartTerminal(string batch)
        {
            // Terminal.exe is run from the test output folder under mono with the shared port and
            // the batch path; the paths are quoted in case they hold spaces.
            ProcessStartInfo start = new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Terminal.exe") + "\" " + Port + " \"" + batch + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            Process terminal = Process.Start(start);
            // Reading the first line waits until the terminal listens, so no request is sent
            // before the port is open, and any other first line fails the test.
            Assert.StartsWith("Terminal listening", terminal.StandardOutput.ReadLine());
            return terminal;
        }
    }
}
