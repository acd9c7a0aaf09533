/*
 * Tests UiConfigLoader and ReflectionHelper. UiConfigLoader reads a UserUI document into static
 * registries of assemblies, folders and menu commands. ReflectionHelper resolves handler strings
 * of the form "assemblyID!type!method" and invokes them. Handler names point at the Plugin class
 * below, so the test assembly serves as the plug-in. A leading "!" with no ID is expected to
 * resolve in the calling assembly, which the registry stores as "current".
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    // Handlers that the add-in registry names
    public class Plugin
    {
        /// <summary>
        /// Static, so a test can count how often OnClick ran after a menu click; it is reset before
        /// it is checked.
        /// </summary>
        public static int Clicks;
        public static bool Init() { return true; }
        public static bool Validate(string name) { return name == "ok"; }
        public static bool Load() { return true; }
        public static void OnClick(object sender, EventArgs e) { Clicks++; }
    }

    public class MenuRegistryTests
    {
        const string Type = "IBM.Data.Tools.Config.Tests.Plugin";

        /// <summary>
        /// Clears both static registries first so that entries from an earlier test cannot appear;
        /// the body is wrapped in the UserUI/DataConnections root that every call here uses.
        /// </summary>
        static bool Register(string body)
        {
            UiConfigLoader.AssemblyRegistry.Clear();
            UiConfigLoader.FolderList.Clear();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<UserUI><DataConnections>" + body + "</DataConnections></UserUI>");
            return new UiConfigLoader().RegisterAssemblies(doc);
        }

        /// <summary>
        /// Builds an assemblyName entry with ID "plugin". Its name is the test assembly's folder,
        /// then "/!", then the given file, and its init and validate handlers reach Plugin through
        /// that ID.
        /// </summary>
        static string PluginAssembly(string file)
        {
            return "<assemblyName ID='plugin' name='" + Path.GetDirectoryName(typeof(Plugin).Assembly.Location) + "/!" + file + "'" +
                " initMethod='plugin!" + Type + "!Init' validate='plugin!" + Type + "!Validate'/>";
        }

        [Fact]
        public void RegistersAssembliesAndLoadsTheMenus()
        {
            Assert.True(Register(PluginAssembly("db2vcutl.Tests.dll") +
                "<Folder ID='Root' weight='1' loadMethod='!" + Type + "!Load' treeNodeObject='!" + Type + "' nodeClickHandler='!" + Type + "!Missing'>" +
                "<menu ID='seperator' weight='1'/>" +
                "<menu ID='Refresh' weight='2' action='plugin!" + Type + "!OnClick' enableMenu='!" + Type + "!Init'>" +
                "<menu ID='Low' weight='1'/><menu ID='High' weight='3'/></menu>" +
                "<Folder ID='Child' weight='4'/></Folder>" +
                "<Folder ID='Connections' weight='2'><Folder ID='Conn' type='CONNECTION' weight='3'>" +
                "<Folder ID='Objects'><Folder ID='Tables'><Folder ID='Columns'/></Folder></Folder></Folder></Folder>"));

            Assert.Same(typeof(Plugin).Assembly, ((AssemblyEntry)UiConfigLoader.AssemblyRegistry["current"]).assembly);
            AssemblyEntry plugin = (AssemblyEntry)UiConfigLoader.AssemblyRegistry["plugin"];
            Assert.Equal("Init", plugin.initMethod.Name);
            Assert.Equal("Validate", plugin.validate.Name);

            ArrayList captions = new ArrayList();
            foreach (FolderEntry f in UiConfigLoader.FolderList)
                captions.Add(f.Caption);
            // Folders come out by falling weight 4, 3, 2, 1, with the weightless Objects last.
            // Tables and Columns are not listed, though FindFolder still finds them below.
            Assert.Equal(new object[] { "Child", "Conn", "Connections", "Root", "Objects" }, captions.ToArray());

            FolderEntry root = UiConfigLoader.FindFolder("Root");
            Assert.Equal("Load", root.Handler.Name);
            Assert.Same(typeof(Plugin), root.TargetType);
            // Plugin has no Missing method, so the click handler stays null and registration still
            // succeeds.
            Assert.Null(root.NodeClickHandler);
            // Children and submenus are ordered by falling weight: Refresh (2) before "seperator"
            // (1), and High (3) before Low (1).
            CommandEntry refresh = (CommandEntry)root.Children[0];
            Assert.Equal("Refresh", refresh.Caption);
            Assert.Equal("OnClick", refresh.CommandMethod.Name);
            Assert.Equal("Init", refresh.QueryMethod.Name);
            Assert.Equal("High", ((CommandEntry)refresh.SubMenu[0]).Caption);
            Assert.Equal("seperator", ((CommandEntry)root.Children[1]).Caption);
            Assert.Equal("Columns", UiConfigLoader.FindFolder("Columns").Caption);
            Assert.Same(UiConfigLoader.FindFolder("Tables"), UiConfigLoader.FindFolder("Objects").SubFolder);
            Assert.Null(UiConfigLoader.FindFolder("Nowhere"));

            MenuItem item = new MenuItem(refresh.Caption);
            Plugin.Clicks = 0;
            // Hooks OnClick to the item's Click event, so PerformClick should raise it exactly
            // once.
            Assert.True(ReflectionHelper.BindClickHandler(refresh.CommandMethod, ref item));
            item.PerformClick();
            Assert.Equal(1, Plugin.Clicks);
        }

        [Fact]
        public void FailsOnAMissingPlugInAndRegistersTheCallerOnce()
        {
            string install = Env.AppData();
            Directory.CreateDirectory(Path.Combine(install, "bin"));
            // Copies the test assembly into bin under the folder that DB2PATH names. The name
            // "!plugin.dll" has nothing before its "!", and the test expects it to load from
            // there.
            File.Copy(typeof(Plugin).Assembly.Location, Path.Combine(install, "bin", "plugin.dll"));
            Environment.SetEnvironmentVariable("DB2PATH", install);
            try
            {
                // Returns false on missing.dll, yet the "installed" entry listed before it stays
                // registered, as the asserts below show.
                Assert.False(Register("<assemblyName ID='installed' name='!plugin.dll'/>" + PluginAssembly("missing.dll")));
            }
            finally
            {
                // Cleared in finally so that the variable does not reach other tests, even when
                // the assert fails.
                Environment.SetEnvironmentVariable("DB2PATH", null);
            }
            // Compared by full name rather than identity, because the copy is loaded from another
            // path.
            Assert.Equal(typeof(Plugin).Assembly.FullName, ((AssemblyEntry)UiConfigLoader.AssemblyRegistry["installed"]).assembly.FullName);
            Assert.Null(UiConfigLoader.AssemblyRegistry["plugin"]);
            // An empty document throws, while a name without "!" only returns false.
            Assert.Throws<ArgumentException>(() => new UiConfigLoader().RegisterAssemblies(new XmlDocument()));
            Assert.False(Register("<assemblyName ID='x' name='nobang.dll'/>"));
        }

        [Fact]
        public void ResolvesAndInvokesByName()
        {
            Assert.True(Register(""));
            MethodInfo method;
            Type type;
            bool result;
            Assert.True(ReflectionHelper.TryResolveMethod("!" + Type + "!Validate", new[] { typeof(string) }, out method));
            Assert.True(ReflectionHelper.TryInvoke(method, null, new object[] { "ok" }, out result));
            Assert.True(result);
            // A wrong argument count returns false rather than throwing.
            Assert.False(ReflectionHelper.TryInvoke(method, null, new object[0], out result));
            // "unknown" is not a registered ID, so nothing resolves.
            Assert.False(ReflectionHelper.TryResolveMethod("unknown!" + Type + "!Init", out method));
            Assert.False(ReflectionHelper.TryResolveMethod("!No.Such.Type!Init", out method));
            Assert.True(ReflectionHelper.TryResolveType("!" + Type, out type));
            Assert.False(ReflectionHelper.TryResolveType("!No.Such.Type", out type));
            Assert.True(ReflectionHelper.TryInvokeByName("!" + Type + "!Init", new object[0]));
            Assert.True(ReflectionHelper.TryInvokeByName("!" + Type + "!Validate", new object[] { "ok" }));
            // An int where Validate takes a string makes the invoke fail.
            Assert.False(ReflectionHelper.TryInvokeByName("!" + Type + "!Validate", new object[] { 1 }));
            Assert.False(ReflectionHelper.TryInvokeByName("", new object[0]));
            MenuItem none = null;
            Assert.False(ReflectionHelper.BindClickHandler(method, ref none));

            ObjectType objectType;
            Shortcut shortcut;
            // The text must name a member of ObjectType or Shortcut; "PROCEDURE" and "Hyper" do
            // not.
            Assert.True(ReflectionHelper.TryParseObjectType("UDF", out objectType) && objectType == ObjectType.UDF);
            Assert.False(ReflectionHelper.TryParseObjectType("PROCEDURE", out objectType));
            Assert.True(ReflectionHelper.TryParseShortcut("CtrlR", out shortcut) && shortcut == Shortcut.CtrlR);
            Assert.False(ReflectionHelper.TryParseShortcut("Hyper", out shortcut));
        }

        [Fact]
        public void ComparesAndChecksText()
        {
            ArrayList entries = new ArrayList { new MenuEntry(null, "a", 2), new MenuEntry(null, "b", 3), new MenuEntry(null, "c", 1) };
            // Sort keys are a=2, b=3 and c=1; reversing SortKeyComparer puts the highest first,
            // giving "bac".
            entries.Sort(new ReverseComparer(new SortKeyComparer()));
            Assert.Equal("bac", ((MenuEntry)entries[0]).Caption + ((MenuEntry)entries[1]).Caption + ((MenuEntry)entries[2]).Caption);
            ArrayList numbers = new ArrayList { 2, 3, 1 };
            // With no inner comparer, ReverseComparer orders the plain ints from high to low;
            // ComparableComparer then orders them from low to high.
            numbers.Sort(new ReverseComparer());
            Assert.Equal(new object[] { 3, 2, 1 }, numbers.ToArray());
            numbers.Sort(new ComparableComparer());
            Assert.Equal(new object[] { 1, 2, 3 }, numbers.ToArray());
            // "DSC" sorts by the SortKey property from high to low; a null direction sorts from
            // low to high, giving "cab".
            entries.Sort(new PropertyComparer("SortKey", "DSC"));
            Assert.Equal("bac", ((MenuEntry)entries[0]).Caption + ((MenuEntry)entries[1]).Caption + ((MenuEntry)entries[2]).Caption);
            entries.Sort(new PropertyComparer("SortKey", null));
            Assert.Equal("cab", ((MenuEntry)entries[0]).Caption + ((MenuEntry)entries[1]).Caption + ((MenuEntry)entries[2]).Caption);

            Assert.False(TextHelper.HasText(""));
            Assert.True(TextHelper.IsIdentifier("TABLE_1"));
            // The underscore is accepted and the hyphen rejected.
            Assert.False(TextHelper.IsIdentifier("TABLE-1"));
            string value = "say \"hi\"";
            // Each double quote is doubled in place through the ref string.
            Assert.True(TextHelper.EscapeQuotes(ref value));
            Assert.Equal("say \"\"hi\"\"", value);
        }
    }
}
