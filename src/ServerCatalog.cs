/*
 * Turns DB2 enumeration results and XML settings into lists, and resolves host names through DNS.
 * The two BuildDatabaseDataSet overloads fill a one-column DataTable inside a named DataSet. The
 * instance overload rewrites the entry that matches this machine to DefaultHost, and adds
 * DefaultHost when no entry matched. LoadHostNames and LoadNamedValues walk the children of the
 * root element of an XML settings source and collect one text value per child. Most methods catch
 * every exception, show its message in a MessageBox and return an empty or null default instead of
 * throwing, so a failure often looks like an empty result to the caller.
 */
using System;
using System.Collections;
using System.Data;
using System.Net;
using System.Globalization;

using System.Windows.Forms;
using System.Collections.Generic;

using IBM.Data.DB2;
using IBM.Data.DB2.DB2Enumerator;

using System.Xml;

namespace IBM.Data.Tools.Config
{
    // Class used to perform cataloging
    public class ServerCatalog
    {
        // Cache kept in a Hashtable
        public static Hashtable Cache = new Hashtable();

        // Name of the local server
        public static string DefaultHost = "localhost";

        // Char used to separate servers
        public static char ServerSeparator = ':';

        // Create a DataSet with the host names of the servers
        public static DataSet BuildDatabaseDataSet(List<DB2EnumInstance> instances)
        {
            // Builds one row per instance whose Server has text. The first entry whose part before
            // ServerSeparator equals this machine's name, ignoring case, is replaced whole by
            // DefaultHost. For machine name DBHOST and servers "dbhost:50000" and "remote:50000",
            // the rows are "localhost" and "remote:50000". When nothing matches, "localhost" is
            // appended after the other rows.
            DataRow
                row = null;

            string[]
                parts = null;

            string
                firstPart, machineName,
                hostName = null;

            IEnumerator
                enumerator = null;

            DB2EnumInstance
                instance = null;

            // Create a result table and dataset
            DataTable
                table = new DataTable (CacheElem.SERVER.ToString ());
            DataSet
                result = null;

            // Set once this machine's entry is found. After that no further entries are compared,
            // so a second matching entry keeps its original name, and the trailing localhost row
            // is skipped.
            bool
                isLocal = false;

            try
            {
                table.Columns.Add (CacheElem.HOSTNAME.ToString ());

                // A null or empty list leaves result null, so callers get null rather than an
                // empty DataSet.
                if (instances != null && instances.Count != 0)
                {
                    enumerator = instances.GetEnumerator ();

                    // Reset enumerator
                    enumerator.Reset ();

                    while (enumerator.MoveNext ())
                    {
                        instance = (DB2EnumInstance) enumerator.Current;
                        if (instance != null)
                        {
                            hostName = instance.Server;

                            if (TextHelper.HasText (hostName) == true)
                            {
                                // Are we replica of localhost
                                if (isLocal != true)
                                {
                                    string
                                        serverName = hostName;

                                    char
                                        [] separators =
                                    {
                                        ServerSeparator
                                    };

                                    // Split returns at least one element even without a separator,
                                    // so a plain name such as "dbhost" is compared whole.
                                    parts = serverName.Split (separators);

                                    if (parts != null && parts.GetLength (0) != 0)
                                    {
                                        firstPart = parts [0];
                                        // Looked up again for each entry until a match is found.
                                        machineName = GetMachineName ();

                                        if (String.Compare (firstPart, machineName, true) == 0)
                                        {
                                            hostName = DefaultHost;
                                            isLocal = true;
                                        }
                                    }
                                }

                                row = table.NewRow ();
                                row [CacheElem.HOSTNAME.ToString ()] = hostName;
                                table.Rows.Add (row);
                            }
                        }
                    }

                    // Add localhost
                    if (isLocal != true)
                    {
                        // Entries are compared only with the machine name, not with DefaultHost,
                        // so an enumerated server already spelled "localhost" does not suppress
                        // this row.
                        row = table.NewRow ();
                        row [CacheElem.HOSTNAME.ToString ()] = DefaultHost;
                        table.Rows.Add (row);
                    }

                    // Save in result dataset
                    result = new DataSet (CacheElem.SERVERS.ToString ());
                    // The DataSet is named by CacheElem.SERVERS and the table by CacheElem.SERVER.
                    // When written as XML, each row therefore becomes a child of the root holding
                    // a HOSTNAME element, which is the shape LoadHostNames reads.
                    result.Tables.Add (table);
                }
            }
            catch (Exception exception)
            {
                // Show any unhandled exceptions
                System.Windows.Forms.MessageBox.Show (exception.Message);
            }

            return result;
        }

        // Create a DataSet with the database aliases
        public static DataSet BuildDatabaseDataSet(List<DB2EnumDatabase> databases)
        {
            // Lists each database's Database value in the NAME column of a table named DBALIAS, in
            // enumeration order. Null entries and blank names are skipped, duplicates are kept,
            // and a null or empty list returns null.
            DataRow
                row = null;

            string
                alias;

            IEnumerator
                enumerator = null;

            DB2EnumDatabase
                database = null;

            // Create a result table
            DataTable
                table = new DataTable ("DBALIAS");

            // Create a result dataset
            DataSet
                result = null;

            try
            {
                table.Columns.Add (CacheElem.NAME.ToString ());

                if (databases != null && databases.Count != 0)
                {
                    enumerator = databases.GetEnumerator ();

                    // Reset enumerator
                    enumerator.Reset ();

                    while (enumerator.MoveNext ())
                    {
                        database = (DB2EnumDatabase) enumerator.Current;

                        if (database != null)
                        {
                            if (TextHelper.HasText (database.Database) == true)
                            {
                                alias = database.Database;

                                row = table.NewRow ();
                                row [CacheElem.NAME.ToString ()] = alias;
                                table.Rows.Add (row);
                            }
                        }
                    }

                    // Save in result dataset
                    result = new DataSet (CacheElem.DATABASES.ToString ());
                    result.Tables.Add (table);
                }
            }
            catch (Exception exception)
            {
                // Show any unhandled exceptions
                System.Windows.Forms.MessageBox.Show (exception.Message);
            }

            return result;
        }

        // Read the list of host names
        public static ArrayList LoadHostNames(string source)
        {
            // For each child of the root element, collects the text of its last child element
            // named by CacheElem.HOSTNAME; the name match is case-sensitive. Three children
            // holding HOSTNAME "db1", no HOSTNAME, and HOSTNAME "db2" give ["db1", "db2"]. The
            // walk is the same as LoadNamedValues called with that name.
            System.Xml.XmlNode
                child = null;

            IEnumerator
                nodeEnumerator = null,
                childEnumerator = null;

            // Create a array result list
            ArrayList
                result = new ArrayList ();
            string
                value = null;

            XmlDocument
                document = new XmlDocument ();
            XmlNode
                root;
            XmlNodeList
                nodes,
                children;
            XmlNode
                node;

            // The result starts as an empty list and is returned even when source is blank, fails
            // to load or throws, so this method never returns null.
            try
            {
                if (TextHelper.HasText (source) == true)
                {
                    // How source is read is left to XmlSettingsHelper.TryLoadXml. A false result,
                    // or a document without a root element, leaves the list empty.
                    if (XmlSettingsHelper.TryLoadXml (source, out document) == true
                        && document != null
                        && document.DocumentElement != null
                        && document.DocumentElement.ChildNodes != null)
                    {
                        root = document.DocumentElement;
                        nodes = root.ChildNodes;

                        nodeEnumerator = nodes.GetEnumerator ();

                        try
                        {
                            while (nodeEnumerator.MoveNext () == true)
                            {
                                node = (System.Xml.XmlNode) nodeEnumerator.Current;
                                children = node.ChildNodes;
                                // Cleared for each entry so that a value from the previous entry
                                // is not carried over to an entry that lacks the element.
                                value = null;

                                childEnumerator = children.GetEnumerator ();
                                try
                                {
                                    while (childEnumerator.MoveNext () == true)
                                    {
                                        child = (System.Xml.XmlNode) childEnumerator.Current;

                                        if (String.Compare (child.Name, CacheElem.HOSTNAME.ToString ()) == 0)
                                        {
                                            value = child.InnerText;
                                        }
                                    }
                                }
                                finally
                                {
                                    // Matches what foreach does: the enumerator is disposed only
                                    // when it implements IDisposable, and the finally block runs
                                    // even if a cast inside the loop throws.
                                    IDisposable
                                        disposable = childEnumerator as System.IDisposable;
                                    if (disposable != null)
                                    {
                                        disposable.Dispose ();
                                    }
                                }

                                // Entries whose element is missing or blank are skipped, so the
                                // list can be shorter than the number of entries; duplicate values
                                // are kept.
                                if (TextHelper.HasText (value) == true)
                                {
                                    result.Add (value);
                                }
                            }
                        }
                        finally
                        {
                            IDisposable
                                disposable = nodeEnumerator as System.IDisposable;
                            if (disposable != null)
                            {
                                disposable.Dispose ();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Show any unhandled exceptions
                System.Windows.Forms.MessageBox.Show (exception.Message);
            }

            return result;
        }

        // Read a list of values for name
        public static ArrayList LoadNamedValues(string source,
                                                string name)
        {
            // Same walk as LoadHostNames, but the element name is passed in. A null name matches
            // no element, so the list stays empty.
            System.Xml.XmlNode
                child = null;

            IEnumerator
                nodeEnumerator = null,
                childEnumerator = null;

            // Create a array result list
            ArrayList
                result = new ArrayList ();
            string
                value = null;

            XmlDocument
                document = new XmlDocument ();
            XmlNode
                root;
            XmlNodeList
                nodes,
                children;
            XmlNode
                node;

            try
            {
                if (TextHelper.HasText (source) == true)
                {
                    if (XmlSettingsHelper.TryLoadXml (source, out document) == true
                        && document != null
                        && document.DocumentElement != null
                        && document.DocumentElement.ChildNodes != null)
                    {
                        root = document.DocumentElement;
                        nodes = root.ChildNodes;

                        nodeEnumerator = nodes.GetEnumerator ();

                        try
                        {
                            while (nodeEnumerator.MoveNext () == true)
                            {
                                node = (System.Xml.XmlNode) nodeEnumerator.Current;
                                children = node.ChildNodes;
                                value = null;

                                childEnumerator = children.GetEnumerator ();
                                try
                                {
                                    while (childEnumerator.MoveNext () == true)
                                    {
                                        child = (System.Xml.XmlNode) childEnumerator.Current;

                                        // The comparison is case-sensitive, so "hostname" does not
                                        // match "HOSTNAME".
                                        if (String.Compare (child.Name, name) == 0)
                                        {
                                            value = child.InnerText;
                                        }
                                    }
                                }
                                finally
                                {
                                    IDisposable
                                        disposable = childEnumerator as System.IDisposable;
                                    if (disposable != null)
                                    {
                                        disposable.Dispose ();
                                    }
                                }

                                if (TextHelper.HasText (value) == true)
                                {
                                    result.Add (value);
                                }
                            }
                        }
                        finally
                        {
                            IDisposable
                                disposable = nodeEnumerator as System.IDisposable;
                            if (disposable != null)
                            {
                                disposable.Dispose ();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Show any unhandled exceptions
                System.Windows.Forms.MessageBox.Show (exception.Message);
            }

            return result;
        }

        // Get the first IP address of a host
        public static string ResolveHostAddress(string[] hostNames)
        {
            // Only the first element of hostNames is resolved, and a null or empty array falls
            // back to this machine's name. The first entry of AddressList is returned, whether
            // IPv4 or IPv6. An empty string comes back when nothing resolves or a lookup throws,
            // as it does for an unknown host.
            string
                hostName = "",
                address = "";

            IPAddress[]
                addresses = null;
            try
            {
                if (hostNames == null || hostNames.Length == 0)
                {
                    // Get localhost hostname
                    hostName = Dns.GetHostName ();
                }
                else
                {
                    hostName = hostNames [0];
                }

                // A first element that is null or blank skips resolution and returns an empty
                // string.
                if (TextHelper.HasText (hostName) == true)
                {
                    IPHostEntry
                        entry = Dns.GetHostEntry (hostName);

                    addresses = entry.AddressList;

                    if (addresses != null && addresses.Length > 0)
                    {
                        // Use the first IP-addr
                        address = addresses [0].ToString ();
                    }
                }
            }
            catch (Exception exception)
            {
                // Show any unhandled exceptions
                System.Windows.Forms.MessageBox.Show (exception.Message);
            }

            return address;
        }

        /// <summary>
        /// Returns this machine's DNS host name, or an empty string after showing the exception
        /// message. BuildDatabaseDataSet compares instance servers against this value.
        /// </summary>
        public static string GetMachineName()
        {
            string
                hostName = "";
            try
            {
                // Get localhost hostname
                hostName = Dns.GetHostName ();
            }
            catch (Exception exception)
            {
                // Show any unhandled exceptions
                System.Windows.Forms.MessageBox.Show (exception.Message);
            }

            return hostName;
        }

        public static bool IsDefaultHost(string hostName)
        {
            bool
                result = false;
            try
            {
                if (TextHelper.HasText (hostName) == true)
                {
                    // Is local database
                    if (string.Compare (hostName, DefaultHost, true) == 0)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception exception)
            {
                // Show any unhandled exceptions
                System.Windows.Forms.MessageBox.Show (exception.Message);
            }

            return result;
        }

        // Get sysdate with correct format
        public static string GetTimestamp()
        {
            // Passing DateTimeFormatInfo as the format provider selects the general format, short
            // date plus long time, of the current culture. The text therefore differs between
            // cultures and shows local time, not UTC.
            string
                timestamp = System.DateTime.Now.ToString (CultureInfo.CurrentCulture.DateTimeFormat);

            return timestamp;
        }
    }
}
