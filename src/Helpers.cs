/*
 * Helpers for a UI built from configuration. They turn "assemblyId!TypeName!MethodName" strings
 * into Type and MethodInfo objects by looking up assemblies in UiConfigLoader.AssemblyRegistry,
 * parse enum names, attach click handlers to menu items, invoke resolved methods, and supply
 * comparers and string checks. TryInvokeByName ties these together: it checks the name with
 * TextHelper.HasText, resolves the method with TryResolveMethod, then invokes it as a static
 * method. Most helpers catch exceptions and report failure as a false return. BindClickHandler and
 * the comparers let exceptions reach the caller.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using IBM.Data.Tools.db2vutlx;

namespace IBM.Data.Tools.Config
{
    /// <summary>
    /// Exception for a malformed moniker string. Each construction writes an Enter/Exit pair to the
    /// shared static tracer.
    /// </summary>
    public class MonikerFormatException : Exception
    {
        private static ToolRegistry tracer = new ToolRegistry();
        private static string sourceFileName = "Moniker.cs";
        private static int traceLine = 1;

        public MonikerFormatException(string message) : base(message)
        {
            tracer.Enter("MonikerFormatException.MonikerFormatException", (ToolRegistry.TraceKind) 8, traceLine, sourceFileName, 0);
            tracer.Exit(0, 0);
        }
    }

    public class ReservedMarker
    {
        public ReservedMarker() { }
    }

    public class TextEventArgs : EventArgs
    {
        public readonly string First;
        public readonly string Second;
        public TextEventArgs(string first, string second)
        {
            First = first;
            Second = second;
        }
    }

    public class TextEventListener
    {
        /// <summary>
        /// Does nothing by default. Subclasses override it to react to a TextEventArgs carrying two
        /// strings.
        /// </summary>
        public virtual void HandleEvent(object sender, TextEventArgs e)
        {
            return;
        }
    }

    public class GenericEventListener
    {
        public virtual void HandleEvent(object sender, EventArgs e)
        {
            return;
        }
    }

    public class ReflectionHelper
    {
        public ReflectionHelper() { }

        /// <summary>
        /// Resolves an overload whose parameter types match argumentTypes. For "Tools!Ns.Form!Run",
        /// parts are ["Tools", "Ns.Form", "Run"]. A string with fewer than three parts throws an
        /// index error, which is caught and returns false.
        /// </summary>
        public static bool TryResolveMethod(string methodName, Type[] argumentTypes, out MethodInfo mi)
        {
            bool result = false;
            mi = null;

            try
            {
                string[] parts = methodName.Split('!');
                Assembly assembly = null;
                AssemblyEntry loadedAssembly = null;

                // Find it within current assembly when no id is given
                if (parts[0] == null || parts[0].Length == 0)
                    loadedAssembly = (AssemblyEntry) UiConfigLoader.AssemblyRegistry[UserUIElem.current.ToString()];
                else
                    loadedAssembly = (AssemblyEntry) UiConfigLoader.AssemblyRegistry[parts[0]];

                if (loadedAssembly != null)
                    assembly = loadedAssembly.assembly;

                //Vet the assembly to lookup...
                if (assembly == null)
                    return result;

                assembly.GetTypes();
                // GetType returns null for an unknown type name, so the next call throws
                // NullReferenceException. The catch turns that into false.
                Type t = assembly.GetType(parts[1]);
                t.GetMethods();
                mi = t.GetMethod(parts[2], argumentTypes);

                if (mi != null)
                    result = true;
            }
            catch(Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Same lookup as the overload above, but by name only. If the method is overloaded,
        /// GetMethod throws AmbiguousMatchException and the method returns false.
        /// </summary>
        public static bool TryResolveMethod(string methodName, out MethodInfo mi)
        {
            bool result = false;
            mi = null;

            try
            {
                string[] parts = methodName.Split('!');
                Assembly assembly = null;
                AssemblyEntry loadedAssembly = null;

                // Find it within current assembly when no id is given
                if (parts[0] == null || parts[0].Length == 0)
                    loadedAssembly = (AssemblyEntry) UiConfigLoader.AssemblyRegistry[UserUIElem.current.ToString()];
                else
                    loadedAssembly = (AssemblyEntry) UiConfigLoader.AssemblyRegistry[parts[0]];

                if (loadedAssembly != null)
                    assembly = loadedAssembly.assembly;

                //Vet the assembly to lookup...
                if (assembly == null)
                    return result;

                assembly.GetTypes();
                Type t = assembly.GetType(parts[1]);
                t.GetMethods();
                mi = t.GetMethod(parts[2]);

                if (mi != null)
                    result = true;
            }
            catch(Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Resolves only the first two moniker parts. Any third part is ignored, so "Tools!Ns.Form"
        /// and "Tools!Ns.Form!x" resolve the same type.
        /// </summary>
        public static bool TryResolveType(string typeName, out Type t)
        {
            bool result = false;
            t = null;

            try
            {
                string[] parts = typeName.Split('!');
                Assembly assembly = null;
                AssemblyEntry loadedAssembly = null;

                // Find it within current assembly when no id is given
                if (parts[0] == null || parts[0].Length == 0)
                    loadedAssembly = (AssemblyEntry) UiConfigLoader.AssemblyRegistry[UserUIElem.current.ToString()];
                else
                    loadedAssembly = (AssemblyEntry) UiConfigLoader.AssemblyRegistry[parts[0]];

                if (loadedAssembly != null)
                    assembly = loadedAssembly.assembly;

                //Vet the assembly to lookup...
                if (assembly == null)
                    return result;

                assembly.GetTypes();
                t = assembly.GetType(parts[1]);

                if (t != null)
                    result = true;
            }
            catch(Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here. It also accepts numeric strings and comma-separated
        /// names. A null or unknown name leaves oType as NONE and returns false.
        /// </summary>
        public static bool TryParseObjectType(string eType, out ObjectType oType)
        {
            bool result = false;
            oType = ObjectType.NONE;
            try
            {
                oType = (ObjectType) Enum.Parse(typeof(ObjectType), eType);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Same pattern as TryParseObjectType, defaulting to Shortcut.None on failure.
        /// </summary>
        public static bool TryParseShortcut(string eType, out Shortcut shType)
        {
            bool result = false;
            shType = Shortcut.None;
            try
            {
                shType = (Shortcut) Enum.Parse(typeof(Shortcut), eType);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The method must be static with the EventHandler signature (object, EventArgs). Otherwise
        /// CreateDelegate throws, and this method does not catch it. Only null arguments yield
        /// false.
        /// </summary>
        public static bool BindClickHandler(MethodInfo method, ref MenuItem m)
        {
            if (method == null || m == null)
                return false;

            Delegate del = Delegate.CreateDelegate(typeof (EventHandler), method);
            Type type = m.GetType();
            EventInfo eventInfo =  type.GetEvent("Click");
            eventInfo.AddEventHandler(m, del);
            return true;
        }

        /// <summary>
        /// retcode reports whether the call ran. result holds the method's own bool return. A
        /// method that returns something other than bool fails the cast, so retcode is false and
        /// result stays false.
        /// </summary>
        public static bool TryInvoke(MethodInfo method, object p1, object[] p2, out bool result)
        {
            bool retcode = false;
            result = false;
            try
            {
                if (method != null)
                {
                    result = (bool) method.Invoke(p1, p2);
                    retcode = true;
                }
            }
            catch
            {
                retcode = false;
            }
            return retcode;
        }

        /// <summary>
        /// The return value mixes two outcomes. It is false both when resolution or invocation
        /// fails and when the invoked method itself returns false.
        /// </summary>
        public static bool TryInvokeByName(string methodName, object[] p)
        {
            bool retcode = false;
            try
            {
                if (!TextHelper.HasText(methodName))
                    return retcode;

                MethodInfo m = null;
                Type[] t = new Type[p.Length];

                if (p.Length == 0)
                {
                    if (!ReflectionHelper.TryResolveMethod(methodName, out m) || m == null)
                        return retcode;
                }
                else
                {
                    int argptr = 0;
                    foreach (object c in p)
                    {
                        // Argument types come from each element's runtime type. A null element
                        // throws here and the method returns false.
                        t[argptr++] = c.GetType();
                    }

                    if (!ReflectionHelper.TryResolveMethod(methodName, t, out m) || m == null)
                        return retcode;
                }

                // Passing null as the target means only static methods can be invoked
                // successfully.
                retcode = (bool) m.Invoke(null, p);
            }
            catch
            {
                retcode = false;
            }

            return retcode;
        }
    }

    /// <summary>
    /// Sorts objects by the value returned from a parameterless public method named methodName,
    /// called through reflection on each object. That value must implement IComparable.
    /// </summary>
    public class PropertyComparer : IComparer
    {
        private string methodName;   
        private string dir;

        public PropertyComparer(string methodName, string dir)
        {
            this.methodName = methodName;   
            this.dir = dir;
        }

        public int Compare(object x, object y)
        {
            IComparable u = (IComparable) x.GetType().GetMethod(this.methodName).Invoke(x, null);
            IComparable v = (IComparable) y.GetType().GetMethod(this.methodName).Invoke(y, null);

            // "DSC" is matched case-insensitively and swaps the operands to sort descending. Any
            // other value, including null, sorts ascending.
            if (this.dir != null && this.dir.ToUpper().Equals("DSC"))
                return v.CompareTo(u);

            return u.CompareTo(v);
        }
    }

    /// <summary>
    /// Relies on each object's own IComparable implementation. x must implement it, or the cast
    /// throws.
    /// </summary>
    public class ComparableComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            IComparable basex = (IComparable)x;
            IComparable basey = (IComparable)y;
            return basex.CompareTo(basey);
        }
    }

    /// <summary>
    /// Reverses an ordering by swapping the arguments. For example, if the base comparer returns -1
    /// for (1, 2), this comparer returns 1.
    /// </summary>
    public class ReverseComparer : IComparer
    {
        IComparer baseComparer;

        public ReverseComparer() : this(null) { }
        public ReverseComparer(IComparer baseComparer)
        {
            this.setBaseComparer(baseComparer);
        }

        private void setBaseComparer(IComparer baseComparer)
        {
            // A null base comparer defaults to natural IComparable ordering.
            if (baseComparer == null)
                this.baseComparer = new ComparableComparer();
            else
                this.baseComparer = baseComparer;
        }

        public int Compare(object x, object y)
        {
            return this.baseComparer.Compare(y, x);
        }
    }

    public class TextHelper
    {
        public TextHelper() { }

        /// <summary>
        /// Whitespace counts as text: " " returns true. Only null or "" return false.
        /// </summary>
        public static bool HasText(string target)
        {
            if (target == null || target.Length == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Returns true when the string contains no character outside ASCII letters, digits and
        /// underscore. An empty string returns true. A leading digit is allowed, so "9a" returns
        /// true.
        /// </summary>
        public static bool IsIdentifier(string target)
        {
            Regex blockMatch = new Regex(@"[^a-zA-Z0-9_]");
            return (!blockMatch.IsMatch(target));
        }

        /// <summary>
        /// Doubles each double quote, so a"b becomes a""b. Null or empty input is left unchanged
        /// and still returns true. False is returned only if an exception occurs.
        /// </summary>
        public static bool EscapeQuotes(ref string attributeValue)
        {
            bool result = false;
            StringBuilder sb;
            try
            {
                if (HasText(attributeValue))
                {
                    sb = new StringBuilder(attributeValue);
                    sb.Replace("\"", "\"\"");
                    attributeValue = sb.ToString();
                }
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }
}
