using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IBM.Data.Tools.Config.Tests
{
    // The user options the add-in loads, and an APPDATA of the test's own
    static class Env
    {
        public static void Options(string body)
        {
            // The body is wrapped in the userOptions root, so an empty body gives options with no
            // settings.
            UserSettingsUtil.UserSettingsAsXml = "<userOptions>" + body + "</userOptions>";
        }

        public static string AppData()
        {
            // Each call makes a new folder under temp and points APPDATA at it, so tests never
            // share files. APPDATA is not restored.
            string dir = Path.Combine(Path.GetTempPath(), "db2vcutl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("APPDATA", dir);
            return dir;
        }
    }
}
