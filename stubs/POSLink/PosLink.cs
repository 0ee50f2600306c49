// Replacement for the POSLink library's PosLink, with the members the program calls. It sends the
// request to the terminal that the program's appSettings name (TerminalHost, TerminalPort, and
// TerminalTimeout in ms) in the plain-text format of Wire.cs, and fills the response from its answer.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;

namespace POSLink
{
    public class PosLink
    {
        public ReportRequest ReportRequest;
        public ReportResponse ReportResponse;

        private readonly object gate = new object();
        private TcpClient client;
        private bool cancelled;

        public ProcessTransResult ProcessTrans()
        {
            if (ReportRequest == null || ReportRequest.TransType == null)
            {
                return new ProcessTransResult(ProcessTransResultCode.ERROR, "The report command is not set.");
            }
            Dictionary<string, string> request = new Dictionary<string, string>();
            foreach (FieldInfo field in typeof(ReportRequest).GetFields())
            {
                request[field.Name] = (string)field.GetValue(ReportRequest);
            }
            TcpClient connection = new TcpClient();
            lock (gate)
            {
                client = connection;
                cancelled = false;
            }
            try
            {
                connection.Connect(ConfigurationManager.AppSettings["TerminalHost"],
                    int.Parse(ConfigurationManager.AppSettings["TerminalPort"]));
                connection.ReceiveTimeout = int.Parse(ConfigurationManager.AppSettings["TerminalTimeout"]);
                NetworkStream stream = connection.GetStream();
                Wire.Write(new StreamWriter(stream, new UTF8Encoding(false)), request);
                Dictionary<string, string> answer = Wire.Read(new StreamReader(stream, Encoding.UTF8));
                if (answer == null)
                {
                    throw new IOException("The terminal closed the connection without answering.");
                }
                ReportResponse response = new ReportResponse();
                foreach (KeyValuePair<string, string> field in answer)
                {
                    FieldInfo target = typeof(ReportResponse).GetField(field.Key);
                    if (target != null)
                    {
                        target.SetValue(response, field.Value);
                    }
                }
                ReportResponse = response;
                return new ProcessTransResult(ProcessTransResultCode.OK, "OK");
            }
            catch (Exception e)
            {
                lock (gate)
                {
                    if (cancelled)
                    {
                        return new ProcessTransResult(ProcessTransResultCode.ERROR, "The transaction was cancelled.");
                    }
                }
                SocketException socketError = e.InnerException as SocketException;
                if (socketError != null && (socketError.SocketErrorCode == SocketError.TimedOut
                    || socketError.SocketErrorCode == SocketError.WouldBlock))
                {
                    return new ProcessTransResult(ProcessTransResultCode.TimeOut, "No answer from the terminal in time.");
                }
                return new ProcessTransResult(ProcessTransResultCode.ERROR, e.Message);
            }
            finally
            {
                lock (gate)
                {
                    client = null;
                }
                connection.Close();
            }
        }

        /// <summary>Ends a ProcessTrans in progress on this PosLink; does nothing when none is.</summary>
        public void CancelTrans()
        {
            lock (gate)
            {
                if (client != null)
                {
                    cancelled = true;
                    client.Close();
                }
            }
        }
    }
}
