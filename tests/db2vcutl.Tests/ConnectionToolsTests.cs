/*
 * Exercises Db2ConnectionTools against a server on localhost holding the database sample, reached
 * through the DB2 stub provider. The tests cover column names and types of a query, server
 * information mapped through the user options set by Env.Options, and the reporting of a refused
 * login or an unreachable server, including credential stripping. They also check the helpers that
 * quote and escape names and that pick catalog column names by object type and platform.
 */
using System.Collections;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class ConnectionToolsTests
    {
        static ConnectionSettings Sample(string password)
        {
            // By the asserts in ConnectionXmlTests, the arguments are connection name, alias,
            // provider, timeout 5, prefetch off, server, user, password, an empty default owner,
            // no platform or version, the connection string and two empty owners. The password is
            // repeated inside the connection string so that stripping has something to remove.
            return new ConnectionSettings("conn", "sample", "IBM.Data.DB2", 5, false, "localhost", "db2inst1", password, "", DbPlatformName.NONE, DbPlatformVersion.NONE, "database=sample;Password=" + password + ";user Id=db2inst1", "", "");
        }

        [Fact]
        public void ColumnNamesAndTypesOfAQuery()
        {
            ArrayList names, types;
            // The stub reader reports PostgreSQL's type names, so "integer" and "character
            // varying(8)" are expected here.
            Assert.True(Db2ConnectionTools.TryGetColumnNames(Sample("db2inst1"), "select 1 as id, 'x'::varchar(8) as name", out names, out types));
            Assert.Equal(new object[] { "id", "name" }, names.ToArray());
            Assert.Equal(new object[] { "integer", "character varying(8)" }, types.ToArray());
        }

        [Fact]
        public void ABadQueryGivesTheErrorDetail()
        {
            ArrayList names, types;
            string error;
            // This overload takes the database, user and password directly, and the server's
            // message, which names the missing table, is passed back in error.
            Assert.False(Db2ConnectionTools.ReadColumnNamesAndTypes("sample", "db2inst1", "db2inst1", "select * from no_such_table", out names, out types, out error));
            Assert.Contains("no_such_table", error);
            // An empty query and a null connection each give false rather than an exception.
            Assert.False(Db2ConnectionTools.ReadColumnNamesAndTypes("sample", "db2inst1", "db2inst1", "", out names, out types, out error));
            Assert.False(Db2ConnectionTools.TryGetColumnNames(null, "select 1", out names, out types));
        }

        [Fact]
        public void ServerInfoIsMappedByTheUserOptions()
        {
            DbPlatformName name;
            DbPlatformVersion version;
            string info, detail;
            // The options map the first word of the server's version() text, PostgreSQL, to the
            // LUW keyword, and the platform is expected to come back as UW.
            Env.Options("<DBAccess><Timeout val='30'/><LUW val='PostgreSQL'/></DBAccess>");
            Assert.True(Db2ConnectionTools.TryGetServerInfoDetailed(Sample("db2inst1"), out name, out version, out info, out detail));
            Assert.Equal(DbPlatformName.UW, name);
            // info is the connection string rebuilt from the settings in a fixed key order
            // (server, database, Connect Timeout, user Id, password), not the Sample's own string.
            Assert.Equal("server=localhost;database=sample;Connect Timeout=5;user Id=db2inst1;password=db2inst1", info);
            Assert.Equal("", detail);
            Assert.True(Db2ConnectionTools.TryGetServerInfo(Sample("db2inst1"), out name, out version, out info));

            // With no mapping in the options, TryGetServerInfo fails and leaves the platform name
            // NONE.
            Env.Options("<DBAccess/>");
            Assert.False(Db2ConnectionTools.TryGetServerInfo(Sample("db2inst1"), out name, out version, out info));
            Assert.Equal(DbPlatformName.NONE, name);
        }

        [Fact]
        public void ARefusedLoginStripsTheCredentials()
        {
            DbPlatformName name;
            DbPlatformVersion version;
            string info, detail;
            Assert.False(Db2ConnectionTools.TryGetServerInfoDetailed(Sample("wrong"), out name, out version, out info, out detail));
            // detail carries the stub's DB2Error fields, so a refused login shows native error
            // -30082, source IBM.Data.DB2 and SQLSTATE 08001.
            Assert.Contains(": -30082: IBM.Data.DB2: 08001", detail);

            ConnectionSettings db = Sample("wrong");
            string error = null;
            // On a refused login the user and password are cleared both from the settings and from
            // the connection string, "database=sample;Password=…;user Id=…" becoming
            // "database=sample". The error starts with the connection name, 0 and the catalog's
            // GeneralError text.
            Assert.False(Db2ConnectionTools.TryStripCredentials(ref db, ref error));
            Assert.StartsWith("conn:0: General error: ", error);
            Assert.Equal("", db.UserName);
            Assert.Equal("", db.Password);
            Assert.Equal("database=sample", db.ConnString);

            // Port 1 on localhost gives an unreachable server (-30081) rather than a refused
            // login, and the user name is expected to stay.
            db = new ConnectionSettings("far", "sample", "IBM.Data.DB2", 5, false, "localhost:1", "db2inst1", "x", "", DbPlatformName.NONE, DbPlatformVersion.NONE, "database=sample;user Id=db2inst1", "", "");
            Assert.False(Db2ConnectionTools.TryStripCredentials(ref db, ref error));
            Assert.Contains("-30081", error);
            Assert.Equal("db2inst1", db.UserName);
        }

        [Fact]
        public void QuotesNames()
        {
            // TrimAndQuote trims the outer spaces, doubles each inner double quote and wraps the
            // result in double quotes.
            string text = "  my \"table\" ";
            Db2ConnectionTools.TrimAndQuote(ref text);
            Assert.Equal("\"my \"\"table\"\"\"", text);
            text = "O'Neil's";
            Db2ConnectionTools.EscapeSingleQuotes(ref text);
            Assert.Equal("O''Neil''s", text);

            string schema, name;
            // On OS390 procedures use PROCSCHEMA and PROCNAME, and on LINUX the name column is
            // SPECIFICNAME. A UDF on platform NONE gets no schema column.
            Db2ConnectionTools.GetCatalogColumnNames(ObjectType.SP, DbPlatformName.OS390, out schema, out name);
            Assert.Equal("PROCSCHEMA", schema);
            Assert.Equal("PROCNAME", name);
            Db2ConnectionTools.GetCatalogColumnNames(ObjectType.SP, DbPlatformName.LINUX, out schema, out name);
            Assert.Equal("SPECIFICNAME", name);
            Db2ConnectionTools.GetCatalogColumnNames(ObjectType.UDF, DbPlatformName.NONE, out schema, out name);
            Assert.Null(schema);
        }
    }
}
