using System;

namespace IBM.Data.Tools.db2vutlx
{
    /// <summary>
    /// Traces a function: its entry, data, errors and exit, each as a record of System.Diagnostics.Trace.
    /// </summary>
    public class b
    {
        private string function;

        public b()
        {
        }

        public b(string function, ToolRegistry.a kind, int level, string file, int line)
        {
            a(function, kind, level, file, line);
        }

        // entry
        public void a(string function, ToolRegistry.a kind, int level, string file, int line)
        {
            this.function = function;
            write(line, kind + " " + file + " level " + level);
        }

        // exit
        public void a(int line, int rc)
        {
            write(line, "exit rc=" + rc);
        }

        // error
        public void a(int line, string message, int rc)
        {
            write(line, "error " + message + " rc=" + rc);
        }

        // data
        public void a(int line, string data)
        {
            write(line, data);
        }

        public void c(int line, string data)
        {
            write(line, data);
        }

        private void write(int line, string text)
        {
            System.Diagnostics.Trace.WriteLine(function + "(" + line + "): " + text);
        }
    }

    /// <summary>
    /// The tracer of the tools.
    /// </summary>
    public class ToolRegistry : b
    {
        public new enum a
        {
            Entry,
            FUNCTION,
        }
    }

    /// <summary>
    /// The tracer of the debugger's settings, by component and severity.
    /// </summary>
    public class Trace : b
    {
        public const int trcXml = 1;
        public const int severityInfo = 0;
        public const int severityError = 2;

        public Trace(string function, int component, int severity, string file) : this(function, component, severity, file, 0)
        {
        }

        public Trace(string function, int component, int severity, string file, int line) : base(function, ToolRegistry.a.Entry, severity, file, line)
        {
        }

        public void trcFunction(int line, string data)
        {
            a(line, data);
        }

        public void trcStringData(int line, string data)
        {
            a(line, data);
        }

        public void severityLogError(int line, string text)
        {
            a(line, text, severityError);
        }

        public void trcFunctionExit(int line, int rc)
        {
            a(line, rc);
        }
    }
}
