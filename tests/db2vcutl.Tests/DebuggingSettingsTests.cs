/*
 * Checks DebuggingSettings, which keeps debugger settings as XML under a DebuggingInfo root
 * together with a DATACONNECTION element. Values set through the setters are written by asXML and
 * read back by the string constructor. The has… methods tell set values from defaults, and the
 * getters return defaults when nothing is set. The tests also cover how the routine name is
 * quoted, how the connection string and provider come from the connection XML, how the daemon host
 * falls back to a local address, and which XML is rejected.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class DebuggingSettingsTests
    {
        const string Connection = "<DATACONNECTION DBCONNNAME='c1' DBTYPE='IBM.Data.DB2' DBCONNSTRING='database=sample' DBPLATFORMNAME='OS390' DBPLATFORMVERSION='DB_VERSION_8'/>";

        [Fact]
        public void SetsReadsAndRemovesSettings()
        {
            DebuggingSettings settings = new DebuggingSettings();
            // Defaults when nothing is set: session timeout 60, maximum variable length 80 and
            // DefaultDaemonPort, while hasDebuggerDaemonPort stays false.
            Assert.Equal(60L, settings.getSessionTimeout());
            Assert.Equal(80L, settings.getMaxVariableLength());
            Assert.False(settings.hasDebuggerDaemonPort());
            Assert.Equal(DebuggingSettings.DefaultDaemonPort, settings.getDebuggerDaemonPort());

            settings.setSessionTimeout(120);
            settings.setMaxVariableLength(255);
            settings.setDebuggerDaemonPort(5000);
            settings.setSessionID(42);
            settings.setStartEventName("start");
            settings.setImplementationName(DebuggingSettings.UnifiedDebuggerImplementation);
            settings.setMode(DebuggingSettings.ProcedureMode);
            settings.setTraceLevel(3);
            // The routine name contains a double quote, so that the quoting is checked when it is
            // read back.
            settings.setRoutineName("my\"proc");
            settings.setRoutineSchema("S1");

            // Round trip: asXML writes the settings and the string constructor parses them back.
            DebuggingSettings read = new DebuggingSettings(settings.asXML());
            Assert.Equal(120L, read.getSessionTimeout());
            Assert.Equal(255L, read.getMaxVariableLength());
            Assert.True(read.hasDebuggerDaemonPort());
            Assert.Equal(5000, read.getDebuggerDaemonPort());
            Assert.True(read.hasSessionID());
            Assert.Equal(42, read.getSessionID());
            Assert.Equal("start", read.getStartEventName());
            // No stop event was set, so it is still reported absent after the round trip.
            Assert.False(read.hasStopEventName());
            Assert.Equal("UnifiedDebugger", read.getImplementationName());
            Assert.Equal("Procedure", read.getMode());
            Assert.Equal(3, read.getTraceLevel());
            Assert.Equal(DebuggingSettings.DefaultTraceLevel, new DebuggingSettings().getTraceLevel());
            // A trace level that is not a number falls back to DefaultTraceLevel.
            Assert.Equal(DebuggingSettings.DefaultTraceLevel, new DebuggingSettings("<DebuggingInfo><TraceLevel>high</TraceLevel></DebuggingInfo>").getTraceLevel());
            // Schema and name are each wrapped in double quotes with inner quotes doubled, then
            // joined by a dot. S1 and my"proc give "S1"."my""proc".
            Assert.Equal("\"S1\".\"my\"\"proc\"", read.getRoutineNameAndSchema());

            read.removeDebuggerDaemonPort();
            Assert.False(read.hasDebuggerDaemonPort());
            // A null schema leaves only the quoted name, with no dot.
            read.setRoutineSchema(null);
            Assert.Equal("\"my\"\"proc\"", read.getRoutineNameAndSchema());
            // An empty host counts as not set.
            read.setDebuggerDaemonHost("");
            Assert.False(read.hasDebuggerDaemonHost());
        }

        [Fact]
        public void HoldsTheConnection()
        {
            DebuggingSettings settings = new DebuggingSettings();
            Assert.Null(settings.getConnectionXml());
            // Without connection XML, the connection string and provider are kept on their own.
            settings.setConnectionString("database=other");
            settings.setProviderName("IBM.Data.DB2");
            Assert.Equal("database=other", settings.getConnectionString());

            settings.setConnectionXml(Connection);
            // Setting the connection twice replaces the DATACONNECTION rather than adding a second
            // one.
            settings.setConnectionXml(Connection);
            Assert.Single(settings.getConnectionXml().OwnerDocument.SelectNodes("//DATACONNECTION"));
            // After the XML is set, the connection string comes from its DBCONNSTRING and the
            // earlier database=other is gone. A later setConnectionString still takes effect.
            Assert.Equal("database=sample", settings.getConnectionString());
            Assert.Equal("IBM.Data.DB2", settings.getProviderName());
            Assert.Contains("DBCONNNAME=\"c1\"", settings.getConnectionXmlAsString());
            DbPlatformName name;
            DbPlatformVersion version;
            settings.getPlatformNameAndVersion(out name, out version);
            Assert.Equal(DbPlatformName.OS390, name);
            Assert.Equal(DbPlatformVersion.DB_VERSION_8, version);
            settings.setConnectionString("database=changed");
            Assert.Equal("database=changed", settings.getConnectionString());
        }

        [Fact]
        public void ResolvesTheDaemonHost()
        {
            DebuggingSettings settings = new DebuggingSettings();
            // With no host set, the host is one of this machine's IP addresses, the same value
            // AlternateHost gives.
            string host = settings.getDebuggerDaemonHost();
            Assert.Contains(IPAddress.Parse(host), Dns.GetHostAddresses(Dns.GetHostName()));
            Assert.Equal(host, settings.AlternateHost);

            settings.setDebuggerDaemonHost("127.0.0.1");
            settings.AlternateHost = "db2client";
            Assert.Equal("db2client", settings.getDebuggerDaemonHost());
            settings.setDebuggerDaemonHost("db2host");
            Assert.True(settings.hasDebuggerDaemonHost());
            Assert.Equal("db2host", settings.getDebuggerDaemonHost());
        }

        [Fact]
        public void RejectsUnexpectedXml()
        {
            // A root other than DebuggingInfo, null text, and connection XML whose element is not
            // DATACONNECTION each throw ArgumentException.
            Assert.Throws<ArgumentException>(() => new DebuggingSettings("<Settings/>"));
            Assert.Throws<ArgumentException>(() => new DebuggingSettings((string)null));
            DebuggingSettings settings = new DebuggingSettings();
            Assert.Throws<ArgumentException>(() => settings.setConnectionXml("<CONNECTION/>"));
            Assert.Throws<ArgumentException>(() => settings.setConnectionXml(null));
        }
    }
}
