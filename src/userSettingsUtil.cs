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
        public static XmlDocument SettingsDocument;
        public static string UserOptionsPath;
        public static System.Drawing.Font DisplayFont;
        public static string PrefetchCacheSetting;
        public static string TimeoutSetting;
        public static string SaveUserInfoSetting;
        public static string ConnectTimeoutSetting;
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

        // ------------------------------------------------------
        // static constructor
        // ------------------------------------------------------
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

        // ------------------------------------------------------
        // C# properties
        // ------------------------------------------------------
        public static XmlDocument UserSettingsAsDom
        {
            get
            {
                generalTrace.Enter( "Get - UserSettingsAsDom", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 30 );
                generalTrace.Data( 25, SettingsDocument.OuterXml );

                generalTrace.Exit( 37, 0 );
                return SettingsDocument;
            }

            set
            {
                generalTrace.Enter( "Set - UserSettingsAsDom", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 20 );
                SettingsDocument = value;
                generalTrace.Data( 22, SettingsDocument.OuterXml );

                generalTrace.Exit( 27, 0 );
            }
        }

        // ------------------------------------------------------
        // C# properties
        // ------------------------------------------------------
        public static string UserSettingsAsXml
        {
            get
            {
                generalTrace.Enter( "Get - UserSettingsAsXml", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 10 );
                string str = null;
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

                if((value != null) && (value.Length > 0))
                {
                    SettingsDocument.XmlResolver = null;
                    SettingsDocument.LoadXml( value );
                    generalTrace.Data( 23, value );
                }

                generalTrace.Exit( 25, 0 );
            }
        }

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool GetPlatformName(string A_0, out DbPlatformName A_1)
        {
            platformNameTrace.Enter( "getPlatformName", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 200 );
            bool flag = false;
            A_1 = DbPlatformName.NONE;

            if((A_0 == null) || (A_0.Length == 0))
            {
                return flag;
            }

            try
            {
                string xpath = "userOptions/" + UserSettings.DBAccess.ToString();
                XmlNode node = SettingsDocument.SelectSingleNode(xpath);

                if(node != null)
                {
                    string toCompare = null;

                    foreach(XmlNode node2 in node.ChildNodes)
                    {
                        if(node2.Attributes == null)
                        {
                            continue;
                        }

                        toCompare = node2.Attributes[UserSettings.val.ToString()].Value;
                        if(toCompare == null || toCompare.Length == 0)
                        {
                            continue;
                        }

                        if(string.Compare( toCompare, A_0, true ) == 0)
                        {
                            toCompare = node2.Name;
                            if((toCompare != null) && (toCompare.Length > 0))
                            {
                                A_1 = ConnectionXmlSerializer.ParsePlatformName( toCompare );
                            }

                            if(A_1 != DbPlatformName.NONE)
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

            platformNameTrace.Info( 205, A_1.ToString() );
            platformNameTrace.Exit( 210, 0 );
            return flag;
        }

        public static bool GetStatementSeparator(out string A_0)
        {
            generalTrace.Enter( "getStatementSeparator", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 40 );
            bool flag = false;
            A_0 = null;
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
                    A_0 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((A_0 != null) && (A_0.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            generalTrace.Info( 45, A_0 );
            generalTrace.Exit( 47, 0 );
            return flag;
        }

        public static bool GetSaveUserInfo(out bool A_0)
        {
            booleanSettingTrace.Enter( "getSaveUserInfo", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            A_0 = false;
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
                    SaveUserInfoSetting = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((SaveUserInfoSetting != null) && (SaveUserInfoSetting.Length > 0))
                    {
                        A_0 = Convert.ToBoolean( SaveUserInfoSetting );
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            booleanSettingTrace.Info( 102, A_0.ToString() );
            booleanSettingTrace.Exit( 104, 0 );
            return flag;
        }

        public static bool GetCommitRollback(out bool A_0)
        {
            booleanSettingTrace.Enter( "getCommitRollback", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            A_0 = false;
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
                        A_0 = Convert.ToBoolean( str2 );
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            booleanSettingTrace.Info( 102, A_0.ToString() );
            booleanSettingTrace.Exit( 104, 0 );
            return flag;
        }

        public static bool GetPreloadSetting(out bool A_0)
        {
            booleanSettingTrace.Enter( "getPreloadSetting", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            A_0 = false;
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
                        A_0 = Convert.ToBoolean( PrefetchCacheSetting );
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            booleanSettingTrace.Info( 102, A_0.ToString() );
            booleanSettingTrace.Exit( 104, 0 );
            return flag;
        }

        public static bool GetTimeout(out int A_0)
        {
            timeoutTrace.Enter( "getTimeout", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            A_0 = 30;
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
                        A_0 = Convert.ToInt32( TimeoutSetting );
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            timeoutTrace.Info( 102, A_0.ToString() );
            timeoutTrace.Exit( 104, 0 );
            return flag;
        }

        public static bool GetConnectTimeout(out int A_0)
        {
            connectTimeoutTrace.Enter( "getConnectTimeout", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            A_0 = 30;
            if((ConnectTimeoutSetting != null) && (ConnectTimeoutSetting.Length > 0))
            {
                flag = true;
                A_0 = Convert.ToInt32( ConnectTimeoutSetting );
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
                        ConnectTimeoutSetting = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                        if((ConnectTimeoutSetting != null) && (ConnectTimeoutSetting.Length > 0))
                        {
                            A_0 = Convert.ToInt32( ConnectTimeoutSetting );
                            flag = true;
                        }
                    }
                }
                catch
                {
                    flag = false;
                }
            }

            connectTimeoutTrace.Info( 102, A_0.ToString() );
            connectTimeoutTrace.Exit( 104, 0 );
            return flag;
        }

        public static bool GetZosBuildUtility(out string A_0)
        {
            generalTrace.Enter( "get390BuildUtility", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            A_0 = null;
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
                    A_0 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((A_0 != null) && (A_0.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            generalTrace.Info( 105, A_0 );
            generalTrace.Exit( 107, 0 );
            return flag;
        }

        public static bool GetZosWlmEnv(out string A_0)
        {
            generalTrace.Enter( "get390WLMEnv", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 110 );
            bool flag = false;
            A_0 = null;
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
                    A_0 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((A_0 != null) && (A_0.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            generalTrace.Info( 115, A_0 );
            generalTrace.Exit( 117, 0 );
            return flag;
        }

        public static bool GetUserPrimaryKeyOption(out bool A_0)
        {
            generalTrace.Enter( "getUserPrimaryKeyOption", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 60 );
            bool flag = false;
            A_0 = false;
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
                            A_0 = true;
                        }

                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            generalTrace.Info( 65, A_0.ToString() );
            generalTrace.Exit( 67, 0 );
            return flag;
        }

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

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool GetFontSize(out float A_0)
        {
            bool flag = false;
            A_0 = 9f;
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
                        flag = Single.TryParse( str, NumberStyles.Float, CultureInfo.CurrentCulture, out A_0 ) ||
                            Single.TryParse( str, NumberStyles.Float, CultureInfo.InvariantCulture, out A_0 );
                    }
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool GetFontName(out string A_0)
        {
            bool flag = false;
            A_0 = null;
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
                    A_0 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((A_0 != null) && (A_0.Length > 0))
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

        public static bool GetMaxRows(out int A_0)
        {
            bool flag = false;
            A_0 = 100;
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
                        A_0 = Convert.ToInt32( str );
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

        public static bool GetMaxRowsToRetrieve(out int A_0)
        {
            bool flag = false;
            A_0 = -1;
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
                        A_0 = Convert.ToInt32( str );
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

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        private static void ApplyUserFont(Control A_0)
        {
            string requestedfont = null;
            float requestedsize = 0f;
            try
            {
                if(!(!GetFontName( out requestedfont )) &&
                    !(!GetFontSize( out requestedsize )))
                {
                    System.Drawing.Font fnt = new System.Drawing.Font( requestedfont, requestedsize, A_0.Font.Style );
                    A_0.Font = fnt;
                }
            }
            catch(Exception)
            {
            }
        }

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static void ApplyFontToChildren(Control A_0)
        {
            if(A_0 != null)
            {
                if((A_0.Controls != null) && (A_0.Controls.Count > 0))
                {
                    foreach(Control ctr in A_0.Controls)
                    {
                        ApplyFontToChildren( ctr );
                        ApplyUserFont( ctr );
                    }
                }
            }
        }

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool ApplyFontRecursively(Control A_0)
        {
            return ApplyFontToControl( A_0, true );
        }

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool ApplyFontToControl(Control A_0, bool A_1)
        {
            bool flag = false;
            if(A_0 != null)
            {
                try
                {
                    if(LoadDisplayFont() && (DisplayFont != null))
                    {
                        ApplyFontToChildren( A_0 );
                        if(A_1)
                        {
                            ApplyUserFont( A_0 );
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

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool ApplyFontToForm(Form A_0)
        {
            return ApplyFontToControl( A_0, false );
        }

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool GetCollectionId(out string A_0)
        {
            bool flag = false;
            A_0 = null;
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
                    A_0 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((A_0 != null) && (A_0.Length > 0))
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

        public static bool GetDefaultOwner(out string A_0)
        {
            bool flag = false;
            A_0 = "";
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
                    A_0 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    flag = true;
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        public static bool GetDefaultCurrentSchema(out string A_0)
        {
            bool flag = false;
            A_0 = "";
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
                    A_0 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    flag = true;
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool GetDefaultScript(DbPlatformName A_0, ObjectType A_1, out string A_2)
        {
            bool flag = false;
            A_2 = null;
            if(A_0 == DbPlatformName.NONE)
            {
                return flag;
            }

            try
            {
                string xpath = null;
                if(A_0 == DbPlatformName.LUW)
                {
                    xpath = UserOptionsPath + "/SettingsLUW";
                }
                else if(A_0 == DbPlatformName.OS390)
                {
                    xpath = UserOptionsPath + "/" + UserSettings.Settings390.ToString();
                }
                else if(A_0 == DbPlatformName.AS400)
                {
                    xpath = UserOptionsPath + "/SettingsAS400";
                }
                else if(A_0 == DbPlatformName.UW)
                {
                    xpath = UserOptionsPath + "/SettingsLUW";
                }

                ObjectType type = A_1;
                switch(type)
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
                    A_2 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((A_2 != null) && (A_2.Length > 0))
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

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool GetPlatformSetting(DbPlatformName A_0, string A_1, out string A_2)
        {
            bool flag = false;
            A_2 = null;
            if(A_0 == DbPlatformName.NONE)
            {
                return flag;
            }

            if(!TextHelper.HasText( A_1 ))
            {
                return flag;
            }

            try
            {
                string xpath = null;
                if(A_0 == DbPlatformName.LUW)
                {
                    xpath = UserOptionsPath + "/SettingsLUW";
                }
                else if(A_0 == DbPlatformName.OS390)
                {
                    xpath = UserOptionsPath + "/" + UserSettings.Settings390.ToString();
                }
                else if(A_0 == DbPlatformName.AS400)
                {
                    xpath = UserOptionsPath + "/SettingsAS400";
                }
                else if(A_0 == DbPlatformName.UW)
                {
                    xpath = UserOptionsPath + "/SettingsLUW";
                }

                xpath = xpath + "/" + A_1;
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    A_2 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((A_2 != null) && (A_2.Length > 0))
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

        public static bool GetDefaultExternalSecurity(out string A_0)
        {
            A_0 = null;
            return GetZosSettingOption( "DefaultExternalSecurity", out A_0 );
        }

        public static bool GetDefaultStayResident(out bool A_0)
        {
            bool returnval = false;
            string str = null;
            A_0 = false;
            returnval = GetZosSettingOption( "DefaultStayResident", out str );
            if(returnval)
            {
                A_0 = Convert.ToBoolean( str );
            }

            return returnval;
        }

        public static bool GetDefaultRuntimeOptions(out string A_0)
        {
            A_0 = null;
            return GetZosSettingOption( "DefaultRuntimeOptions", out A_0 );
        }

        public static bool GetDefaultBuildOwner(out string A_0)
        {
            A_0 = null;
            return GetZosSettingOption( "DefaultBuildOwner", out A_0 );
        }

        public static bool GetDefaultPrecompileOptions(out string A_0)
        {
            A_0 = null;
            return GetZosSettingOption( "DefaultPrecompileOptions", out A_0 );
        }

        public static bool GetDefaultCompileOptions(out string A_0)
        {
            A_0 = null;
            return GetZosSettingOption( "DefaultCompileOptions", out A_0 );
        }

        public static bool GetDefaultPrelinkOptions(out string A_0)
        {
            A_0 = "";
            return GetZosSettingOption( "DefaultPrelinkOptions", out A_0 );
        }

        public static bool GetDefaultLinkOptions(out string A_0)
        {
            A_0 = null;
            return GetZosSettingOption( "DefaultLinkOptions", out A_0 );
        }

        public static bool GetDefaultBindOptions(out string A_0)
        {
            A_0 = null;
            return GetZosSettingOption( "DefaultBindOptions", out A_0 );
        }

        public static bool GetDebugLogEnabled(out bool A_0)
        {
            debugLogTrace.Enter( "userSettingsUtil.getDebugLogXML", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/EnableLogging";
            bool res = getBoolOption( xpath, out A_0 );

            debugLogTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        public static bool GetDebugMaxVariableLength(out int A_0)
        {
            maxVariableLengthTrace.Enter( "userSettingsUtil.getDebugMaxVariableLength", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/MaxVariableLength";
            bool res = getIntOption<int>( xpath, out A_0 );

            maxVariableLengthTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        public static bool SetDebugMaxVariableLength(string A_0)
        {
            maxVariableLengthTrace.Enter( "userSettingsUtil.getDebugMaxVariableLength", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/MaxVariableLength";
            bool res = setStringOption( xpath, A_0 );

            maxVariableLengthTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        public static bool GetDebugTraceLevel(out ushort A_0)
        {
            IBM.Data.Tools.db2vutlx.Tracer trace = new IBM.Data.Tools.db2vutlx.Tracer( "userSettingsUtil.getDebugTraceLevel", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/TraceLevel";
            bool res = getIntOption<ushort>( xpath, out A_0 );

            trace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        public static bool SetDebugTraceLevel(string A_0)
        {
            IBM.Data.Tools.db2vutlx.Tracer trace = new IBM.Data.Tools.db2vutlx.Tracer( "userSettingsUtil.setDebugTraceLevel", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/TraceLevel";
            bool res = setStringOption( xpath, A_0 );

            trace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        public static bool SetDebugSessionTimeout(string A_0)
        {
            sessionTimeoutTrace.Enter( "userSettingsUtil.getDebugSessionTimeout", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/SessionTimeout";
            bool res = setStringOption( xpath, A_0 );

            sessionTimeoutTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        public static bool GetDebugSessionTimeout(out int A_0)
        {
            sessionTimeoutTrace.Enter( "userSettingsUtil.getDebugSessionTimeout", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/SessionTimeout";
            bool res = getIntOption<int>( xpath, out A_0 );

            sessionTimeoutTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        public static bool GetDebugDaemonHost(out string A_0)
        {
            daemonHostTrace.Enter( "userSettingsUtil.getDebugDaemonHost", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/DaemonHost";
            bool res = getStringOption( xpath, out A_0 );

            daemonHostTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        public static bool SetDebugDaemonHost(string A_0)
        {
            daemonHostTrace.Enter( "userSettingsUtil.getDebugDaemonHost", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/DaemonHost";
            bool res = setStringOption( xpath, A_0 );

            daemonHostTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        public static bool GetDebugDaemonPort(out ushort A_0)
        {
            daemonPortTrace.Enter( "userSettingsUtil.getDebugDaemonPort", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            A_0 = 0;
            string str = UserOptionsPath + "/Debugger/DaemonPort";
            bool flag = false;

            int daemonPortInt = 0;
            flag = getIntOption<int>( str, out daemonPortInt );

            if(flag)
            {
                try
                {
                    A_0 = Convert.ToUInt16( daemonPortInt );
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

        public static bool SetDebugDaemonPort(string A_0)
        {
            daemonPortTrace.Enter( "userSettingsUtil.getDebugDaemonPort", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            string xpath = UserOptionsPath + "/Debugger/DaemonPort";
            bool res = setStringOption( xpath, A_0 );

            daemonPortTrace.Exit( 0, res ? 1 : 0 );
            return res;
        }

        public static bool GetSessionManagerConnection(out string A_0)
        {
            string xpath = UserOptionsPath + "/Debugger/SessionManagerConnection";
            bool res = getStringOption( xpath, out A_0 );
            return res;
        }

        public static bool SetSessionManagerConnection(string A_0)
        {
            string xpath = UserOptionsPath + "/Debugger/SessionManagerConnection";
            bool res = setStringOption( xpath, A_0 );
            return res;
        }

        public static bool GetSessionManagerPort(out ushort A_0)
        {
            string xpath = UserOptionsPath + "/Debugger/SessionManagerPort";
            bool res = getIntOption<ushort>( xpath, out A_0 );
            return res;
        }

        public static bool SetSessionManagerPort(ushort A_0)
        {
            string xpath = UserOptionsPath + "/Debugger/SessionManagerPort";
            bool res = setStringOption( xpath, A_0.ToString() );
            return res;
        }

        internal static bool GetZosSettingOption(string A_0, out string A_1)
        {
            bool returnval = false;
            A_1 = "";

            if(!TextHelper.HasText( A_0 ))
            {
                return returnval;
            }

            try
            {
                string xpath = UserOptionsPath + "/" + UserSettings.Settings390.ToString() + "/" + A_0;
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    A_1 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    returnval = true;
                }
            }
            catch
            {
                returnval = false;
            }

            return returnval;
        }

        public static bool GetTableTypeFilter(out string A_0)
        {
            generalTrace.Enter( "getTableTypeFilter", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 1, "userSettingsUtil.cs", 100 );
            bool flag = false;
            A_0 = null;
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
                    A_0 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((A_0 != null) && (A_0.Length > 0))
                    {
                        flag = true;
                    }
                }
            }
            catch
            {
                flag = false;
            }

            generalTrace.Info( 105, A_0 );
            generalTrace.Exit( 107, 0 );
            return flag;
        }

        private static bool getIntOption<T>(string A_0, out T A_1)
        {
            string strval;
            bool flag;

            intOptionTrace.Enter( "userSettingsUtil.getIntOption<T>", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );
            A_1 = default( T );
            flag = getStringOption( A_0, out strval );

            if(flag)
            {
                try
                {
                    A_1 = ( T )Convert.ChangeType( strval, typeof( T ) );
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
                    intOptionTrace.Info( 0, String.Format( "Value {0} for option {1} could not be converted to a long", strval, A_0 ) );
                }
            }

            intOptionTrace.Exit( 0, flag ? 1 : 0 );
            return flag;
        }

        private static bool getBoolOption(string A_0, out bool A_1)
        {
            string strval;
            bool flag;

            boolOptionTrace.Enter( "userSettingsUtil.getBoolOption", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            A_1 = false;
            flag = getStringOption( A_0, out strval );

            if(flag)
            {
                flag = Boolean.TryParse( strval, out A_1 );
                if(!flag)
                {
                    boolOptionTrace.Info( 0, String.Format( "Value {0} for setting {1} could not be converted to boolean", strval, A_0 ) );
                }
            }

            boolOptionTrace.Exit( 0, flag ? 1 : 0 );
            return flag;
        }

        private static bool getStringOption(string A_0, out string A_1)
        {
            bool nodeWasfound = false;
            A_1 = null;

            stringOptionTrace.Enter( "userSettingsUtil.getStringOption", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            XmlNode settingNode = SettingsDocument.SelectSingleNode( A_0 );

            if(settingNode != null)
            {
                XmlNode valueAttribute = settingNode.SelectSingleNode( "@" + UserSettings.val.ToString() );
                if(valueAttribute != null)
                {
                    A_1 = valueAttribute.Value;
                    nodeWasfound = true;
                }
            }

            stringOptionTrace.Exit( 0, nodeWasfound ? 1 : 0 );
            return nodeWasfound;
        }

        private static bool setStringOption(string A_0, string A_1)
        {
            bool nodeWasfound = false;

            stringOptionTrace.Enter( "userSettingsUtil.setStringOption", IBM.Data.Tools.db2vutlx.ToolRegistry.TraceKind.FUNCTION, 4, "userSettingsUtil.cs", 0 );

            XmlNode settingNode = SettingsDocument.SelectSingleNode( A_0 );

            if(settingNode != null)
            {
                XmlNode valueAttribute = settingNode.SelectSingleNode( "@" + UserSettings.val.ToString() );
                if(valueAttribute != null)
                {
                    valueAttribute.Value = A_1;
                    nodeWasfound = true;
                }
            }

            stringOptionTrace.Exit( 0, nodeWasfound ? 1 : 0 );
            return nodeWasfound;
        }

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool MeasureControlHeight(PaintEventArgs A_0, Control A_1)
        {
            bool flag = false;
            string str = null;
            try
            {
                if((A_1 != null) && TextHelper.HasText( A_1.Text ))
                {
                    str = A_1.Text;
                    string family = null;
                    float emSize = 0f;
                    GetFontName( out family );
                    GetFontSize( out emSize );
                    Font font = new Font( family, emSize + 6f );
                    SizeF ef = new SizeF();
                    ef = A_0.Graphics.MeasureString( str, font );
                    A_1.Height = (int)ef.Height;
                    flag = true;
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        public static bool AutoSizeControl(PaintEventArgs A_0, Control A_1)
        {
            bool flag = false;
            string str = null;
            try
            {
                if((A_1 != null) && TextHelper.HasText( A_1.Text ))
                {
                    str = A_1.Text;
                    string family = null;
                    float emSize = 0f;
                    GetFontName( out family );
                    GetFontSize( out emSize );
                    Font font = new Font( family, emSize + 6f );
                    SizeF ef = new SizeF();
                    ef = A_0.Graphics.MeasureString( str, font );
                    A_1.Width = (int)ef.Width;
                    A_1.Height = (int)ef.Height;
                    flag = true;
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        // ------------------------------------------------------
        // C# methods
        // ------------------------------------------------------
        public static bool GetTraceSetting(string A_0, out string A_1)
        {
            bool flag = false;
            if((A_0 == null) || (A_0.Length == 0))
            {
                throw new ArgumentException( "getTraceSwitch" );
            }

            A_1 = null;
            try
            {
                string xpath = UserOptionsPath + "/Trace/" + A_0;
                XmlNode node = SettingsDocument.SelectSingleNode( xpath );
                string text = "";
                if(node != null)
                {
                    text = node.OuterXml;
                }

                if((text != null) && (text.Length > 0))
                {
                    A_1 = XmlSettingsHelper.GetAttributeValueFromXml( text, UserSettings.val.ToString() );
                    if((A_1 != null) && (A_1.Length > 0))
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
