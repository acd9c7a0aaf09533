using System;

namespace IBM.Data.Tools.db2vutlx
{
    /// <summary>
    /// Finds the DB2 install folder.
    /// </summary>
    public class ToolsInstallLocator
    {
        public static string GetInstallLocation()
        {
            return Environment.GetEnvironmentVariable("DB2PATH");
        }
    }
}
