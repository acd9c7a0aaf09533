/*
 * Holds the settings of one database connection as plain values, with no validation and nothing
 * derived from other fields. Each property reads and writes only its own backing field. The ten
 * constructors differ only in which subset of fields they fill, and any field an overload does not
 * take stays at its type default (null, 0, false or the enum's default). ConnString is kept beside
 * the separate alias, user and password values, and nothing here builds it from them or keeps them
 * in step.
 */
namespace IBM.Data.Tools.Config
{
	using IBM.Data.Tools.db2vutlx;
	using System;

	/// <summary>
	/// Holds the settings of a database connection.
	/// </summary>
	public class ConnectionSettings
	{
		#region class members
			private string			m_ConnectionName;
			private string			m_DatabaseAliasName;
			private string			m_ServerName;
			private string			m_DBType;
			private int				m_Timeout;
			private bool			m_Prefetch;
			private string			m_UserName;
			private string			m_Password;
			private DbPlatformName	m_PlatformName;
			private DbPlatformVersion m_PlatformVersion;
			/// <summary>
			/// Stored independently of m_UserName, m_Password and m_DatabaseAliasName, so changing
			/// one of those does not alter the connection string, or the reverse.
			/// </summary>
			private string			m_ConnString;
			/// <summary>
			/// DefaultOwner is a public field, writable at any time by any caller, while
			/// PackageOwner and BuildOwner below are readonly.
			/// </summary>
			public string			DefaultOwner;
			/// <summary>
			/// Being readonly, these two can only be given a value inside a constructor. Only the
			/// three overloads taking A_PackageOwner and A_BuildOwner do so, and with every other
			/// overload they stay null.
			/// </summary>
			public readonly string	PackageOwner;
			public readonly string	BuildOwner;
			public readonly string	CustomSetting;
			/// <summary>
			/// Stays false with the three package/build-owner overloads, since none of them takes
			/// an online flag.
			/// </summary>
			private bool			m_IsOnline;
			private string			m_DefaultSchema;
		#endregion

		#region properties

			/// <summary>
			/// Default Schema
			/// </summary>
			public string DefaultSchema
			{
				// No constructor takes a schema, so this is null until the setter is called. It is
				// separate from the public DefaultOwner field.
				get
				{
					return this.m_DefaultSchema;
				}
				set
				{
					this.m_DefaultSchema = value;
				}
			}

			/// <summary>
			/// Connection Name
			/// </summary>
			public string ConnName
			{
				get
				{
					return this.m_ConnectionName;
				}
				set
				{
					this.m_ConnectionName = value;
				}
			}

			/// <summary>
			/// DatabaseAliasName
			/// </summary>
			public string DatabaseAliasName
			{
				get
				{
					return m_DatabaseAliasName;
				}
				set
				{
					m_DatabaseAliasName = value;
				}
			}

			/// <summary>
			/// Server Name
			/// </summary>
			public string ServerName
			{
				// Null unless set here or through one of the three overloads that take
				// A_ServerName (10, 13 and 14 parameters).
				get
				{
					return m_ServerName;
				}
				set
				{
					m_ServerName = value;
				}
			}

			/// <summary>
			/// DbType
			/// </summary>
			public string DbType
			{
				// Null with the three overloads that omit A_DBType: the 6-parameter overload, the
				// 9-parameter platform overload and the 10-parameter owner overload.
				get
				{
					return m_DBType;
				}
				set
				{
					m_DBType = value;
				}
			}

			/// <summary>
			/// Timeout
			/// </summary>
			public int Timeout
			{
				// No range check, so any int, including zero or a negative value, is stored as
				// given. It is 0 with the same three overloads that omit A_DBType.
				get
				{
					return m_Timeout;
				}
				set
				{
					m_Timeout = value;
				}
			}

			/// <summary>
			/// Prefetch
			/// </summary>
			public bool Prefetch
			{
				// False with the overloads that take no A_Prefetch.
				get
				{
					return m_Prefetch;
				}
				set
				{
					m_Prefetch = value;
				}
			}

			/// <summary>
			/// UserName
			/// </summary>
			public string UserName
			{
				get
				{
					return m_UserName;
				}
				set
				{
					m_UserName = value;
				}
			}

			/// <summary>
			/// Password
			/// </summary>
			public string Password
			{
				// Returned exactly as stored. A password inside ConnString is held separately and
				// is not tied to this value.
				get
				{
					return m_Password;
				}
				set
				{
					m_Password = value;
				}
			}

			/// <summary>
			/// PlatformName
			/// </summary>
			public DbPlatformName PlatformName
			{
				// With the overloads that take no platform info, this and PlatformVersion keep
				// their enum defaults.
				get
				{
					return m_PlatformName;
				}
				set
				{
					m_PlatformName = value;
				}
			}
			/// <summary>
			/// PlatformVersion
			/// </summary>
			public DbPlatformVersion PlatformVersion
			{
				get
				{
					return m_PlatformVersion;
				}
				set
				{
					m_PlatformVersion = value;
				}
			}
			/// <summary>
			/// ConnString
			/// </summary>
			public string ConnString
			{
				get
				{
					return this.m_ConnString;
				}
				// The setter stores the text as given and does not parse it into the other
				// properties.
				set
				{
					this.m_ConnString = value;
				}
			}
			/// <summary>
			/// IsOnline
			/// </summary>
			public bool IsOnline
			{
				get
				{
					return this.m_IsOnline;
				}
				set
				{
					this.m_IsOnline = value;
				}
			}

		#endregion

		#region constructors

			/// <summary>
			/// Default constructor
			/// </summary>
			public ConnectionSettings()
			{
			}

			/// <summary>
			/// Constructor w/o sever name and platform info
			/// </summary>
			public ConnectionSettings(String A_ConnName, String A_DbAliasName, String A_DBType, int A_Timeout, bool A_Prefetch, String A_UserName, String A_Password, String A_DefaultOwner, bool A_IsOnline)
			{
				// Assigns through the public properties, not the fields, so any check later added
				// to a setter also runs during construction. ServerName, the platform fields and
				// ConnString keep their defaults.
				this.UserName = A_UserName;
				this.Password = A_Password;
				this.DatabaseAliasName = A_DbAliasName;
				this.Timeout = A_Timeout;
				this.Prefetch = A_Prefetch;
				this.DbType = A_DBType;
				this.ConnName = A_ConnName;
				this.DefaultOwner = A_DefaultOwner;
				this.IsOnline = A_IsOnline;
			}


			/// <summary>
			/// Constructor with server name, but no platform info
			/// </summary>
			public ConnectionSettings(String A_ConnName, String A_DbAliasName, String A_DBType, int A_Timeout, bool A_Prefetch, String A_ServerName, String A_UserName, String A_Password, String A_DefaultOwner, bool A_IsOnline)
			{
				// Matches the 9-parameter overload plus ServerName. A_ServerName sits among
				// adjacent string parameters between A_Prefetch and A_UserName, so passing
				// arguments in the wrong order still compiles.
				this.UserName = A_UserName;
				this.Password = A_Password;
				this.DatabaseAliasName = A_DbAliasName;
				this.ServerName = A_ServerName;
				this.Timeout = A_Timeout;
				this.Prefetch = A_Prefetch;
				this.DbType = A_DBType;
				this.ConnName = A_ConnName;
				this.DefaultOwner = A_DefaultOwner;
				this.IsOnline = A_IsOnline;
			}

			/// <summary>
			/// Constructor with Platform Name and Platform Version, but not server name
			/// </summary>
			public ConnectionSettings(String A_ConnName, String A_DbAliasName, String A_DBType, int A_Timeout, bool A_Prefetch, String A_UserName, String A_Password, String A_DefaultOwner, DbPlatformName A_PlatformName, DbPlatformVersion A_PlatformVersion, String A_ConnString, bool A_IsOnline)
			{
				// The only 12-parameter overload, taking platform info and ConnString without a
				// server name.
				this.UserName = A_UserName;
				this.Password = A_Password;
				this.DatabaseAliasName = A_DbAliasName;
				this.Timeout = A_Timeout;
				this.Prefetch = A_Prefetch;
				this.DbType = A_DBType;
				this.ConnName = A_ConnName;
				this.DefaultOwner = A_DefaultOwner;
				this.PlatformName = A_PlatformName;
				this.PlatformVersion = A_PlatformVersion;
				this.ConnString = A_ConnString;
				this.IsOnline = A_IsOnline;
			}

			/// <summary>
			/// Constructor with platform name, version and server name
			/// </summary>
			public ConnectionSettings(String A_ConnName, String A_DbAliasName, String A_DBType, int A_Timeout, bool A_Prefetch, String A_ServerName, String A_UserName, String A_Password, String A_DefaultOwner, DbPlatformName A_PlatformName, DbPlatformVersion A_PlatformVersion, String A_ConnString, bool A_IsOnline)
			{
				// Shares its 13-parameter count with the package/build-owner overload. The
				// compiler tells them apart by parameter types: the ninth is a string here but
				// DbPlatformName there, and the last is a bool here but a string there.
				this.UserName = A_UserName;
				this.Password = A_Password;
				this.DatabaseAliasName = A_DbAliasName;
				this.ServerName = A_ServerName;
				this.Timeout = A_Timeout;
				this.Prefetch = A_Prefetch;
				this.DbType = A_DBType;
				this.ConnName = A_ConnName;
				this.DefaultOwner = A_DefaultOwner;
				this.PlatformName = A_PlatformName;
				this.PlatformVersion = A_PlatformVersion;
				this.ConnString = A_ConnString;
				this.IsOnline = A_IsOnline;
			}

			/// <summary>
			/// Constructor with platform info and the package and build owners, but not server name
			/// </summary>
			public ConnectionSettings(String A_ConnName, String A_DbAliasName, String A_DBType, int A_Timeout, bool A_Prefetch, String A_UserName, String A_Password,
				String A_DefaultOwner, DbPlatformName A_PlatformName, DbPlatformVersion A_PlatformVersion, String A_ConnString, String A_PackageOwner, String A_BuildOwner)
			{
				// One of the three constructors that set the readonly BuildOwner and PackageOwner.
				// It takes no IsOnline, so that flag stays false.
				this.UserName = A_UserName;
				this.Password = A_Password;
				this.DatabaseAliasName = A_DbAliasName;
				this.Timeout = A_Timeout;
				this.Prefetch = A_Prefetch;
				this.DbType = A_DBType;
				this.ConnName = A_ConnName;
				this.DefaultOwner = A_DefaultOwner;
				this.PlatformName = A_PlatformName;
				this.PlatformVersion = A_PlatformVersion;
				this.ConnString = A_ConnString;
				this.BuildOwner = A_BuildOwner;
				this.PackageOwner = A_PackageOwner;
			}

			/// <summary>
			/// Constructor with Platform Name, Platform Version, Server Name and the package and build owners
			/// </summary>
			public ConnectionSettings(String A_ConnName, String A_DbAliasName, String A_DBType, int A_Timeout, bool A_Prefetch, String A_ServerName, String A_UserName, String A_Password,
							String A_DefaultOwner, DbPlatformName A_PlatformName, DbPlatformVersion A_PlatformVersion, String A_ConnString, String A_PackageOwner, String A_BuildOwner)
			{
				// Fills every field except IsOnline and DefaultSchema; it is the widest overload.
				this.UserName = A_UserName;
				this.Password = A_Password;
				this.DatabaseAliasName = A_DbAliasName;
				this.ServerName = A_ServerName;
				this.Timeout = A_Timeout;
				this.Prefetch = A_Prefetch;
				this.DbType = A_DBType;
				this.ConnName = A_ConnName;
				this.DefaultOwner = A_DefaultOwner;
				this.PlatformName = A_PlatformName;
				this.PlatformVersion = A_PlatformVersion;
				this.ConnString = A_ConnString;
				this.BuildOwner = A_BuildOwner;
				this.PackageOwner = A_PackageOwner;
			}

			/// <summary>
			/// Constructor without server name or platform info
			/// </summary>
			public ConnectionSettings(String A_ConnName, String A_DbAliasName, String A_UserName, String A_Password, String A_DefaultOwner, bool A_IsOnline)
			{
				// Smallest parameterized overload. DbType, Timeout, Prefetch, ServerName, the
				// platform fields and ConnString all keep their defaults.
				this.UserName = A_UserName;
				this.Password = A_Password;
				this.DatabaseAliasName = A_DbAliasName;
				this.ConnName = A_ConnName;
				this.DefaultOwner = A_DefaultOwner;
				this.IsOnline = A_IsOnline;
			}

			/// <summary>
			/// Constructor with platform name and version, no server name
			/// </summary>
			public ConnectionSettings(String A_ConnName, String A_DbAliasName, String A_UserName, String A_Password, 
				String A_DefaultOwner, DbPlatformName A_PlatformName, DbPlatformVersion A_PlatformVersion, String A_ConnString, bool A_IsOnline)
			{
				// Like the 6-parameter overload plus platform info and ConnString. DbType,
				// Timeout, Prefetch and ServerName remain at defaults.
				this.UserName = A_UserName;
				this.Password = A_Password;
				this.DatabaseAliasName = A_DbAliasName;
				this.ConnName = A_ConnName;
				this.DefaultOwner = A_DefaultOwner;
				this.PlatformName = A_PlatformName;
				this.PlatformVersion = A_PlatformVersion;
				this.ConnString = A_ConnString;
				this.IsOnline = A_IsOnline;
			}

			/// <summary>
			/// Constructor with platform name and version and the package and build owners, no server name
			/// </summary>
			public ConnectionSettings(String A_ConnName, String A_DbAliasName, String A_UserName, String A_Password, 
				String A_DefaultOwner, DbPlatformName A_PlatformName, DbPlatformVersion A_PlatformVersion, String A_ConnString, String A_PackageOwner, String A_BuildOwner)
			{
				// Sets both owner fields but leaves DbType, Timeout, Prefetch, ServerName and
				// IsOnline at their defaults.
				this.UserName = A_UserName;
				this.Password = A_Password;
				this.DatabaseAliasName = A_DbAliasName;
				this.ConnName = A_ConnName;
				this.DefaultOwner = A_DefaultOwner;
				this.PlatformName = A_PlatformName;
				this.PlatformVersion = A_PlatformVersion;
				this.ConnString = A_ConnString;
				this.BuildOwner = A_BuildOwner;
				this.PackageOwner = A_PackageOwner;
			}
		#endregion
	}
}
