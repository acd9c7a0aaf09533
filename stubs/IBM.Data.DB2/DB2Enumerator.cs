// Stand-in for IBM's DB2 .NET provider: the DB2 instances and databases that its enumerator lists.
namespace IBM.Data.DB2.DB2Enumerator
{
    public class DB2EnumInstance
    {
        public string Server;
    }

    public class DB2EnumDatabase
    {
        public string Database;
    }
}
