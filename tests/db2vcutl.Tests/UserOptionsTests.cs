/*
 * Checks how user options are built, merged, read and saved. XmlSettingsHelper turns a template of
 * Section and Setting entries into an options document whose elements are named by their node
 * attributes, and merges saved values into it. UserSettingsUtil reads typed values from the loaded
 * options, falls back or fails on absent or bad ones, and saves the document under APPDATA. Each
 * test loads its options through Env.Options or UserSettingsAsDom, replacing whatever the previous
 * test left.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class UserOptionsTests
    {
        /// <summary>
        /// One section holds two int settings; two descriptions carry the NLS: prefix and MaxRows
        /// has a plain one.
        /// </summary>
        const string Template =
            "<userOptions>" +
            "<Section node='DBAccess' description='NLS:TABLES' name='Access'>" +
            "<Setting node='Timeout' description='NLS:VIEWS' name='Timeout' type='int' val='30'/>" +
            "<Setting node='MaxRows' description='Rows' name='MaxRows' type='int' val='100'/>" +
            "</Section>" +
            "</userOptions>";

        [Fact]
        public void CopiesTheTemplateMergesSavedValuesAndSavesThem()
        {
            XmlDocument template = new XmlDocument(), saved, options;
            template.LoadXml(Template);
            Assert.True(XmlSettingsHelper.CopySettingsDocument(template, out options));
            // The copy starts with an XML declaration, and each Section and Setting becomes an
            // element named after its node attribute.
            Assert.Equal(XmlNodeType.XmlDeclaration, options.FirstChild.NodeType);
            XmlElement timeout = (XmlElement)options.SelectSingleNode("/userOptions/DBAccess/Timeout");
            // The NLS: descriptions come out as the display text shown here, and Timeout keeps the
            // template value of 30.
            Assert.Equal("Tables", ((XmlElement)timeout.ParentNode).GetAttribute("description"));
            Assert.Equal("Views", timeout.GetAttribute("description"));
            Assert.Equal("30", timeout.GetAttribute("val"));

            // A second copy of the template plays the saved options: Timeout changes to 45, and
            // MaxRows changes in both description and value.
            XmlSettingsHelper.CopySettingsDocument(template, out saved);
            saved.SelectSingleNode("//Timeout/@val").Value = "45";
            saved.SelectSingleNode("//MaxRows/@description").Value = "Changed";
            saved.SelectSingleNode("//MaxRows/@val").Value = "7";
            Assert.True(XmlSettingsHelper.MergeSettingsNodes(saved, options));
            // The element fetched before the merge changes in place. Timeout takes the saved 45,
            // while MaxRows, whose saved description differs, keeps 100.
            Assert.Equal("45", timeout.GetAttribute("val"));
            Assert.Equal("100", options.SelectSingleNode("//MaxRows/@val").Value);

            string appData = Env.AppData();
            // Called after Env.AppData so the cache location is made under the temporary APPDATA.
            Assert.True(FileUtil.createCacheLocation(false, null));
            UserSettingsUtil.UserSettingsAsDom = options;
            int value;
            Assert.True(UserSettingsUtil.GetTimeout(out value));
            Assert.Equal(45, value);
            // Writes userOptions.xml two folder levels below APPDATA, where the asserts read it
            // back.
            Assert.True(UserSettingsUtil.SaveUserSettings());
            XmlDocument file = new XmlDocument();
            file.Load(Path.Combine(appData, "Fabrikam", "vsnet2005", "userOptions.xml"));
            Assert.Equal("45", file.SelectSingleNode("//Timeout/@val").Value);
        }

        [Fact]
        public void ReadsTheUserOptions()
        {
            // Holds one value for each getter below; UsePrimaryKeys has spaces around "true",
            // FontSize is a decimal and DefaultOwner is empty.
            Env.Options(
                "<DBAccess><Timeout val='45'/><ConnectTimeout val='20'/><SaveUserInfo val='true'/><MaxRows val='500'/>" +
                "<LUW val='PostgreSQL'/><OS390 val='DB2'/><TableTypeFilter val='T,V'/><DefaultOwner val=''/></DBAccess>" +
                "<Editor><StatementSeparator val='@'/></Editor>" +
                "<CodeGen><UsePrimaryKeys val=' true '/></CodeGen>" +
                "<Environment><FontName val='Arial'/><FontSize val='10.5'/></Environment>" +
                "<Settings390><WLMEnv val='WLM1'/><DefaultStayResident val='True'/><DefaultBindOptions val='ISO(CS)'/></Settings390>" +
                "<SettingsLUW><DefaultProcedureScript val='CREATE PROCEDURE'/><Isolation val='UR'/></SettingsLUW>" +
                "<Trace><Level val='3'/></Trace>" +
                "<Debugger><EnableLogging val='true'/><DaemonPort val='4554'/><DaemonHost val='db2host'/><TraceLevel val='1'/></Debugger>");
            int rows;
            bool flag;
            float size;
            string text;
            DbPlatformName platform;
            Assert.True(UserSettingsUtil.GetTimeout(out rows) && rows == 45);
            // Cleared so the connect timeout is read from the options just loaded; the end of this
            // test shows that, once read, the value is kept.
            UserSettingsUtil.ConnectTimeoutSetting = null;
            Assert.True(UserSettingsUtil.GetConnectTimeout(out rows) && rows == 20);
            Assert.True(UserSettingsUtil.GetMaxRows(out rows) && rows == 500);
            Assert.True(UserSettingsUtil.GetSaveUserInfo(out flag) && flag);
            Assert.True(UserSettingsUtil.GetUserPrimaryKeyOption(out flag) && flag);
            Assert.True(UserSettingsUtil.GetStatementSeparator(out text) && text == "@");
            Assert.True(UserSettingsUtil.GetTableTypeFilter(out text) && text == "T,V");
            // An empty value still counts as found, unlike in TryGetAttributeValue.
            Assert.True(UserSettingsUtil.GetDefaultOwner(out text) && text == "");
            Assert.True(UserSettingsUtil.GetFontSize(out size) && size == 10.5f);
            // The name is matched against the LUW and OS390 option values regardless of case. The
            // lower-case name matches LUW and gives UW, "DB2" matches OS390, and a name matching
            // neither fails.
            Assert.True(UserSettingsUtil.GetPlatformName("postgresql", out platform));
            Assert.Equal(DbPlatformName.UW, platform);
            Assert.True(UserSettingsUtil.GetPlatformName("DB2", out platform));
            Assert.Equal(DbPlatformName.OS390, platform);
            Assert.False(UserSettingsUtil.GetPlatformName("Informix", out platform));
            Assert.True(UserSettingsUtil.GetZosWlmEnv(out text) && text == "WLM1");
            Assert.True(UserSettingsUtil.GetDefaultStayResident(out flag) && flag);
            Assert.True(UserSettingsUtil.GetDefaultBindOptions(out text) && text == "ISO(CS)");
            // The UW script comes from SettingsLUW, and NONE has no script.
            Assert.True(UserSettingsUtil.GetDefaultScript(DbPlatformName.UW, ObjectType.SP, out text) && text == "CREATE PROCEDURE");
            Assert.False(UserSettingsUtil.GetDefaultScript(DbPlatformName.NONE, ObjectType.SP, out text));
            Assert.True(UserSettingsUtil.GetPlatformSetting(DbPlatformName.LUW, "Isolation", out text) && text == "UR");
            Assert.True(UserSettingsUtil.GetTraceSetting("Level", out text) && text == "3");
            Assert.True(UserSettingsUtil.GetDebugLogEnabled(out flag) && flag);

            ushort port;
            // Each setter changes the loaded options, so the matching getter returns the new
            // value; the port and trace level come back as ushort.
            Assert.True(UserSettingsUtil.SetDebugDaemonPort("4555"));
            Assert.True(UserSettingsUtil.GetDebugDaemonPort(out port) && port == 4555);
            Assert.True(UserSettingsUtil.SetDebugDaemonHost("otherhost"));
            Assert.True(UserSettingsUtil.GetDebugDaemonHost(out text) && text == "otherhost");
            Assert.True(UserSettingsUtil.SetDebugTraceLevel("2"));
            Assert.True(UserSettingsUtil.GetDebugTraceLevel(out port) && port == 2);

            Env.Options("<DBAccess><ConnectTimeout val='90'/></DBAccess>");
            // Still 20 rather than 90, because the value read earlier is kept until
            // ConnectTimeoutSetting is cleared.
            Assert.True(UserSettingsUtil.GetConnectTimeout(out rows) && rows == 20);
        }

        [Fact]
        public void FallsBackWhenAnOptionIsAbsentOrBad()
        {
            // Each entry is unparsable, empty or out of range, or is missing entirely.
            Env.Options("<DBAccess><Timeout val='soon'/><ConnectTimeout val='soon'/><MaxRowsToRetrieve/></DBAccess>" +
                "<Settings390><DefaultStayResident val=''/></Settings390><Debugger><DaemonPort val='70000'/><EnableLogging val='maybe'/><SessionManagerPort val='-1'/></Debugger>");
            int value;
            ushort port;
            bool flag;
            string text;
            Assert.False(UserSettingsUtil.GetTimeout(out value));
            UserSettingsUtil.ConnectTimeoutSetting = null;
            Assert.False(UserSettingsUtil.GetConnectTimeout(out value));
            // A failed read is not kept, so the second call fails the same way.
            Assert.False(UserSettingsUtil.GetConnectTimeout(out value));
            Assert.False(UserSettingsUtil.GetDefaultStayResident(out flag));
            Assert.False(UserSettingsUtil.GetMaxRows(out value));
            // The missing MaxRows fails but still returns 100, while MaxRowsToRetrieve, present
            // without val, returns -1.
            Assert.Equal(100, value);
            Assert.False(UserSettingsUtil.GetMaxRowsToRetrieve(out value));
            Assert.Equal(-1, value);
            Assert.False(UserSettingsUtil.GetSaveUserInfo(out flag));
            // 70000 is above the ushort maximum of 65535 and -1 is below zero, so both port reads
            // fail.
            Assert.False(UserSettingsUtil.GetDebugDaemonPort(out port));
            Assert.False(UserSettingsUtil.GetSessionManagerPort(out port));
            Assert.False(UserSettingsUtil.GetDebugLogEnabled(out flag));
            Assert.False(UserSettingsUtil.GetDebugSessionTimeout(out value));
            // With no session timeout in the options, setting one fails too.
            Assert.False(UserSettingsUtil.SetDebugSessionTimeout("10"));
            Assert.False(UserSettingsUtil.GetPlatformSetting(DbPlatformName.UW, "", out text));
            // A null name throws instead of returning false.
            Assert.Throws<ArgumentException>(() => UserSettingsUtil.GetTraceSetting(null, out text));
        }
    }
}
