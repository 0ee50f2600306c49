// Replacement for the POSLink library's report request, with the members the program uses.
// The type fields carry the name of the chosen value, or null when it is not set.
using System;

namespace POSLink
{
    public class ReportRequest
    {
        private static readonly string[] TransTypes = { "LOCALTOTALREPORT", "LOCALDETAILREPORT", "LOCALFAILEDREPORT",
            "HOSTREPORT", "HISTORYREPORT", "SAFSUMMARYREPORT" };
        private static readonly string[] EDCTypes = { "ALL", "CREDIT", "DEBIT", "CHECK", "EBT", "GIFT", "LOYALTY", "CASH" };
        private static readonly string[] CardTypes = { "VISA", "MASTERCARD", "AMEX", "DISCOVER", "DINERCLUB", "ENROUTE",
            "JCB", "REVOLUTIONCARD", "OTHER" };
        private static readonly string[] PaymentTypes = { "UNKNOWN", "AUTH", "SALE", "RETURN", "VOID", "POSTAUTH",
            "FORCEAUTH", "ADJUST", "INQUIRY", "ACTIVATE", "DEACTIVATE", "RELOAD", "VOID SALE", "VOID RETURN", "VOID AUTH",
            "VOID POSTAUTH", "VOID FORCEAUTH", "VOID WITHDRAWAL", "REVERSAL", "WITHDRAWAL", "ISSUE", "CASHOUT", "REPLACE",
            "MERGE", "REPORTLOST", "REDEEM", "VERIFY", "REACTIVATE", "FORCE ISSUE", "FORCE ADD", "UNLOAD", "RENEW",
            "GETCONVERTDETAIL", "CONVERT", "TOKENIZE" };

        public string TransType;
        public string EDCType;
        public string CardType;
        public string PaymentType;
        public string SAFIndicator;
        public string RecordNum;
        public string RefNum;
        public string AuthCode;
        public string ECRRefNum;
        public string ExtData;

        public string ParseTransType(string name)
        {
            return Parse(TransTypes, name);
        }

        public string ParseEDCType(string name)
        {
            return Parse(EDCTypes, name);
        }

        public string ParseCardType(string name)
        {
            return Parse(CardTypes, name);
        }

        public string ParsePaymentType(string name)
        {
            return Parse(PaymentTypes, name);
        }

        // Names may carry trailing spaces; an empty or unknown name means "not set".
        private static string Parse(string[] names, string name)
        {
            string trimmed = name.Trim();
            return Array.IndexOf(names, trimmed) >= 0 ? trimmed : null;
        }
    }
}
