// Stand-in for IBM's DB2 .NET provider: a DB2 connection, command, reader and transaction
// that hand the work on to a PostgreSQL server through Npgsql.
using System;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
    public class DB2Connection
    {
        private NpgsqlConnection connection;
        private string serverType;

        // DB2's keys: server=host[:port];database=alias;user Id=...;password=...;Connect Timeout=...
        public string ConnectionString { get; set; }

        public string ServerVersion
        {
            get
            {
                Version v = connection.PostgreSqlVersion;
                return string.Format("{0:00}.{1:00}.{2:0000}", v.Major, v.Minor, Math.Max(v.Build, 0));
            }
        }

        // The product name that the server reports first in version()
        public string ServerType
        {
            // IBM's provider reports the DB2 server's product type here. This stub instead runs
            // PostgreSQL's version() and keeps the first word of its text, and the tests map that
            // word through the user options.
            get
            {
                if (serverType == null)
                    using (DbCommand command = new NpgsqlCommand("select version()", connection))
                        serverType = Convert.ToString(command.ExecuteScalar()).Split(' ')[0];
                return serverType;
            }
        }

        /// <summary>
        /// IBM's provider connects to a DB2 server. This stub instead turns the DB2 keys into an
        /// Npgsql connection string and opens a PostgreSQL connection, using localhost when server
        /// is missing and 15 seconds when the timeout is missing.
        /// </summary>
        public void Open()
        {
            try
            {
                DbConnectionStringBuilder db2 = new DbConnectionStringBuilder();
                db2.ConnectionString = ConnectionString;
                NpgsqlConnectionStringBuilder pg = new NpgsqlConnectionStringBuilder();
                string[] server = Value(db2, "server", "localhost").Split(':');
                pg.Host = server[0];
                if (server.Length > 1)
                    pg.Port = int.Parse(server[1]);
                pg.Database = Value(db2, "database", null);
                pg.Username = Value(db2, "user id", null);
                pg.Password = Value(db2, "password", null);
                pg.Timeout = int.Parse(Value(db2, "connect timeout", "15"));
                connection = new NpgsqlConnection(pg.ConnectionString);
                connection.Open();
            }
            catch (Exception e)
            {
                throw new DB2Exception(e);
            }
        }

        private static string Value(DbConnectionStringBuilder builder, string key, string absent)
        {
            object value;
            return builder.TryGetValue(key, out value) && Convert.ToString(value).Length > 0 ? Convert.ToString(value) : absent;
        }

        public void Close()
        {
            if (connection != null)
                connection.Close();
        }

        public DB2Transaction BeginTransaction()
        {
            try
            {
                return new DB2Transaction(connection.BeginTransaction());
            }
            catch (Exception e)
            {
                throw new DB2Exception(e);
            }
        }

        internal NpgsqlConnection Connection
        {
            get { return connection; }
        }
    }

    public class DB2Transaction
    {
        internal readonly NpgsqlTransaction Transaction;

        internal DB2Transaction(NpgsqlTransaction transaction)
        {
            Transaction = transaction;
        }

        public void Rollback()
        {
            Transaction.Rollback();
        }
    }

    public class DB2Command
    {
        private readonly string text;
        private readonly DB2Connection connection;

        public DB2Command(string commandText, DB2Connection connection)
        {
            text = commandText;
            this.connection = connection;
        }

        public DB2Transaction Transaction { get; set; }

        public DB2DataReader ExecuteReader()
        {
            try
            {
                NpgsqlCommand command = new NpgsqlCommand(text, connection.Connection, Transaction == null ? null : Transaction.Transaction);
                return new DB2DataReader(command.ExecuteReader());
            }
            catch (Exception e)
            {
                throw new DB2Exception(e);
            }
        }
    }

    public class DB2DataReader
    {
        private readonly DbDataReader reader;

        internal DB2DataReader(DbDataReader reader)
        {
            this.reader = reader;
        }

        public int FieldCount
        {
            get { return reader.FieldCount; }
        }

        public string GetName(int i)
        {
            return reader.GetName(i);
        }

        public string GetDataTypeName(int i)
        {
            return reader.GetDataTypeName(i);
        }

        public void Close()
        {
            reader.Close();
        }
    }
}
