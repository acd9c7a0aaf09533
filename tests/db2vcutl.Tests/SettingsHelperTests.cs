/*
 * Checks XmlSettingsHelper. It stores and reads settings under a ToolsSettings element, either for
 * one connection or for the whole DATACONNECTIONS document. It also has small helpers for XML
 * loading, XPath reads and escaping.
 */
using System.Xml;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class SettingsHelperTests
    {
        [Fact]
        public void StoresSettingsPerConnectionAndForAll()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<DATACONNECTIONS><DATACONNECTION DBCONNNAME='my \"db\"'/><DATACONNECTION DBCONNNAME='other'/></DATACONNECTIONS>");
            string value;
            // The connection name holds double quotes, and the lookup must still find it. Saving
            // twice replaces the value, so only one Schema node remains.
            Assert.True(XmlSettingsHelper.TrySaveConnectionValue("Schema", "my \"db\"", "S1", ref doc));
            Assert.True(XmlSettingsHelper.TrySaveConnectionValue("Schema", "my \"db\"", "S2", ref doc));
            Assert.True(XmlSettingsHelper.TryReadConnectionValue("Schema", "my \"db\"", doc, out value));
            Assert.Equal("S2", value);
            Assert.Single(doc.SelectNodes("//ToolsSettings/Schema"));
            // "other" has no saved value.
            Assert.False(XmlSettingsHelper.TryReadConnectionValue("Schema", "other", doc, out value));
            // Fails for an unknown connection and for an empty value.
            Assert.False(XmlSettingsHelper.TrySaveConnectionValue("Schema", "missing", "S", ref doc));
            Assert.False(XmlSettingsHelper.TrySaveConnectionValue("Schema", "other", "", ref doc));

            Assert.True(XmlSettingsHelper.TrySetConnectionValue("Refresh", "5", ref doc));
            Assert.True(XmlSettingsHelper.TryReadSettingValue("Refresh", doc, out value));
            Assert.Equal("5", value);
            // TrySetConnectionValue writes under a ToolsSettings child of the root, where it
            // applies to every connection.
            Assert.Equal("5", doc.SelectSingleNode("DATACONNECTIONS/ToolsSettings/Refresh").InnerText);
            Assert.False(XmlSettingsHelper.TryReadSettingValue("Other", doc, out value));
        }

        [Fact]
        public void ReadsAndWritesXmlText()
        {
            const string xml = "<TABLE refreshTimeStamp='2026-12-10' name='T1'><COLUMNS><COLUMN>ID</COLUMN><COLUMN>NAME</COLUMN></COLUMNS></TABLE>";
            XmlDocument doc;
            Assert.True(XmlSettingsHelper.TryLoadXml(xml, out doc));
            Assert.False(XmlSettingsHelper.TryLoadXml("<broken", out doc));
            // Reloaded, because the failed call above overwrote doc through its out parameter.
            XmlSettingsHelper.TryLoadXml(xml, out doc);
            // The path is relative to the root element, and only the first COLUMN's text comes
            // back.
            Assert.Equal("ID", XmlSettingsHelper.ReadXmlNodeText(xml, "COLUMNS/COLUMN"));
            Assert.Null(XmlSettingsHelper.ReadXmlNodeText(xml, ""));
            // The texts of all nodes below COLUMNS run together.
            Assert.Equal("IDNAME", XmlSettingsHelper.SelectNodeText(doc, "COLUMNS"));
            // Returns the outer XML of the first match's parent, or null when nothing matches.
            Assert.Equal("<COLUMNS><COLUMN>ID</COLUMN><COLUMN>NAME</COLUMN></COLUMNS>", XmlSettingsHelper.SelectParentOuterXml(doc, "//COLUMN"));
            Assert.Null(XmlSettingsHelper.SelectParentOuterXml(doc, "//INDEX"));
            Assert.Equal("NAME", XmlSettingsHelper.SelectNodeValue(doc, "/TABLE/COLUMNS/COLUMN[2]"));
            Assert.Equal(2, XmlSettingsHelper.SelectNodeList(doc, "//COLUMN").Count);
            Assert.Equal("T1", XmlSettingsHelper.GetAttributeValueFromXml(xml, "name"));
            Assert.Null(XmlSettingsHelper.GetAttributeValueFromXml("<broken", "name"));

            string value;
            XmlElement empty = doc.CreateElement("X");
            empty.SetAttribute("a", "");
            // An attribute that exists but is empty counts as missing.
            Assert.False(XmlSettingsHelper.TryGetAttributeValue(empty, "a", out value));
            Assert.True(XmlSettingsHelper.TryGetAttributeValue(doc.DocumentElement, "name", out value));
            Assert.True(XmlSettingsHelper.TryGetRefreshTimeStamp(xml, out value));
            Assert.Equal("2026-12-10", value);
            Assert.False(XmlSettingsHelper.TryGetRefreshTimeStamp("<TABLE/>", out value));

            string text = "a  <b> & \"c\" 'd'";
            Assert.True(XmlSettingsHelper.EscapeXmlText(ref text));
            // Of the two spaces, the second becomes &#160;. Angle brackets, ampersands and both
            // kinds of quote become entities.
            Assert.Equal("a &#160;&lt;b&gt; &amp; &quot;c&quot; &apos;d&apos;", text);
            XmlSettingsHelper.GetQuoteForValue("say \"hi\"", out value);
            // A value holding a double quote gets single quotes; any other value gets double
            // quotes.
            Assert.Equal("'", value);
            XmlSettingsHelper.GetQuoteForValue("plain", out value);
            Assert.Equal("\"", value);
        }
    }
}
