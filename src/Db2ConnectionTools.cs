/*
 * Static helpers for DB2 connection work: quoting and escaping strings, reading a query's column
 * names and types, probing a server for its platform and version, and picking catalog column names
 * per platform. GetServerInfo is the one method that opens a connection and throws on failure.
 * TryGetServerInfo, TryGetServerInfoDetailed and TryStripCredentials wrap it and turn its
 * exceptions into a boolean result, with error text where the method provides it.
 * ShowTestConnection sits on top of the detailed variant and reports the outcome in a message box.
 * ReadColumnNamesAndTypes opens its own connection, built only from alias, user and password.
 */
using System;
using System.Collections;
using System.Resources;
using System.Windows.Forms ;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using IBM.Data.DB2;
namespace IBM.Data.Tools.Config
{
    public class Db2ConnectionTools
    {
        /// <summary>
        /// create one double quoted string
        /// </summary>
        /// <param name="qs"></param>
        public static void TrimAndQuote(ref string qs)
        {
            // Null and empty strings come back unchanged, so they are never wrapped in quotes.
            if(qs ==null)
                return;
            if(qs.Length == 0)
            {
                return;
            }
            // Trimming happens before quoting, so outer whitespace never ends up inside the
            // quotes.
            qs = qs.Trim();
            Db2ConnectionTools.QuoteString(ref qs);
        }

        /// <summary>
        /// create one double quoted string
        /// </summary>
        /// <param name="qs"></param>
		public static void QuoteString(ref string qs)
        {
            // Splitting on the double quote and rejoining with two quotes doubles every embedded
            // quote. For example, a"b splits into ["a","b"] and becomes "a""b" once the outer
            // quotes are added.
            String[] strArray = qs.Split('"');
            string res = null;
            // A string with no double quote splits into a single element and is used as is.
            if(strArray.Length <= 1)
            {
                res = qs;
            }
            else
            {
                bool first = true;
                foreach(string item in strArray)
                {
                    if(first)
                    {
                        res = item;
                        first = false;
                    }
                    else
                    {
                        res += item;
                    }
                    // Two quote characters follow every piece, including the last one. The
                    // trailing pair is removed after the loop.
                    res += "\"";
                    res += "\"";
                }
                // This drops the extra pair added after the last piece. For a lone ", the pieces
                // are ["",""], which gives four quotes, then two after this cut, and four once
                // wrapped.
                res = res.Substring(0,res.Length-2);
            }
            // The result is always wrapped in one leading and one trailing double quote.
            qs = "\"" + res + "\"";
        }

        /// <summary>
        /// double the single quotes in one string
        /// </summary>
        /// <param name="qs"></param>
		public static void EscapeSingleQuotes(ref string qs)
        {
            // This uses the same split-and-rejoin scheme as QuoteString, but for single quotes and
            // with no wrapping. For example, O'Neil becomes O''Neil.
            String[] strArray = qs.Split('\'');
            string res = null;
            if(strArray.Length <= 1)
            {
                res = qs;
            }
            else
            {
                bool first = true;
                foreach(string item in strArray)
                {
                    if(first)
                    {
                        res = item;
                        first = false;
                    }
                    else
                    {
                        res += item;
                    }
                    res += "'";
                    res += "'";
                }
                res = res.Substring(0,res.Length-2);
            }
            // Unlike QuoteString, the result is not surrounded by quotes.
            qs = res;
        }

        /// <summary>
        /// A thin adapter that passes the alias and credentials from the settings to
        /// ReadColumnNamesAndTypes and discards its error detail. A null settings object yields
        /// false with both lists left null.
        /// </summary>
        public static bool TryGetColumnNames(ConnectionSettings dbinfo,string table,  out ArrayList columnnames, out ArrayList columntypenames)
        {
            columnnames = null;
            columntypenames = null;
            string errordetail;
            if(dbinfo == null)
                return false;
            // This uses only DatabaseAliasName, UserName and Password, so ServerName and Timeout
            // in the settings have no effect here.
            return ReadColumnNamesAndTypes(dbinfo.DatabaseAliasName, dbinfo.UserName, dbinfo.Password, table,out columnnames, out columntypenames, out errordetail);
        }

        /// <summary>
        /// This runs the query q only to learn the shape of its result. It adds one name and one
        /// type-name entry per result column, in column order, to two parallel lists. On success it
        /// returns true with errordetail null. On failure it returns false with errordetail set to
        /// the exception message.
        /// </summary>
        public static bool ReadColumnNamesAndTypes( string DBAlias, string userName, string password,string q, out ArrayList columnnames, out ArrayList columntypenames, out string errordetail)
        {
            DB2Connection conn = null;
            DB2Transaction tran =null;
            DB2Command com;
            DB2DataReader reader;
            int j;
            bool r;
            string[] p;

            // The lists are created before the argument checks, so callers get empty lists rather
            // than null even when q is null or empty.
            columntypenames = new ArrayList();
            columnnames = new ArrayList();
            errordetail = null;

            if(q == null)
                return false;
            if(q.Length == 0)
                return false;
            conn =new DB2Connection();
            try
            {
                com = new DB2Command(q,conn);
                // The connection string is built by plain concatenation, for example
                // database=SAMPLE;user Id=u;password=p. Values are inserted without quoting.
                p = new string[6];
                p[0] = "database=" ;
                p[1] = DBAlias;
                p[2] = ";user Id=" ;
                p[3] = userName;
                p[4] = ";password=" ;
                p[5] = password;
                conn.ConnectionString = String.Concat(p);
                conn.Open();
                // The command runs inside a transaction that is rolled back after the column
                // metadata has been read, so any change made by q is undone.
                tran = conn.BeginTransaction();
                if(tran != null)
                    com.Transaction = tran;

                reader = com.ExecuteReader();
                // Only FieldCount and per-column metadata are read. No rows are fetched.
                for(j = 0; j<reader.FieldCount; j++)
                {
                    columntypenames.Add(reader.GetDataTypeName(j));
                    columnnames.Add(reader.GetName(j));
                }
                reader.Close();
                if(tran != null)
                    tran.Rollback();
                conn.Close();

                r = true;
            }
             catch(Exception e)
            {
                // Entries added before the failure stay in the lists, so callers should rely on
                // the return value rather than on list contents.
                errordetail = e.Message;
                conn.Close();
                r = false;
            }
            return r;
        }

        /// <summary>
        /// This opens a real connection and does not catch anything, so connection failures reach
        /// the caller. Callers normally go through the Try wrappers below.
        /// </summary>
        public static void GetServerInfo(ConnectionSettings dbinfo, out DbPlatformName platformName, out DbPlatformVersion platformVer, out string conn_string )
        {
            DB2Connection connect = new DB2Connection(); // Create a DB2Connection object
            platformVer = DbPlatformVersion.NONE;
            platformName = DbPlatformName.NONE;
            conn_string = null;
            if(dbinfo == null)
            {
                return;
            }

            // When a server name is present, the connection goes to that server directly.
            // Otherwise it uses only the database alias, so the DB2 client resolves the location.
            if( dbinfo.ServerName!= null && dbinfo.ServerName.Length >0 )
            {
                connect.ConnectionString = "server=" + dbinfo.ServerName  +";database=" + dbinfo.DatabaseAliasName +
                    ";Connect Timeout=" + dbinfo.Timeout + ";user Id=" + dbinfo.UserName +";password=" + dbinfo.Password;
            }
            else
            {
                connect.ConnectionString = "database=" + dbinfo.DatabaseAliasName +
                    ";Connect Timeout=" + dbinfo.Timeout + ";user Id=" + dbinfo.UserName +";password=" + dbinfo.Password;
            }

            // conn_string is assigned before Open. The caller's variable therefore already holds
            // the string even if Open throws.
            conn_string = connect.ConnectionString;
            connect.Open();
            // The version and platform come from the live connection's ServerVersion and
            // ServerType. The two out values stay NONE until Open succeeds.
            platformVer = ConnectionXmlSerializer.ParseDbVersion(connect.ServerVersion);
            UserSettingsUtil.GetPlatformName(connect.ServerType,  out platformName);
            connect.Close();
        }

        /// <summary>
        /// The server is contacted only when both user name and password have text. Otherwise the
        /// method returns true without connecting. A DB2Exception yields false and fills
        /// errRetString. Only errors with SQLState 08001 and native error -30082 also clear the
        /// stored credentials. Exceptions of other types pass to the caller.
        /// </summary>
        public static bool TryStripCredentials(ref ConnectionSettings dbinfo, ref string errRetString)
        {
            bool success = false;
            DbPlatformName pname = DbPlatformName.NONE;
            DbPlatformVersion pver = DbPlatformVersion.NONE;
            string connString = null;
            if(dbinfo == null)
                return false;
            try
            {
                if(TextHelper.HasText(dbinfo.UserName) && TextHelper.HasText(dbinfo.Password))
                    Db2ConnectionTools.GetServerInfo(dbinfo, out pname, out pver, out connString);
                success = true;
            }
            catch(DB2Exception e)
            {
                int j = 0;
                bool containSqlMsg = false;
                // errRetString is replaced, not appended to. It starts with the connection name
                // followed by one line per DB2 error, each prefixed with its index.
                errRetString = dbinfo.ConnName+":";

                for(j = 0; j<e.Errors.Count; j++)
                {
                    // SQLState is trimmed before the comparison. The credential cleanup runs if
                    // any one of the errors matches both values.
                    if(String.Compare(e.Errors[j].SQLState.Trim(), "08001") == 0 && e.Errors[j].NativeError == -30082)
                    {
                        containSqlMsg = true;
                    }
                    errRetString += j + ": " + CNLS.loadString("GeneralError") + ": " + e.Errors[j].Message + ": " +
                        e.Errors[j].NativeError + ": " + e.Errors[j].Source + ": " + e.Errors[j].SQLState;
                    errRetString += "\n";
                }

                if(containSqlMsg)
                {
                    dbinfo.UserName = "";
                    dbinfo.Password = "";


                    connString = dbinfo.ConnString;


                    if(TextHelper.HasText(connString))
                    {
                        // The capitalised key is tried first, then the lower-case one. For
                        // example, database=X;user Id=u;password=p is cut to database=X;user Id=u
                        // and then, at ;user, to database=X.
                        int inx = connString.IndexOf(";Password");
                        if(inx <0)
                        {
                            inx = connString.IndexOf(";password");
                        }
                        // The checks use > 0 rather than >= 0, so a match at position 0 leaves the
                        // string uncut.
                        if(inx > 0)
                        {
                            connString = connString.Substring(0, inx);
                        }
                        int inx2 = connString.IndexOf(";user");
                        if(inx2 > 0)
                        {
                            connString = connString.Substring(0, inx2);
                        }
                    }
                    // ConnString is written back even when it was empty or null, so the settings
                    // hold whatever was read or trimmed.
                    dbinfo.ConnString = connString;
                }
                success = false;
            }
            return success;
        }
        public static bool TryGetServerInfo(ConnectionSettings dbinfo, out DbPlatformName platformName, out DbPlatformVersion platformVer, out string connString )
        {   
            bool res = false;
            connString = null;
            platformName = DbPlatformName.NONE;
            platformVer = DbPlatformVersion.NONE;
            if(dbinfo == null)
                return false;
            try
            {
                GetServerInfo(dbinfo, out platformName, out platformVer, out connString );
                // A connection that opens but yields a platform name of NONE still counts as
                // failure.
                res = platformName != DbPlatformName.NONE;
            }
            catch
            {
                res = false;
            }
            return res;
        }

        /// <summary>
        /// This behaves like TryGetServerInfo but also reports why it failed. DB2 errors are
        /// formatted entry by entry, and any other exception contributes its message.
        /// </summary>
        public static bool TryGetServerInfoDetailed(ConnectionSettings dbinfo, out DbPlatformName platformName, out DbPlatformVersion platformVer, out string connString , out string errordetail )
        {
            bool res = false;
            int i;
            errordetail= "";

            connString = null;
            res = false;
            platformName = DbPlatformName.NONE;
            platformVer = DbPlatformVersion.NONE;
            if(dbinfo == null)
                return res;
            try
            {
                GetServerInfo(dbinfo, out platformName, out platformVer, out connString );
                res = platformName != DbPlatformName.NONE;
            }
            catch(DB2Exception e)
            {
                errordetail = "";
                for(i = 0; i<e.Errors.Count; i++)
                {
                    // Each DB2 error is formatted as index, localized label, message, native
                    // error, source and SQL state, joined with ": ".
                    errordetail = errordetail+i+": "+CNLS.loadString("GeneralError")+": "+e.Errors[i].Message+": "+e.Errors[i].NativeError+": "+e.Errors[i].Source+": "+e.Errors[i].SQLState;
                }
                res =false;
            }
            catch(Exception e)
            {
                errordetail = e.Message;
                res= false;
            }

            return res;

        }
        public static void ShowTestConnection(ConnectionSettings dbinfo)
        {
            string error;
            Cursor lastCursor;
            try
            {
                bool success;
                DbPlatformName pn;
                DbPlatformVersion pv;
                string info;
                error = null;
                // The current cursor is saved and a wait cursor is shown only for the duration of
                // the server probe.
                lastCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                success = TryGetServerInfoDetailed(dbinfo, out pn, out pv, out info, out error);
                Cursor.Current = lastCursor;
                // On failure the message box shows the localized failure text followed by the
                // error detail from TryGetServerInfoDetailed.
                if(!success)
                {
                    MessageBox.Show((CNLS.loadString("TestConnectionFailed") + " : " +  error), CNLS.loadString("NMP_DAWIZARD_CONPAGE_CAPTION"));
                    return;
                }

                MessageBox.Show((CNLS.loadString("TestConnectionSucceeded") ), CNLS.loadString("NMP_DAWIZARD_CONPAGE_CAPTION"));

            }
            catch(Exception e)
            {
                // This catch covers exceptions raised outside the probe's own handlers, such as
                // those from loading resources or showing the box.
                MessageBox.Show((CNLS.loadString("TestConnectionFailed") + e.Message ), CNLS.loadString("NMP_DAWIZARD_CONPAGE_CAPTION"));
            }
        }
        /// <summary>
        /// Maps an object type and platform to the catalog column names that hold the object's
        /// schema and its name. Combinations not listed leave both out values null.
        /// </summary>
        public static void GetCatalogColumnNames(ObjectType objtype, DbPlatformName platformName, out string schemasourcename, out string namesourcename)
        {
            schemasourcename = null;
            namesourcename = null;
            switch(platformName)
            {
            // These platforms share a single mapping. Procedures and functions are identified by
            // SPECIFICNAME.
            case DbPlatformName.UW:
            case DbPlatformName.AIX:
            case DbPlatformName.LINUX:
            case DbPlatformName.SOLARIS:
            case DbPlatformName.AS400:
                switch(objtype)
                {
                case ObjectType.TABLE:
                case ObjectType.VIEW:
                    schemasourcename = "TABSCHEMA";
                    namesourcename = "TABNAME";
                    break;
                case ObjectType.SP:
                    schemasourcename = "PROCSCHEMA";
                    namesourcename = "SPECIFICNAME";
                    break;
                case ObjectType.UDF:
                    schemasourcename = "FUNCSCHEMA";
                    namesourcename = "SPECIFICNAME";
                    break;
                }
                break;
            // OS390 differs only for stored procedures, whose name column is PROCNAME rather than
            // SPECIFICNAME.
            case DbPlatformName.OS390:
                switch(objtype)
                {
                case ObjectType.TABLE:
                case ObjectType.VIEW:
                    schemasourcename = "TABSCHEMA";
                    namesourcename = "TABNAME";
                    break;
                case ObjectType.SP:
                    schemasourcename = "PROCSCHEMA";
                    namesourcename = "PROCNAME";
                    break;
                case ObjectType.UDF:
                    schemasourcename = "FUNCSCHEMA";
                    namesourcename = "SPECIFICNAME";
                    break;
                }
                break;
            // Any other platform, including NONE, leaves both column names null.
            default: 
                break;
            }
        }
    }
}
