// Stand-in for IBM's DB2 .NET provider: a failure reported the way DB2 reports it.
using System;
using Npgsql;

namespace IBM.Data.DB2
{
    public class DB2Error
    {
        public readonly string Message;
        public readonly int NativeError;
        public readonly string Source;
        public readonly string SQLState;

        internal DB2Error(string message, int nativeError, string sqlState)
        {
            Message = message;
            NativeError = nativeError;
            Source = "IBM.Data.DB2";
            SQLState = sqlState;
        }
    }

    public class DB2ErrorCollection
    {
        private readonly DB2Error[] errors;

        internal DB2ErrorCollection(params DB2Error[] errors)
        {
            this.errors = errors;
        }

        public int Count
        {
            get { return errors.Length; }
        }

        public DB2Error this[int index]
        {
            get { return errors[index]; }
        }
    }

    public class DB2Exception : Exception
    {
        public readonly DB2ErrorCollection Errors;

        // A refused login is SQL30082N and a server out of reach SQL30081N, both SQLSTATE 08001;
        // any other error of the server keeps its SQLSTATE.
        internal DB2Exception(Exception cause) : base(cause.Message, cause)
        {
            PostgresException pg = cause as PostgresException;
            DB2Error error;
            if (pg == null)
                error = new DB2Error(cause.Message, -30081, "08001");
            else if (pg.SqlState.StartsWith("28"))
                error = new DB2Error(pg.MessageText, -30082, "08001");
            else
                error = new DB2Error(pg.MessageText, -1, pg.SqlState);
            Errors = new DB2ErrorCollection(error);
        }
    }
}
