/*
 * Loads a connection description and user options from files, prints the server's platform and
 * version or the failure detail, then prints the name and type of each column the query returns.
 * Exit codes: 2 for wrong argument count, 1 if the column lookup fails, 0 otherwise.
 */
using System;
using System.Collections;
using System.IO;
using IBM.Data.Tools.Config;

// Checks a DB2 connection: the platform and version of its server, then the columns of a query.
class ConnectionCheck
{
    static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: ConnectionCheck connection.xml userOptions.xml query");
            return 2;
        }
        ConnectionSettings db = ConnectionXmlSerializer.ParseConnectionInfo(File.ReadAllText(args[0]));
        // Set before the server calls so it is in place when they run.
        UserSettingsUtil.UserSettingsAsXml = File.ReadAllText(args[1]);

        DbPlatformName platform;
        DbPlatformVersion version;
        string info, detail;
        // A failure here is only reported; the column lookup still runs.
        if (Db2ConnectionTools.TryGetServerInfoDetailed(db, out platform, out version, out info, out detail))
            Console.WriteLine("platform {0}, version {1}", platform, version);
        else
            Console.WriteLine("no platform: {0}", detail);

        ArrayList names, types;
        if (!Db2ConnectionTools.TryGetColumnNames(db, args[2], out names, out types))
        {
            Console.WriteLine("the query failed");
            return 1;
        }
        // names and types are read as parallel lists paired by index.
        for (int i = 0; i < names.Count; i++)
            Console.WriteLine("{0} {1}", names[i], types[i]);
        return 0;
    }
}
