using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using IBM.Data.Tools.db2vutlx;
using System.Reflection;

namespace IBM.Data.Tools.Config
{
    //! Xml Tool implementation
    public class UiConfigLoader
    {
        public static Hashtable AssemblyRegistry = new Hashtable();
        public static Hashtable ExtraTable = new Hashtable();
        public static ArrayList FolderList = new ArrayList();
        public string ConnectionXPath = "/" + UserUIElem.UserUI.ToString() + "/" + UserUIElem.DataConnections.ToString() + "/" +
                           UserUIElem.Folder.ToString() + "/" + UserUIElem.Folder.ToString() + "[@type=\"" +
                           ObjectType.CONNECTION.ToString() + "\"]/" + UserUIElem.Folder.ToString();
        private static ToolRegistry firstToolRegistry = new ToolRegistry();
        private static ToolRegistry secondToolRegistry = new ToolRegistry();
        private static ToolRegistry thirdToolRegistry = new ToolRegistry();

        //! load a node of xml tree
        public bool ReadMenuItems(XmlNodeList A_0, out ArrayList A_1)
        {
            bool B_0 = false;
            A_1 = new ArrayList();

            if (A_0 == null)
            {
                return B_0;
            }

            try
            {
                foreach (XmlNode B_1 in A_0)
                {
                    CommandEntry B_2 = null;
                    CommandEntry B_3 = null;
                    XmlNodeList B_4 = B_1.SelectNodes(UserUIElem.menu.ToString());
                    ReadMenuItem(B_1, out B_3);
                    if (B_3 == null)
                    {
                        continue;
                    }
                    B_3.SubMenu = new ArrayList();
                    foreach (XmlNode B_5 in B_4)
                    {
                        ReadMenuItem(B_5, out B_2);
                        B_2.SubMenu = null;
                        B_3.SubMenu.Add(B_2);
                    }
                    if (B_3.SubMenu != null && B_3.SubMenu.Count > 0)
                    {
                        B_3.SubMenu.Sort(new ReverseComparer(new SortKeyComparer()));
                    }
                    A_1.Add(B_3);
                }
                if (A_1 != null && A_1.Count > 0)
                {
                    A_1.Sort(new ReverseComparer(new SortKeyComparer()));
                }
                B_0 = true;
            }
            catch (Exception B_x)
            {
                B_0 = false;

            }
            return B_0;
        }

        //! load weight, name, handler for node of the tree
        public bool ReadMenuItem(XmlNode A_0, out CommandEntry A_1)
        {
            bool B_0 = false;
            A_1 = null;
            string B_1 = null;
            string B_2 = null;
            int B_3 = 0;

            try
            {
                if (XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.weight.ToString(), out B_2))
                {
                    B_3 = Convert.ToInt32(B_2);
                }
                else
                {
                    B_3 = 0;
                }

                if (!XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.ID.ToString(), out B_1))
                {
                    return B_0;
                }

                if (string.Compare(B_1, UserUIElem.seperator.ToString()) == 0)
                {
                    A_1 = new CommandEntry(A_0, B_1, B_3, null, null);
                    return B_0;
                }

                string B_4 = null;
                string B_5 = null;
                MethodInfo B_6 = null;
                MethodInfo B_7 = null;
                if (XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.action.ToString(), out B_4))
                {
                    ReflectionHelper.TryResolveMethod(B_4, out B_6);
                }
                if (XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.enableMenu.ToString(), out B_5))
                {
                    ReflectionHelper.TryResolveMethod(B_5, out B_7);
                }
                A_1 = new CommandEntry(A_0, B_1, B_3, B_6, B_7);
                B_0 = true;
            }
            catch
            {
                B_0 = false;
            }
            return B_0;
        }

        //! visit every leaf node of the tree
        public void WalkNodes(XmlNode A_0)
        {
            if (A_0 == null)
            {
                CheckNode(A_0);
                return;
            }
            if (A_0.ChildNodes == null)
            {
                CheckNode(A_0);
                return;
            }
            if (A_0.ChildNodes.Count == 0)
            {
                CheckNode(A_0);
                return;
            }

            foreach (XmlNode B_0 in A_0)
            {
                this.WalkNodes(B_0);
            }

            return;
        }

        public static FolderEntry FindFolder(string A_0)
        {
            if (TextHelper.HasText(A_0))
            {
                FolderEntry B_0 = null;
                FolderEntry B_1 = null;
                FolderEntry B_2 = null;
                foreach (FolderEntry B_3 in FolderList)
                {
                    if (TextHelper.HasText(B_3.Caption) && string.Compare(B_3.Caption, A_0) == 0)
                    {
                        B_0 = B_3;
                        break;
                    }
                    else
                    {
                        B_1 = B_3.SubFolder;
                        if (B_1 == null)
                        {
                            continue;
                        }
                        if (TextHelper.HasText(B_1.Caption) && string.Compare(B_1.Caption, A_0) == 0)
                        {
                            B_0 = B_1;
                            break;
                        }
                        else
                        {
                            B_2 = B_1.SubFolder;
                            if (B_2 == null)
                            {
                                continue;
                            }
                            if (TextHelper.HasText(B_2.Caption))
                            {
                                if (string.Compare(B_2.Caption, A_0) == 0)
                                {
                                    B_0 = B_2;
                                    break;
                                }
                            }
                        }

                    }
                }
                return B_0;
            }
            return null;
        }

        //! implementation of load method
        public bool LoadFolders(XmlDocument A_0)
        {
            bool B_0 = false;

            try
            {
                //get User UI information 
                string B_1 = "/" + UserUIElem.UserUI.ToString() + "/" +
                             UserUIElem.DataConnections.ToString() + "/Folder";
                XmlNodeList B_2 = A_0.SelectNodes(B_1);
                foreach (XmlNode B_3 in B_2)
                {
                    FolderEntry B_4 = null;
                    ReadFolder(B_3, out B_4);
                    FolderList.Add(B_4);
                }
                B_1 = "/" + UserUIElem.UserUI.ToString() + "/" +
                      UserUIElem.DataConnections.ToString() + "/" + UserUIElem.Folder.ToString() + "/" +
                      UserUIElem.Folder.ToString();
                B_2 = A_0.SelectNodes(B_1);
                foreach (XmlNode B_3 in B_2)
                {
                    FolderEntry B_4 = null;
                    ReadFolder(B_3, out B_4);
                    FolderList.Add(B_4);
                }
                B_2 = A_0.SelectNodes(ConnectionXPath);
                foreach (XmlNode B_5 in B_2)
                {
                    XmlNodeList B_7 = B_5.SelectNodes(UserUIElem.Folder.ToString());
                    FolderEntry B_8 = null;
                    FolderEntry B_6 = null;
                    foreach (XmlNode B_9 in B_7)
                    {
                        XmlNodeList B_10 = B_9.SelectNodes(UserUIElem.Folder.ToString());
                        FolderEntry B_11 = null;
                        foreach (XmlNode B_12 in B_10)
                        {
                            ReadFolder(B_12, out B_11);
                            B_11.SubFolder = null;
                        }
                        ReadFolder(B_9, out B_8);
                        B_8.SubFolder = B_11;
                    }
                    ReadFolder(B_5, out B_6);
                    B_6.SubFolder = B_8;
                    FolderList.Add(B_6);
                }
                if (FolderList.Count > 0)
                {
                    FolderList.Sort(new ReverseComparer(new SortKeyComparer()));
                }
                B_0 = true;
            }
            catch (Exception B_x)
            {
                B_0 = false;

            }
            return B_0;
        }

        //! load handler, data, attribute for a node of the data connection three
        public bool ReadFolder(XmlNode A_0, out FolderEntry A_1)
        {
            bool B_0 = false;
            A_1 = null;
            string B_1 = null;
            string B_2 = null;
            string B_3 = null;
            string B_4 = null;
            string B_5 = null;
            string B_6 = null;
            string B_7 = null;
            MethodInfo B_8 = null;
            MethodInfo B_9 = null;
            MethodInfo B_11 = null;
            MethodInfo B_12 = null;
            ArrayList B_13 = new ArrayList();
            Type B_14 = null;
            int B_15 = 0;

            try
            {
                if (A_0 == null)
                {
                    return B_0;
                }

                XmlNodeList B_10 = A_0.SelectNodes(UserUIElem.menu.ToString());
                if (B_10 != null && B_10.Count > 0)
                {
                    ReadMenuItems(B_10, out B_13);
                }

                if (XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.loadMethod.ToString(), out B_3))
                {
                    ReflectionHelper.TryResolveMethod(B_3, out B_8);
                }

                if (XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.treeNodeObject.ToString(), out B_5))
                {
                    ReflectionHelper.TryResolveType(B_5, out B_14);
                }

                if (XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.weight.ToString(), out B_2))
                {
                    B_15 = Convert.ToInt32(B_2);
                }
                else
                {
                    B_15 = 0;
                }

                if (XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.dragDropHandler.ToString(), out B_6))
                {
                    ReflectionHelper.TryResolveMethod(B_6, out B_11);
                }
                else
                {
                    B_11 = null;
                }

                if (XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.labelEditHandler.ToString(), out B_4))
                {
                    ReflectionHelper.TryResolveMethod(B_4, out B_9);
                }
                else
                {
                    B_9 = null;
                }

                if (XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.nodeClickHandler.ToString(), out B_7))
                {
                    ReflectionHelper.TryResolveMethod(B_7, out B_12);
                }
                else
                {
                    B_7 = null;
                    B_12 = null;
                }

                if (XmlSettingsHelper.TryGetAttributeValue(A_0, UserUIElem.ID.ToString(), out B_1))
                {
                    A_1 = new FolderEntry(A_0, B_1, B_15, B_13, B_14, B_8, B_11, B_9, B_12);
                }
                B_0 = true;
            }
            catch
            {
                B_0 = false;
            }

            return B_0;
        }

        public bool CheckNode(XmlNode A_0)
        {
            bool B_0 = false;
            return B_0;
        }

        /// <!--summary>
        /// Load all plug-in DLLs
        /// </--summary> 
        public bool LoadAssemblies(XmlDocument A_0)
        {
            bool B_0 = false;

            if (A_0 == null)
            {
                return B_0;
            }

            try
            {
                //get User UI information 
                string B_2 = "/" + UserUIElem.UserUI.ToString() + "/" + UserUIElem.DataConnections.ToString() + "/" +
                             UserUIElem.assemblyName.ToString();
                XmlNodeList B_3 = A_0.SelectNodes(B_2);
                Assembly B_4 = null;
                foreach (XmlNode B_5 in B_3)
                {
                    string B_6;
                    string B_7;
                    string B_8;
                    string B_9;
                    string B_10;
                    String[] B_11;

                    AssemblyEntry B_12;

                    MethodInfo B_14 = null;
                    MethodInfo B_15 = null;

                    B_7 = B_5.Attributes[UserUIElem.name.ToString()].Value;
                    if (B_7 == null)
                    {
                        continue;
                    }

                    if (B_7.Length == 0)
                    {
                        continue;
                    }

                    B_10 = null;

                    B_11 = B_7.Split('!');
                    if (B_11[0] == null || B_11[0].Length == 0)
                    {
                        B_10 = ToolsInstallLocator.GetInstallLocation() + @"\bin\" + B_7.Substring(1, B_7.Length - 1);
                    }
                    else if (B_11.Length == 2)
                    {
                        B_10 = B_11[0] + B_11[1];
                    }
                    B_4 = Assembly.LoadFrom(B_10);
                    if (B_4 == null)
                    {
                        continue;
                    }

                    if (!XmlSettingsHelper.TryGetAttributeValue(B_5, UserUIElem.ID.ToString(), out B_6))
                    {
                        continue;
                    }
                    B_12 = new AssemblyEntry(B_4, null, null);
                    AssemblyRegistry.Add(B_6, B_12);

                    if (XmlSettingsHelper.TryGetAttributeValue(B_5, UserUIElem.initMethod.ToString(), out B_9))
                    {
                        if (ReflectionHelper.TryResolveMethod(B_9, out B_15))
                        {
                            B_12.initMethod = B_15;
                        }
                    }
                    if (XmlSettingsHelper.TryGetAttributeValue(B_5, UserUIElem.validate.ToString(), out B_8))
                    {
                        if (ReflectionHelper.TryResolveMethod(B_8, out B_14))
                        {
                            B_12.validate = B_14;
                        }
                    }
                }
                B_0 = true;

            }
            catch
            {
                B_0 = false;
            }

            return B_0;
        }

        //! interface to Load plug in DLL
        public bool RegisterAssemblies(XmlDocument A_0)
        {
            bool B_0 = false;
            Assembly B_1 = null;
            if (A_0 == null)
            {
                return B_0;
            }
            B_1 = Assembly.GetCallingAssembly();
            if (B_1 == null)
            {
                return B_0;
            }
            AssemblyEntry B_2 = new AssemblyEntry(B_1, null, null);
            AssemblyRegistry.Add(UserUIElem.current.ToString(), B_2);
            if (!LoadAssemblies(A_0))
            {
                return B_0;
            }
            B_0 = LoadFolders(A_0);
            return B_0;
        }
    }
}
