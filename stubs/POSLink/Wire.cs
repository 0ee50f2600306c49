// Part of the stand-ins for the POSLink library and the payment terminal: the plain-text message
// format between them. A message is one Name=Value line a field, ended by a blank line; values are
// percent-encoded, since ExtData may hold line breaks.
using System;
using System.Collections.Generic;
using System.IO;

namespace POSLink
{
    internal static class Wire
    {
        public static void Write(TextWriter writer, IDictionary<string, string> fields)
        {
            foreach (KeyValuePair<string, string> field in fields)
            {
                writer.Write(field.Key + "=" + Uri.EscapeDataString(field.Value ?? "") + "\n");
            }
            writer.Write("\n");
            writer.Flush();
        }

        /// <summary>Reads one message; null when the other side closed before sending one.</summary>
        public static Dictionary<string, string> Read(TextReader reader)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            string line;
            while ((line = reader.ReadLine()) != null && line.Length > 0)
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    fields[line.Substring(0, eq)] = Uri.UnescapeDataString(line.Substring(eq + 1));
                }
            }
            return line == null ? null : fields;
        }
    }
}
