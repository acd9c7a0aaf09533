using System.Text;

namespace IBM.Data.Tools.db2vutlx
{
    /// <summary>
    /// The encoding of the settings XML: the platform's default.
    /// </summary>
    public class SettingsSource
    {
        public static string GetEncodingName()
        {
            // Follows Encoding.Default, so documents written on different machines may declare
            // different encodings.
            return Encoding.Default.WebName;
        }

        public static string GetDeclaration()
        {
            return "<?xml version=\"1.0\" encoding=\"" + GetEncodingName() + "\"?>";
        }
    }
}
