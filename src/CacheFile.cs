/*
 * Converts database connection settings, object filters and assorted enum values to and from XML
 * attributes and strings. The Parse helpers map attribute text to enum values. ReadConnectionInfo
 * and ParseConnectionInfo use them to rebuild ConnectionSettings from a node or an XML string.
 * WriteConnectionInfo and WriteCacheFilter write the same attribute names back, so a later read
 * finds the values. TryLoadPasswordSettings blanks the passwords in a document's connection nodes
 * and returns them as newline-separated "name;password" lines, and TryUpdatePasswords takes such
 * text and writes the passwords back. Other helpers build display strings, pad owner names and
 * look up child nodes.
 */
using System;
using System.Collections;
using System.Xml;
using System.Data;

namespace IBM.Data.Tools.Config{

	/// <summary>
	/// All shown members are static and the class holds no fields, so the helpers share no state
	/// and can be called in any order.
	/// </summary>
	public class ConnectionXmlSerializer
	{
		/// <summary>
		/// Only the text before the first dot is read, so "08.02.0003" gives DB_VERSION_8. A string
		/// with no dot, such as "08", gives NONE. So does a leading part outside "05" to "09", and
		/// so do null and empty input.
		/// </summary>
		public static DbPlatformVersion ParseDbVersion(string ver) 
		{
			DbPlatformVersion dbVer = DbPlatformVersion.NONE;
			if (ver != null && ver.Length != 0)
			{
				string[] versions = ver.Split(new Char []{'.'});

				if (versions.Length > 1)
				switch(versions[0])
				{
					case "05":
						dbVer = DbPlatformVersion.DB_VERSION_5;
						break;
					case "06":
						dbVer = DbPlatformVersion.DB_VERSION_6;
						break;
					case "07":
						dbVer = DbPlatformVersion.DB_VERSION_7;
						break;
					case "08":
						dbVer = DbPlatformVersion.DB_VERSION_8;
						break;
					case "09":
						dbVer = DbPlatformVersion.DB_VERSION_9;
						break;
					default:
						break;
				}
			}
			return dbVer;
		}
		
		/// <summary>
		/// Recognises only three platforms, and text equal to the LUW enum name yields UW rather
		/// than LUW. Any other text, and null, yields NONE.
		/// </summary>
		public static DbPlatformName ParsePlatformName(string s)
		{
			if(string.Equals(DbPlatformName.OS390.ToString(), s))
				return DbPlatformName.OS390;

			if(string.Equals(DbPlatformName.LUW.ToString(), s))
				return DbPlatformName.UW;

			if(string.Equals(DbPlatformName.AS400.ToString(), s))
				return DbPlatformName.AS400;

			return DbPlatformName.NONE;
		}
			
		/// <summary>
		/// Compares case-insensitively against the CacheElem names in a fixed order. IN and
		/// ParameterMarker give Input, OUT gives Output and INOUT gives InputOutput. RoutineMarker,
		/// ColumnMarker and RETURN give ReturnValue. Unmatched or null text falls back to Input.
		/// </summary>
		public static ParameterDirection ParseParameterDirection(string s)
		{
			if(string.Compare(CacheElem.IN.ToString(), s, true) == 0)
				return ParameterDirection.Input;

			if(string.Compare(CacheElem.OUT.ToString(), s, true) == 0)
				return ParameterDirection.Output;
			
			if(string.Compare(CacheElem.INOUT.ToString(), s, true) == 0)
				return ParameterDirection.InputOutput;
			
			if(string.Compare(CacheElem.RoutineMarker.ToString(), s, true) == 0)
				return ParameterDirection.ReturnValue;
			 
			if(string.Compare(CacheElem.ParameterMarker.ToString(), s, true) == 0)
				return ParameterDirection.Input;
			
			if(string.Compare(CacheElem.ColumnMarker.ToString(), s, true) == 0)
				return ParameterDirection.ReturnValue;
			
			if(string.Compare(CacheElem.RETURN.ToString(), s, true) == 0)
				return ParameterDirection.ReturnValue;

			return ParameterDirection.Input;
		}

		/// <summary>
		/// Matches exact, case-sensitive enum names. It also accepts the keyword "PROCEDURE" as SP,
		/// the same text GetObjectTypeKeyword produces for SP. Unmatched text gives NONE.
		/// </summary>
		public static ObjectType ParseObjectType(string s)
		{
				if(string.Equals(s, ObjectType.TABLE.ToString()))
					return ObjectType.TABLE;
				else if(string.Equals(s, ObjectType.INDEX.ToString()))
					return ObjectType.INDEX;
				else if(string.Equals(s, ObjectType.TRIGGER.ToString()))
					return ObjectType.TRIGGER;
				else if(s.Equals("PROCEDURE"))
					return ObjectType.SP;
				else if(string.Equals(s, ObjectType.SP.ToString()))
					return ObjectType.SP;
				else if(string.Equals(s, ObjectType.UDF.ToString()))
					return ObjectType.UDF;
				else if(string.Equals(s, ObjectType.VIEW.ToString()))
					return ObjectType.VIEW;

			return ObjectType.NONE;
		}

		/// <summary>
		/// Case-sensitive match against the enum names that WriteCacheFilter writes with
		/// Mode.ToString(); any other text, including null, gives NONE.
		/// </summary>
		public static FilterMode ParseFilterMode(string s)
		{
			if(string.Equals(s, FilterMode.OR.ToString()))
				return FilterMode.OR;

			if(string.Equals(s, FilterMode.AND.ToString()))
				return FilterMode.AND;

			return FilterMode.NONE;
		}

		/// <summary>
		/// Case-sensitive match against the SCHEMA and NAME enum names; other text, including null,
		/// gives NONE.
		/// </summary>
		public static FilterType ParseFilterType(string s)
		{
			if(string.Equals(s, FilterType.SCHEMA.ToString()))
				return FilterType.SCHEMA;

			if(string.Equals(s, FilterType.NAME.ToString()))
				return FilterType.NAME;

			return FilterType.NONE;
		}

		/// <summary>
		/// Rebuilds an ObjectFilter from a node in the shape WriteCacheFilter produces. A null node
		/// yields a filter with an empty element list and whatever flag values the ObjectFilter
		/// constructor set.
		/// </summary>
		public static ObjectFilter ReadCacheFilter(XmlNode oNode)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			ObjectFilter filter = new ObjectFilter();
			string mode, s;
			
			if(oNode != null)
			{
				// An absent MODE attribute defaults to OR, while a present but unrecognised one
				// becomes NONE through ParseFilterMode.
				if((mode = oNode.Attributes[CacheElem.MODE.ToString()]?.Value) != null)
					filter.Mode = ParseFilterMode(mode);
				else filter.Mode = FilterMode.OR;

				string es;
				
				// When this attribute is absent, the flag keeps the value the ObjectFilter
				// constructor gave it.
				if((es = oNode.Attributes[CacheElem.ExcludeSystemSchemas.ToString()]?.Value) != null)
					filter.ExcludeSystemSchemas = ParseBoolFlag(es);

				// UseFilter defaults to "true", so a node without the attribute turns filtering
				// on.
				s = "true";

				if(oNode.Attributes[CacheElem.UseFilter.ToString()] != null)
					s = oNode.Attributes[CacheElem.UseFilter.ToString()].Value;

				if(TextHelper.HasText(s))
					filter.UseFilter = ParseBoolFlag(s);

				// Every child node is treated as a filter element, and its FILTERTYPE and CRITERIA
				// attributes are read without a null check, so each child must be an element
				// carrying both.
				foreach (XmlNode elem in oNode.ChildNodes)
				{
					string type = elem.Attributes[CacheElem.FILTERTYPE.ToString()].Value;
					FilterType ftype = ParseFilterType(type);
					string criteria = elem.Attributes[CacheElem.CRITERIA.ToString()].Value;

					System.Collections.ArrayList values = new System.Collections.ArrayList();

					// The inner text of each grandchild becomes one value, in document order,
					// matching the VALUE nodes that WriteCacheFilter appends.
					foreach(XmlNode valNode in elem.ChildNodes)
					{
						values.Add(valNode.InnerText);
					}
					
					FilterElement filtElem = new FilterElement(ftype, criteria, values);
					list.Add(filtElem);
				}
			}
			filter.FilterElements = list;
			return filter;
		}

		/// <summary>
		/// Appends the three filter attributes to node, then one FILTERELEMENT child per element
		/// with one VALUE child per value. The booleans are written with bool.ToString, giving
		/// "True" or "False", which ParseBoolFlag reads back because it ignores case.
		/// </summary>
		public static void WriteCacheFilter(XmlDocument doc, ObjectFilter filter, ref XmlNode node)
		{
			
			XmlAttribute attri;

			attri = doc.CreateAttribute(CacheElem.MODE.ToString());
			attri.Value = filter.Mode.ToString();
			node.Attributes.Append(attri);

			attri = doc.CreateAttribute(CacheElem.ExcludeSystemSchemas.ToString());
			attri.Value = filter.ExcludeSystemSchemas.ToString();
			node.Attributes.Append(attri);
			
			attri = doc.CreateAttribute(CacheElem.UseFilter.ToString());
			attri.Value = filter.UseFilter.ToString();
			node.Attributes.Append(attri);

			// A null element list still leaves the three attributes written, and ReadCacheFilter
			// then returns an empty list for this node.
			if(filter.FilterElements == null) return;

			foreach (FilterElement elem in filter.FilterElements)
			{
				XmlNode fElem = doc.CreateNode(XmlNodeType.Element, CacheElem.FILTERELEMENT.ToString(), "");
				node.AppendChild(fElem);

				attri = doc.CreateAttribute(CacheElem.FILTERTYPE.ToString());
				attri.Value = elem.FilterType.ToString();
				fElem.Attributes.Append(attri);

				attri = doc.CreateAttribute(CacheElem.CRITERIA.ToString());
				attri.Value = elem.Criteria;
				fElem.Attributes.Append(attri);

				// An element without values is still written, with its type and criteria but no
				// VALUE children.
				if(elem.Values == null)
					continue;

				foreach(string value in elem.Values)
				{
					XmlNode vNode = doc.CreateNode(XmlNodeType.Element, CacheElem.VALUE.ToString(), "");
					vNode.InnerText = value;
					fElem.AppendChild(vNode);
				}
			}
		}

		/// <summary>
		/// Unlike ParsePlatformName, this matches the exact enum names that WriteConnectionInfo
		/// writes with PlatformName.ToString(), so the six listed platforms read back as written.
		/// Anything else gives NONE.
		/// </summary>
		public static DbPlatformName ParseFullPlatformName(string s)
		{
			if(string.Equals(DbPlatformName.UW.ToString(), s))
				return DbPlatformName.UW;

			if(string.Equals(DbPlatformName.AS400.ToString(), s))
				return DbPlatformName.AS400;

			if(string.Equals(DbPlatformName.OS390.ToString(), s))
				return DbPlatformName.OS390;

			if(string.Equals(DbPlatformName.AIX.ToString(), s))
				return DbPlatformName.AIX;

			if(string.Equals(DbPlatformName.LINUX.ToString(), s))
				return DbPlatformName.LINUX;

			if(string.Equals(DbPlatformName.SOLARIS.ToString(), s))
				return DbPlatformName.SOLARIS;

			return DbPlatformName.NONE;
		}

		/// <summary>
		/// Expects enum names as produced by DbPlatformVersion.ToString(), the form
		/// WriteConnectionInfo writes, not dotted numeric strings such as "08.02", which
		/// ParseDbVersion handles.
		/// </summary>
		public static DbPlatformVersion ParsePlatformVersion(string s)
		{
			if(string.Equals(DbPlatformVersion.DB_VERSION_6.ToString(), s))
				return DbPlatformVersion.DB_VERSION_6;
			else if(string.Equals(DbPlatformVersion.DB_VERSION_7.ToString(), s))
				return DbPlatformVersion.DB_VERSION_7;
			else if(string.Equals(DbPlatformVersion.DB_VERSION_8.ToString(), s))
				return DbPlatformVersion.DB_VERSION_8;
			else if(string.Equals(DbPlatformVersion.DB_VERSION_9.ToString(), s))
				return DbPlatformVersion.DB_VERSION_9;
			else if(string.Equals(DbPlatformVersion.DB_VERSION_5.ToString(), s))
				return DbPlatformVersion.DB_VERSION_5;
			return DbPlatformVersion.NONE;
		}

		/// <summary>
		/// Case-insensitive, so "True", "TRUE" and "true" give true; null, empty or any other text
		/// gives false.
		/// </summary>
		public static bool ParseBoolFlag(string value)
		{
			if(string.Compare(value, "true", true) == 0)
				return true;
			return false;
		}

		/// <summary>
		/// Builds ConnectionSettings from the attributes of a database element node. Each absent
		/// attribute leaves its value as the empty string, zero or false, or NONE for platform name
		/// and version.
		/// </summary>
		public static ConnectionSettings ReadConnectionInfo(XmlNode node)
		{
			ConnectionSettings db;
			string alias, serv, type, name, user, pass, cstring, os, platformVer, oOwner, pOwner, bOwner, online;
			alias = serv = type = name = user = pass = cstring = os = platformVer = oOwner = pOwner = bOwner = online = "";
			int timeout = 0;
			bool prefetch = false;
			
			DbPlatformName platformname;

			DbPlatformVersion platformVersion;
			
			// The alias attribute name is the literal "DBALIAS" rather than a CacheElem value;
			// WriteConnectionInfo writes the same literal.
			if(node.Attributes["DBALIAS"] != null)
				alias = node.Attributes["DBALIAS"].Value;

			if(node.Attributes[CacheElem.SERVER.ToString()] != null)
				serv = node.Attributes[CacheElem.SERVER.ToString()].Value;

			// Convert.ToInt32 throws FormatException on non-numeric text, so a present TIMEOUT
			// must hold an integer, and the exception is not caught here.
			if(node.Attributes[CacheElem.TIMEOUT.ToString()] != null)
				timeout = System.Convert.ToInt32(node.Attributes[CacheElem.TIMEOUT.ToString()].Value);

			// Convert.ToBoolean accepts only "True" or "False", ignoring case, and throws on other
			// text.
			if(node.Attributes[UserSettings.PrefetchCache.ToString()] != null)
				prefetch = System.Convert.ToBoolean(node.Attributes[UserSettings.PrefetchCache.ToString()].Value);
			
			 if(node.Attributes[CacheElem.DBTYPE.ToString()] != null)
				 type = node.Attributes[CacheElem.DBTYPE.ToString()].Value;

			if(node.Attributes[CacheElem.DBCONNNAME.ToString()] != null)
				name = node.Attributes[CacheElem.DBCONNNAME.ToString()].Value;

			if(node.Attributes[CacheElem.DBUSER.ToString()] != null)
				user = node.Attributes[CacheElem.DBUSER.ToString()].Value;

			if(node.Attributes[CacheElem.DBPASSWORD.ToString()] != null)
				pass = node.Attributes[CacheElem.DBPASSWORD.ToString()].Value;

			if(node.Attributes[CacheElem.DBDEFAULTOWNER.ToString()] != null)
				oOwner = node.Attributes[CacheElem.DBDEFAULTOWNER.ToString()].Value;

			if(node.Attributes[CacheElem.DBPACKAGEOWNER.ToString()] != null)
				pOwner = node.Attributes[CacheElem.DBPACKAGEOWNER.ToString()].Value;

			if(node.Attributes[CacheElem.DBBUILDOWNER.ToString()] != null)
				bOwner = node.Attributes[CacheElem.DBBUILDOWNER.ToString()].Value;

			// The online text stays empty when absent, and ParseBoolFlag later turns that into
			// false.
			if(node.Attributes[CacheElem.DBCONNISONLINE.ToString()] != null)
				online = node.Attributes[CacheElem.DBCONNISONLINE.ToString()].Value;

			if(node.Attributes[CacheElem.DBPLATFORMNAME.ToString()] != null)
			{
				os = node.Attributes[CacheElem.DBPLATFORMNAME.ToString()].Value;
				platformname = ParseFullPlatformName(os);
			}
			else
				platformname = DbPlatformName.NONE;

			if(node.Attributes[CacheElem.DBPLATFORMVERSION.ToString()] != null)
			{
				platformVer = node.Attributes[CacheElem.DBPLATFORMVERSION.ToString()].Value;
				platformVersion = ParsePlatformVersion(platformVer);
			}
			else
				platformVersion = DbPlatformVersion.NONE;

			if(node.Attributes[CacheElem.DBCONNSTRING.ToString()] != null)
				cstring = node.Attributes[CacheElem.DBCONNSTRING.ToString()].Value;
			
			// IsOnline and DefaultSchema are not constructor arguments, so they are set after
			// construction. DefaultSchema keeps the constructor's value when its attribute is
			// absent.
			db = new ConnectionSettings(name, alias, type, timeout, prefetch, serv, user, pass, oOwner, platformname, platformVersion, cstring, pOwner, bOwner);
			db.IsOnline = ParseBoolFlag(online);

			 if(node.Attributes[CacheElem.DBDEFSCHEMA.ToString()] != null)
				 db.DefaultSchema = node.Attributes[CacheElem.DBDEFSCHEMA.ToString()].Value;

			return db;
		}

		/// <summary>
		/// Applies the same attribute mapping as ReadConnectionInfo to the root element of an XML
		/// string. LoadXml throws XmlException on malformed text.
		/// </summary>
		public static ConnectionSettings ParseConnectionInfo(string doc)
		{
			ConnectionSettings db;
			string alias, serv, type, name, user, pass, cstring, os, platformVer, oOwner, pOwner, bOwner, online;
			alias = serv = type = name = user = pass = cstring = os = platformVer = oOwner = pOwner = bOwner = online = "";
			int timeout = 0;
			bool prefetch = false;
			
			XmlDocument docu = new XmlDocument();
			docu.LoadXml(doc);

			 // Only the root element's own attributes are read; its child elements are ignored.
			 if(docu.DocumentElement.Attributes["DBALIAS"] != null)
				 alias = docu.DocumentElement.Attributes["DBALIAS"].Value;

			 if(docu.DocumentElement.Attributes[CacheElem.SERVER.ToString()] != null)
				 serv = docu.DocumentElement.Attributes[CacheElem.SERVER.ToString()].Value;

			 // As in ReadConnectionInfo, non-numeric TIMEOUT text or non-boolean prefetch text
			 // throws from Convert and is not caught.
			 if(docu.DocumentElement.Attributes[CacheElem.TIMEOUT.ToString()] != null)
				 timeout = System.Convert.ToInt32(docu.DocumentElement.Attributes[CacheElem.TIMEOUT.ToString()].Value);

			 if(docu.DocumentElement.Attributes[UserSettings.PrefetchCache.ToString()] != null)
				 prefetch = System.Convert.ToBoolean(docu.DocumentElement.Attributes[UserSettings.PrefetchCache.ToString()].Value);

			 if(docu.DocumentElement.Attributes[CacheElem.DBTYPE.ToString()] != null)
				 type = docu.DocumentElement.Attributes[CacheElem.DBTYPE.ToString()].Value;

			 if(docu.DocumentElement.Attributes[CacheElem.DBCONNNAME.ToString()] != null)
				 name = docu.DocumentElement.Attributes[CacheElem.DBCONNNAME.ToString()].Value;

			 if(docu.DocumentElement.Attributes[CacheElem.DBUSER.ToString()] != null)
				 user = docu.DocumentElement.Attributes[CacheElem.DBUSER.ToString()].Value;

			 if(docu.DocumentElement.Attributes[CacheElem.DBPASSWORD.ToString()] != null)
				 pass = docu.DocumentElement.Attributes[CacheElem.DBPASSWORD.ToString()].Value;

			 if(docu.DocumentElement.Attributes[CacheElem.DBDEFAULTOWNER.ToString()] != null)
				 oOwner = docu.DocumentElement.Attributes[CacheElem.DBDEFAULTOWNER.ToString()].Value;

			 if(docu.DocumentElement.Attributes[CacheElem.DBPACKAGEOWNER.ToString()] != null)
				 pOwner = docu.DocumentElement.Attributes[CacheElem.DBPACKAGEOWNER.ToString()].Value;

			 if(docu.DocumentElement.Attributes[CacheElem.DBBUILDOWNER.ToString()] != null)
				 bOwner = docu.DocumentElement.Attributes[CacheElem.DBBUILDOWNER.ToString()].Value;

			 if(docu.DocumentElement.Attributes[CacheElem.DBCONNISONLINE.ToString()] != null)
				 online = docu.DocumentElement.Attributes[CacheElem.DBCONNISONLINE.ToString()].Value;

			DbPlatformName platformname;

             if(docu.DocumentElement.Attributes[CacheElem.DBPLATFORMNAME.ToString()] != null)
             {
				 os = docu.DocumentElement.Attributes[CacheElem.DBPLATFORMNAME.ToString()].Value;
				 platformname = ParseFullPlatformName(os);
			 }
			 else
				 platformname = DbPlatformName.NONE;

			DbPlatformVersion platformVersion;

			if(docu.DocumentElement.Attributes[CacheElem.DBPLATFORMVERSION.ToString()] != null)
			{
				platformVer = docu.DocumentElement.Attributes[CacheElem.DBPLATFORMVERSION.ToString()].Value;
				platformVersion = ParsePlatformVersion(platformVer);
			}
			else
				platformVersion = DbPlatformVersion.NONE;

			 if(docu.DocumentElement.Attributes[CacheElem.DBCONNSTRING.ToString()] != null)
				 cstring = docu.DocumentElement.Attributes[CacheElem.DBCONNSTRING.ToString()].Value;

			db = new ConnectionSettings(name, alias, type, timeout, prefetch, serv, user, pass, oOwner, platformname, platformVersion, cstring, pOwner, bOwner);
			db.IsOnline = ParseBoolFlag(online);

			 if(docu.DocumentElement.Attributes[CacheElem.DBDEFSCHEMA.ToString()] != null)
				 db.DefaultSchema = docu.DocumentElement.Attributes[CacheElem.DBDEFSCHEMA.ToString()].Value;

			return db;
		}

		/************************************************************
		**	SetPlatformAttribute - Set the PlatformName and
		**	PlatformVersion attributes of the xml node
		**
		**
		**	Parameters:	
		**              doc - Xml Document to set the name in.
		**				strDBPlatformName - Platform Name
		**              strDBPlatformVersion - Platform version
		**              node - Node that holds the attributes
		**
		**	Side Effects:
		**		             
		************************************************************/
		public static void SetPlatformAttribute(XmlDocument doc, string strDBPlatformName, string strDBPlatformVersion, ref XmlNode node)
		{
			// Reuses an existing attribute when one is present, so repeated calls update a single
			// DBPLATFORMNAME and DBPLATFORMVERSION attribute instead of adding more.
			XmlAttribute attributeName = node.Attributes[CacheElem.DBPLATFORMNAME.ToString()];

			if(attributeName == null)		
			{
				attributeName = doc.CreateAttribute(CacheElem.DBPLATFORMNAME.ToString());
				node.Attributes.Append(attributeName);
			}
			attributeName.Value = strDBPlatformName;

			attributeName = node.Attributes[CacheElem.DBPLATFORMVERSION.ToString()];
			if(attributeName == null)		
			{
				attributeName = doc.CreateAttribute(CacheElem.DBPLATFORMVERSION.ToString());
				node.Attributes.Append(attributeName);
			}
			attributeName.Value = strDBPlatformVersion;
		}

		/************************************************************
		**	GetPlatformNameAttribute - Get Platform name by Xml Node
		**
		**	
		**	
		**
		**	Parameters:	node - DatabaseElement Node.
		**
		**	Side Effects:
		**              Returns the PlatformName attribute of the input node
		************************************************************/
		public static string GetPlatformNameAttribute(XmlNode node)
		{
			// The attribute must exist: when it is absent the indexer returns null and reading
			// Value throws NullReferenceException.
			return node.Attributes[CacheElem.DBPLATFORMNAME.ToString()].Value;
		}

		/************************************************************
		**	WriteConnectionInfo - Write a database element node.
		**
		**
		**	Parameters:	
		**              doc - Xml Document
		**              db - Connection settings to write.
		**              dbNode - DatabaseElement Node to receive the attribute information.
		**
		**	Side Effects:
		**               Sets the attribute information of the input node based on the database object
		************************************************************/
		public static void WriteConnectionInfo(XmlDocument doc, ConnectionSettings db, ref XmlNode dbNode)
		{
			// Every attribute except SERVER is written unconditionally, using the names that
			// ReadConnectionInfo and ParseConnectionInfo look up.
			XmlAttribute attributedbname;

			attributedbname = doc.CreateAttribute("DBALIAS");
			attributedbname.Value = db.DatabaseAliasName;
			dbNode.Attributes.Append(attributedbname);

			// SERVER is omitted for a null or empty server name, and a reader then sees the empty
			// string.
			if(db.ServerName != null)
				if(db.ServerName.Length > 0)
				{
				attributedbname = doc.CreateAttribute(CacheElem.SERVER.ToString());
				attributedbname.Value = db.ServerName;
				dbNode.Attributes.Append(attributedbname);
				}

			attributedbname = doc.CreateAttribute(CacheElem.TIMEOUT.ToString());
			attributedbname.Value = System.Convert.ToString(db.Timeout);
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(UserSettings.PrefetchCache.ToString());
			attributedbname.Value = System.Convert.ToString(db.Prefetch);
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(CacheElem.DBTYPE.ToString());
			attributedbname.Value = db.DbType;
			dbNode.Attributes.Append(attributedbname);
			
			attributedbname = doc.CreateAttribute(CacheElem.DBCONNNAME.ToString());
			attributedbname.Value = db.ConnName;
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(CacheElem.DBUSER.ToString());
			attributedbname.Value = db.UserName;
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(CacheElem.DBPASSWORD.ToString());
			attributedbname.Value = db.Password;
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(CacheElem.DBCONNSTRING.ToString());
			attributedbname.Value = db.ConnString;
			dbNode.Attributes.Append(attributedbname);

			// Platform name and version are written as enum names, the form that
			// ParseFullPlatformName and ParsePlatformVersion expect.
			attributedbname = doc.CreateAttribute(CacheElem.DBPLATFORMNAME.ToString());
			attributedbname.Value = db.PlatformName.ToString();
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(CacheElem.DBPLATFORMVERSION.ToString());
			attributedbname.Value = db.PlatformVersion.ToString();
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(CacheElem.DBDEFAULTOWNER.ToString());
			attributedbname.Value = db.DefaultOwner;
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(CacheElem.DBPACKAGEOWNER.ToString());
			attributedbname.Value = db.PackageOwner;
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(CacheElem.DBBUILDOWNER.ToString());
			attributedbname.Value = db.BuildOwner;
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(CacheElem.DBCONNISONLINE.ToString());
			attributedbname.Value = db.IsOnline.ToString();
			dbNode.Attributes.Append(attributedbname);

			attributedbname = doc.CreateAttribute(CacheElem.DBDEFSCHEMA.ToString());
			attributedbname.Value = db.DefaultSchema;
			dbNode.Attributes.Append(attributedbname);
		}

		public static bool TryParseSetting(string schema, out string connectionName)
		{
			connectionName = null;
			return false;
		}

		/// <summary>
		/// For OS390 at DB_VERSION_6 or DB_VERSION_7, the schema is padded with spaces to 18
		/// characters, so "ADMIN" becomes "ADMIN" followed by 13 spaces. Longer names are left
		/// unchanged because PadRight does not truncate. Returns false only for a null db, a schema
		/// without text or an exception, and true otherwise, whether or not padding happened.
		/// </summary>
		public static bool TryPadOwnerName(ConnectionSettings db, ref string schema)
		{
			bool ret = false;

			try
			{

				if(db == null)
					return false;

				if(!TextHelper.HasText(schema))
					return false;		

				if(db.PlatformName == DbPlatformName.OS390)
					if(db.PlatformVersion == DbPlatformVersion.DB_VERSION_6 || db.PlatformVersion == DbPlatformVersion.DB_VERSION_7)
					schema = schema.PadRight(18, ' ');

				ret = true;
			}
			catch
			{
					ret = false;		
			}

			return ret;
		}


		/************************************************************
		**	GetConnectionNames - Get a Array List of connection
		**	names from an xml document
		**
		**
		**	Parameters:	strDoc - Xml string containing a
		**				list of database element nodes.
		**
		**	Side Effects:
		**		Returns string array list containing the connection names
		************************************************************/
		public static ArrayList GetConnectionNames(string strDoc)
		{
			// Null or empty input gives an empty list without parsing.
			ArrayList connList = new ArrayList();

			if(strDoc == null || strDoc.Length == 0)
				return connList;
			XmlDocument docu = new XmlDocument();
			docu.LoadXml(strDoc);
			// Walks the root's children in order and stops at the first node that has no
			// attributes (such as a text node), lacks DBCONNNAME or has an empty name. Names after
			// such a node are not collected.
			XmlNode node = docu.DocumentElement.FirstChild;
			while(node != null && node.Attributes != null && node.Attributes[CacheElem.DBCONNNAME.ToString()] != null)
			{
				if(TextHelper.HasText(node.Attributes[CacheElem.DBCONNNAME.ToString()].Value) == false)
					break;
				connList.Add(node.Attributes[CacheElem.DBCONNNAME.ToString()].Value);
				node = node.NextSibling;
			}
			return connList;
		}

				/************************************************************
		**	GetObjectTypePluralName - Returns Specific string for Folder nodes
		**
		**
		**      To facilitate chaning the display string in the
		**      VSWorkbench without changing anything in the
		**      persisted file, we do not save the display string to
		**      the file - Instead we construct a string at run time
		**	based on the ObjectType enumeration.
		**
		**	Parameters:	dir - The Folder object type
		**
		**	Side Effects:
		**		Builds the string is real time.
		************************************************************/
		public static string GetObjectTypePluralName(ObjectType dir)
		{
			// Types outside the six listed, such as NONE, give the empty string; the others come
			// from CNLS.loadString with a fixed key per type.
			string typestring = "";

			switch(dir)
			{
				case ObjectType.VIEW:
					typestring = IBM.Data.DB2.CNLS.loadString("VIEWS");
					break;
				case ObjectType.TABLE:
					typestring = IBM.Data.DB2.CNLS.loadString("TABLES");
					break;
				case ObjectType.TRIGGER:
					typestring = IBM.Data.DB2.CNLS.loadString("TRIGGERS");
					break;
				case ObjectType.INDEX:
					typestring = IBM.Data.DB2.CNLS.loadString("INDEXS");
					break;
				case ObjectType.SP:
					typestring = IBM.Data.DB2.CNLS.loadString("SPS");
					break;
				case ObjectType.UDF:
					typestring = IBM.Data.DB2.CNLS.loadString("FUNCTIONS");
					break;
				default:
					break;
			}
			return typestring;
		}
		/************************************************************
		**	GetObjectTypeKeyword - Returns Specific string for A SP/FUNCTION
		**
		**
		**      To facilitate chaning the display string in the
		**      VSWorkbench without changing anything in the
		**      persisted file, we do not save the display string to
		**      the file - Instead we construct a string at run time
		**	based on the ObjectType enumeration.
		**
		**	Parameters:	type - The Folder object type
		**
		**	Side Effects:
		**		Builds the string is real time.
		************************************************************/
		public static string GetObjectTypeKeyword(ObjectType type)
		{
			// Most types return their own enum name, but SP maps to "PROCEDURE" and UDF to
			// "FUNCTION", and ParseObjectType accepts "PROCEDURE" back as SP. Other types give the
			// empty string.
			string typestring = "";

			switch(type)
			{
				case ObjectType.VIEW:
					typestring = type.ToString();
					break;
				case ObjectType.TABLE:
					typestring = type.ToString();
					break;
				case ObjectType.TRIGGER:
					typestring = type.ToString();
					break;
				case ObjectType.INDEX:
					typestring = type.ToString();
					break;
				case ObjectType.SP:
					typestring = "PROCEDURE";
					break;
				case ObjectType.UDF:
					typestring = "FUNCTION";
					break;
				default:
					break;
			}
			return typestring;
		}

		/// <summary>
		/// Blanks the password attribute of each connection node that has both a name and a
		/// password, and returns the passwords in passWord as one "name;password" line per node
		/// after a fixed first line. When GetSaveUserInfo reports false, each line holds only the
		/// name and a semicolon, and user names are removed from the nodes as well. The document is
		/// changed in place. The method returns false for a null document or an exception, and true
		/// otherwise.
		/// </summary>
		public static bool TryLoadPasswordSettings(ref XmlDocument doc, out string passWord)
		{
			bool ret = false;
			// The output always begins with this fixed line. TryUpdatePasswords skips that line
			// because it contains no semicolon.
			passWord = "dummypassword\n";

			// Selects the connection elements under a root element named after DATACONNECTION with
			// an "S" suffix.
			string strNode = CacheElem.DATACONNECTION.ToString() + "S/" + CacheElem.DATACONNECTION.ToString();

			bool saveUserInfo = true;
			// This setting decides whether passwords are copied into the output and whether user
			// names stay in the nodes.
			UserSettingsUtil.GetSaveUserInfo(out saveUserInfo);

            try
            {
                if (doc == null)
                    return false;

                XmlNodeList nodeList = doc.SelectNodes(strNode);
                foreach (XmlNode dbNode in nodeList)
                {
                    if (dbNode == null)
                        continue;

                    XmlAttribute attributedbPassword;
                    XmlAttribute attributedbName;
                    XmlAttribute attributedbConnString;

                    attributedbPassword = dbNode.Attributes[CacheElem.DBPASSWORD.ToString()];
                    attributedbName = dbNode.Attributes[CacheElem.DBCONNNAME.ToString()];
                    attributedbConnString = dbNode.Attributes[CacheElem.DBCONNSTRING.ToString()];

                    // Only nodes with both a name and a password attribute contribute a line, and
                    // in that case the password attribute is blanked regardless of the setting.
                    if (attributedbName != null && attributedbPassword != null)
                    {
                        if (saveUserInfo)
                            passWord = passWord + attributedbName.Value + ";" + attributedbPassword.Value + "\n";
                        else
                            passWord = passWord + attributedbName.Value + ";\n";

                        attributedbPassword.Value = "";

                        string cstring = attributedbConnString == null ? "" : attributedbConnString.Value;
                        // Looks for a case-sensitive ";Password" key, then ";password". For
                        // example, "Database=X;Password=abc;Timeout=5" gives head "Database=X" and
                        // tail ";Timeout=5", producing "Database=X;Timeout=5". When no semicolon
                        // follows the key, tail stays null and only head remains.
                        int pwIndex = cstring.IndexOf(";Password");
                        if (pwIndex < 0)
                            pwIndex = cstring.IndexOf(";password");

                        // A key found at index 0 is not removed, because the test requires a
                        // position greater than zero.
                        if (pwIndex > 0)
                        {
                            int nextIndex = cstring.IndexOf(";", pwIndex + 1);
                            string head = cstring.Substring(0, pwIndex);
                            string tail = null;
                            if (nextIndex > 0)
                                tail = cstring.Substring(nextIndex, cstring.Length - nextIndex);
                            attributedbConnString.Value = head + tail;
                        }
                    }

                    // With saving on, user names stay in the node; the rest of the loop only runs
                    // when saving is off.
                    if (saveUserInfo)
                        continue;

                    XmlAttribute attributedbUser = dbNode.Attributes[CacheElem.DBUSER.ToString()];
                    attributedbConnString = dbNode.Attributes[CacheElem.DBCONNSTRING.ToString()];

                    if (attributedbUser == null || attributedbConnString == null)
                        continue;

                    attributedbUser.Value = "";
                    string connString = attributedbConnString.Value;
                    // Only a lowercase ";user" key is removed, by the same head-plus-tail splice
                    // as the password, so "Database=X;user=u1;Timeout=5" becomes
                    // "Database=X;Timeout=5".
                    int userIndex = connString.IndexOf(";user");
                    int afterUserIndex = connString.IndexOf(";", userIndex + 1);
                    if (userIndex > 0)
                        attributedbConnString.Value = connString.Substring(0, userIndex) + (afterUserIndex > 0 ? connString.Substring(afterUserIndex) : "");
                }
                ret = true;
            }
            catch (Exception)
                {
                    ret = false;
                }

			return ret;
		}

		/// <summary>
		/// Reverses TryLoadPasswordSettings. It parses "name;password" lines and writes each
		/// password back into the DBPASSWORD attribute of the node whose DBCONNNAME matches.
		/// Returns false for a null document or an exception, and true otherwise.
		/// </summary>
		public static bool TryUpdatePasswords(string passwords, ref XmlDocument doc)
		{
		bool ret = false;

		string strNode = CacheElem.DATACONNECTION.ToString() + "S/" + CacheElem.DATACONNECTION.ToString();

		try
		{
			if(doc == null) return false;

			ArrayList connectionNames = new ArrayList();
			ArrayList connectionPasswords = new ArrayList();

			if(passwords != null && passwords.Length != 0)
			{
				// Lines without a semicolon are skipped, such as the fixed first line of the
				// TryLoadPasswordSettings output or the trailing empty line. Splitting into at
				// most two parts keeps semicolons inside the password, so "conn1;pa;ss" gives name
				// "conn1" and password "pa;ss".
				string[] passwordList = passwords.Split(new Char[]{'\n'});

				string passString;
				int passNodeListCount;
				passNodeListCount = 0;

				while(passNodeListCount < passwordList.Length)
				{

					passString = passwordList[passNodeListCount];
					string[] sp = passString.Split(new Char[]{';'}, 2);

					if(sp.Length > 1) 
					{
						connectionNames.Add(sp[0]);
						connectionPasswords.Add(sp[1]);
					}
					passNodeListCount++;
				}
			}

			foreach(string dbConnName in connectionNames)
			{
				if(dbConnName == null || dbConnName.Length == 0) continue;

				string quote;
				// The quote returned by GetQuoteForValue wraps the name in the XPath predicate.
				// Only the first node with a matching name is updated.
				XmlSettingsHelper.GetQuoteForValue(dbConnName, out quote);

				XmlNode node = doc.SelectSingleNode(strNode + "[@DBCONNNAME=" + quote + dbConnName + quote + "]");
				if(node == null) continue;

				XmlAttribute attributedbPassword = node.Attributes[CacheElem.DBPASSWORD.ToString()];
				XmlAttribute attributedbConnString = node.Attributes[CacheElem.DBCONNSTRING.ToString()];

				if(attributedbPassword == null) continue;

				// IndexOf returns the first occurrence, so when a name appears twice, both
				// iterations use the first password given for it.
				int pos = connectionNames.IndexOf(dbConnName);

				attributedbPassword.Value = (string)connectionPasswords[pos];
				if(attributedbConnString == null) continue;

				string dbConnString = attributedbConnString.Value;
				int val = dbConnString.IndexOf(";Password");

				if(val < 0)
					val = dbConnString.IndexOf(";password");

				// A connection string that already holds a password key is left as it is.
				// Otherwise a non-blank password is appended as ";Password=value". An empty
				// password from a "name;" line blanks the attribute and adds nothing to the
				// string.
				if(val > 0)
					continue;

				if(connectionPasswords[pos] == null)
					continue;

				if(connectionPasswords[pos].ToString().Trim().Length == 0)
					continue;

				attributedbConnString.Value = dbConnString + ";Password=" + connectionPasswords[pos];
			}

			ret = true;
		}
		catch (System.Exception)
		{
			ret = false;
		}

			return ret;
		}

		/// <summary>
		/// Evaluates value as an XPath relative to cmdNode and returns a NamedNode pairing cmdNode
		/// with the matched node's inner text. A null node, a value without text, no match, or a
		/// match with empty text all give null.
		/// </summary>
		public static NamedNode FindConfigEntry(XmlNode cmdNode, string value)
		{
			if(cmdNode == null)
				return null;
			if(!TextHelper.HasText(value))
				return null;
			XmlNode node;

			node = cmdNode.SelectSingleNode(value);
			if(node == null || !TextHelper.HasText(node.InnerText))
				return null;

			return new NamedNode(cmdNode, node.InnerText);
		}


	 	}


	}

/************************************************
**	File: IBM.Data.Tools.Config\CacheFile.cs
************************************************/
