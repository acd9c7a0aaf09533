/*
 * Checks MetadataCache, which writes an object's metadata XML into a per-server cache folder under
 * APPDATA. It also turns metadata XML into a DataSet with a fixed set of columns per object type.
 * Env.AppData points APPDATA at a fresh temporary folder.
 */
using System.Data;
using System.IO;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class MetadataCacheTests
    {
        [Fact]
        public void WritesAnObjectsMetadataIntoTheServersCache()
        {
            string appData = Env.AppData();
            string path = MetadataCache.WriteCacheFile("TABLE", "<TABLE name='T1'/>", "host:50000");
            Assert.Equal("<TABLE name='T1'/>", File.ReadAllText(path));
            // The folder is APPDATA, two fixed levels, server_files, the server with ':' turned
            // into '_', and TABLES for type TABLE. Backslashes are turned into slashes so the
            // split works with either separator.
            Assert.Equal(Path.Combine(appData, "Fabrikam", "vsnet2005", "server_files", "host_50000", "TABLES"), Path.GetDirectoryName(path.Replace('\\', '/')));
            string stem = MetadataCache.GetFileStem(path);
            Assert.StartsWith("TABLE_tmp", stem);
            Assert.Equal(Path.GetFileName(path.Replace('\\', '/')), stem + ".ibmdbtbl");
            // An empty server name writes nothing and returns null.
            Assert.Null(MetadataCache.WriteCacheFile("TABLE", "<TABLE/>", ""));
        }

        [Fact]
        public void ConvertsMetadataXmlToADataSet()
        {
            string stamp;
            DataSet columns = MetadataCache.ConvertXmlStringToDataSet("COLUMN",
                "<TABLE><COLUMNS refreshTimeStamp='2026-12-10 10:00'>" +
                "<COLUMN><COLNAME>ID</COLNAME><UDTYPE>INTEGER</UDTYPE><TABNAME>T1</TABNAME><OTHER>x</OTHER></COLUMN>" +
                "<COLUMN><COLNAME>NAME</COLNAME><TYPENAME>VARCHAR</TYPENAME></COLUMN>" +
                "</COLUMNS></TABLE>", out stamp);
            Assert.Equal("2026-12-10 10:00", stamp);
            // The DataSet is named after the root element, and the out stamp comes from the
            // refreshTimeStamp on COLUMNS.
            Assert.Equal("TABLE", columns.DataSetName);
            DataTable table = columns.Tables["COLUMN"];
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("ID", table.Rows[0]["COLNAME"]);
            // UDTYPE fills TYPENAME. OTHER, which is outside the COLUMN schema, is dropped,
            // leaving 14 columns.
            Assert.Equal("INTEGER", table.Rows[0]["TYPENAME"]);
            Assert.Equal("VARCHAR", table.Rows[1]["TYPENAME"]);
            Assert.False(table.Columns.Contains("OTHER"));
            Assert.Equal(14, table.Columns.Count);

            DataSet indexes = MetadataCache.ConvertXmlStringToDataSet("INDEX",
                "<INDEXES refreshTimeStamp='t1'><INDEX><NAME>IX1</NAME><CREATOR>S1</CREATOR><UNIQUERULE>U</UNIQUERULE></INDEX></INDEXES>", out stamp);
            Assert.Equal("t1", stamp);
            DataRow index = indexes.Tables["INDEX"].Rows[0];
            // NAME and CREATOR land in INDNAME and INDSCHEMA.
            Assert.Equal("IX1", index["INDNAME"]);
            Assert.Equal("S1", index["INDSCHEMA"]);
            Assert.Equal("U", index["UNIQUERULE"]);

            DataSet triggers = MetadataCache.ConvertXmlStringToDataSet("TRIGGER",
                "<TRIGGERS><TRIGGER><TRIGNAME>TR1</TRIGNAME><TRIGEVENT>I</TRIGEVENT></TRIGGER></TRIGGERS>", out stamp);
            Assert.Equal("TR1", triggers.Tables["TRIGGER"].Rows[0]["TRIGNAME"]);
            Assert.Equal(8, triggers.Tables["TRIGGER"].Columns.Count);

            Assert.Null(MetadataCache.ConvertXmlStringToDataSet("COLUMN", "", out stamp));
            // Returns null both for empty text and for XML with no COLUMN rows.
            Assert.Null(MetadataCache.ConvertXmlStringToDataSet("COLUMN", "<TABLE/>", out stamp));
        }
    }
}
