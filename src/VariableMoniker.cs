namespace IBM.Data.Tools.Config
{
	using System;
	using System.Text;
	using System.Web;

	using IBM.Data.Tools.db2vutlx;

	/// <summary>
	/// Represents a reference to a database object stored in a variable.
	/// </summary>
	public class VariableMoniker
	{
		/// <summary>
		/// File name and trace level passed to the entry record of the string constructor.
		/// </summary>
		private const string fileName = "Moniker.cs";
		private const int level = 1;

		private Moniker m_moniker;
		private string m_variableName;

		/// <summary>
		/// One tracer shared by every instance, created with the type.
		/// </summary>
		private static ToolRegistry FromStringTrace = new ToolRegistry();

		/// <summary>
		/// Constructor
		/// </summary>
		public VariableMoniker(string variableMonikerString)
		{
			FromStringTrace.Enter("VariableMoniker.VariableMoniker", ToolRegistry.TraceKind.Entry, level, fileName, 0);

			// Split moniker string into two parts separated by last instance of ':'
			int separatorIndex = variableMonikerString.LastIndexOf(Moniker.s_separator);
			// Without a separator there is no variable-name part, so the error is traced and the
			// constructor throws before any field is set.
			if (-1 == separatorIndex)
			{
				FromStringTrace.Error(0, "Wrong number of fields in moniker", 0);
                throw new MonikerFormatException("Wrong number of fields in moniker");
			}
			string monikerString = variableMonikerString.Substring(0, separatorIndex);
			string variableNameString = variableMonikerString.Substring(separatorIndex + 1);

			// Recreate parts independently!
			m_moniker = new Moniker(monikerString);
			// Reverses the URL encoding that ToString applies to the name.
			m_variableName = HttpUtility.UrlDecode(variableNameString);

			FromStringTrace.Exit(0, 0);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public VariableMoniker(Moniker.RoutineType Type, string FriendlyName, string Schema, string SpecificName, string ConnectionString, string ProviderName, string VariableName, string SpecificSchema, string Version)
		{
			// Only the variable name is checked here; the other parts go to the Moniker
			// constructor as given.
			if (VariableName == null) throw new ArgumentNullException("VariableName");

			m_moniker =
				new Moniker(Type, FriendlyName, Schema, SpecificName, ConnectionString, ProviderName, SpecificSchema, Version);
			m_variableName = VariableName;
		}

		/// <summary>
		/// The moniker to which this component of the moniker describes.
		/// </summary>
		public Moniker Moniker
		{
			get { return m_moniker; }
			set { m_moniker = value; }
		}

		/// <summary>
		/// Name of the variable to where the code object is stored.
		/// </summary>
		public string VariableName
		{
			get { return m_variableName; }
			set { m_variableName = value; }
		}

		/// <summary>
		/// Returns a reentrant String-based identifier of the VaraiableMoniker object.
		/// </summary>
		public override string ToString()
		{
			// The result is the moniker string, the separator, then the encoded name; the string
			// constructor parses exactly this form back.
			StringBuilder builder = new StringBuilder(m_moniker.ToString());
			builder.Append(Moniker.s_separator).Append(HttpUtility.UrlEncodeUnicode(m_variableName));
			return builder.ToString();
		}
	}
}
