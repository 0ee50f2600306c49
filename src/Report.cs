/*
 * Runs one report request from a user control. The Start To Process click copies the request
 * fields into a ReportRequest, shows a modal wait dialog on a separate STA thread, calls
 * ProcessTrans synchronously on the UI thread, then closes the dialog and copies the
 * ReportResponse fields into the response text boxes across five tab pages. The worker thread and
 * the click handler coordinate through the static iThreadRunFlag: run sets it to 1 just before
 * ShowDialog, and the handler spins until it sees that value before closing the dialog.
 */
using System;
using System.Windows.Forms;
using POSLink;
using System.Threading;

namespace POSLinkTest
{
    public partial class Report : UserControl
    {
        /// <summary>
        /// Static and volatile, so every Report instance shares it and the handler's spin loop
        /// rereads it on each pass instead of caching it. 0 means the worker has not yet reached
        /// ShowDialog, and 1 means it is about to call it.
        /// </summary>
        private static volatile int iThreadRunFlag = 0;
        /// <summary>
        /// Created once with the control. A form closed after ShowDialog is hidden rather than
        /// disposed, so the same instance can be shown again on the next click.
        /// </summary>
        WaitForm waitform_sample1 = new WaitForm();
        public Report()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Worker-thread body. ShowDialog blocks this thread in the dialog's message loop until the
        /// click handler closes the dialog through Invoke.
        /// </summary>
        private void run()
        {
            // An ObjectDisposedException from a dialog disposed between the check and the call is
            // swallowed, and the thread simply ends.
            try
            {
                // This is a static, process-wide setting, so it turns off the cross-thread check
                // for every control, not just this one.
                CheckForIllegalCrossThreadCalls = false;
                // Set before ShowDialog because ShowDialog does not return until the dialog
                // closes. The handler's later wait on the window handle covers the gap until the
                // window exists.
                iThreadRunFlag = 1;
                if (!waitform_sample1.IsDisposed)
                {
                    if (!waitform_sample1.Visible)
                    {
                        waitform_sample1.ShowDialog();
                    }
                }
            }
            catch (ObjectDisposedException)
            {

            }
        }

        private void RT_BN_STP_Click(object sender, EventArgs e)
        {
            GB_Report_Response.Visible = false;
            PosLink posLink = new PosLink();
            ReportRequest report = new ReportRequest();
            // Index 0 in the card, EDC and payment type lists is the "---Please Select---" entry,
            // and choosing it leaves that property unset. The command list has no such entry, so
            // its text is always parsed.
            if(RT_CB_CardType.SelectedIndex != 0)
            {
                report.CardType = report.ParseCardType(RT_CB_CardType.Text);
            }
            if (RT_CB_EDCType.SelectedIndex != 0)
            {
                report.EDCType = report.ParseEDCType(RT_CB_EDCType.Text);
            }
            if (RT_CB_PaymentType.SelectedIndex != 0)
            {
                report.PaymentType = report.ParsePaymentType(RT_CB_PaymentType.Text);
            }
            report.TransType = report.ParseTransType(RT_CB_TransType.Text);
            // Text fields are copied as typed, empty strings included, with no checks here.
            report.SAFIndicator = RT_TB_SAFIndicator.Text;
            report.RecordNum = RT_TB_RecordNum.Text;
            report.RefNum = RT_TB_RefNum.Text;        
            report.AuthCode = RT_TB_AuthCode.Text;      
            report.ECRRefNum = RT_TB_ECRRefNum.Text;
            report.ExtData = RT_TB_ExtData.Text;

            // Reset before starting the worker so the spin loop after ProcessTrans waits for this
            // run's ShowDialog, not a 1 left over from the previous click.
            iThreadRunFlag = 0;
            System.Threading.Thread thread = new System.Threading.Thread(run);
            // Windows Forms needs an STA thread to run a message loop. TrySetApartmentState
            // returns false instead of throwing when the state cannot be set.
            thread.TrySetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            // Busy-waits until the worker has started, then yields briefly so it can move toward
            // ShowDialog before ProcessTrans blocks this thread.
            do
            {
            }
            while (!thread.IsAlive);
            System.Threading.Thread.Sleep(1);
            //Synchronous Call
            posLink.ReportRequest = report;
            // Blocks the UI thread until the library returns. The wait dialog stays responsive
            // only because its message loop runs on the worker thread.
            ProcessTransResult ptr = posLink.ProcessTrans();
            while (true)
            {
                // Spins without sleeping until run has set the flag, so the handler never tries to
                // close a dialog the worker has not yet begun to show.
                if (iThreadRunFlag == 1)
                {
                    break;
                }
            }
            // Give ShowDialog time to make the dialog's window on the worker thread, so the Close
            // below has something to close and runs there. A slow start can take longer than one
            // pause, and until the window is the worker's, Invoke would run the Close on this thread.
            while ((!waitform_sample1.IsHandleCreated || !waitform_sample1.InvokeRequired) && !waitform_sample1.IsDisposed)
            {
                System.Threading.Thread.Sleep(100);
            }
            waitform_sample1.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    // Closing the dialog, on its own thread, lets ShowDialog return on the worker
                    // thread and enables this window again. Both exceptions are swallowed because
                    // the dialog may already be gone.
                    waitform_sample1.Close();
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }));
            // Only an OK result reads the response. TimeOut and every other code show a message
            // box and leave the response group hidden, as it was set at the start of this handler.
            if (ptr.Code == ProcessTransResultCode.OK) // Success
            {
                ReportResponse rg = posLink.ReportResponse;
                // A response whose ResultCode is null is handled like a missing response: nothing
                // is copied and the response group stays hidden.
                if (rg != null && rg.ResultCode != null)
                {
                    RS_TB_ResultCode.Text = rg.ResultCode;
                    RS_TB_ResultTxt.Text = rg.ResultTxt;
                    RS_TB_EDCType.Text = rg.EDCType;
                    RS_TB_TotalRecord.Text = rg.TotalRecord;
                    RS_TB_RecordNumber.Text = rg.RecordNumber;
                    RS_TB_PaymentType.Text = rg.PaymentType;
                    RS_TB_OrigPaymentType.Text = rg.OrigPaymentType;    
                    RS_TB_HostTraceNum.Text = rg.HostTraceNum;
                    RS_TB_BatchNum.Text = rg.BatchNum;
                    RS_TB_AuthCode.Text = rg.AuthCode; 
                    RS_TB_HostCode.Text = rg.HostCode;
                    RS_TB_HostResponse.Text = rg.HostResponse;
                    RS_TB_Message.Text = rg.Message;
                    
                    RS_TB_ApprovAmount.Text = rg.ApprovedAmount;
                
                    RS_TB_RemainingBalance.Text = rg.RemainingBalance;
                    RS_TB_ExtraBalance.Text = rg.ExtraBalance;
                    RS_TB_BogusAccountNum.Text = rg.BogusAccountNum;
                    RS_TB_CardType.Text = rg.CardType;
                    RS_TB_CvResponse.Text = rg.CvResponse;
                    RS_TB_RefNum.Text = rg.RefNum;
                    RS_TB_ECRRefNum.Text = rg.ECRRefNum;
                    RS_TB_Timestamp.Text = rg.Timestamp;
                    RS_TB_ClerkID.Text = rg.ClerkID;
                    RS_TB_ShiftID.Text = rg.ShiftID;
                    RS_TB_ReportType.Text = rg.ReportType;
                    RS_TB_CreditCount.Text = rg.CreditCount;
                    RS_TB_CreditAmount.Text = rg.CreditAmount;
                    RS_TB_DebitCount.Text = rg.DebitCount;
                    RS_TB_DebitAmount.Text = rg.DebitAmount;
                    RS_TB_EBTCount.Text = rg.EBTCount;
                    RS_TB_EBTAmount.Text = rg.EBTAmount;
                    RS_TB_GiftCount.Text = rg.GiftCount;
                    RS_TB_GiftAmount.Text = rg.GiftAmount;
                    RS_TB_LoyaltyCount.Text = rg.LoyaltyCount;
                    RS_TB_LoyaltyAmount.Text = rg.LoyaltyAmount;
                    RS_TB_CashCount.Text = rg.CashCount;
                    RS_TB_CashAmount.Text = rg.CashAmount;
                    RS_TB_CHECKCount.Text = rg.CHECKCount;
                    RS_TB_CHECKAmount.Text = rg.CHECKAmount;
                    // The card-brand and fleet counts and amounts fill Page4 and Page5. Every
                    // value is shown as the string the library returns, with no parsing or
                    // formatting.
                    RS_TB_VisaCount.Text = rg.VisaCount;
                    RS_TB_VisaAmount.Text = rg.VisaAmount;
                    RS_TB_MasterCardCount.Text = rg.MasterCardCount;
                    RS_TB_MasterCardAmount.Text = rg.MasterCardAmount;
                    RS_TB_AMEXCount.Text = rg.AMEXCount;
                    RS_TB_AMEXAmount.Text = rg.AMEXAmount;
                    RS_TB_DinersCount.Text = rg.DinersCount;
                    RS_TB_DinersAmount.Text = rg.DinersAmount;
                    RS_TB_DiscoverCount.Text = rg.DiscoverCount;
                    RS_TB_DiscoverAmount.Text = rg.DiscoverAmount;
                    RS_TB_JCBCount.Text = rg.JCBCount;
                    RS_TB_JCBAmount.Text = rg.JCBAmount;
                    RS_TB_enRouteCount.Text = rg.enRouteCount;
                    RS_TB_enRouteAmount.Text = rg.enRouteAmount;
                    RS_TB_ExtendedCount.Text = rg.ExtendedCount;
                    RS_TB_ExtendedAmount.Text = rg.ExtendedAmount;
                    RS_TB_VisaFleetCount.Text = rg.VisaFleetCount;
                    RS_TB_VisaFleetAmount.Text = rg.VisaFleetAmount;
                    RS_TB_MasterCardFleetAmount.Text = rg.MasterCardFleetAmount;
                    RS_TB_MasterCardFleetCount.Text = rg.MasterCardFleetCount;
                    RS_TB_FleetOneAmount.Text = rg.FleetOneAmount;
                    RS_TB_FleetOneCount.Text = rg.FleetOneCount;
                    RS_TB_FleetwideAmount.Text = rg.FleetwideAmount;
                    RS_TB_FleetwideCount.Text = rg.FleetwideCount;
                    RS_TB_FuelmanAmount.Text = rg.FuelmanAmount;
                    RS_TB_FuelmanCount.Text = rg.FuelmanCount;
                    RS_TB_GascardAmount.Text = rg.GascardAmount;
                    RS_TB_GascardCount.Text = rg.GascardCount;
                    RS_TB_VoyagerAmount.Text = rg.VoyagerAmount;
                    RS_TB_VoyagerCount.Text = rg.VoyagerCount;
                    RS_TB_WrightExpressAmount.Text = rg.WrightExpressAmount;
                    RS_TB_WrightExpressCount.Text = rg.WrightExpressCount;
                    RS_TB_ExtData.Text = rg.ExtData;
                    RS_TB_TransTotal.Text = rg.TransTotal;

                    // Shown only after every field is filled, so a partly updated panel never
                    // appears.
                    GB_Report_Response.Visible = true;
                }
                else
                {
                    MessageBox.Show("Unknown error: rg.ReportResponse is null.");
                }
            }
            else if (ptr.Code == ProcessTransResultCode.TimeOut) // Takes too long to get the response after sending the request
            {
                MessageBox.Show("Action Timeout.");
            }
            else
            {
                MessageBox.Show(ptr.Msg, "Error Processing Manage", MessageBoxButtons.OK);
            }                             
            // Gives focus back to this control after the modal dialog and any message box.
            this.Focus();
        }
    }
}
