/*
 * Holds configuration records for a menu tree read from XML. Each entry keeps its source node,
 * caption and integer order. Folders add a child list and reflected handler methods, commands add
 * a command method and a query method, and assembly records pair a loaded assembly with its init
 * and validate methods. SortKeyComparer lets an ArrayList of entries be sorted by order, and
 * NodeWalker recurses through an XML subtree.
 */
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

namespace IBM.Data.Tools.Config
{
    public class NodeWalker
    {
        private XmlNode node;

        public NodeWalker(XmlNode startNode)
        {
            node = startNode;
        }

        /// <summary>
        /// Visits the subtree depth-first by building a fresh walker for each child and walking it.
        /// A null start node, or a node without children, ends the recursion at once.
        /// </summary>
        public void Walk()
        {
            if (node == null)
            {
                return;
            }
            if (node.ChildNodes != null && node.ChildNodes.Count != 0)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    NodeWalker walker = new NodeWalker(child);
                    walker.Walk();
                }
            }
            else
            {
                return;
            }
        }
    }

    public class MenuEntry
    {
        public readonly XmlNode Node;
        public readonly int Order;
        public readonly string Caption;

        public MenuEntry(XmlNode node, string caption, int order)
        {
            Node = node;
            Order = order;
            Caption = caption;
        }

        /// <summary>
        /// The key is the raw order value, so entries with equal order compare as equal, and
        /// because ArrayList.Sort is not stable their relative position after sorting is not fixed.
        /// </summary>
        public int SortKey()
        {
            return Order;
        }
    }

    public class SortKeyComparer : IComparer
    {
        /// <summary>
        /// Both arguments are cast to MenuEntry, so any other type throws InvalidCastException, and
        /// a null throws NullReferenceException when SortKey is called on it. For orders 3 and 7
        /// the result is negative, placing the order-3 entry first.
        /// </summary>
        public int Compare(object x, object y)
        {
            return ((MenuEntry)x).SortKey().CompareTo(((MenuEntry)y).SortKey());
        }
    }

    public class FolderEntry : MenuEntry
    {
        private FolderEntry subFolder;
        public readonly ArrayList Children = new ArrayList();
        public readonly System.Reflection.MethodInfo Handler;
        public readonly Type TargetType;
        public System.Reflection.MethodInfo DragDropHandler;
        public System.Reflection.MethodInfo LabelEditHandler;
        public System.Reflection.MethodInfo NodeClickHandler;

        public FolderEntry(XmlNode node, string caption, int order, ArrayList children, FolderEntry folder, Type targetType, System.Reflection.MethodInfo handler,
            System.Reflection.MethodInfo dragDropHandler, System.Reflection.MethodInfo labelEditHandler, System.Reflection.MethodInfo nodeClickHandler) : base(node, caption, order)
        {
            // The passed list replaces the empty list from the field initializer, so Children is
            // exactly the caller's list, null included.
            Children = children;
            subFolder = folder;
            Handler = handler;
            TargetType = targetType;
            DragDropHandler = dragDropHandler;
            LabelEditHandler = labelEditHandler;
            NodeClickHandler = nodeClickHandler;
        }

        /// <summary>
        /// Builds the same entry as the other constructor but with no subfolder; one can be
        /// attached later through SubFolder.
        /// </summary>
        public FolderEntry(XmlNode node, string caption, int order, ArrayList children, Type targetType, System.Reflection.MethodInfo handler,
            System.Reflection.MethodInfo dragDropHandler, System.Reflection.MethodInfo labelEditHandler, System.Reflection.MethodInfo nodeClickHandler) : base(node, caption, order)
        {
            Children = children;
            subFolder = null;
            Handler = handler;
            TargetType = targetType;
            DragDropHandler = dragDropHandler;
            LabelEditHandler = labelEditHandler;
            NodeClickHandler = nodeClickHandler;
        }

        public FolderEntry SubFolder
        {
            get { return subFolder; }
            set { subFolder = value; }
        }
    }

    public class CommandEntry : MenuEntry
    {
        public readonly System.Reflection.MethodInfo CommandMethod;
        public readonly System.Reflection.MethodInfo QueryMethod;

        public CommandEntry(XmlNode node, string caption, int order, System.Reflection.MethodInfo commandMethod, System.Reflection.MethodInfo queryMethod) : base(node, caption, order)
        {
            CommandMethod = commandMethod;
            QueryMethod = queryMethod;
        }

        /// <summary>
        /// The constructor does not set this, so SubMenu stays null until it is assigned.
        /// </summary>
        private ArrayList subMenu;

        public ArrayList SubMenu
        {
            get { return subMenu; }
            set { subMenu = value; }
        }
    }

    public class AssemblyEntry
    {
        private System.Reflection.MethodInfo validateMethod;
        private System.Reflection.MethodInfo initMethodInfo;
        private System.Reflection.Assembly assemblyRef;

        public AssemblyEntry(System.Reflection.Assembly loadedAssembly, System.Reflection.MethodInfo init, System.Reflection.MethodInfo validateInfo)
        {
            validateMethod = validateInfo;
            initMethodInfo = init;
            assemblyRef = loadedAssembly;
        }

        public System.Reflection.MethodInfo validate
        {
            get { return validateMethod; }
            set { validateMethod = value; }
        }

        public System.Reflection.MethodInfo initMethod
        {
            get { return initMethodInfo; }
            set { initMethodInfo = value; }
        }

        /// <summary>
        /// The assembly is fixed at construction and has no setter, unlike the init and validate
        /// methods, which can be replaced.
        /// </summary>
        public System.Reflection.Assembly assembly
        {
            get { return assemblyRef; }
        }
    }
}
