/*
 * Keeps user preferences in one static XmlDocument and reads typed values out of it. Text is
 * loaded through UserSettingsAsXml or a whole document is swapped in through UserSettingsAsDom,
 * and SaveUserSettings writes it to the default settings file. Most getters build an XPath of the
 * form root/section/element, select one node, and read its val attribute through
 * XmlSettingsHelper. They return true only when a usable value was read, and otherwise leave a
 * fallback in the out parameter. The Debugger options go through private getStringOption,
 * getIntOption, getBoolOption and setStringOption, which work on the attribute node directly. The
 * font methods read the Environment font settings and push them onto WinForms control trees.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace IBM.Data.Tools.Config
{
    public class UserSettingsUtil
    {
        public const float DefaultFontSize = 8f;
        /// <summary>
        /// The one settings tree that every getter and setter queries. The UserSettingsAsXml setter
        /// reloads it in place, and the UserSettingsAsDom setter replaces the object.
        /// </summary>
        public static XmlDocument SettingsDocument;
        /// <summary>
        /// Root element name used as the first step of nearly every XPath built here. It is fixed
        /// once by the static constructor.
        /// </summary>
        public static string UserOptionsPath;
        /// <summary>
        /// Set once by LoadDisplayFont and then only used as a gate. ApplyUserFont builds a fresh
        /// Font from the settings on every call, so this object's own face and size are not what
        /// controls receive.
        /// </summary>
        public static System.Drawing.Font DisplayFont;
        /// <summary>
        /// Raw text that GetPreloadSetting last read from the document. It is kept even when the
        /// text later fails to convert to a boolean.
        /// </summary>
        public static string PrefetchCacheSetting;
        /// <summary>
        /// Raw text that GetTimeout last read. It is stored before conversion, so it can hold a
        /// non-numeric value.
        /// </summary>
        public static string TimeoutSetting;
        /// <summary>
        /// Raw text that GetSaveUserInfo last read, stored before conversion to a boolean.
        /// </summary>
        public static string SaveUserInfoSetting;
        /// <summary>
        /// Cache for GetConnectTimeout. While it is non-empty that method never looks at the
        /// document again, so a replaced document's value goes unseen until this is cleared.
        /// </summary>
        public static string ConnectTimeoutSetting;
        /// <summary>
        /// Trace registries, one per group of methods. Each method pairs an Enter with an Exit on
        /// the registry it uses.
        /// </summary>
        private static IBM.Data.Tools.db2vutlx.ToolRegistry generalTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry booleanSettingTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry timeoutTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry connectTimeoutTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry platformNameTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry debugLogTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry sessionTimeoutTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry maxVariableLengthTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry boolOptionTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry stringOptionTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry intOptionTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry daemonHostTrace;
        private static IBM.Data.Tools.db2vutlx.ToolRegistry daemonPortTrace;

        /// <summary>
        /// Runs before first use. The empty document it creates makes SelectSingleNode return null
        /// instead of throwing, so getters called before any load simply report false with their
        /// defaults.
        /// </summary>
        static UserSettingsUtil()
        {
            SettingsDocument = new XmlDocument();
            UserOptionsPath = UserSettings.userOptions.ToString();
            DisplayFont = null;
            PrefetchCacheSetting = null;
            TimeoutSetting = null;
            SaveUserInfoSetting = null;
            ConnectTimeoutSetting = null;
            generalTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            booleanSettingTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            timeoutTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            connectTimeoutTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            platformNameTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            debugLogTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            sessionTimeoutTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            maxVariableLengthTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            boolOptionTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            stringOptionTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            intOptionTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            daemonHostTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
            daemonPortTrace = new IBM.Data.Tools.db2vutlx.ToolRegistry();
        }

        /// <summary>
        /// Saves through the traced UserSettingsAsDom getter to the path from FileUtil. Exceptions
        /// from Save are not caught and reach the caller, and true is returned only after Save
        /// completes.
        /// </summary>
        public static bool SaveUserSettings()
        {
            if(UserSettingsAsDom != null)
            {
                string outFile = FileUtil.getDefaultUserSettingsFile();
                UserSettingsAsDom.Save( outFile );
                return true;
            }

            return false;
        }

        public static XmlDocument UserSettingsAsDom
        {
            get
            {
                // Logs the whole serialized document on every read. For a large settings file this
                // is a full OuterXml build per access.
                generalTrace.Enter( "Get - UserSettingsAsDom", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 30 );
                generalTrace.Data( 25, SettingsDocument.OuterXml );

                generalTrace.Exit( 37, 0 );
                // Hands out the live shared document rather than a copy, so callers that edit it
                // change the settings every other method sees.
                return SettingsDocument;
            }

            set
            {
                generalTrace.Enter( "Set - UserSettingsAsDom", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 20 );
                // Replaces the shared document. Cached strings such as ConnectTimeoutSetting and
                // the DisplayFont object are left as they are, and still reflect the old document.
                SettingsDocument = value;
                generalTrace.Data( 22, SettingsDocument.OuterXml );

                generalTrace.Exit( 27, 0 );
            }
        }

        public static string UserSettingsAsXml
        {
            get
            {
                generalTrace.Enter( "Get - UserSettingsAsXml", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 10 );
                string str = null;
                // Yields null only when the document field itself is null. An empty document gives
                // an empty string.
                if(SettingsDocument != null)
                {
                    str = SettingsDocument.OuterXml;
                }

                generalTrace.Data( 12, str );
                generalTrace.Exit( 15, 0 );
                return str;
            }

            set
            {
                generalTrace.Enter( "Set - UserSettingsAsXml", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 20 );

                // Null or empty text is ignored and the current settings stay loaded. Any other
                // text is parsed, and an XmlException from malformed text propagates out of the
                // setter.
                if((value != null) && (value.Length > 0))
                {
                    // Clears the resolver before parsing, so DTDs or external entities named in
                    // the loaded text are not fetched.
                    SettingsDocument.XmlResolver = null;
                    SettingsDocument.LoadXml( value );
                    generalTrace.Data( 23, value );
                }

                generalTrace.Exit( 25, 0 );
            }
        }

        /// <summary>
        /// Maps a server type string to a platform by scanning the children of
        /// userOptions/DBAccess. A child matches when its val attribute equals serverType, compared
        /// case-insensitively, and the child's element name is then handed to
        /// ConnectionXmlSerializer.ParsePlatformName. Returns true only for a match whose name
        /// parses to something other than NONE.
        /// </summary>
        public static bool GetPlatformName(string serverType, out DbPlatformName platformName)
        {
            platformNameTrace.Enter( "getPlatformName", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 200 );
            bool flag = false;
            platformName = DbPlatformName.NONE;

            // An empty or null serverType returns false with platformName NONE before any lookup.
            if((serverType == null) || (serverType.Length == 0))
            {
                return flag;
            }

            try
            {
                // Uses the literal root name userOptions rather than UserOptionsPath.
                string xpath = "userOptions/" + UserSettings.DBAccess.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode(xpath);

                if(node != null)
                {
                    string toCompare = null;

                    foreach(XmlNode node2 in node.ChildNodes)
                    {
                        // Text and comment children have no attribute collection and are skipped.
                        if(node2.Attributes == null)
                        {
                            continue;
                        }

                        // An element child without a val attribute makes this indexer yield null,
                        // and reading Value then throws. The catch turns that into false, which
                        // ends the whole scan.
                        toCompare = node2.Attributes[UserSettings.val.ToString()].Value;
                        if(toCompare == null || toCompare.Length == 0)
                        {
                            continue;
                        }

                        if(string.Compare( toCompare, serverType, true ) == 0)
                        {
                            toCompare = node2.Name;
                            if((toCompare != null) && (toCompare.Length > 0))
                            {
                                platformName = ConnectionXmlSerializer.ParsePlatformName( toCompare );
                            }

                            // A match whose name does not parse to a platform does not stop the
                            // loop, so a later child with the same val can still succeed.
                            if(platformName != DbPlatformName.NONE)
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
                flag = false;
            }

            platformNameTrace.Info( 205, platformName.ToString() );
            platformNameTrace.Exit( 210, 0 );
            return flag;
        }

        /// <summary>
        /// Shows the read pattern most getters here share. The selected node's OuterXml is passed
        /// back to XmlSettingsHelper, which extracts the val attribute. A missing node leaves the
        /// text empty and the result false. A present node with an empty or absent val also gives
        /// false, with separator holding whatever the helper returned.
        /// </summary>
        public static bool GetStatementSeparator(out string separator)
        {
            generalTrace.Enter( "getStatementSeparator", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 40 );
            bool flag = false;
            separator = null;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.Editor.ToString() + "/" + UserSettings.StatementSeparator.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    separator = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((separator != null) && (separator.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            // Logs the separator even when the lookup failed, in which case it may be null.
            generalTrace.Info( 45, separator );
            generalTrace.Exit( 47, 0 );
            return flag;
        }

        /// <summary>
        /// Reads DBAccess/SaveUserInfo and converts it with Convert.ToBoolean, which accepts True
        /// or False in any case with surrounding spaces. Any other text throws FormatException, and
        /// the catch returns false with saveUserInfo still false.
        /// </summary>
        public static bool GetSaveUserInfo(out bool saveUserInfo)
        {
            booleanSettingTrace.Enter( "getSaveUserInfo", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            saveUserInfo = false;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.DBAccess.ToString() + "/" + UserSettings.SaveUserInfo.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    // Stored into the public field before conversion, so text that later fails to
                    // convert still stays cached there.
                    SaveUserInfoSetting = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((SaveUserInfoSetting != null) && (SaveUserInfoSetting.Length > 0))
                    {
                        saveUserInfo = Convert.ToBoolean( SaveUserInfoSetting );
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            booleanSettingTrace.Info( 102, saveUserInfo.ToString() );
            booleanSettingTrace.Exit( 104, 0 );
            return flag;
        }

        /// <summary>
        /// Same boolean read as GetSaveUserInfo for DBAccess/CommitAfterRoutineRun, except that the
        /// raw text is kept only in a local.
        /// </summary>
        public static bool GetCommitRollback(out bool commit)
        {
            booleanSettingTrace.Enter( "getCommitRollback", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            commit = false;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.DBAccess.ToString() + "/" + UserSettings.CommitAfterRoutineRun.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    string str2 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((str2 != null) && (str2.Length > 0))
                    {
                        commit = Convert.ToBoolean( str2 );
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            booleanSettingTrace.Info( 102, commit.ToString() );
            booleanSettingTrace.Exit( 104, 0 );
            return flag;
        }

        /// <summary>
        /// Boolean read of DBAccess/PrefetchCache. The raw text is left in PrefetchCacheSetting
        /// whether or not the conversion succeeds.
        /// </summary>
        public static bool GetPreloadSetting(out bool preload)
        {
            booleanSettingTrace.Enter( "getPreloadSetting", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            preload = false;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.DBAccess.ToString() + "/" + UserSettings.PrefetchCache.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    PrefetchCacheSetting = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((PrefetchCacheSetting != null) && (PrefetchCacheSetting.Length > 0))
                    {
                        preload = Convert.ToBoolean( PrefetchCacheSetting );
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            booleanSettingTrace.Info( 102, preload.ToString() );
            booleanSettingTrace.Exit( 104, 0 );
            return flag;
        }

        /// <summary>
        /// Reads DBAccess/Timeout as an int and falls back to 30. Convert.ToInt32 throws before
        /// timeout is assigned, so text like "abc" or "99999999999" returns false with timeout
        /// still 30. Negative numbers such as "-5" convert and are returned with true.
        /// </summary>
        public static bool GetTimeout(out int timeout)
        {
            timeoutTrace.Enter( "getTimeout", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            timeout = 30;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.DBAccess.ToString() + "/" + UserSettings.Timeout.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    TimeoutSetting = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((TimeoutSetting != null) && (TimeoutSetting.Length > 0))
                    {
                        timeout = Convert.ToInt32( TimeoutSetting );
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            timeoutTrace.Info( 102, timeout.ToString() );
            timeoutTrace.Exit( 104, 0 );
            return flag;
        }

        /// <summary>
        /// Returns the cached ConnectTimeoutSetting when one exists and only otherwise reads
        /// DBAccess/ConnectTimeout. The default of 30 is kept whenever no value converts.
        /// </summary>
        public static bool GetConnectTimeout(out int timeout)
        {
            connectTimeoutTrace.Enter( "getConnectTimeout", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            timeout = 30;
            if((ConnectTimeoutSetting != null) && (ConnectTimeoutSetting.Length > 0))
            {
                flag = true;
                // This conversion cannot fail on a string that came from the document. The catch
                // below clears the cache whenever conversion fails, so the cache only ever holds
                // text that converted once.
                timeout = Convert.ToInt32( ConnectTimeoutSetting );
            }
            else
            {
                try
                {
                    string xpath = UserOptionsPath + "/" + UserSettings.DBAccess.ToString() + "/" + UserSettings.ConnectTimeout.ToString();
                    XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                    string text = "";
                    if(node != null)
                    {
                        text = node.OuterXml;
                    }

                    if((text != null) && (text.Length > 0))
                    {
                        // Cached before conversion. If the val attribute is empty the cache holds
                        // an empty or null string, and the next call reads the document again.
                        ConnectTimeoutSetting = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                        if((ConnectTimeoutSetting != null) && (ConnectTimeoutSetting.Length > 0))
                        {
                            timeout = Convert.ToInt32( ConnectTimeoutSetting );
                            flag = true;
                        }
                    }
                }
                catch
                {
                    // Clears the cache so that text which failed to convert is not reused on later
                    // calls.
                    ConnectTimeoutSetting = null;
                    flag = false;
                }
            }

            connectTimeoutTrace.Info( 102, timeout.ToString() );
            connectTimeoutTrace.Exit( 104, 0 );
            return flag;
        }

        /// <summary>
        /// Reads the BuildUtility element under the Settings390 section. It returns true only for a
        /// non-empty val, and buildUtility stays null otherwise.
        /// </summary>
        public static bool GetZosBuildUtility(out string buildUtility)
        {
            generalTrace.Enter( "get390BuildUtility", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            buildUtility = null;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.Settings390.ToString() + "/" + UserSettings.BuildUtility.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    buildUtility = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((buildUtility != null) && (buildUtility.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            generalTrace.Info( 105, buildUtility );
            generalTrace.Exit( 107, 0 );
            return flag;
        }

        /// <summary>
        /// Same read as GetZosBuildUtility, for the WLMEnv element of the Settings390 section.
        /// </summary>
        public static bool GetZosWlmEnv(out string wlmEnv)
        {
            generalTrace.Enter( "get390WLMEnv", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 110 );
            bool flag = false;
            wlmEnv = null;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.Settings390.ToString() + "/" + UserSettings.WLMEnv.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    wlmEnv = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((wlmEnv != null) && (wlmEnv.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            generalTrace.Info( 115, wlmEnv );
            generalTrace.Exit( 117, 0 );
            return flag;
        }

        /// <summary>
        /// Reads CodeGen/UsePrimaryKeys. Unlike the Convert.ToBoolean getters, any non-empty text
        /// is accepted: only "true" after trimming and in any case sets usePrimaryKeys. For example
        /// "yes" gives usePrimaryKeys false with a return value of true.
        /// </summary>
        public static bool GetUserPrimaryKeyOption(out bool usePrimaryKeys)
        {
            generalTrace.Enter( "getUserPrimaryKeyOption", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 60 );
            bool flag = false;
            usePrimaryKeys = false;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.CodeGen.ToString() + "/" + UserSettings.UsePrimaryKeys.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    string str2 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((str2 != null) && (str2.Length > 0))
                    {
                        if(str2.Trim().ToUpper().Equals( "TRUE" ))
                        {
                            usePrimaryKeys = true;
                        }

                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            generalTrace.Info( 65, usePrimaryKeys.ToString() );
            generalTrace.Exit( 67, 0 );
            return flag;
        }

        /// <summary>
        /// Builds DisplayFont from the Environment font name and size the first time both are
        /// valid, and afterwards returns true without reading the document again. The size must
        /// parse to more than zero. An exception from the Font constructor returns false and leaves
        /// DisplayFont null, so the next call tries again.
        /// </summary>
        public static bool LoadDisplayFont()
        {
            bool flag = false;
            string requestedfont = null;
            float requestedsize = 0f;

            try
            {
                if(DisplayFont != null)
                {
                    flag = true;
                }
                else if(GetFontName( out requestedfont ) &&
                    GetFontSize( out requestedsize ) &&
                    !(requestedfont == null || requestedfont.Length == 0) &&
                    requestedsize > 0f)
                {
                    DisplayFont = new System.Drawing.Font( requestedfont, requestedsize );
                    flag = true;
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Reads Environment/FontSize. It tries the current culture first and then the invariant
        /// culture, so "10.5" still parses under a culture whose decimal mark is a comma. The
        /// default of 9 stands only when the node or its value is missing. A value that fails both
        /// parses leaves size at 0, because each failed TryParse writes 0 to the out parameter.
        /// </summary>
        public static bool GetFontSize(out float size)
        {
            bool flag = false;
            size = 9f;
            string str = null;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.Environment.ToString() + "/" + UserSettings.FontSize.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    str = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((str != null) && (str.Length > 0))
                    {
                        flag = Single.TryParse( str, NumberStyles.Float, CultureInfo.CurrentCulture, out size ) ||
                            Single.TryParse( str, NumberStyles.Float, CultureInfo.InvariantCulture, out size );
                    }
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Reads Environment/FontName and returns true only for a non-empty name, with name null
        /// otherwise.
        /// </summary>
        public static bool GetFontName(out string name)
        {
            bool flag = false;
            name = null;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.Environment.ToString() + "/" + UserSettings.FontName.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    name = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((name != null) && (name.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Reads DBAccess/MaxRows with a fallback of 100. A null value from the helper throws at
        /// the Length check, and an unparsable value throws in ToInt32. The catch turns either case
        /// into false with maxRows still 100.
        /// </summary>
        public static bool GetMaxRows(out int maxRows)
        {
            bool flag = false;
            maxRows = 100;
            string str = null;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.DBAccess.ToString() + "/" + UserSettings.MaxRows.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    str = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if(str.Length > 0)
                    {
                        maxRows = Convert.ToInt32( str );
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Same as GetMaxRows for DBAccess/MaxRowsToRetrieve, but with -1 left in maxRows whenever
        /// no value converts.
        /// </summary>
        public static bool GetMaxRowsToRetrieve(out int maxRows)
        {
            bool flag = false;
            maxRows = -1;
            string str = null;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.DBAccess.ToString() + "/" + UserSettings.MaxRowsToRetrieve.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    str = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if(str.Length > 0)
                    {
                        maxRows = Convert.ToInt32( str );
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Builds a new Font from the stored name and size each time, keeping the control's current
        /// style such as bold or italic. The XML is re-read once per control. Exceptions are
        /// swallowed, so one control that rejects the font does not stop the tree walk in
        /// ApplyFontToChildren.
        /// </summary>
        private static void ApplyUserFont(Control control)
        {
            string requestedfont = null;
            float requestedsize = 0f;
            try
            {
                if(GetFontName( out requestedfont ) &&
                    GetFontSize( out requestedsize ))
                {
                    System.Drawing.Font fnt = new System.Drawing.Font( requestedfont, requestedsize, control.Font.Style );
                    control.Font = fnt;
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Walks the tree depth first, giving each child's descendants the font before the child
        /// itself. The control passed in is never changed here, and a null control or one without
        /// children does nothing.
        /// </summary>
        public static void ApplyFontToChildren(Control control)
        {
            if(control != null)
            {
                if((control.Controls != null) && (control.Controls.Count > 0))
                {
                    foreach(Control ctr in control.Controls)
                    {
                        ApplyFontToChildren( ctr );
                        ApplyUserFont( ctr );
                    }
                }
            }
        }

        /// <summary>
        /// Applies the font to the whole tree including the root control.
        /// </summary>
        public static bool ApplyFontRecursively(Control control)
        {
            return ApplyFontToControl( control, true );
        }

        /// <summary>
        /// LoadDisplayFont acts as a gate: nothing is changed unless a valid font name and positive
        /// size have been read at least once. Returns false for a null control, when no font can be
        /// loaded, or when an exception escapes.
        /// </summary>
        public static bool ApplyFontToControl(Control control, bool includeControl)
        {
            bool flag = false;
            if(control != null)
            {
                try
                {
                    if(LoadDisplayFont() && (DisplayFont != null))
                    {
                        ApplyFontToChildren( control );
                        if(includeControl)
                        {
                            ApplyUserFont( control );
                        }

                        flag = true;
                    }
                }
                catch
                {
                    flag = false;
                }
            }

            return flag;
        }

        /// <summary>
        /// Restyles every control on the form but leaves the form's own font unchanged.
        /// </summary>
        public static bool ApplyFontToForm(Form form)
        {
            return ApplyFontToControl( form, false );
        }

        /// <summary>
        /// Reads the CollectionID element, named by a literal, under the Settings390 section. It
        /// returns true only for a non-empty val.
        /// </summary>
        public static bool GetCollectionId(out string collectionId)
        {
            bool flag = false;
            collectionId = null;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.Settings390.ToString() + "/CollectionID";
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    collectionId = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((collectionId != null) && (collectionId.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Returns true as soon as the DBAccess/DefaultOwner node exists, even when its val is
        /// empty or missing, so owner may come back empty or null with true. Without the node,
        /// owner stays empty and the result is false.
        /// </summary>
        public static bool GetDefaultOwner(out string owner)
        {
            bool flag = false;
            owner = "";
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.DBAccess.ToString() + "/" + "DefaultOwner";
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    owner = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    flag = true;
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Same rule as GetDefaultOwner for DBAccess/DefaultCurrentSchema: true when the node
        /// exists, whatever its val.
        /// </summary>
        public static bool GetDefaultCurrentSchema(out string schema)
        {
            bool flag = false;
            schema = "";
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.DBAccess.ToString() + "/" + "DefaultCurrentSchema";
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    schema = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    flag = true;
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Picks a section from the platform, with LUW and UW both mapped to SettingsLUW. It then
        /// appends the script element for SP or UDF. For any other objectType no suffix is added,
        /// and the section element's own val is read. Returns true only for a non-empty script.
        /// </summary>
        public static bool GetDefaultScript(DbPlatformName platform, ObjectType objectType, out string script)
        {
            bool flag = false;
            script = null;
            // NONE has no section, so it returns false with script null.
            if(platform == DbPlatformName.NONE)
            {
                return flag;
            }

            try
            {
                string xpath = null;
                if(platform == DbPlatformName.LUW)
                {
                    xpath = UserOptionsPath + "/SettingsLUW";
                }
                else if(platform == DbPlatformName.OS390)
                {
                    xpath = UserOptionsPath + "/" + UserSettings.Settings390.ToString();
                }
                else if(platform == DbPlatformName.AS400)
                {
                    xpath = UserOptionsPath + "/SettingsAS400";
                }
                else if(platform == DbPlatformName.UW)
                {
                    xpath = UserOptionsPath + "/SettingsLUW";
                }

                switch(objectType)
                {
                    case ObjectType.SP:
                        xpath += "/DefaultProcedureScript";
                        break;

                    case ObjectType.UDF:
                        xpath += "/DefaultFunctionScript";
                        break;
                }

                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    script = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((script != null) && (script.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Uses the same platform-to-section mapping as GetDefaultScript and then appends
        /// settingName as one more path step. A settingName that is not valid XPath makes
        /// SelectSingleNode throw, and the catch reports false.
        /// </summary>
        public static bool GetPlatformSetting(DbPlatformName platform, string settingName, out string value)
        {
            bool flag = false;
            value = null;
            if(platform == DbPlatformName.NONE)
            {
                return flag;
            }

            // A null, empty or text-free settingName is rejected before any XPath is built.
            if(!TextHelper.HasText( settingName ))
            {
                return flag;
            }

            try
            {
                string xpath = null;
                if(platform == DbPlatformName.LUW)
                {
                    xpath = UserOptionsPath + "/SettingsLUW";
                }
                else if(platform == DbPlatformName.OS390)
                {
                    xpath = UserOptionsPath + "/" + UserSettings.Settings390.ToString();
                }
                else if(platform == DbPlatformName.AS400)
                {
                    xpath = UserOptionsPath + "/SettingsAS400";
                }
                else if(platform == DbPlatformName.UW)
                {
                    xpath = UserOptionsPath + "/SettingsLUW";
                }

                xpath = xpath + "/" + settingName;
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    value = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((value != null) && (value.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// These Settings390 wrappers delegate to GetZosSettingOption. They therefore return true
        /// whenever the element exists, even if its val is empty.
        /// </summary>
        public static bool GetDefaultExternalSecurity(out string externalSecurity)
        {
            externalSecurity = null;
            return GetZosSettingOption( "DefaultExternalSecurity", out externalSecurity );
        }

        /// <summary>
        /// Adds a Boolean.TryParse on top of the shared lookup. "True" or "false" in any case
        /// succeed, while "1" or an empty value give false with stayResident false.
        /// </summary>
        public static bool GetDefaultStayResident(out bool stayResident)
        {
            bool returnval = false;
            string str = null;
            stayResident = false;
            returnval = GetZosSettingOption( "DefaultStayResident", out str );
            if(returnval)
            {
                returnval = Boolean.TryParse( str, out stayResident );
            }

            return returnval;
        }

        public static bool GetDefaultRuntimeOptions(out string runtimeOptions)
        {
            runtimeOptions = null;
            return GetZosSettingOption( "DefaultRuntimeOptions", out runtimeOptions );
        }

        public static bool GetDefaultBuildOwner(out string buildOwner)
        {
            buildOwner = null;
            return GetZosSettingOption( "DefaultBuildOwner", out buildOwner );
        }

        public static bool GetDefaultPrecompileOptions(out string precompileOptions)
        {
            precompileOptions = null;
            return GetZosSettingOption( "DefaultPrecompileOptions", out precompileOptions );
        }

        public static bool GetDefaultCompileOptions(out string compileOptions)
        {
            compileOptions = null;
            return GetZosSettingOption( "DefaultCompileOptions", out compileOptions );
        }

        public static bool GetDefaultPrelinkOptions(out string prelinkOptions)
        {
            prelinkOptions = "";
            return GetZosSettingOption( "DefaultPrelinkOptions", out prelinkOptions );
        }

        public static bool GetDefaultLinkOptions(out string linkOptions)
        {
            linkOptions = null;
            return GetZosSettingOption( "DefaultLinkOptions", out linkOptions );
        }

        public static bool GetDefaultBindOptions(out string bindOptions)
        {
            bindOptions = null;
            return GetZosSettingOption( "DefaultBindOptions", out bindOptions );
        }

        /// <summary>
        /// Reads Debugger/EnableLogging through getBoolOption, which reads the attribute node
        /// directly rather than going through XmlSettingsHelper.
        /// </summary>
        public static bool GetDebugLogEnabled(out bool enabled)
        {
            debugLogTrace.Enter( "userSettingsUtil.getDebugLogXML", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/EnableLogging";
            bool res = getBoolOption( xpath, out enabled );

            debugLogTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        /// <summary>
        /// Reads Debugger/MaxVariableLength as an int through getIntOption. On failure the length
        /// is 0.
        /// </summary>
        public static bool GetDebugMaxVariableLength(out int length)
        {
            maxVariableLengthTrace.Enter( "userSettingsUtil.getDebugMaxVariableLength", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/MaxVariableLength";
            bool res = getIntOption<int>( xpath, out length );

            maxVariableLengthTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        /// <summary>
        /// Changes the existing val attribute in memory only. The text is not checked as a number,
        /// and nothing is written to disk until SaveUserSettings runs.
        /// </summary>
        public static bool SetDebugMaxVariableLength(string length)
        {
            maxVariableLengthTrace.Enter( "userSettingsUtil.getDebugMaxVariableLength", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/MaxVariableLength";
            bool res = setStringOption( xpath, length );

            maxVariableLengthTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        /// <summary>
        /// Reads Debugger/TraceLevel directly as a ushort. A value outside 0 to 65535, such as
        /// "70000", overflows, and the method returns false with level 0.
        /// </summary>
        public static bool GetDebugTraceLevel(out ushort level)
        {
            // Uses a Tracer created per call instead of one of the shared registries.
            IBM.Data.Tools.db2vutlx.Tracer trace = new IBM.Data.Tools.db2vutlx.Tracer( "userSettingsUtil.getDebugTraceLevel", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/TraceLevel";
            bool res = getIntOption<ushort>( xpath, out level );

            trace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        /// <summary>
        /// Stores the text unchecked. A value that is not a ushort makes the next
        /// GetDebugTraceLevel return false.
        /// </summary>
        public static bool SetDebugTraceLevel(string level)
        {
            IBM.Data.Tools.db2vutlx.Tracer trace = new IBM.Data.Tools.db2vutlx.Tracer( "userSettingsUtil.setDebugTraceLevel", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/TraceLevel";
            bool res = setStringOption( xpath, level );

            trace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        /// <summary>
        /// In-memory write of Debugger/SessionTimeout. It returns false when the element or its val
        /// attribute does not already exist.
        /// </summary>
        public static bool SetDebugSessionTimeout(string timeout)
        {
            sessionTimeoutTrace.Enter( "userSettingsUtil.getDebugSessionTimeout", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/SessionTimeout";
            bool res = setStringOption( xpath, timeout );

            sessionTimeoutTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        /// <summary>
        /// Reads Debugger/SessionTimeout as an int through getIntOption.
        /// </summary>
        public static bool GetDebugSessionTimeout(out int timeout)
        {
            sessionTimeoutTrace.Enter( "userSettingsUtil.getDebugSessionTimeout", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/SessionTimeout";
            bool res = getIntOption<int>( xpath, out timeout );

            sessionTimeoutTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        /// <summary>
        /// Reads Debugger/DaemonHost as raw text. It returns true whenever the val attribute
        /// exists, even if the text is empty.
        /// </summary>
        public static bool GetDebugDaemonHost(out string host)
        {
            daemonHostTrace.Enter( "userSettingsUtil.getDebugDaemonHost", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/DaemonHost";
            bool res = getStringOption( xpath, out host );

            daemonHostTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        /// <summary>
        /// In-memory write of Debugger/DaemonHost, applied only when the element and its val
        /// attribute already exist.
        /// </summary>
        public static bool SetDebugDaemonHost(string host)
        {
            daemonHostTrace.Enter( "userSettingsUtil.getDebugDaemonHost", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/DaemonHost";
            bool res = setStringOption( xpath, host );

            daemonHostTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        /// <summary>
        /// Reads the port as an int first and then narrows it to ushort. An out-of-range value can
        /// then be traced with its number. For example, 70000 or -1 makes Convert.ToUInt16 throw
        /// OverflowException, and the method logs the value and returns false with port 0.
        /// </summary>
        public static bool GetDebugDaemonPort(out ushort port)
        {
            daemonPortTrace.Enter( "userSettingsUtil.getDebugDaemonPort", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            port = 0;
            string str = UserOptionsPath + "/Debugger/DaemonPort";
            bool flag = false;

            int daemonPortInt = 0;
            flag = getIntOption<int>( str, out daemonPortInt );

            if(flag)
            {
                try
                {
                    port = Convert.ToUInt16( daemonPortInt );
                    flag = true;
                }
                catch(OverflowException ex)
                {
                    daemonPortTrace.Error( 0, ex.Message, 0 );
                    daemonPortTrace.Info( 0, String.Format( "Value {0} for option {1} could not be converted to a UInt16", daemonPortInt, str ) );
                    flag = false;
                }
            }

            daemonPortTrace.Exit( 0, flag ? 1 : 0 );
            return flag;
        }

        /// <summary>
        /// Writes the port text unchecked. A value that is not a number fails later in the int read
        /// of GetDebugDaemonPort.
        /// </summary>
        public static bool SetDebugDaemonPort(string port)
        {
            daemonPortTrace.Enter( "userSettingsUtil.getDebugDaemonPort", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/DaemonPort";
            bool res = setStringOption( xpath, port );

            daemonPortTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        /// <summary>
        /// Untraced read of Debugger/SessionManagerConnection. It is true whenever the val
        /// attribute exists.
        /// </summary>
        public static bool GetSessionManagerConnection(out string connection)
        {
            string xpath = UserOptionsPath + "/Debugger/SessionManagerConnection";
            bool res = getStringOption( xpath, out connection );
            return res;
        }

        /// <summary>
        /// Untraced in-memory write of Debugger/SessionManagerConnection, applied only to an
        /// existing attribute.
        /// </summary>
        public static bool SetSessionManagerConnection(string connection)
        {
            string xpath = UserOptionsPath + "/Debugger/SessionManagerConnection";
            bool res = setStringOption( xpath, connection );
            return res;
        }

        /// <summary>
        /// Converts straight to ushort, so unlike GetDebugDaemonPort an out-of-range value just
        /// fails with port 0 and no dedicated trace message.
        /// </summary>
        public static bool GetSessionManagerPort(out ushort port)
        {
            string xpath = UserOptionsPath + "/Debugger/SessionManagerPort";
            bool res = getIntOption<ushort>( xpath, out port );
            return res;
        }

        /// <summary>
        /// Taking a ushort guarantees that the stored text reads back through
        /// GetSessionManagerPort.
        /// </summary>
        public static bool SetSessionManagerPort(ushort port)
        {
            string xpath = UserOptionsPath + "/Debugger/SessionManagerPort";
            bool res = setStringOption( xpath, port.ToString() );
            return res;
        }

        /// <summary>
        /// Shared Settings390 lookup for the wrapper methods above. It returns true when the
        /// element exists, with value set to whatever the helper extracts, even if that is empty.
        /// It returns false with value empty when settingName has no text, the node is missing, or
        /// the lookup throws.
        /// </summary>
        internal static bool GetZosSettingOption(string settingName, out string value)
        {
            bool returnval = false;
            value = "";

            if(!TextHelper.HasText( settingName ))
            {
                return returnval;
            }

            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.Settings390.ToString() + "/" + settingName;
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    value = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    returnval = true;
                }
            }
            catch
            {
                returnval = false;
            }

            return returnval;
        }

        /// <summary>
        /// Reads DBAccess/TableTypeFilter and returns true only for a non-empty value, with filter
        /// null otherwise.
        /// </summary>
        public static bool GetTableTypeFilter(out string filter)
        {
            generalTrace.Enter( "getTableTypeFilter", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            filter = null;
            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.DBAccess.ToString() + "/" + UserSettings.TableTypeFilter.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    filter = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((filter != null) && (filter.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            generalTrace.Info( 105, filter );
            generalTrace.Exit( 107, 0 );
            return flag;
        }

        /// <summary>
        /// Generic numeric reader used for int and ushort settings. It fetches the raw attribute
        /// text and converts it with Convert.ChangeType. For int, "42" gives 42 and true, while
        /// "42.5" throws FormatException and gives false. value keeps default(T) on any failure,
        /// and a missing attribute gives false without a conversion attempt.
        /// </summary>
        private static bool getIntOption<T>(string xpath, out T value)
        {
            string strval;
            bool flag;

            intOptionTrace.Enter( "userSettingsUtil.getIntOption<T>", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );
            value = default( T );
            flag = getStringOption( xpath, out strval );

            if(flag)
            {
                try
                {
                    value = ( T )Convert.ChangeType( strval, typeof( T ) );
                }
                catch(System.InvalidCastException)
                {
                    flag = false;
                }
                catch(System.FormatException)
                {
                    flag = false;
                }
                catch(System.OverflowException)
                {
                    flag = false;
                }

                if(!flag)
                {
                    intOptionTrace.Info( 0, String.Format( "Value {0} for option {1} could not be converted to a long", strval, xpath ) );
                }
            }

            intOptionTrace.Exit( 0, flag ? 1 : 0 );
            return flag;
        }

        /// <summary>
        /// Accepts only text that Boolean.TryParse recognises, so "True" or " false " pass but "1"
        /// or "yes" return false with value false.
        /// </summary>
        private static bool getBoolOption(string xpath, out bool value)
        {
            string strval;
            bool flag;

            boolOptionTrace.Enter( "userSettingsUtil.getBoolOption", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            value = false;
            flag = getStringOption( xpath, out strval );

            if(flag)
            {
                flag = Boolean.TryParse( strval, out value );
                if(!flag)
                {
                    boolOptionTrace.Info( 0, String.Format( "Value {0} for setting {1} could not be converted to boolean", strval, xpath ) );
                }
            }

            boolOptionTrace.Exit( 0, flag ? 1 : 0 );
            return flag;
        }

        /// <summary>
        /// Reads the val attribute node directly from the selected element. It returns true
        /// whenever the attribute exists, even if it is empty. There is no try block, so an XPath
        /// error propagates to callers, and the Debugger getters do not catch it either.
        /// </summary>
        private static bool getStringOption(string xpath, out string value)
        {
            bool nodeWasfound = false;
            value = null;

            stringOptionTrace.Enter( "userSettingsUtil.getStringOption", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            XmlNode settingNode = SettingsDocument.SelectSingleNode( xpath );

            if(settingNode != null)
            {
                XmlNode valueAttribute = settingNode.SelectSingleNode( "@" + UserSettings.val.ToString() );
                if(valueAttribute != null)
                {
                    value = valueAttribute.Value;
                    nodeWasfound = true;
                }
            }

            stringOptionTrace.Exit( 0, nodeWasfound ? 1 : 0 );
            return nodeWasfound;
        }

        /// <summary>
        /// Only overwrites an attribute that already exists. It never creates the element or the
        /// attribute, so an absent setting stays absent and false is returned. The change lives
        /// only in memory until SaveUserSettings.
        /// </summary>
        private static bool setStringOption(string xpath, string value)
        {
            bool nodeWasfound = false;

            stringOptionTrace.Enter( "userSettingsUtil.setStringOption", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            XmlNode settingNode = SettingsDocument.SelectSingleNode( xpath );

            if(settingNode != null)
            {
                XmlNode valueAttribute = settingNode.SelectSingleNode( "@" + UserSettings.val.ToString() );
                if(valueAttribute != null)
                {
                    valueAttribute.Value = value;
                    nodeWasfound = true;
                }
            }

            stringOptionTrace.Exit( 0, nodeWasfound ? 1 : 0 );
            return nodeWasfound;
        }

        /// <summary>
        /// Measures the control's text in the stored font at its size plus 6 points, then sets the
        /// height. A size of 9 measures at 15 points. The return values of GetFontName and
        /// GetFontSize are ignored: a missing size measures at 15, while an unparsable one measures
        /// at 6, because the failed parse leaves 0. Any exception, including one from the font
        /// constructor, gives false.
        /// </summary>
        public static bool MeasureControlHeight(PaintEventArgs e, Control control)
        {
            bool flag = false;
            string str = null;
            try
            {
                if((control != null) && TextHelper.HasText( control.Text ))
                {
                    str = control.Text;
                    string family = null;
                    float emSize = 0f;
                    GetFontName( out family );
                    GetFontSize( out emSize );
                    Font font = new Font( family, emSize + 6f );
                    SizeF ef = e.Graphics.MeasureString( str, font );
                    font.Dispose();
                    // The cast truncates, so a measured height of 17.8 becomes 17.
                    control.Height = (int)ef.Height;
                    flag = true;
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Same measurement as MeasureControlHeight, but sets both width and height, each truncated
        /// to an int.
        /// </summary>
        public static bool AutoSizeControl(PaintEventArgs e, Control control)
        {
            bool flag = false;
            string str = null;
            try
            {
                if((control != null) && TextHelper.HasText( control.Text ))
                {
                    str = control.Text;
                    string family = null;
                    float emSize = 0f;
                    GetFontName( out family );
                    GetFontSize( out emSize );
                    Font font = new Font( family, emSize + 6f );
                    SizeF ef = e.Graphics.MeasureString( str, font );
                    font.Dispose();
                    control.Width = (int)ef.Width;
                    control.Height = (int)ef.Height;
                    flag = true;
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Unlike the other getters, an empty or null switchName throws ArgumentException instead
        /// of returning false. Otherwise it reads the Trace section element named by switchName and
        /// returns true only for a non-empty val.
        /// </summary>
        public static bool GetTraceSetting(string switchName, out string value)
        {
            bool flag = false;
            if((switchName == null) || (switchName.Length == 0))
            {
                throw new ArgumentException( "getTraceSwitch" );
            }

            value = null;
            try
            {
                string xpath = UserOptionsPath + "/Trace/" + switchName;
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    value = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((value != null) && (value.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }
    }
}
