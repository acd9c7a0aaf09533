/*
 * Holds debugger settings as an XML tree whose root element is DebuggingInfo, and offers typed
 * has, get, set and remove methods over its child elements and over the attributes of a
 * DATACONNECTION child. All three constructors pass through init, which checks that the owning
 * document's root is DebuggingInfo and then keeps a reference to the given node in
 * m_debuggingSettings. Readers run absolute XPath queries from that node, trim the text and fall
 * back to the public static defaults when an element is missing or does not parse. Writers go
 * through setInnerTextValue or setDataConnectionAttribute, which create any missing element or
 * attribute in the owning XmlDocument before assigning, so asXML shows every change made so far.
 */
using System;
using System.Text;
using System.Xml;
using IBM.Data.DB2;
using IBM.Data.Tools.db2vutlx;

namespace IBM.Data.Tools.Config
{
    public class DebuggingSettings
    {
        #region Names for debugging settings XML elements
        /// <summary>
        /// Root element name. init rejects any tree whose document root is not this element, and
        /// several XPath strings below spell it out literally as /DebuggingInfo.
        /// </summary>
        const string RootElementName = "DebuggingInfo";
        const string SessionTimeoutElementName = "DebugSessionTimeout";
        const string MaxVariableLengthElementName = "MaxVariableLengthDisplay";

        const string LogXmlElementName = "LogXML";

        const string ProcNameElementName = "ProcName";

        const string ProcSchemaElementName = "ProcSchema";

        const string DaemonHostElementName = "DebuggerDaemonHost";

        const string DaemonPortElementName = "DebuggerDaemonPort";

        const string TraceLevelElementName = "TraceLevel";

        const string SessionIDElementName = "SessionID";

        const string StartEventNameElementName = "StartEventName";

        const string StopEventNameElementName = "StopEventName";

        const string ThreadEndEventNameElementName = "ThreadEndEventName";

        /// <summary>
        /// Connection data lives in the attributes of this element: DBCONNSTRING holds the
        /// connection string and DBTYPE the provider name, each read and written through attribute
        /// paths below.
        /// </summary>
        const string ConnectionXmlElementName = "DATACONNECTION";
        const string ConnectionStringAttributeName = "DBCONNSTRING";
        const string ParametersXmlElementName = "ParametersXML";
        const string StoredProcedureElementName = "SP";
        const string ColumnsElementName = "COLUMNS";
        const string ColumnElementName = "COLUMN";
        const string InvariantNameAttributeName = "DBTYPE";

        const string ImplementationElementName = "Implementation";

        const string ConnectionIDElementName = "ConnectionID";       
        const string ClientIDElementName = "ClientID";
        const string TransactionNameElementName = "TransactionName";
        const string ProcessIDElementName = "ProcessID";
        const string ThreadIDElementName = "ThreadID";
        const string ConnectionPoolNameElementName = "ConnectionPoolName";

        const string DebugInfoStringElementName = "DebugInfoString";

        const string DebuggerNameElementName = "DebuggerName";

        const string ModeElementName = "Mode";

        const string SessionManagerConnectionStringElementName = "SessionManagerConnectionString";

        const string VersionElementName = "Version";

        /// <summary>
        /// nl, bra, ket, bs and knl are markup pieces the default constructor joins into XML text;
        /// knl closes a tag and starts a new line, bs opens a closing tag. slash joins XPath steps.
        /// </summary>
        const string nl = "\r\n";
        const string bra = "<";
        const string ket = ">";
        const string slash = "/";
        const string bs = "</";
        const string knl = ">\r\n";
        /// <summary>
        /// Source file name handed to every Trace that this class creates.
        /// </summary>
        const string fileName = "DebuggingSettings.cs";

        #endregion

        #region Well-known debugging settings
        /// <summary>
        /// Known values for the Implementation and Mode elements. The setters store whatever string
        /// they are given, so these values are not enforced.
        /// </summary>
        public const string UnifiedDebuggerImplementation = "UnifiedDebugger";
        public const string DB2v8DebuggerImplementation = "DB2v8";
        public const string ApplicationMode = "Application";
        public const string ProcedureMode = "Procedure";

        /// <summary>
        /// Host that getDebuggerDaemonHost uses in place of a loopback or blank host. It is null
        /// until set through AlternateHost or filled by the first DNS lookup, and once it is filled
        /// the lookup is not repeated.
        /// </summary>
        private string m_alternateHost;
        /// <summary>
        /// These are static fields, not constants. Assigning a new value changes what later default
        /// documents contain and what the getters fall back to, for every instance in the process.
        /// </summary>
        public static string DefaultDaemonHost = "localhost";

        /// <summary>
        /// Setting this before calling getDebuggerDaemonHost replaces the DNS lookup. Setting it
        /// back to null makes the next call resolve the machine's addresses again.
        /// </summary>
        public string AlternateHost
        {
            get { return m_alternateHost; }
            set { m_alternateHost = value; }
        }

        /// <summary>
        /// Returned by getDebuggerDaemonPort when the port element is missing or its text does not
        /// parse as a ushort.
        /// </summary>
        public static ushort DefaultDaemonPort = 4554;

        public static long DefaultSessionTimeout = 60L;

        public static bool DefaultLogXML = false;

        public static long DefaultMaxVariableLength = 80L;

        /// <summary>
        /// Returned by getTraceLevel whenever the TraceLevel text cannot be converted.
        /// </summary>
        public static ushort DefaultTraceLevel = 0;
        #endregion

        #region Instance variables
        /// <summary>
        /// The tree that every accessor reads and writes. It is either an XmlDocument or a node
        /// inside one, so code that creates nodes first works out which document owns it.
        /// </summary>
        private XmlNode m_debuggingSettings;
        #endregion

        #region Constructors
        /// <summary>
        /// Create a DebuggingSettings object initialized to some default values
        /// </summary>
        public DebuggingSettings()
        {
            // Each method opens a Trace named after itself and calls trcFunctionExit on the normal
            // return path. Paths that throw leave without that exit call.
            Trace TRACE = new Trace("DebuggingSettings.DebuggingSettings()", Trace.trcXml, Trace.severityInfo, fileName,0);

            // With the defaults unchanged, this yields the declaration from SettingsSource
            // followed by DebuggingInfo holding DebugSessionTimeout 60, MaxVariableLengthDisplay
            // 80 and LogXML, one per line. The bool is appended as False, whereas setLogXML later
            // writes FALSE.
            StringBuilder settingsXml = new StringBuilder();
            settingsXml.Append(SettingsSource.GetDeclaration()).Append(nl).Append(bra).Append(RootElementName).Append(knl).Append(bra).Append(SessionTimeoutElementName).Append(ket)
                .Append(DefaultSessionTimeout).Append(bs).Append(SessionTimeoutElementName).Append(knl).Append(bra).Append(MaxVariableLengthElementName).Append(ket)
                .Append(DefaultMaxVariableLength).Append(bs).Append(MaxVariableLengthElementName).Append(knl).Append(bra).Append(LogXmlElementName).Append(ket).Append(DefaultLogXML)
                .Append(bs).Append(LogXmlElementName).Append(knl).Append(bs).Append(RootElementName).Append(ket);

            // Parsing the assembled text gives init a whole XmlDocument, so later node creation
            // can use this document directly.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(settingsXml.ToString());
            init(xmlDocument);
            TRACE.trcFunctionExit(0,0);
        }

        /// <summary>
        /// Create a DebuggingSettings object by parsing the given XML into a new object
        /// </summary>
        public DebuggingSettings(string settingsXml)
        {
            Trace TRACE = new Trace("DebuggingSettings.DebuggingSettings(string)", Trace.trcXml, Trace.severityInfo, fileName,0);

            // A null string is rejected here. Malformed text makes LoadXml throw an XmlException,
            // and well-formed XML with another root is rejected by init.
            if (settingsXml == null)
            {
                TRACE.severityLogError(0, "settingsXml == null");
                // The same exception type is raised by init for a wrong root, so a caller catching
                // ArgumentException sees both cases.
                throw new ArgumentException("settingsXml");
            }
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(settingsXml);
            init(xmlDocument);
            TRACE.trcFunctionExit(0,0);
        }

        /// <summary>
        /// Create a DebuggingSettings object by copying, i.e., cloning, the information in the given object
        /// </summary>
        public DebuggingSettings(XmlNode settingsXml)
        {
            // The given node is kept by reference, not cloned. Every setter called later therefore
            // edits the caller's tree, and the caller's own edits show up in the getters.
            Trace TRACE = new Trace("DebuggingSettings.DebuggingSettings(XmlNode)", Trace.trcXml, Trace.severityInfo, fileName,0);

            if (settingsXml == null)
            {
                TRACE.severityLogError(0, "settingsXml == null");
                throw new ArgumentException("settingsXml");
            }
            init(settingsXml);
            TRACE.trcFunctionExit(0,0);
        }

        /// <summary>
        /// Create a new DebuggingSettings object using an XML document and assert that the XML
        /// has the structure expected by the database debugger tools
        /// </summary>
        /// <param name="settingsXml"></param>
        private void init(XmlNode settingsXml)
        {
            Trace TRACE = new Trace("DebuggingSettings.Init", Trace.trcXml, Trace.severityInfo, fileName,0);
            TRACE.trcFunction(0, settingsXml.InnerXml);

            //assert there's at least the right root element
            string xpath = slash + RootElementName;
            XmlNode debuggingInfo = settingsXml.SelectSingleNode(xpath);
            if (debuggingInfo == null)
            {
                TRACE.severityLogError(0, "unexpected XML");
                // Throwing here aborts the constructor, so no object is ever built around a tree
                // without the DebuggingInfo root.
                throw new ArgumentException("Unexpected XML", "settingsXml");
            }
            //don't make a copy every time someone asks for the info
            this.m_debuggingSettings = settingsXml;
            TRACE.trcFunctionExit(0, 0);
        }
        #endregion

        #region Getters and setters for the debugging settings properties

        #region Connection Info
        /// <summary>
        /// Set the value of the DATACONNECTION element (the whole element, not just its content)
        /// to the given element, replacing a pre-existing element, if any.
        /// 
        /// Note: could use setConnectionString() if it ever becomes necessary to set just the connection
        /// string (as opposed to the whole DATACONNECTION element)
        /// </summary>
        /// <param name="connectionXmlAsString"></param>
        public void setConnectionXml(
            string connectionXmlAsString
            )
        {
            Trace TRACE = new Trace("DebuggingSettings.setConnectionXml", Trace.trcXml, Trace.severityError, fileName, 0);
            XmlDocument xmlDocument;
            XmlDocumentFragment connectionFragment;
            XmlNode connectionNodeInFragment;

            if (
                connectionXmlAsString == null
                )
            {
                TRACE.severityLogError(0, "connectionXmlAsString == null");
                throw new ArgumentException("DebuggingSettings.setConnectionXml: connectionXml == null");
            }
            
            // Fragments and elements must be created by the document that will hold them, because
            // appending a node created by another document throws. The document is taken directly
            // when the stored node is the document, and through OwnerDocument otherwise.
            if (
                m_debuggingSettings.NodeType == XmlNodeType.Document
                )
            {
                xmlDocument = (XmlDocument) m_debuggingSettings;
            }
            else
            {
                xmlDocument = m_debuggingSettings.OwnerDocument;
            }

            //parse the XML into a tree
            connectionFragment = xmlDocument.CreateDocumentFragment();
            // Assigning InnerXml parses the text in the document's context. Text that is not
            // well-formed throws here, before anything in the settings has changed.
            connectionFragment.InnerXml = connectionXmlAsString;

            //get the connection element
            connectionNodeInFragment = connectionFragment.SelectSingleNode(slash + ConnectionXmlElementName);
            // Input that parses but yields nothing for /DATACONNECTION is rejected, and the
            // settings stay untouched.
            if (
                connectionNodeInFragment == null
                )
            {
                //the fragment is empty
                TRACE.severityLogError(0, "DebuggingSettings.setConnectionXml: Unexpected XML");
                TRACE.trcFunction(0, connectionXmlAsString);
                throw new ArgumentException("DebuggingSettings.setConnectionXml: Unexpected XML");
            }

            // is there already a connection element?
            string xpath = slash + RootElementName + slash + ConnectionXmlElementName;
            // Only the first existing DATACONNECTION under the root is removed. If the tree
            // already held two, one of them would stay beside the new element.
            XmlNode preExistingConnection = m_debuggingSettings.SelectSingleNode(xpath);
            if (
                preExistingConnection != null
                )
            {
                XmlNode parentNode = preExistingConnection.ParentNode;
                // Removal comes before the append. The getters take the first match in document
                // order, so leaving the old element in place would keep them reading it. Appending
                // the fragment moves all of its top-level nodes under the document's root element,
                // not just DATACONNECTION.
                parentNode.RemoveChild(preExistingConnection);
            }

            //attach the new element to the document
            xmlDocument.DocumentElement.AppendChild(connectionFragment);
            TRACE.trcFunctionExit(0, 0);
        }
        #endregion

        #region Contact Info (Daemon)
        /// <summary>
        /// Set the value of the Debugger Daemon Port
        /// </summary>
        /// <param name="port"></param>
        public void setDebuggerDaemonPort(ushort port)
        {
            Trace TRACE = new Trace("DebuggingSettings.setDebuggerDaemonPort", Trace.trcXml, Trace.severityError, fileName, 0);
            // A ushort is written as plain digits between 0 and 65535, which getDebuggerDaemonPort
            // parses back unchanged.
            setInnerTextValue(DaemonPortElementName, port.ToString());
                TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// remove debugger daemon port setting
        /// </summary>
        public void removeDebuggerDaemonPort()
        {
            Trace TRACE = new Trace("DebuggingSettings.removeDebuggerDaemonPort", Trace.trcXml, Trace.severityError, fileName, 0);
            // Without the element, getDebuggerDaemonPort falls back to DefaultDaemonPort and
            // hasDebuggerDaemonPort returns false.
            removeNode(DaemonPortElementName);
            TRACE.trcFunctionExit(0, 0);
        }


        /// <summary>
        /// Set the value of the Debugger Daemon Host
        /// </summary>
        /// <param name="host"></param>
        public void setDebuggerDaemonHost(
            string host
            )
        {
            Trace TRACE = new Trace("DebuggingSettings.setDebuggerDaemonHost", Trace.trcXml, Trace.severityError, fileName, 0);
            setInnerTextValue(DaemonHostElementName,host);
            TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// remove debugger daemon host setting
        /// </summary>
        public void removeDebuggerDaemonHost()
        {
            Trace TRACE = new Trace("DebuggingSettings.removeDebuggerDaemonHost", Trace.trcXml, Trace.severityError, fileName, 0);
            // After removal, getDebuggerDaemonHost starts from the default localhost, which then
            // goes through the same substitution as an explicit loopback host.
            removeNode(DaemonHostElementName);
            TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// Set the value of the routine name.
        /// </summary>
        /// <param name="procedureName"></param>
        public void setRoutineName(string procedureName)
        {
            Trace TRACE = new Trace("DebuggingSettings.setRoutineName", Trace.trcXml, Trace.severityError, fileName, 0);
            if (procedureName == null)
            {
                procedureName = "";
            }
            setInnerTextValue(ProcNameElementName, procedureName);//setting it to "" might be better than null
            TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// Set the value of the name of the routine's schema
        /// </summary>
        /// <param name="procedureSchema"></param>
        public void setRoutineSchema(string procedureSchema)
        {
            Trace TRACE = new Trace("DebuggingSettings.setRoutineSchema", Trace.trcXml, Trace.severityError, fileName, 0);
            if (procedureSchema == null)
            {
                procedureSchema = "";
            }
            setInnerTextValue(ProcSchemaElementName,procedureSchema);//setting it to "" might be better than null
            TRACE.trcFunctionExit(0, 0);
        }
        #endregion

        #region Other Debugging Settings
        /// <summary>
        /// Set the value of the debugging setting LogXml
        /// </summary>
        /// <param name="logXML"></param>
        public void setLogXML(
            bool logXML
            )
        {
            Trace TRACE = new Trace("DebuggingSettings.setLogXML", Trace.trcXml, Trace.severityError, fileName, 0);
            // Boolean.TrueString is True, so the stored text is TRUE or FALSE in upper case.
            setInnerTextValue(LogXmlElementName, (logXML ? Boolean.TrueString.ToUpper() : Boolean.FalseString.ToUpper()));
            TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// Set the value of the max variable length
        /// </summary>
        /// <param name="maxVariableLength"></param>
        public void setMaxVariableLength(
            long maxVariableLength
            )
        {
            Trace TRACE = new Trace("DebuggingSettings.setMaxVariableLength", Trace.trcXml, Trace.severityError, fileName, 0);
            //set the max variable length
            setInnerTextValue(MaxVariableLengthElementName, maxVariableLength.ToString());
            TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// Get the value of the max variable length
        /// </summary>
        /// <returns></returns>
        public long getMaxVariableLength()
        {
            Trace TRACE = new Trace("DebuggingSettings.getMaxVariableLength()", Trace.trcXml, Trace.severityError, fileName);
            string maxVariableLengthString;
            long maxVariableLength;

            // Starting from the default means a missing element returns 80, and so does a blank
            // one, since hasElement treats whitespace-only text as absent.
            maxVariableLength = DefaultMaxVariableLength;
            if (
                hasElement(MaxVariableLengthElementName)
                )
            {
                maxVariableLengthString = getElement(MaxVariableLengthElementName);
                // TryParse leaves zero in the out variable on failure, so the default has to be
                // restored explicitly. For example, text abc gives 80 rather than 0.
                if (!long.TryParse(maxVariableLengthString, out maxVariableLength))
                {
                    maxVariableLength = DefaultMaxVariableLength;
                }
            }
            // The trace receives the value cast to int, which only affects what is logged; the
            // long is returned intact.
            TRACE.trcFunctionExit(0, (int)maxVariableLength);
            return maxVariableLength;
        }
      

        /// <summary>
        /// Set the value of the session timeout
        /// </summary>
        /// <param name="sessionTimeout"></param>
        public void setSessionTimeout(long sessionTimeout)
        {
            Trace TRACE = new Trace("DebuggingSettings.setSessionTimeout", Trace.trcXml, Trace.severityError, fileName, 0);

            // Written with long.ToString, the same form that getSessionTimeout parses with
            // long.TryParse.
            setInnerTextValue(SessionTimeoutElementName, sessionTimeout.ToString());
            TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// Get the session timeout
        /// </summary>
        /// <returns></returns>
        public long getSessionTimeout()
        {
            Trace TRACE = new Trace("DebuggingSettings.getSessionTimeout()", Trace.trcXml, Trace.severityError, fileName);
            string sessionTimeoutString;
            long sessionTimeout;

            // Same fallback as for the max variable length: missing, blank or unparsable text
            // yields DefaultSessionTimeout, which is 60 unless reassigned, while text 90 yields
            // 90.
            sessionTimeout = DefaultSessionTimeout;
            if (
                hasElement(SessionTimeoutElementName)
                )
            {
                sessionTimeoutString = getElement(SessionTimeoutElementName);
                if (!long.TryParse(sessionTimeoutString, out sessionTimeout))
                {
                    sessionTimeout = DefaultSessionTimeout;
                }
            }
            TRACE.trcFunctionExit(0, (int)sessionTimeout);
            return sessionTimeout;
        }

        /// <summary>
        /// Set the Session ID
        /// </summary>
        /// <param name="sessionID"></param>
        public void setSessionID(
            int sessionID
            )
        {
            Trace TRACE = new Trace("DebuggingSettings.setSessionID", Trace.trcXml, Trace.severityError, fileName, 0);
            // Stored as decimal text. getSessionID reads it back with int.TryParse, so any int
            // written here round trips.
            setInnerTextValue(SessionIDElementName, sessionID.ToString());
            TRACE.trcFunctionExit(0, 0);
        }

        public void setStartEventName(string Name)
        {
            Trace TRACE = new Trace("DebuggingSettings.setStartEventName", Trace.trcXml, Trace.severityError, fileName, 0);
            // A null name is stored as an empty element by setInnerTextValue, which
            // hasStartEventName then reports as absent.
            setInnerTextValue(StartEventNameElementName, Name);
            TRACE.trcFunctionExit(0, 0);
        }

        public void setStopEventName(string Name)
        {
            Trace TRACE = new Trace("DebuggingSettings.setStopEventName", Trace.trcXml, Trace.severityError, fileName, 0);
            setInnerTextValue(StopEventNameElementName, Name);
            TRACE.trcFunctionExit(0, 0);
        }

        public void setThreadEndEventName(string Name)
        {
            Trace TRACE = new Trace("DebuggingSettings.setThreadEndEventName", Trace.trcXml, Trace.severityError, fileName, 0);
            setInnerTextValue(ThreadEndEventNameElementName, Name);
            TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// Returns true only when the element exists and its text parses as a ushort. ushort.Parse
        /// accepts surrounding white space, so " 4554 " counts. Text 70000 throws OverflowException
        /// and abc throws FormatException; both are logged and reported as false.
        /// </summary>
        public bool hasDebuggerDaemonPort()
        {
            Trace TRACE = new Trace("DebuggingSettings.hasDebuggerDaemonPort()", Trace.trcXml, Trace.severityError, fileName, 0);
            bool returnValue = false;
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/DebuggerDaemonPort");

            if(innerTextNode == null || innerTextNode.InnerText == null)
            {
                TRACE.trcStringData(0, "DebuggerDaemonPort not found.");
            }
            else
            {
                try
                {
                    ushort.Parse(innerTextNode.InnerText);
                    returnValue = true;
                }
                catch (System.FormatException e)
                {
                    TRACE.severityLogError(0, "Error for value " + innerTextNode.Value);
                    TRACE.severityLogError(0, e.ToString());
                }
                catch (System.OverflowException e)
                {
                    TRACE.severityLogError(0, "Error for value " + innerTextNode.Value);
                    TRACE.severityLogError(0, e.ToString());
                }
            }
            TRACE.trcFunctionExit(0, returnValue? 1 : 0);
            return returnValue;
        }

        /// <summary>
        /// Get the debugger daemon port from the XML document
        /// </summary>
        /// <returns></returns>
        public ushort getDebuggerDaemonPort()
        {
            Trace TRACE = new Trace("DebuggingSettings.getDebuggerDaemonPort()", Trace.trcXml, Trace.severityError, fileName, 0);
            // Starting from DefaultDaemonPort lets each failure path below simply leave it in
            // place. For example, text 70000 overflows and 4554 is returned.
            ushort returnValue = DefaultDaemonPort;
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/DebuggerDaemonPort");

            if (innerTextNode == null || innerTextNode.InnerText == null)
            {
                TRACE.trcStringData(0, "DebuggerDaemonPort not found; using default value");
            }
            else
            {
                try
                {
                    returnValue = ushort.Parse(innerTextNode.InnerText);
                }
                catch (System.FormatException e)
                {
                    TRACE.severityLogError(0, "Error for value " + innerTextNode.Value);
                    TRACE.severityLogError(0, e.ToString());
                }
                catch (System.OverflowException e)
                {
                    TRACE.severityLogError(0, "Error for value " + innerTextNode.Value);
                    TRACE.severityLogError(0, e.ToString());
                }
            }
            TRACE.trcFunctionExit(0, returnValue);
            return returnValue;
        }

        /// <summary>
        /// Does this contain a well-formed DebuggerDaemonHost element?
        /// </summary>
        /// <returns></returns>
        public bool hasDebuggerDaemonHost()
        {
            // The text is trimmed, so an element holding only spaces counts as absent. A true
            // result does not mean getDebuggerDaemonHost returns this text, because loopback names
            // are replaced there.
            Trace TRACE = new Trace("DebuggingSettings.hasDebuggerDaemonHost()", Trace.trcXml, Trace.severityError, fileName, 0);
            bool returnValue = false;
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/DebuggerDaemonHost");

            if (innerTextNode == null)
            {
                TRACE.trcStringData(0, "DebuggerDaemonHost not found");
            }
            else
            {
                string daemonHost = innerTextNode.InnerText.Trim();
                if (daemonHost.Length > 0)
                {
                    returnValue = true;
                }
            }
            TRACE.trcFunctionExit(0, returnValue ? 0 : 1);
            return returnValue;
        }

        /// <summary>
        /// Get the debugger daemon host from the XML document
        /// </summary>
        /// <returns></returns>
        public string getDebuggerDaemonHost()
        {
            Trace TRACE = new Trace("DebuggingSettings.getDebuggerDaemonHost()", Trace.trcXml, Trace.severityError, fileName, 0);
            // Without the element, the host starts as the default localhost, which the check below
            // then treats like an explicit loopback value.
            string returnValue = DefaultDaemonHost;
            bool isEmpty = true;
            String innerTextNodePath = "/DebuggingInfo/DebuggerDaemonHost";
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode(innerTextNodePath);

            if (innerTextNode == null)
            {
                TRACE.trcStringData(0, "DebuggerDaemonHost not found; using default value");
            }
            else
            {
                returnValue = innerTextNode.InnerText.Trim();
                // isEmpty only feeds the exit trace and never changes the returned value.
                isEmpty = (returnValue.Length == 0);
            }
            if (returnValue.ToLowerInvariant().Equals("localhost") || returnValue.Equals("127.0.0.1") || returnValue.Length == 0)
            {
                // A host supplied through AlternateHost, or cached by an earlier call, is used
                // without any DNS work.
                if (m_alternateHost != null)
                {
                    returnValue = m_alternateHost;
                    isEmpty = false;
                }
                else
                {
                    // the daemon must be reached at a real address of this machine
                    System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
                    // If the machine's own name resolves to no address, there is nothing to
                    // substitute. The call then fails with a localized message instead of
                    // returning localhost.
                    if (addresses.Length <= 0)
                    {
                        TRACE.severityLogError(0, "There is no local IP address");
                        throw new System.Exception(CNLS.loadString("DB2VDBTK_NO_LOCAL_IP_ADDRESS"));
                    }
                    // The first address returned is used and cached in m_alternateHost, so later
                    // calls skip the lookup. Which address comes first depends on what Dns
                    // returns.
                    returnValue = m_alternateHost = addresses[0].ToString();

                    TRACE.trcStringData(0,
                        String.Format(
                          "DaemonHost specified as localhost; using {0} instead.",
                          m_alternateHost
                          )
                        );
                }
            }
            TRACE.trcFunctionExit(0, isEmpty ? 0 : 1);
            return returnValue;
        }

        /// <summary>
        /// Get the name of the routine from the XML document
        /// </summary>
        /// <returns></returns>
        public string getRoutineNameAndSchema()
        {
            Trace TRACE = new Trace("DebuggingSettings.getRoutineAndSchema()", Trace.trcXml, Trace.severityError, fileName, 0);
            string returnValue = null;
            string pureName = null;
            string schema = null;

            // Both values are trimmed, so a missing element, an empty one and one holding only
            // white space all lead to the same outcome below.
            string nameNodePath = "/DebuggingInfo/ProcName";
            XmlNode nameNode = m_debuggingSettings.SelectSingleNode(nameNodePath);
            if (nameNode != null)
            {
                pureName = nameNode.InnerText.Trim();
            }

            string schemaNodePath = "/DebuggingInfo/ProcSchema";
            XmlNode schemaNode = m_debuggingSettings.SelectSingleNode(schemaNodePath);
            if (schemaNode != null)
            {
                schema = schemaNode.InnerText.Trim();
            }

            // Without a routine name the result is null, even when a schema is set. With both,
            // each part goes through Db2ConnectionTools.QuoteString on its own before joining. For
            // name P1 and schema S1 the result is quoted S1, a dot, then quoted P1; with only P1
            // it is just quoted P1.
            if (pureName != null && pureName.Length > 0)
            {
                if (schema != null && schema.Length > 0)
                {
                    //there is a valid, non-empty schema name and a valid, non-empty routine name
                    Db2ConnectionTools.QuoteString(ref pureName);
                    Db2ConnectionTools.QuoteString(ref schema);
                    returnValue = schema + "." + pureName;
                }
                else
                {
                    //there is a valid, non-empty routine name but no schema
                    //return the procedure name
                    Db2ConnectionTools.QuoteString(ref pureName);
                    returnValue = pureName;
                }
            }
            TRACE.trcFunctionExit(0, returnValue != null ? 1 : 0);
            return returnValue;
        }

        /// <summary>
        /// Get the connection info section of the XML as a string
        /// </summary>
        /// <returns></returns>
        public string getConnectionXmlAsString()
        {
            Trace TRACE = new Trace("DebuggingSettings.getConnectionXmlAsString()", Trace.trcXml, Trace.severityError, fileName, 0);
            string returnValue = null;
            string connectionNodePath = "/DebuggingInfo/DATACONNECTION";
            XmlNode connectionNode = m_debuggingSettings.SelectSingleNode(connectionNodePath);

            // The result is null when there is no DATACONNECTION element.
            if ( connectionNode != null )
            {
                //parse the XML into a tree
                XmlDocument connectionTree = new XmlDocument();

                //start the tree with an XML declaration
                XmlDeclaration xmldecl = connectionTree.CreateXmlDeclaration("1.0", null, null);
                connectionTree.AppendChild(xmldecl);

                // ImportNode with deep set to false copies the element and its attributes but none
                // of its children. Any COLUMNS content is therefore left out, and the string holds
                // a childless DATACONNECTION carrying attributes such as DBCONNSTRING and DBTYPE.
                XmlNode connectionElement = connectionTree.ImportNode(connectionNode, false);
                connectionTree.AppendChild(connectionElement);

                //serialize the tree as a string
                returnValue = connectionTree.OuterXml;
            }
            TRACE.trcFunctionExit(0, returnValue!=null?1:0);
            return returnValue;
        }

        /// <summary>
        /// Get the connection info section of the XML as an XmlNode
        /// </summary>
        /// <returns></returns>
        public XmlNode getConnectionXml()
        {
            Trace TRACE = new Trace("DebuggingSettings.getConnectionXml()", Trace.trcXml, Trace.severityError, fileName, 0);
            string connectionNodePath = "/DebuggingInfo/DATACONNECTION";
            // Returns the live node rather than a copy, so changing it changes these settings.
            XmlNode connectionNode = m_debuggingSettings.SelectSingleNode(connectionNodePath);
            TRACE.trcFunctionExit(0, connectionNode != null ? 1 : 0);
            return connectionNode;
        }

        /// <summary>
        /// Get the connection string from the XML document
        /// </summary>
        /// <returns></returns>
        public string getConnectionString()
        {
            Trace TRACE = new Trace("DebuggingSettings.getConnectionString()", Trace.trcXml, Trace.severityError, fileName, 0);
            string returnValue = null;
            string connectionStringNodePath ="/DebuggingInfo/DATACONNECTION/@DBCONNSTRING";
            // The attribute path yields null both when DATACONNECTION is missing and when it lacks
            // DBCONNSTRING. An attribute that is present but empty gives an empty string, which
            // the exit trace counts as not found.
            XmlNode connectionStringNode = m_debuggingSettings.SelectSingleNode(connectionStringNodePath);

            if (connectionStringNode != null)
            {
                returnValue = connectionStringNode.Value;
            }
            TRACE.trcFunctionExit(0, (returnValue != null && returnValue.Length > 0) ? 1 : 0);
            return returnValue;
        }


        /// <summary>
        /// Get the debugging settings as an XML string
        /// </summary>
        /// <returns></returns>
        public string asXML()
        {
            Trace TRACE = new Trace("DebuggingSettings.asXML", Trace.trcXml, Trace.severityError, fileName, 0);

            // OuterXml of the stored node. When that node is the document, the output includes any
            // declaration; when it is an inner node, only that node's markup.
            string result = m_debuggingSettings.OuterXml;

            TRACE.trcFunction(0, result);
            TRACE.trcFunctionExit(0, 0);
            return result;
        }




        /// <summary>
        /// Delegate the formatting of this object's string representation to the XML representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            Trace TRACE = new Trace("DebuggingSettings.ToString", Trace.trcXml, Trace.severityError, fileName, 0);

            // Because this returns asXML, formatting or concatenating the object yields the full
            // settings XML.
            string retVal = asXML();
            TRACE.trcFunctionExit(0, 0);
            return retVal;
        }

        /// <summary>
        /// Get the name and version of the server from the debugging settings
        /// </summary>
        /// <param name="serverType"></param>
        /// <param name="serverVersion"></param>
        public void getPlatformNameAndVersion(
            out DbPlatformName serverType,
            out DbPlatformVersion serverVersion            
            )
        {
            Trace TRACE = new Trace("DebuggingSettings.GetPlatformNameAndVersion()", Trace.trcXml, Trace.severityError, fileName, 0);
            // Both outputs are set to NONE first, so they are assigned on every path, as out
            // parameters require. Callers get NONE when DATACONNECTION is missing or
            // ReadConnectionInfo returns null.
            serverType = DbPlatformName.NONE;
            serverVersion = DbPlatformVersion.NONE;

            string connectionNodePath = "/DebuggingInfo/DATACONNECTION";
            XmlNode connectionNode=m_debuggingSettings.SelectSingleNode(connectionNodePath);
            if (
                connectionNode != null
                )
            {
                // The live element is passed as is, unlike getConnectionXmlAsString, which builds
                // a childless copy.
                ConnectionSettings connectionInfo = ConnectionXmlSerializer.ReadConnectionInfo(connectionNode);

                if (
                    connectionInfo != null
                    )
                {
                    serverType = connectionInfo.PlatformName;
                    TRACE.trcStringData(0, string.Format("server type is {0}", serverType.ToString()));
                    serverVersion=connectionInfo.PlatformVersion ;
                    TRACE.trcStringData(0, string.Format("serverVersion is {0}", serverVersion.ToString()));
                }
            }
            TRACE.trcFunctionExit(0, 0);
        }

        public string getProviderName()
        {
            Trace TRACE = new Trace("DebuggingSettings.GetProviderName()", Trace.trcXml, Trace.severityError, fileName, 0);

            string providerName = null;
            string connectionNodePath = "/DebuggingInfo/DATACONNECTION/@DBTYPE";
            XmlNode connectionNode = m_debuggingSettings.SelectSingleNode(connectionNodePath);
            if (
                connectionNode != null
                )
            {
                // DBTYPE holds the value that setProviderName writes. The result is null when the
                // element or the attribute is missing.
                providerName = connectionNode.Value;
            }
            
            TRACE.trcFunctionExit(0, providerName == null ? 0 : 1);

            return providerName;
        }

        /// <summary>
        /// Must parse as a long integer
        /// </summary>
        /// <returns></returns>
        public bool hasSessionID()
        {
            // Uses long.TryParse on the trimmed text, whereas getSessionID uses int.TryParse. Text
            // such as 3000000000 makes this true, yet getSessionID returns 0 for it.
            Trace TRACE = new Trace("DebuggingSettings.hasSessionID", Trace.trcXml, Trace.severityError, fileName, 0);
            bool hasIt = false;
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/SessionID");

            if (innerTextNode != null)
            {
                String innerText = innerTextNode.InnerText.Trim();
                long longValue = 0L;
                hasIt = long.TryParse(innerText, out longValue);
            }
            TRACE.trcFunctionExit(0, hasIt ? 1 : 0);
            return hasIt;
        }

        /// <summary>
        /// Get the session ID from the XML document or return 0 (zero)
        /// which is a nonsense value, since 0 is not assigned
        /// as a session ID.
        /// </summary>
        /// <returns></returns>
        public int getSessionID()
        {
            Trace TRACE = new Trace("DebuggingSettings.getSessionID", Trace.trcXml, Trace.severityError, fileName, 0);
            // Zero results from a missing element and from any text that int.TryParse rejects,
            // since TryParse sets its out value to 0 on failure. For example, abc gives 0, and "
            // 42 " gives 42 after trimming.
            int returnValue = 0;
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/SessionID");

            if (
                innerTextNode != null
                )
            {
                string sessionIDInString = innerTextNode.InnerText.Trim();
                bool notOverflow = int.TryParse(sessionIDInString, out returnValue);
                if (
                    notOverflow == false
                    )
                {
                    TRACE.trcStringData(0, string.Format("Session ID value {0} could not be converted to an int", sessionIDInString));
                }
            }
            TRACE.trcFunctionExit(0, returnValue);
            return returnValue;
        }

        public bool hasStartEventName()
        {
            Trace TRACE = new Trace("DebuggingSettings.hasStartEventName", Trace.trcXml, Trace.severityError, fileName, 0);
            bool returnValue = false;
            // Blank text counts as absent here, while getStartEventName returns an empty string
            // for the same element. Testing with this method tells a real name apart from a blank
            // one.
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/StartEventName");

            if (innerTextNode != null)
            {
                String eventName = innerTextNode.InnerText.Trim();                
                returnValue = eventName.Length > 0;
            }
            TRACE.trcFunctionExit(0, returnValue ? 1 : 0);
            return returnValue;
        }
        public string getStartEventName()
        {
            Trace TRACE = new Trace("DebuggingSettings.getStartEventName", Trace.trcXml, Trace.severityError, fileName, 0);
            // Null only when the element is missing; an element that is present but blank gives an
            // empty string.
            string returnValue = null;
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/StartEventName");

            if (innerTextNode != null)
            {
                returnValue = innerTextNode.InnerText.Trim();
            }
            TRACE.trcFunctionExit(0, returnValue!=null?1:0);
            return returnValue;
        }

        public bool hasStopEventName()
        {
            Trace TRACE = new Trace("DebuggingSettings.hasStopEventName", Trace.trcXml, Trace.severityError, fileName, 0);
            bool returnValue = false;
            // Same trimming rule as for the start event: only non-blank text makes this true.
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/StopEventName");

            if (innerTextNode != null)
            {
                String eventName = innerTextNode.InnerText.Trim();
                returnValue = eventName.Length > 0;
            }
            TRACE.trcFunctionExit(0, returnValue ? 1 : 0);
            return returnValue;
        }
        public string getStopEventName()
        {
            Trace TRACE = new Trace("DebuggingSettings.getStopEventName", Trace.trcXml, Trace.severityError, fileName, 0);
            string returnValue = null;
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/StopEventName");

            if (innerTextNode != null)
            {
                returnValue = innerTextNode.InnerText.Trim();
            }
            TRACE.trcFunctionExit(0, returnValue != null ? 1 : 0);
            return returnValue;
        }

        public bool hasThreadEndEventName()
        {
            Trace TRACE = new Trace("DebuggingSettings.hasThreadEndEventName", Trace.trcXml, Trace.severityError, fileName, 0);
            bool returnValue = false;
            // Same rule again: an element holding only white space reports false.
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/ThreadEndEventName");

            if (innerTextNode != null)
            {
                String eventName = innerTextNode.InnerText.Trim();
                returnValue = eventName.Length > 0;
            }
            TRACE.trcFunctionExit(0, returnValue ? 1 : 0);
            return returnValue;
        }
        public string getThreadEndEventName()
        {
            Trace TRACE = new Trace("DebuggingSettings.getThreadEndEventName", Trace.trcXml, Trace.severityError, fileName, 0);
            string returnValue = null;
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/ThreadEndEventName");

            if (innerTextNode != null)
            {
                returnValue = innerTextNode.InnerText.Trim();
            }
            TRACE.trcFunctionExit(0, returnValue != null ? 1 : 0);
            return returnValue;
        }

        public bool hasImplementationName()
        {
            Trace TRACE = new Trace("DebuggingSettings.hasImplementationName", Trace.trcXml, Trace.severityError, fileName, 0);
            bool returnValue = false;
            // True for any non-blank text, whether or not it matches one of the known
            // implementation values.
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/Implementation");

            if (innerTextNode != null)
            {
                String eventName = innerTextNode.InnerText.Trim();
                returnValue = eventName.Length > 0;
            }
            TRACE.trcFunctionExit(0, returnValue ? 1 : 0);
            return returnValue;
        }
        public string getImplementationName()
        {
            Trace TRACE = new Trace("DebuggingSettings.getImplentationName", Trace.trcXml, Trace.severityError, fileName, 0);
            string returnValue = null;
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/Implementation");

            if (innerTextNode != null)
            {
                returnValue = innerTextNode.InnerText.Trim();
            }
            TRACE.trcFunctionExit(0, returnValue != null ? 1 : 0);
            return returnValue;
        }
        public void setImplementationName(string Name)
        {
            Trace TRACE = new Trace("DebuggingSettings.setImplementationName", Trace.trcXml, Trace.severityError, fileName, 0);
            // No check against UnifiedDebuggerImplementation or DB2v8DebuggerImplementation is
            // made. Any string is stored, and null becomes an empty element.
            setInnerTextValue(ImplementationElementName, Name);
            TRACE.trcFunctionExit(0, 0);
        }
        public bool hasProcessID()
        {
            // From here on the accessors share one pattern: has is true only for non-blank text,
            // get returns trimmed text or null when the element is missing, and set creates or
            // overwrites the element.
            return hasElement(ProcessIDElementName);
        }
        public string getProcessID()
        {
            return getElement(ProcessIDElementName);
        }
        public void setProcessID(string value)
        {
            // The value is stored as given, with no format check, even though the element name
            // suggests a number.
            setElement(ProcessIDElementName, value);
        }
        public bool hasThreadID()
        {
            return hasElement(ThreadIDElementName);
        }
        public string getThreadID()
        {
            return getElement(ThreadIDElementName);
        }
        public void setThreadID(string value)
        {
            setElement(ThreadIDElementName, value);
        }

        public bool hasConnectionID()
        {
            return hasElement(ConnectionIDElementName);
        }
        public string getConnectionID()
        {
            return getElement(ConnectionIDElementName);
        }
        public void setConnectionID(string value)
        {
            setElement(ConnectionIDElementName, value);
        }

        public bool hasClientID()
        {
            return hasElement(ClientIDElementName);
        }
        public string getClientID()
        {
            return getElement(ClientIDElementName);
        }
        public void setClientID(string value)
        {
            setElement(ClientIDElementName, value);
        }


        public bool hasTransactionName()
        {
            return hasElement(TransactionNameElementName);
        }
        public string getTransactionName()
        {
            return getElement(TransactionNameElementName);
        }
        public void setTransactionName(string value)
        {
            setElement(TransactionNameElementName, value);
        }


        public bool hasConnectionPoolName()
        {
            return hasElement(ConnectionPoolNameElementName);
        }
        public string getConnectionPoolName()
        {
            return getElement(ConnectionPoolNameElementName);
        }
        public void setConnectionPoolName(string value)
        {
            setElement(ConnectionPoolNameElementName, value);
        }


        public bool hasTraceLevel()
        {
            // True for any non-blank text, even text that getTraceLevel cannot convert, such as
            // high, for which getTraceLevel returns the default.
            return hasElement(TraceLevelElementName);
        }
        public ushort getTraceLevel()
        {
            ushort traceLevel = DefaultTraceLevel;

            try
            {
                // getElement returns null when TraceLevel is missing, and converting null to a
                // value type throws InvalidCastException. Empty text throws FormatException and
                // 70000 throws OverflowException. Each case leaves DefaultTraceLevel, which is 0
                // unless reassigned, as the result.
                traceLevel = (ushort)Convert.ChangeType(getElement(TraceLevelElementName), typeof(ushort));
            }

            catch (InvalidCastException)
            {
            }

            catch (FormatException)
            {
            }

            catch (OverflowException)
            {
            }

            return traceLevel;
        }
        public void setTraceLevel(ushort value)
        {
            // Written as plain digits through setElement, so a later getTraceLevel converts back
            // exactly this value.
            setElement(TraceLevelElementName, value.ToString());
        }


        public bool hasDebugInfoString()
        {
            return hasElement(DebugInfoStringElementName);
        }
        public string getDebugInfoString()
        {
            return getElement(DebugInfoStringElementName);
        }
        public void setDebugInfoString(string value)
        {
            setElement(DebugInfoStringElementName, value);
        }


        public bool hasDebuggerName()
        {
            return hasElement(DebuggerNameElementName);
        }
        public string getDebuggerName()
        {
            return getElement(DebuggerNameElementName);
        }
        public void setDebuggerName(string value)
        {
            setElement(DebuggerNameElementName, value);
        }

        public bool hasMode()
        {
            return hasElement(ModeElementName);
        }
        public string getMode()
        {
            return getElement(ModeElementName);
        }
        public void setMode(string value)
        {
            // Mode is free text. ApplicationMode and ProcedureMode are the known values, but
            // nothing here enforces them.
            setElement(ModeElementName, value);
        }

        public bool hasSessionManagerConnectionString()
        {
            return hasElement(SessionManagerConnectionStringElementName);
        }
        public string getSessionManagerConnectionString()
        {
            return getElement(SessionManagerConnectionStringElementName);
        }
        public void setSessionManagerConnectionString(string value)
        {
            // Stored as element text, which the XML layer escapes. The string therefore survives a
            // round trip through asXML and the string constructor, apart from leading and trailing
            // white space, which getElement trims.
            setElement(SessionManagerConnectionStringElementName, value);
        }

        public bool hasVersion()
        {
            return hasElement(VersionElementName);
        }
        public string getVersion()
        {
            return getElement(VersionElementName);
        }
        public void setVersion(string value)
        {
            setElement(VersionElementName, value);
        }

        private bool hasElement(string elementName)
        {
            Trace TRACE = new Trace("DebuggingSettings.hasElement", Trace.trcXml, Trace.severityError, fileName, 0);
            TRACE.trcStringData(0, "Element name: " + elementName);
            bool returnValue = false;
            // elementName is spliced into the path, so it must be a plain element name; ThreadID,
            // for example, gives /DebuggingInfo/ThreadID. Only the first matching element is
            // considered.
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/" + elementName);

            if (innerTextNode != null)
            {
                String text = innerTextNode.InnerText.Trim();
                returnValue = text.Length > 0;
            }
            TRACE.trcFunctionExit(0, returnValue ? 1 : 0);
            return returnValue;
        }

        private string getElement(string elementName)
        {
            Trace TRACE = new Trace("DebuggingSettings.getElement", Trace.trcXml, Trace.severityError, fileName, 0);
            TRACE.trcStringData(0, "Element name: " + elementName);
            string returnValue = null;
            // Unlike hasElement, this separates a missing element (null) from a blank one (empty
            // string). The text is trimmed, so " 7 " comes back as 7.
            XmlNode innerTextNode = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/" + elementName);

            if (innerTextNode != null)
            {
                returnValue = innerTextNode.InnerText.Trim();
                TRACE.trcStringData(0, "Value: " + returnValue);
            }
            else
            {
                TRACE.trcStringData(0, "Not found.");
            }
            TRACE.trcFunctionExit(0, returnValue != null ? 1 : 0);
            return returnValue;
        }

        private void setElement(string elementName, string value)
        {
            Trace TRACE = new Trace("DebuggingSettings.setElement", Trace.trcXml, Trace.severityError, fileName, 0);
            TRACE.trcStringData(0, "Element name: " + elementName);

            // Adds only a trace of the element name before the shared write.
            setInnerTextValue(elementName, value);

            TRACE.trcFunctionExit(0, 0);
        }


        /// <summary>
        /// Set the inner text element of the given element within the DebuggingInfo root node
        /// </summary>
        private void setInnerTextValue(string nodeName, string value)
        {
            Trace TRACE = new Trace("DebuggingSettings.setInnerTextValue", Trace.trcXml, Trace.severityError, fileName, 0);
            // A null name cannot form a path, so it is rejected. A null value becomes an empty
            // string, so the element always exists afterwards, even if blank.
            if (nodeName == null)
            {
                throw new ArgumentException("DebuggingSettings.setInnerTextValue: nodeName == null");
            }
            if (value == null)
            {
                value = "";
            }

            // init checked that this root exists when the object was built.
            XmlNode debuggingInfo = m_debuggingSettings.SelectSingleNode("/DebuggingInfo");
            //find the element
            XmlNode node = debuggingInfo.SelectSingleNode(nodeName);
            // Only the first child with this name is updated. A new element is created by the
            // owning document and placed after the root's existing children.
            if (node == null)
            {
                //the element doesn't exist; create it
                XmlDocument xmlDocument;
                if (m_debuggingSettings.NodeType == XmlNodeType.Document)
                {
                    xmlDocument = (XmlDocument)m_debuggingSettings;
                }
                else
                {
                    xmlDocument = m_debuggingSettings.OwnerDocument;
                }
                node = xmlDocument.CreateElement(nodeName);
                debuggingInfo.AppendChild(node);
            }

            // Assigning InnerText replaces every child node of the element with a single text
            // node. Any nested markup inside it is dropped, and characters such as < are escaped
            // when written out.
            node.InnerText = value;
            TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// Remove the given element within the DebuggingInfo root node
        /// </summary>
        private void removeNode(string nodeName)
        {
            Trace TRACE = new Trace("DebuggingSettings.removeNode", Trace.trcXml, Trace.severityError, fileName, 0);
            if (nodeName == null)
            {
                throw new ArgumentException("DebuggingSettings.removeNode: nodeName == null");
            }

            XmlNode debuggingInfo = m_debuggingSettings.SelectSingleNode("/DebuggingInfo");
            //find the element
            XmlNode node = debuggingInfo.SelectSingleNode(nodeName);
            // Removes at most one element, the first match. A missing element is not an error, so
            // calling this again simply does nothing.
            if (node != null)
            {
                //the element exists; remove it
                debuggingInfo.RemoveChild(node);
            }
            TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// Set the value of the datasource connection string, overwriting the pre-existing connection string, if any
        /// </summary>
        /// <param name="newConnectionString"></param>
        public void setConnectionString(
            string newConnectionString
            )
        {
            Trace TRACE = new Trace("DebuggingSettings.setConnectionString(string)", Trace.trcXml, Trace.severityError, fileName);
            // Unlike setConnectionXml, this changes only the DBCONNSTRING attribute and keeps the
            // rest of DATACONNECTION, creating the element first if needed.
            setDataConnectionAttribute(ConnectionStringAttributeName, newConnectionString);
            TRACE.trcFunctionExit(0, 0);
        }
        #endregion

        /// <summary>
        /// Set the value of the database portion of the data connection
        /// </summary>
        /// <param name="providerName"></param>
        public void setProviderName(
            string providerName
            )
        {
            Trace TRACE = new Trace("DebuggingSettings.setProviderName(string)", Trace.trcXml, Trace.severityError, fileName);
            // Stores the DBTYPE attribute that getProviderName reads back.
            setDataConnectionAttribute(InvariantNameAttributeName, providerName);
            TRACE.trcFunctionExit(0, 0);
        }

        /// <summary>
        /// Set the value of the given attribute of the DATACONNECTION element, overwriting any pre-existing value, if any.
        /// </summary>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        private void setDataConnectionAttribute(
            string attributeName,
            string value
            )
        {
            Trace TRACE = new Trace("DebuggingSettings.setDataConnectionAttribute(string, string)", Trace.trcXml, Trace.severityError, fileName);

            //Get the attribute node
            string attributeNodePath = "/DebuggingInfo/DATACONNECTION/@"+attributeName;
            XmlNode attributeNode = m_debuggingSettings.SelectSingleNode(attributeNodePath);

            // The attribute path finds nothing both when DATACONNECTION is missing and when it
            // lacks this attribute, so both cases go through the creation steps. On the default
            // settings, setConnectionString with text X appends a new DATACONNECTION under the
            // root and gives it DBCONNSTRING set to X.
            if (attributeNode == null)
            {
                XmlDocument xmlDocument;
                //the node doesn't exist
                //either we're assigned an XmlNode (a root element, actually) which refers
                //to its XmlDocument through its OwnerDocument or we're the Document
                if (m_debuggingSettings.NodeType == XmlNodeType.Document)
                {
                    xmlDocument = (XmlDocument)m_debuggingSettings;
                }
                else
                {
                    xmlDocument = m_debuggingSettings.OwnerDocument;
                }

                XmlNode parent = m_debuggingSettings.SelectSingleNode("/DebuggingInfo");

                //see if DATACONNECTION exists as an element (no @)
                XmlNode datasourceElement = m_debuggingSettings.SelectSingleNode("/DebuggingInfo/DATACONNECTION");

                //if the DATACONNECTION doesn't exist, append one
                if (
                    datasourceElement == null
                    )
                {
                    // A DATACONNECTION created here has no children and no other attributes, and
                    // it is placed after the root's existing children.
                    datasourceElement = xmlDocument.CreateElement(ConnectionXmlElementName);
                    parent.AppendChild(datasourceElement);
                }

                attributeNode = datasourceElement.SelectSingleNode(attributeName);
                if (attributeNode == null)
                {
                    attributeNode = xmlDocument.CreateAttribute(attributeName);
                    datasourceElement.Attributes.Append((XmlAttribute) attributeNode);
                }
            }
            // Whether it was found by the path or newly created, the attribute's value is
            // overwritten with the given one.
            if (attributeNode != null)
            {
                attributeNode.Value = value;
            }

            TRACE.trcFunctionExit(0, 0);
        }
        #endregion
    }
}
