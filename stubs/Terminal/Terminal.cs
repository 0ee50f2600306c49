// Stand-in for the payment terminal (a device), not a model of one. `Terminal.exe PORT BATCHFILE`
// listens on 127.0.0.1:PORT and answers each report request, in the format of stubs/POSLink/Wire.cs,
// over the transactions stored in BATCHFILE: a CSV with a header row and the columns EDC type, card
// type, payment type, amount in cents, ref num, auth code, ECR ref num, timestamp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using POSLink;

namespace Terminal
{
    internal static class Program
    {
        // Batch values, and the names the report response gives their Count and Amount fields.
        private static readonly Dictionary<string, string> EDCFields = new Dictionary<string, string>
        {
            { "CREDIT", "Credit" }, { "DEBIT", "Debit" }, { "EBT", "EBT" }, { "GIFT", "Gift" },
            { "LOYALTY", "Loyalty" }, { "CASH", "Cash" }, { "CHECK", "CHECK" }
        };
        private static readonly Dictionary<string, string> CardFields = new Dictionary<string, string>
        {
            { "VISA", "Visa" }, { "MASTERCARD", "MasterCard" }, { "AMEX", "AMEX" }, { "DISCOVER", "Discover" },
            { "DINERCLUB", "Diners" }, { "JCB", "JCB" }, { "ENROUTE", "enRoute" }
        };

        private static void Main(string[] args)
        {
            string batchFile = args[1];
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Terminal listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(state => Serve(client, batchFile));
            }
        }

        private static void Serve(TcpClient client, string batchFile)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                    StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
                    Dictionary<string, string> request;
                    while ((request = Wire.Read(reader)) != null)
                    {
                        Wire.Write(writer, Answer(request, File.ReadAllLines(batchFile)));
                    }
                }
                catch (IOException)
                {
                    // The program went away mid-message.
                }
            }
        }

        private static Dictionary<string, string> Answer(Dictionary<string, string> request, string[] batch)
        {
            Dictionary<string, string> answer = new Dictionary<string, string>();
            answer["ResultCode"] = "000000";
            answer["ResultTxt"] = "OK";
            answer["ReportType"] = request["TransType"];
            answer["EDCType"] = request["EDCType"];
            answer["CardType"] = request["CardType"];
            answer["PaymentType"] = request["PaymentType"];
            answer["ExtData"] = request["ExtData"];

            string edcType = request["EDCType"] == "ALL" ? "" : request["EDCType"];
            List<string[]> records = batch.Skip(1).Select(line => line.Split(','))
                .Where(r => r.Length >= 8 && Matches(edcType, r[0]) && Matches(request["CardType"], r[1])
                    && Matches(request["PaymentType"], r[2]) && Matches(request["RefNum"], r[4])
                    && Matches(request["AuthCode"], r[5]) && Matches(request["ECRRefNum"], r[6]))
                .ToList();
            answer["TotalRecord"] = records.Count.ToString();
            foreach (KeyValuePair<string, string> edc in EDCFields)
            {
                Total(answer, edc.Value, records.Where(r => r[0] == edc.Key).ToList());
            }
            foreach (KeyValuePair<string, string> card in CardFields)
            {
                Total(answer, card.Value, records.Where(r => r[1] == card.Key).ToList());
            }

            // RecordNum counts the matching records from 1.
            int number;
            if (int.TryParse(request["RecordNum"], out number) && number >= 1 && number <= records.Count)
            {
                string[] record = records[number - 1];
                answer["RecordNumber"] = number.ToString();
                answer["EDCType"] = record[0];
                answer["CardType"] = record[1];
                answer["PaymentType"] = record[2];
                answer["ApprovedAmount"] = record[3];
                answer["RefNum"] = record[4];
                answer["AuthCode"] = record[5];
                answer["ECRRefNum"] = record[6];
                answer["Timestamp"] = record[7];
            }
            return answer;
        }

        private static void Total(Dictionary<string, string> answer, string name, List<string[]> records)
        {
            answer[name + "Count"] = records.Count.ToString();
            answer[name + "Amount"] = records.Sum(r => long.Parse(r[3])).ToString();
        }

        // An empty filter matches every record.
        private static bool Matches(string wanted, string value)
        {
            return wanted.Length == 0 || wanted == value;
        }
    }
}
