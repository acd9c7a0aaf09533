// Stand-in for IBM's DB2 .NET provider: its message catalog, in English.
using System.Collections.Generic;

namespace IBM.Data.DB2
{
    public class CNLS
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "GeneralError", "General error" },
            { "TestConnectionFailed", "Test connection failed" },
            { "TestConnectionSucceeded", "Test connection succeeded" },
            { "NMP_DAWIZARD_CONPAGE_CAPTION", "Connection" },
            { "DB2VDBTK_NO_LOCAL_IP_ADDRESS", "This machine has no IP address" },
            { "TABLES", "Tables" },
            { "VIEWS", "Views" },
            { "TRIGGERS", "Triggers" },
            { "INDEXS", "Indexes" },
            { "SPS", "Procedures" },
            { "FUNCTIONS", "Functions" },
        };

        // A key with no text comes back as it is
        public static string loadString(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
