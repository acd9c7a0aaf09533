/*
 * Round-trips connection settings, platform attributes and object filters through
 * ConnectionXmlSerializer, and checks its parsers for version strings, platform names, parameter
 * directions and object type keywords. Settings are written to DATACONNECTION elements under a
 * DATACONNECTIONS root and read back twice, once from the node and once from its OuterXml text,
 * and both reads must give the same values. The expected strings fix the pairing between enum
 * values and the keywords stored in XML, so a change on either side fails here.
 */
using System.Data;
using System.Xml;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class ConnectionXmlTests
    {
        /// <summary>
        /// WriteConnectionInfo fills the node passed by ref, and the helper appends it to the root
        /// only afterwards, so the connection names come back in write order.
        /// </summary>
        static XmlNode Write(XmlDocument doc, ConnectionSettings db)
        {
            XmlNode node = doc.CreateElement("DATACONNECTION");
            ConnectionXmlSerializer.WriteConnectionInfo(doc, db, ref node);
            doc.DocumentElement.AppendChild(node);
            return node;
        }

        [Fact]
        public void WritesAndReadsConnectionSettings()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<DATACONNECTIONS/>");
            ConnectionSettings db = new ConnectionSettings("conn1", "SAMPLE", "IBM.Data.DB2", 30, true, "host:50000", "user", "pw", "OWNER", DbPlatformName.OS390, DbPlatformVersion.DB_VERSION_7, "database=SAMPLE", "PKG", "BLD");
            db.DefaultSchema = "SCHEMA1";
            XmlNode node = Write(doc, db);
            // The six-argument constructor gives an online connection, and IsOnline has to survive
            // both read paths. conn1, made with the full constructor, must read back offline.
            XmlNode online = Write(doc, new ConnectionSettings("conn2", "OTHER", "", "", "", true));
            Assert.True(ConnectionXmlSerializer.ReadConnectionInfo(online).IsOnline);
            Assert.True(ConnectionXmlSerializer.ParseConnectionInfo(online.OuterXml).IsOnline);

            // The node read and the text parse must agree on every field.
            foreach (ConnectionSettings read in new[] { ConnectionXmlSerializer.ReadConnectionInfo(node), ConnectionXmlSerializer.ParseConnectionInfo(node.OuterXml) })
            {
                Assert.Equal("conn1", read.ConnName);
                Assert.Equal("SAMPLE", read.DatabaseAliasName);
                Assert.Equal("host:50000", read.ServerName);
                Assert.Equal("IBM.Data.DB2", read.DbType);
                Assert.Equal(30, read.Timeout);
                Assert.True(read.Prefetch);
                Assert.Equal("user", read.UserName);
                Assert.Equal("pw", read.Password);
                Assert.Equal("database=SAMPLE", read.ConnString);
                Assert.Equal(DbPlatformName.OS390, read.PlatformName);
                Assert.Equal(DbPlatformVersion.DB_VERSION_7, read.PlatformVersion);
                Assert.Equal("OWNER", read.DefaultOwner);
                Assert.Equal("PKG", read.PackageOwner);
                Assert.Equal("BLD", read.BuildOwner);
                // DefaultSchema was set after construction, so this checks that the writer stores
                // it as well.
                Assert.Equal("SCHEMA1", read.DefaultSchema);
                Assert.False(read.IsOnline);
            }
            // Names come back in document order, and an empty string gives an empty list rather
            // than an exception.
            Assert.Equal(new object[] { "conn1", "conn2" }, ConnectionXmlSerializer.GetConnectionNames(doc.OuterXml).ToArray());
            Assert.Empty(ConnectionXmlSerializer.GetConnectionNames(""));
        }

        [Fact]
        public void PlatformAttributesAndOwnerPadding()
        {
            XmlDocument doc = new XmlDocument();
            // The element already has DBPLATFORMNAME UW, and SetPlatformAttribute is expected to
            // replace it with AS400 and to add DBPLATFORMVERSION.
            doc.LoadXml("<DATACONNECTION DBPLATFORMNAME='UW'/>");
            XmlNode node = doc.DocumentElement;
            ConnectionXmlSerializer.SetPlatformAttribute(doc, "AS400", "DB_VERSION_5", ref node);
            Assert.Equal("AS400", ConnectionXmlSerializer.GetPlatformNameAttribute(node));
            Assert.Equal("DB_VERSION_5", node.Attributes["DBPLATFORMVERSION"].Value);

            string schema = "ADMIN";
            ConnectionSettings zos6 = new ConnectionSettings("c", "a", "u", "p", "", DbPlatformName.OS390, DbPlatformVersion.DB_VERSION_6, "", true);
            // For OS390 at version 6 the owner is padded with spaces to 18 characters. At version
            // 8 it stays "ADMIN", and a null connection gives false.
            Assert.True(ConnectionXmlSerializer.TryPadOwnerName(zos6, ref schema));
            Assert.Equal("ADMIN".PadRight(18), schema);
            schema = "ADMIN";
            ConnectionSettings zos8 = new ConnectionSettings("c", "a", "u", "p", "", DbPlatformName.OS390, DbPlatformVersion.DB_VERSION_8, "", true);
            Assert.True(ConnectionXmlSerializer.TryPadOwnerName(zos8, ref schema));
            Assert.Equal("ADMIN", schema);
            Assert.False(ConnectionXmlSerializer.TryPadOwnerName(null, ref schema));
        }

        [Fact]
        public void ParsesNamesAndKeywords()
        {
            // "09.07.0000", the shape ServerVersion produces, maps to DB_VERSION_9. A major
            // version with no enum value, such as 15, gives NONE.
            Assert.Equal(DbPlatformVersion.DB_VERSION_9, ConnectionXmlSerializer.ParseDbVersion("09.07.0000"));
            Assert.Equal(DbPlatformVersion.NONE, ConnectionXmlSerializer.ParseDbVersion("15.20.0000"));
            // ParsePlatformName takes the keyword LUW, and the enum name UW gives NONE.
            // ParseFullPlatformName takes full names such as LINUX.
            Assert.Equal(DbPlatformName.UW, ConnectionXmlSerializer.ParsePlatformName("LUW"));
            Assert.Equal(DbPlatformName.NONE, ConnectionXmlSerializer.ParsePlatformName("UW"));
            Assert.Equal(DbPlatformName.LINUX, ConnectionXmlSerializer.ParseFullPlatformName("LINUX"));
            // "inout" maps to InputOutput, and "ColumnMarker" maps to ReturnValue.
            Assert.Equal(ParameterDirection.InputOutput, ConnectionXmlSerializer.ParseParameterDirection("inout"));
            Assert.Equal(ParameterDirection.ReturnValue, ConnectionXmlSerializer.ParseParameterDirection("ColumnMarker"));
            // PROCEDURE parses to SP while FUNCTION parses to NONE, yet UDF is written as
            // FUNCTION.
            Assert.Equal(ObjectType.SP, ConnectionXmlSerializer.ParseObjectType("PROCEDURE"));
            Assert.Equal(ObjectType.NONE, ConnectionXmlSerializer.ParseObjectType("FUNCTION"));
            Assert.Equal("PROCEDURE", ConnectionXmlSerializer.GetObjectTypeKeyword(ObjectType.SP));
            Assert.Equal("FUNCTION", ConnectionXmlSerializer.GetObjectTypeKeyword(ObjectType.UDF));
            // "Indexes" matches the text of key INDEXS in the CNLS catalog. SCHEMA has no plural
            // name and gives an empty string.
            Assert.Equal("Indexes", ConnectionXmlSerializer.GetObjectTypePluralName(ObjectType.INDEX));
            Assert.Equal("", ConnectionXmlSerializer.GetObjectTypePluralName(ObjectType.SCHEMA));
        }

        [Fact]
        public void FindsAConfigEntry()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<command><handler>Refresh</handler><empty/></command>");
            // The entry's node is the element that was searched, not the child, and its name is
            // the child's text.
            NamedNode entry = ConnectionXmlSerializer.FindConfigEntry(doc.DocumentElement, "handler");
            Assert.Same(doc.DocumentElement, entry.Node);
            Assert.Equal("Refresh", entry.Name);
            // A child with empty text gives null, just as a missing child does.
            Assert.Null(ConnectionXmlSerializer.FindConfigEntry(doc.DocumentElement, "empty"));
            Assert.Null(ConnectionXmlSerializer.FindConfigEntry(doc.DocumentElement, "missing"));
        }

        [Fact]
        public void WritesAndReadsAFilter()
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.AppendChild(doc.CreateElement("FILTER"));
            ObjectFilter filter = new ObjectFilter();
            // Mode AND and the system-schema flag are set, but UseFilter is not, and it must read
            // back false.
            filter.Mode = FilterMode.AND;
            filter.ExcludeSystemSchemas = true;
            // A LIKE criterion with two values, which must come back in the same order.
            filter.AddFilter(FilterType.SCHEMA, "LIKE", new System.Collections.ArrayList { "DB2%", "APP" });
            filter.AddFilter(FilterType.NAME, "=", new System.Collections.ArrayList { "T1" });
            ConnectionXmlSerializer.WriteCacheFilter(doc, filter, ref node);

            ObjectFilter read = ConnectionXmlSerializer.ReadCacheFilter(doc.DocumentElement);
            Assert.Equal(FilterMode.AND, read.Mode);
            Assert.True(read.ExcludeSystemSchemas);
            Assert.False(read.UseFilter);
            Assert.Equal(2, read.FilterElements.Count);
            FilterElement first = (FilterElement)read.FilterElements[0];
            Assert.Equal(FilterType.SCHEMA, first.FilterType);
            Assert.Equal("LIKE", first.Criteria);
            Assert.Equal(new object[] { "DB2%", "APP" }, first.Values.ToArray());
            Assert.Equal(FilterType.NAME, ((FilterElement)read.FilterElements[1]).FilterType);
            // An empty FILTER element reads as mode OR.
            Assert.Equal(FilterMode.OR, ConnectionXmlSerializer.ReadCacheFilter(doc.CreateElement("FILTER")).Mode);
        }
    }
}
