/*
 * Checks ServerCatalog, which builds SERVERS and DATABASES DataSets from enumerator results, reads
 * values out of SERVERS XML, and resolves host names and timestamps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Net;
using IBM.Data.DB2.DB2Enumerator;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class ServerCatalogTests
    {
        /// <summary>
        /// Collects the HOSTNAME of each SERVER row after checking that the set is named SERVERS.
        /// </summary>
        static object[] HostNames(DataSet set)
        {
            Assert.Equal("SERVERS", set.DataSetName);
            List<object> names = new List<object>();
            foreach (DataRow row in set.Tables["SERVER"].Rows)
                names.Add(row["HOSTNAME"]);
            return names.ToArray();
        }

        [Fact]
        public void BuildsDataSetsOfInstancesAndDatabases()
        {
            List<DB2EnumInstance> instances = new List<DB2EnumInstance>
            {
                new DB2EnumInstance { Server = "remote:50000" },
                new DB2EnumInstance { Server = ServerCatalog.GetMachineName().ToUpper() + ":50000" },
                new DB2EnumInstance { Server = "" },
            };
            // The rows are the same with or without the local machine's entry: the remote host,
            // then one "localhost". The upper-cased local name and its port never appear.
            Assert.Equal(new object[] { "remote:50000", "localhost" }, HostNames(ServerCatalog.BuildDatabaseDataSet(instances)));
            instances.RemoveAt(1);
            Assert.Equal(new object[] { "remote:50000", "localhost" }, HostNames(ServerCatalog.BuildDatabaseDataSet(instances)));
            // An empty list gives null rather than an empty set.
            Assert.Null(ServerCatalog.BuildDatabaseDataSet(new List<DB2EnumInstance>()));

            DataSet databases = ServerCatalog.BuildDatabaseDataSet(new List<DB2EnumDatabase>
            {
                new DB2EnumDatabase { Database = "SAMPLE" },
                new DB2EnumDatabase(),
                new DB2EnumDatabase { Database = "TOOLSDB" },
            });
            Assert.Equal("DATABASES", databases.DataSetName);
            DataTable aliases = databases.Tables["DBALIAS"];
            // The entry with no Database adds no row, leaving SAMPLE and TOOLSDB.
            Assert.Equal(2, aliases.Rows.Count);
            Assert.Equal("TOOLSDB", aliases.Rows[1]["NAME"]);
        }

        [Fact]
        public void LoadsHostNamesAndNamedValues()
        {
            const string servers = "<SERVERS><SERVER><HOSTNAME>h1</HOSTNAME><NAME>n1</NAME></SERVER><SERVER><NAME>n2</NAME></SERVER><SERVER><HOSTNAME>h3</HOSTNAME></SERVER></SERVERS>";
            // A SERVER without HOSTNAME is skipped rather than returned as null.
            Assert.Equal(new object[] { "h1", "h3" }, ServerCatalog.LoadHostNames(servers).ToArray());
            Assert.Equal(new object[] { "n1", "n2" }, ServerCatalog.LoadNamedValues(servers, "NAME").ToArray());
            Assert.Equal(new object[] { "h1", "h3" }, ServerCatalog.LoadNamedValues(servers, "HOSTNAME").ToArray());
            // Broken XML gives an empty list instead of throwing.
            Assert.Empty(ServerCatalog.LoadHostNames("<broken"));
        }

        [Fact]
        public void ResolvesHosts()
        {
            Assert.Equal(Dns.GetHostName(), ServerCatalog.GetMachineName());
            // Parsed rather than compared as text, since localhost may resolve to an IPv4 or an
            // IPv6 loopback.
            Assert.True(IPAddress.IsLoopback(IPAddress.Parse(ServerCatalog.ResolveHostAddress(new[] { "localhost" }))));
            // The match ignores case, and null is not a default host.
            Assert.True(ServerCatalog.IsDefaultHost("LocalHost"));
            Assert.False(ServerCatalog.IsDefaultHost("remote"));
            Assert.False(ServerCatalog.IsDefaultHost(null));
            // Parsed with the current culture and expected within a minute of now.
            DateTime stamp = DateTime.Parse(ServerCatalog.GetTimestamp(), CultureInfo.CurrentCulture);
            Assert.True(Math.Abs((DateTime.Now - stamp).TotalMinutes) < 1);
        }
    }
}
