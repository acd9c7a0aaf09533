/*
 * Checks Moniker and VariableMoniker, which build a colon-separated string from its parts, parse
 * it back, and keep passwords out of the connection string.
 */
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class MonikerTests
    {
        [Fact]
        public void RoundTripsWithoutThePassword()
        {
            VariableMoniker written = new VariableMoniker(Moniker.SPType, "my proc", "S1", "SQL123", "database=sample;pwd=secret;user Id=u", "IBM.Data.DB2", "result:set", "S2", "V1");
            string text = written.ToString();
            // The space in "my proc" is written as '+', and pwd is dropped from the connection
            // string.
            Assert.StartsWith("db2sql:SP:my+proc:S1:", text);
            Assert.DoesNotContain("secret", text);

            VariableMoniker read = new VariableMoniker(text);
            // A variable name that contains ':' survives the round trip.
            Assert.Equal("result:set", read.VariableName);
            Assert.Same(Moniker.SPType, read.Moniker.Type);
            Assert.Equal("my proc", read.Moniker.Name);
            Assert.Equal("S1", read.Moniker.Schema);
            Assert.Equal("SQL123", read.Moniker.SpecificName);
            Assert.Equal("S2", read.Moniker.SpecificSchema);
            Assert.Equal("V1", read.Moniker.Version);
            Assert.Equal("database=sample;user Id=u", read.Moniker.ConnectionString);
            Assert.Equal("IBM.Data.DB2", read.Moniker.ProviderName);
            // The lower-case "udf" still yields the shared UDFType instance.
            Assert.Same(Moniker.UDFType, new Moniker("db2sql:udf:f:s:f:s:f:v:c:p").Type);
        }

        [Fact]
        public void RejectsMalformedStrings()
        {
            // Fails on too few parts, a scheme other than db2sql, and an unknown type.
            Assert.Throws<MonikerFormatException>(() => new Moniker("db2sql:SP:name"));
            Assert.Throws<MonikerFormatException>(() => new Moniker("http:SP:f:s:f:s:f:v:c:p"));
            Assert.Throws<MonikerFormatException>(() => new Moniker("db2sql:VIEW:f:s:f:s:f:v:c:p"));
            Assert.Throws<MonikerFormatException>(() => new VariableMoniker("no-separator"));
            // Both the Password pair and the trailing semicolon are removed.
            Assert.Equal("server=h;database=d", Moniker.RemovePassword("server=h;Password=x;database=d;"));
        }
    }
}
