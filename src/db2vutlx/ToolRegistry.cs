/*
 * Writes trace records through System.Diagnostics.Trace, each line prefixed with the function name
 * stored at entry and the caller's line number. Tracer holds that name. ToolRegistry only supplies
 * the TraceKind enum. Trace turns its component and severity constructor and its lowercase calls
 * into Tracer's Enter, Data, Error and Exit. Enter, directly or through a constructor, has to run
 * first, or the later records start with an empty function name.
 */
using System;

namespace IBM.Data.Tools.db2vutlx
{
    /// <summary>
    /// Traces a function: its entry, data, errors and exit, each as a record of System.Diagnostics.Trace.
    /// </summary>
    public class Tracer
    {
        /// <summary>
        /// Set only by Enter. An instance made with the parameterless constructor keeps it null
        /// until Enter runs, and null concatenates as nothing.
        /// </summary>
        private string function;

        public Tracer()
        {
        }

        public Tracer(string function, ToolRegistry.TraceKind kind, int level, string file, int line)
        {
            Enter(function, kind, level, file, line);
        }

        // entry
        public void Enter(string function, ToolRegistry.TraceKind kind, int level, string file, int line)
        {
            this.function = function;
            // The entry record is the kind, file and level. For example, Enter("Load",
            // TraceKind.Entry, 0, "a.cs", 12) writes "Load(12): Entry a.cs level 0".
            write(line, kind + " " + file + " level " + level);
        }

        // exit
        public void Exit(int line, int rc)
        {
            write(line, "exit rc=" + rc);
        }

        // error
        public void Error(int line, string message, int rc)
        {
            write(line, "error " + message + " rc=" + rc);
        }

        // data
        public void Data(int line, string data)
        {
            write(line, data);
        }

        public void Info(int line, string data)
        {
            write(line, data);
        }

        private void write(int line, string text)
        {
            // Every record has the shape function(line): text, so records from one Tracer share
            // the name given at entry.
            System.Diagnostics.Trace.WriteLine(function + "(" + line + "): " + text);
        }
    }

    /// <summary>
    /// The tracer of the tools.
    /// </summary>
    public class ToolRegistry : Tracer
    {
        /// <summary>
        /// Only the enum name reaches the output, through kind + " " in Enter.
        /// </summary>
        public enum TraceKind
        {
            Entry,
            FUNCTION,
        }
    }

    /// <summary>
    /// The tracer of the debugger's settings, by component and severity.
    /// </summary>
    public class Trace : Tracer
    {
        public const int trcXml = 1;
        public const int severityInfo = 0;
        public const int severityError = 2;

        public Trace(string function, int component, int severity, string file) : this(function, component, severity, file, 0)
        {
        }

        /// <summary>
        /// The severity becomes the level of the entry record, and the kind is always Entry.
        /// </summary>
        public Trace(string function, int component, int severity, string file, int line) : base(function, ToolRegistry.TraceKind.Entry, severity, file, line)
        {
        }

        public void trcFunction(int line, string data)
        {
            Data(line, data);
        }

        public void trcStringData(int line, string data)
        {
            Data(line, data);
        }

        public void severityLogError(int line, string text)
        {
            // Passes severityError (2) as the rc, so the record ends in "rc=2".
            Error(line, text, severityError);
        }

        public void trcFunctionExit(int line, int rc)
        {
            Exit(line, rc);
        }
    }
}
