using System.Collections;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class ConnectionToolsTests
    {
        static ConnectionSettings Sample(string password)
        {
            return new ConnectionSettings("conn", "sample", "IBM.Data.DB2", 0, false, "localhost", "db2inst1", password, "", DbPlatformName.NONE, DbPlatformVersion.NONE, "database=sample;user Id=db2inst1;Password=" + password, "", "");
        }

        [Fact]
        public void ColumnNamesAndTypesOfAQuery()
        {
            ArrayList names, types;
            Assert.True(Db2ConnectionTools.TryGetColumnNames(Sample("db2inst1"), "select 1 as id, 'x'::varchar(8) as name", out names, out types));
            Assert.Equal(new object[] { "id", "name" }, names.ToArray());
            Assert.Equal(new object[] { "integer", "character varying(8)" }, types.ToArray());
        }
    }
}
