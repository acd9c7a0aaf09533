/*
 * Reads a UI configuration XML document into static registries. RegisterAssemblies is the entry
 * point: it registers its caller's assembly, loads the plug-in assemblies named under
 * /UserUI/DataConnections into AssemblyRegistry, and then has LoadFolders fill FolderList.
 * LoadFolders builds each FolderEntry through ReadFolder, which gets its menu commands from
 * ReadMenuItems and ReadMenuItem and turns handler names into methods through ReflectionHelper.
 * FindFolder searches FolderList by caption once loading is done. Most methods catch exceptions
 * and report failure as false, and anything already added to the static collections stays there.
 */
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
        /// <summary>
        /// Maps each assemblyName node's ID attribute to its AssemblyEntry, and the
        /// UserUIElem.current key to the assembly that called RegisterAssemblies; Hashtable.Add
        /// throws on a repeated key, so keys must be unique across loads.
        /// </summary>
        public static Hashtable AssemblyRegistry = new Hashtable();
        public static Hashtable ExtraTable = new Hashtable();
        /// <summary>
        /// Static list of FolderEntry objects filled by LoadFolders and searched by FindFolder;
        /// nothing here clears it, so loading again appends a second copy of every folder.
        /// </summary>
        public static ArrayList FolderList = new ArrayList();
        public string ConnectionXPath = "/" + UserUIElem.UserUI.ToString() + "/" + UserUIElem.DataConnections.ToString() + "/" +
                           UserUIElem.Folder.ToString() + "/" + UserUIElem.Folder.ToString() + "[@type=\"" +
                           ObjectType.CONNECTION.ToString() + "\"]/" + UserUIElem.Folder.ToString();
        private static ToolRegistry firstToolRegistry = new ToolRegistry();
        private static ToolRegistry secondToolRegistry = new ToolRegistry();
        private static ToolRegistry thirdToolRegistry = new ToolRegistry();

        //! load a node of xml tree
        public bool ReadMenuItems(XmlNodeList menuNodes, out ArrayList menuItems)
        {
            // Builds one CommandEntry per node, with its direct child menu nodes as SubMenu; menu
            // nodes below those are not read. Returns false for a null list or any exception, and
            // menuItems always holds a list, possibly partial.
            bool result = false;
            menuItems = new ArrayList();

            if (menuNodes == null)
            {
                return result;
            }

            try
            {
                foreach (XmlNode menuNode in menuNodes)
                {
                    CommandEntry subItem = null;
                    CommandEntry item = null;
                    XmlNodeList subMenuNodes = menuNode.SelectNodes(UserUIElem.menu.ToString());
                    ReadMenuItem(menuNode, out item);
                    // ReadMenuItem's return value is ignored: a separator returns false but a
                    // non-null item, so separators are kept, while a node without an ID or with a
                    // non-numeric weight gives null and is skipped.
                    if (item == null)
                    {
                        continue;
                    }
                    item.SubMenu = new ArrayList();
                    foreach (XmlNode subMenuNode in subMenuNodes)
                    {
                        // A submenu node that yields a null entry (no ID or bad weight) makes the
                        // next line throw, which ends the whole call with false.
                        ReadMenuItem(subMenuNode, out subItem);
                        subItem.SubMenu = null;
                        item.SubMenu.Add(subItem);
                    }
                    if (item.SubMenu != null && item.SubMenu.Count > 0)
                    {
                        // Each submenu is sorted on its own, then the top-level list is sorted,
                        // both with SortKeyComparer wrapped in ReverseComparer.
                        item.SubMenu.Sort(new ReverseComparer(new SortKeyComparer()));
                    }
                    menuItems.Add(item);
                }
                if (menuItems != null && menuItems.Count > 0)
                {
                    menuItems.Sort(new ReverseComparer(new SortKeyComparer()));
                }
                result = true;
            }
            catch (Exception)
            {
                result = false;

            }
            return result;
        }

        //! load weight, name, handler for node of the tree
        public bool ReadMenuItem(XmlNode node, out CommandEntry item)
        {
            // Returns true only for a normal item; a separator gets an entry with no handlers but
            // returns false, and a missing ID gives a null item and false.
            bool result = false;
            item = null;
            string id = null;
            string weight = null;
            int order = 0;

            try
            {
                // The weight becomes the entry's order, 0 when absent; weight="20" gives 20, while
                // "abc" makes Convert.ToInt32 throw, so the catch returns false with item still
                // null.
                if (XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.weight.ToString(), out weight))
                {
                    order = Convert.ToInt32(weight);
                }
                else
                {
                    order = 0;
                }

                if (!XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.ID.ToString(), out id))
                {
                    return result;
                }

                // Case-sensitive, culture-sensitive comparison of the ID with the name of
                // UserUIElem.seperator.
                if (string.Compare(id, UserUIElem.seperator.ToString()) == 0)
                {
                    item = new CommandEntry(node, id, order, null, null);
                    return result;
                }

                string action = null;
                string enableMenu = null;
                MethodInfo actionMethod = null;
                MethodInfo enableMethod = null;
                // The success value of TryResolveMethod is not checked here, so an action or
                // enableMenu name that does not resolve still produces an entry, built with
                // whatever method the helper outputs.
                if (XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.action.ToString(), out action))
                {
                    ReflectionHelper.TryResolveMethod(action, out actionMethod);
                }
                if (XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.enableMenu.ToString(), out enableMenu))
                {
                    ReflectionHelper.TryResolveMethod(enableMenu, out enableMethod);
                }
                item = new CommandEntry(node, id, order, actionMethod, enableMethod);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        //! visit every leaf node of the tree
        public void WalkNodes(XmlNode node)
        {
            // Recurses depth-first and calls CheckNode on a null node and on every node without
            // children; inner nodes are never passed to CheckNode, and its results are dropped.
            if (node == null)
            {
                CheckNode(node);
                return;
            }
            if (node.ChildNodes == null)
            {
                CheckNode(node);
                return;
            }
            if (node.ChildNodes.Count == 0)
            {
                CheckNode(node);
                return;
            }

            foreach (XmlNode child in node)
            {
                this.WalkNodes(child);
            }

            return;
        }

        public static FolderEntry FindFolder(string caption)
        {
            // Returns null when TextHelper.HasText rejects the caption. Otherwise it scans
            // FolderList in its sorted order and checks each folder's caption, then its
            // SubFolder's, then that SubFolder's SubFolder's, returning the first exact match.
            // Nothing deeper is searched, and a missing SubFolder moves the scan on to the next
            // list entry.
            if (TextHelper.HasText(caption))
            {
                FolderEntry found = null;
                FolderEntry subFolder = null;
                FolderEntry innerFolder = null;
                foreach (FolderEntry folder in FolderList)
                {
                    if (TextHelper.HasText(folder.Caption) && string.Compare(folder.Caption, caption) == 0)
                    {
                        found = folder;
                        break;
                    }
                    else
                    {
                        subFolder = folder.SubFolder;
                        if (subFolder == null)
                        {
                            continue;
                        }
                        if (TextHelper.HasText(subFolder.Caption) && string.Compare(subFolder.Caption, caption) == 0)
                        {
                            found = subFolder;
                            break;
                        }
                        else
                        {
                            innerFolder = subFolder.SubFolder;
                            if (innerFolder == null)
                            {
                                continue;
                            }
                            if (TextHelper.HasText(innerFolder.Caption))
                            {
                                if (string.Compare(innerFolder.Caption, caption) == 0)
                                {
                                    found = innerFolder;
                                    break;
                                }
                            }
                        }

                    }
                }
                return found;
            }
            return null;
        }

        //! implementation of load method
        public bool LoadFolders(XmlDocument document)
        {
            // Fills FolderList in three passes and then sorts the whole list: top-level Folder
            // nodes, then their direct Folder children, then the folders matched by
            // ConnectionXPath with up to two levels attached. Any exception returns false and
            // leaves the entries already appended in place.
            bool B_0 = false;

            try
            {
                //get User UI information 
                string B_1 = "/" + UserUIElem.UserUI.ToString() + "/" +
                             UserUIElem.DataConnections.ToString() + "/Folder";
                XmlNodeList B_2 = document.SelectNodes(B_1);
                foreach (XmlNode B_3 in B_2)
                {
                    FolderEntry B_4 = null;
                    ReadFolder(B_3, out B_4);
                    // ReadFolder outputs null for a node without an ID, and that null is still
                    // appended.
                    FolderList.Add(B_4);
                }
                B_1 = "/" + UserUIElem.UserUI.ToString() + "/" +
                      UserUIElem.DataConnections.ToString() + "/" + UserUIElem.Folder.ToString() + "/" +
                      UserUIElem.Folder.ToString();
                B_2 = document.SelectNodes(B_1);
                foreach (XmlNode B_3 in B_2)
                {
                    FolderEntry B_4 = null;
                    ReadFolder(B_3, out B_4);
                    FolderList.Add(B_4);
                }
                // Only one child chain is kept per matched node, because B_11 and B_8 are
                // overwritten on each pass of their loops; a connection folder with children A and
                // B, where B has children C and D, ends with the chain B then D, and a level with
                // no children gives null.
                B_2 = document.SelectNodes(ConnectionXPath);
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
                            // Clearing SubFolder here makes the chain stop two levels below the
                            // node matched by ConnectionXPath.
                            B_11.SubFolder = null;
                        }
                        ReadFolder(B_9, out B_8);
                        // A null from ReadFolder, for a node lacking an ID, makes these
                        // assignments throw, and the method returns false.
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
            catch (Exception)
            {
                B_0 = false;

            }
            return B_0;
        }

        //! load handler, data, attribute for a node of the data connection three
        public bool ReadFolder(XmlNode node, out FolderEntry folder)
        {
            // Builds a FolderEntry from the node's child menu nodes and its weight, loadMethod,
            // treeNodeObject and three handler attributes, resolving names through
            // ReflectionHelper. Returns false for a null node or any exception, such as a
            // non-numeric weight.
            bool result = false;
            folder = null;
            string id = null;
            string weight = null;
            string loadMethodName = null;
            string labelEditName = null;
            string typeName = null;
            string dragDropName = null;
            string nodeClickName = null;
            MethodInfo loadMethod = null;
            MethodInfo labelEditHandler = null;
            MethodInfo dragDropHandler = null;
            MethodInfo nodeClickHandler = null;
            ArrayList menuItems = new ArrayList();
            Type targetType = null;
            int order = 0;

            try
            {
                if (node == null)
                {
                    return result;
                }

                XmlNodeList menuNodes = node.SelectNodes(UserUIElem.menu.ToString());
                if (menuNodes != null && menuNodes.Count > 0)
                {
                    // A folder without menu nodes keeps the empty list created above; a partial
                    // list from a failed ReadMenuItems is used as well, since its result is not
                    // checked.
                    ReadMenuItems(menuNodes, out menuItems);
                }

                if (XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.loadMethod.ToString(), out loadMethodName))
                {
                    ReflectionHelper.TryResolveMethod(loadMethodName, out loadMethod);
                }

                if (XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.treeNodeObject.ToString(), out typeName))
                {
                    ReflectionHelper.TryResolveType(typeName, out targetType);
                }

                if (XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.weight.ToString(), out weight))
                {
                    order = Convert.ToInt32(weight);
                }
                else
                {
                    order = 0;
                }

                if (XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.dragDropHandler.ToString(), out dragDropName))
                {
                    ReflectionHelper.TryResolveMethod(dragDropName, out dragDropHandler);
                }
                else
                {
                    dragDropHandler = null;
                }

                if (XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.labelEditHandler.ToString(), out labelEditName))
                {
                    ReflectionHelper.TryResolveMethod(labelEditName, out labelEditHandler);
                }
                else
                {
                    labelEditHandler = null;
                }

                if (XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.nodeClickHandler.ToString(), out nodeClickName))
                {
                    ReflectionHelper.TryResolveMethod(nodeClickName, out nodeClickHandler);
                }
                else
                {
                    nodeClickName = null;
                    nodeClickHandler = null;
                }

                // All other attributes are read before the ID is checked, so a missing ID leaves
                // folder null but the method still returns true.
                if (XmlSettingsHelper.TryGetAttributeValue(node, UserUIElem.ID.ToString(), out id))
                {
                    folder = new FolderEntry(node, id, order, menuItems, targetType, loadMethod, dragDropHandler, labelEditHandler, nodeClickHandler);
                }
                result = true;
            }
            catch
            {
                result = false;
            }

            return result;
        }

        public bool CheckNode(XmlNode node)
        {
            // Returns false without looking at the node, so the walk in WalkNodes has no visible
            // effect.
            bool result = false;
            return result;
        }

        /// <!--summary>
        /// Load all plug-in DLLs
        /// </--summary> 
        public bool LoadAssemblies(XmlDocument document)
        {
            // Returns false for a null document or on any exception; entries registered before the
            // exception stay in AssemblyRegistry.
            bool B_0 = false;

            if (document == null)
            {
                return B_0;
            }

            try
            {
                //get User UI information 
                string B_2 = "/" + UserUIElem.UserUI.ToString() + "/" + UserUIElem.DataConnections.ToString() + "/" +
                             UserUIElem.assemblyName.ToString();
                XmlNodeList B_3 = document.SelectNodes(B_2);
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

                    // The indexer gives null for a missing name attribute, so reading Value throws
                    // and the catch ends the whole load with false.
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

                    // A name starting with '!' is taken from the bin folder of the install
                    // location: "!x.dll" loads <install>\bin\x.dll. A name with exactly one '!'
                    // elsewhere joins the two halves, so "C:\p\!x.dll" becomes "C:\p\x.dll". Any
                    // other name leaves the path null, and Assembly.LoadFrom then throws, ending
                    // the load.
                    B_11 = B_7.Split('!');
                    if (B_11[0] == null || B_11[0].Length == 0)
                    {
                        B_10 = ToolsInstallLocator.GetInstallLocation() + @"\bin\" + B_7.Substring(1, B_7.Length - 1);
                    }
                    else if (B_11.Length == 2)
                    {
                        B_10 = B_11[0] + B_11[1];
                    }
                    // The assembly is loaded before the ID is checked, so a node without an ID
                    // still loads its file but is not registered.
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
                    // A repeated ID makes Hashtable.Add throw, which ends the load with false.
                    AssemblyRegistry.Add(B_6, B_12);

                    // initMethod and validate are set only when TryResolveMethod reports success;
                    // otherwise they keep the null given to the constructor.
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
        public bool RegisterAssemblies(XmlDocument document)
        {
            // Registers the assembly that called this method under the UserUIElem.current key,
            // loads the plug-in assemblies, and reads folders only if that load succeeded. Returns
            // false for a null document or when either load fails. The Add is not inside a try, so
            // a second call throws once that key is present.
            bool result = false;
            Assembly callingAssembly = null;
            if (document == null)
            {
                return result;
            }
            callingAssembly = Assembly.GetCallingAssembly();
            if (callingAssembly == null)
            {
                return result;
            }
            AssemblyEntry entry = new AssemblyEntry(callingAssembly, null, null);
            AssemblyRegistry.Add(UserUIElem.current.ToString(), entry);
            if (!LoadAssemblies(document))
            {
                return result;
            }
            result = LoadFolders(document);
            return result;
        }
    }
}
