/*
 * Converts a reference to a database routine to and from a colon-separated text form that begins
 * with the db2sql tag. ToString writes ten fields, URL-encoding each text value and first
 * stripping any pwd or password entry from the connection string. The string constructor splits on
 * ':', checks the field count and the tag, resolves the routine type through RoutineType's
 * case-insensitive registry and URL-decodes the rest. Because the password is removed on output, a
 * moniker parsed from that output has a connection string without it.
 */
namespace IBM.Data.Tools.Config
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Web;

	using IBM.Data.Tools.db2vutlx;

	/// <summary>
	/// Represents a reference to a code module.
	/// </summary>
	public class Moniker
	{
		private RoutineType m_type;
		private string m_name;
		private string m_schema;
		private string m_specificName;
		private string m_specificSchema;
		private string m_version;
		private string m_connectionString;
		private string m_providerName;

		// Helper static members used for parsing-from monikers.
		private static string s_protocol = "db2sql";
		/// <summary>
		/// Internal so that VariableMoniker splits and joins on the same character. URL encoding
		/// turns ':' into %3a, so the separator cannot occur inside an encoded field.
		/// </summary>
		internal static char s_separator = ':';
		/// <summary>
		/// Gives the position of each field in the split string. Parsing takes the specific name
		/// from actualSpecificName (6) and ignores specificName (4), while ToString writes the name
		/// again at 4 and the specific name at 6, so SpecificName survives a round trip.
		/// </summary>
		private enum Fields
		{
			protocol = 0, 
			routineType = 1, 
			name = 2, 
			schema = 3,
			specificName = 4,
			specificSchema = 5,
			actualSpecificName = 6,
			version = 7,
			connectionString = 8, 
			providerName = 9, 
			fieldCount = 10, // 10th item is just a marker, not a field
		}

		/// <summary>
		/// Constructing these registers their names in RoutineType's dictionary when Moniker's type
		/// is initialized. Another RoutineType with one of these names, in any letter case, would
		/// make Dictionary.Add throw.
		/// </summary>
		public static readonly Moniker.RoutineType SPType = new Moniker.RoutineType("SP");
		public static readonly Moniker.RoutineType UDFType = new Moniker.RoutineType("UDF");
		public static readonly Moniker.RoutineType TriggerType = new Moniker.RoutineType("trigger");
		public static readonly Moniker.RoutineType StatementType = new Moniker.RoutineType("Statement");

		private static ToolRegistry CtorTrace = new ToolRegistry();
		private static ToolRegistry FromStringTrace = new ToolRegistry();
		private static ToolRegistry ToStringTrace = new ToolRegistry();

		private const string fileName = "Moniker.cs";
		private const int level = 1;

		/// <summary>
		/// Constructor
		/// </summary>
		public Moniker(RoutineType Type, string Name, string Schema, string SpecificName, string ConnectionString, string ProviderName, string SpecificSchema, string Version)
		{
			CtorTrace.Enter("Moniker.Moniker", ToolRegistry.TraceKind.Entry, level, fileName, 0);

			// Only Type is required. The string arguments are stored as given, including null,
			// whereas the property setters turn null into an empty string.
			if (Type == null) throw new ArgumentNullException("Type");

			m_type = Type;

			m_name = Name;
			m_schema = Schema;
			m_specificName = SpecificName;
			m_connectionString = ConnectionString;
			m_providerName = ProviderName;
			m_specificSchema = SpecificSchema;
			m_version = Version;

			CtorTrace.Exit(0, 0);
		}

		private Moniker()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public Moniker(string monikerString)
		{
			FromStringTrace.Enter("Moniker.Moniker", ToolRegistry.TraceKind.Entry, level, fileName, 0);

			if (monikerString == null) throw new ArgumentNullException("monikerString");

			// A valid moniker has exactly nine separators, giving ten parts, as in
			// db2sql:SP:N:S:N:SS:SN:V:CS:P. Any other count is rejected.
			string[] fields = monikerString.Split(new char[] { s_separator });
			if (fields.Length != (int)Fields.fieldCount)
			{
				FromStringTrace.Error(0, "Wrong number of fields in moniker", 0);
				throw new MonikerFormatException("Wrong number of fields in moniker");
			}
			
			// Uses ordinal comparison, so a tag written as DB2SQL is rejected, although the
			// routine type in the next field is matched case-insensitively.
			if (fields[(int)Fields.protocol] != s_protocol)
			{
				FromStringTrace.Error(0, string.Format("Unrecognized moniker protocol: {0}",
					fields[(int)Fields.protocol]), 0);
				throw new MonikerFormatException(string.Format("Unrecognized moniker protocol: {0}",
					fields[(int)Fields.protocol]));
			}

			// Throws MonikerFormatException for an unregistered name. The type field is not
			// URL-decoded, matching ToString, which writes TypeName unencoded.
			m_type = RoutineType.FromString(fields[(int)Fields.routineType]);
			m_name = HttpUtility.UrlDecode(fields[(int)Fields.name]);
			m_schema = HttpUtility.UrlDecode(fields[(int)Fields.schema]);
			m_specificName = HttpUtility.UrlDecode(fields[(int)Fields.actualSpecificName]);
			m_specificSchema = HttpUtility.UrlDecode(fields[(int)Fields.specificSchema]);
			m_version = HttpUtility.UrlDecode(fields[(int)Fields.version]);
			m_connectionString = HttpUtility.UrlDecode(fields[(int)Fields.connectionString]);
			m_providerName = HttpUtility.UrlDecode(fields[(int)Fields.providerName]);

			FromStringTrace.Exit(0, 0);
		}

		/// <summary>
		/// Returns the string representation of the moniker.
		/// </summary>
		public override string ToString()
		{
			ToStringTrace.Enter("Moniker.ToString", ToolRegistry.TraceKind.Entry, level, fileName, 0);

			StringBuilder builder = new StringBuilder();
			builder.Append(s_protocol).Append(s_separator);
			builder.Append(m_type.TypeName).Append(s_separator);
			// UrlEncodeUnicode also encodes '%' and ':', so the value decodes back exactly and
			// never adds a separator.
			builder.Append(HttpUtility.UrlEncodeUnicode(m_name)).Append(s_separator);
			builder.Append(HttpUtility.UrlEncodeUnicode(m_schema)).Append(s_separator);
			builder.Append(HttpUtility.UrlEncodeUnicode(m_name)).Append(s_separator);
			builder.Append(HttpUtility.UrlEncodeUnicode(m_specificSchema)).Append(s_separator);
			builder.Append(HttpUtility.UrlEncodeUnicode(m_specificName)).Append(s_separator);
			builder.Append(HttpUtility.UrlEncodeUnicode(m_version)).Append(s_separator);
			// The password is stripped before encoding, so a pwd or password entry is not written
			// out.
			builder.Append(HttpUtility.UrlEncodeUnicode(RemovePassword(m_connectionString))).Append(s_separator);
			builder.Append(HttpUtility.UrlEncodeUnicode(m_providerName));

			ToStringTrace.Exit(0, 0);

			return builder.ToString();
		}

		/// <summary>
		/// Strips the value for the pwd or password parameter from the connection string.
		/// </summary>
		public static string RemovePassword(string connectionString)
		{
			// Null passes through as null, and ToString relies on this for an unset connection
			// string.
			if (connectionString == null) return null;

			// Flag i makes the match case-insensitive and flag n stops unnamed groups from
			// capturing. Each pattern matches optional whitespace, the key, '=', the value up to
			// the next ';', and that ';' if present.
			const string pwdRegex = @"(?in:(?<a>\s*pwd\s*=)(?<b>[^;]*);?)";
			const string passwordRegex = @"(?in:(?<a>\s*password\s*=)(?<b>[^;]*);?)";

            System.Text.RegularExpressions.Regex rpwd = null;
            System.Text.RegularExpressions.Regex rpassword = null;

			rpwd = new System.Text.RegularExpressions.Regex( pwdRegex, System.Text.RegularExpressions.RegexOptions.ExplicitCapture );
			rpassword = new System.Text.RegularExpressions.Regex( passwordRegex, System.Text.RegularExpressions.RegexOptions.ExplicitCapture );

			connectionString = rpwd.Replace( connectionString, "" );
			connectionString = rpassword.Replace( connectionString, "" );

			// Only one trailing ';' is removed, which tidies the result when the removed entry
			// came last. For example, Database=D;UID=u;PWD=p becomes Database=D;UID=u; after the
			// Replace and then Database=D;UID=u here.
			if (connectionString.EndsWith(";")) connectionString = connectionString.Substring(0, connectionString.Length - 1);
            
			return connectionString;
		}

		public RoutineType Type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public string Name
		{
			get { return m_name; }
			// This and the other string setters store an empty string for null, unlike the first
			// constructor.
			set { m_name = value ?? string.Empty; }
		}

		public string Schema
		{
			get { return m_schema; }
			set { m_schema = value ?? string.Empty; }
		}

		public string SpecificName
		{
			get { return m_specificName; }
			set { m_specificName = value ?? string.Empty; }
		}

		public string ConnectionString
		{
			get { return m_connectionString; }
			set { m_connectionString = value ?? string.Empty; }
		}

		public string ProviderName
		{
			get { return m_providerName; }
			set { m_providerName = value ?? string.Empty; }
		}

		public string SpecificSchema
		{
			get { return m_specificSchema; }
			set { m_specificSchema = value ?? string.Empty; }
		}

		public string Version
		{
			get { return m_version; }
			set { m_version = value ?? string.Empty; }
		}

		/// <summary>
		/// Class that encapsulates different types of routines.  Uses "Type Safe Enum" pattern.
		/// </summary>
		public sealed class RoutineType
		{
			private string m_name;
			/// <summary>
			/// Uses CaseInsensitiveComparer as its key comparer, so lookups of sp and SP return the
			/// same instance.
			/// </summary>
			private static Dictionary<string, RoutineType> s_types =
				new Dictionary<string, RoutineType>(new CaseInsensitiveComparer());

			private static ToolRegistry CtorTrace = new ToolRegistry();
			private static ToolRegistry FromStringTrace = new ToolRegistry();
			private const string fileName = "Moniker.cs";
			private const int level = 1;

			internal RoutineType(string name)
			{
				CtorTrace.Enter("Moniker.RoutineType.RoutineType", ToolRegistry.TraceKind.Entry, level, fileName, 0);

				m_name = name;
				// Add throws ArgumentException if the name is already present under
				// case-insensitive comparison.
				s_types.Add(name, this);

				CtorTrace.Exit(0, 0);
			}

			internal static RoutineType FromString(string TypeName)
			{
				FromStringTrace.Enter("Moniker.RoutineType.FromString", ToolRegistry.TraceKind.Entry, level, fileName, 0);

				RoutineType ret;
				if (!s_types.TryGetValue(TypeName, out ret))
				{
					FromStringTrace.Error(0, string.Format("Unrecognized routine type: {0}", TypeName), 0);
					throw new MonikerFormatException(string.Format("Unrecognized routine type: {0}", TypeName));
				}

				FromStringTrace.Exit(0, 0);

				return ret;
			}

			public string TypeName
			{
				get { return m_name; }
			}

			public override string ToString()
			{
				return m_name;
			}
		}
	}

	/// <summary>
	/// Compare is a plain helper that Equals calls. Only Equals and GetHashCode come from
	/// IEqualityComparer.
	/// </summary>
	internal class CaseInsensitiveComparer : IEqualityComparer<string>
	{
		public int Compare(string left, string right)
		{
			return string.Compare(left, right, StringComparison.InvariantCultureIgnoreCase);
		}
		public bool Equals(string left, string right)
		{
			return this.Compare(left, right) == 0;
		}
		public int GetHashCode(string obj)
		{
			// Hashes the upper-cased form so that strings Equals treats as equal, such as trigger
			// and TRIGGER, produce the same hash.
			return obj.ToUpperInvariant().GetHashCode();
		}
	}
}
