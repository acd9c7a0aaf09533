/*
 * Reads and writes a tools settings XML document, held either as an XmlDocument or as a raw
 * string, through static XPath helpers. Helpers that parse text clear XmlResolver before parsing.
 * Most Try methods report failure through a bool plus out values rather than by throwing. Global
 * settings sit in a ToolsSettings element under a path built from the string form of
 * CacheElem.DATACONNECTION plus "S"; per-connection settings sit under the ToolsSettings element
 * of the connection whose DBCONNNAME matches. The Find methods locate a setting element, the
 * GetOrCreate methods call them first and build whatever is missing, and the Try read and save
 * methods sit on top of both. CopySettingsDocument rebuilds a settings tree from tab and item
 * attributes, and MergeSettingsNodes copies item values from one such tree into another.
 */
namespace IBM.Data.Tools.Config {
	using System;
	using System.Xml;
	using System.Web;
	using IBM.Data.Tools.db2vutlx;
	using IBM.Data.DB2;
	using Microsoft.Win32;
	using System.Text;

	public class XmlSettingsHelper {
        // Constructor
        public XmlSettingsHelper() {
        }

		// to parse the string xmlText and find out the xpath XML tag.
		public static string ReadXmlNodeText(string xmlText,string xpath)
		{
			string A_Value = null;
			XmlDocument A_XmlDocument;
			XmlNode A_XmlNode;

			if (xmlText == null)
				goto exitMethod;
			if (xmlText.Length == 0)
				goto exitMethod;
			if (xpath == null)
				goto exitMethod;
			if (xpath.Length == 0)
				goto exitMethod;
			
			// XmlResolver is cleared before LoadXml so no external resources are resolved while
			// parsing; LoadXml is not inside a try, so malformed xmlText throws to the caller
			// instead of returning null.
			A_XmlDocument = new System.Xml.XmlDocument();
			A_XmlDocument.XmlResolver = null;
			A_XmlDocument.LoadXml(xmlText);

			if (A_XmlDocument == null)
				goto exitMethod;

			// The xpath is evaluated relative to the root element, so it names descendants without
			// the root's own name; InnerText joins the text of every descendant of the first
			// match.
			A_XmlNode = A_XmlDocument.DocumentElement.SelectSingleNode(xpath);
			if (A_XmlNode != null)
				A_Value = A_XmlNode.InnerText;
			
			exitMethod:
				return A_Value;
		}

		// to find out the xpath XML tag below the document element.
		public static string SelectNodeText(System.Xml.XmlDocument document,string xpath)
		{
			string A_Value = null;
			XmlNode A_XmlNode;

			if (document == null)
				goto exitMethod;
			if (xpath == null)
				goto exitMethod;
			if (xpath.Length == 0)
				goto exitMethod;

			// Same lookup as ReadXmlNodeText but on a document already loaded: the path starts at
			// DocumentElement, unlike SelectNodeValue, which starts at the document node.
			A_XmlNode = document.DocumentElement.SelectSingleNode(xpath);

			if (A_XmlNode != null)
				A_Value = A_XmlNode.InnerText;
			
			exitMethod:
				return A_Value;
		}

		// to find out the outer XML of the parent of the first node matching xpath
		public static string SelectParentOuterXml(System.Xml.XmlDocument document,string xpath)
		{
			int A_Index = 0;
			string A_Value=null;
			XmlNodeList A_List=document.SelectNodes(xpath);
			if(A_List ==null)
				goto exitMethod;
			if(A_List.Count==0)
				goto exitMethod;
			// Only the first match is used and its parent's markup is returned; when the match is
			// the root element, its parent is the document, so the whole document comes back.
			A_Value = A_List[A_Index].ParentNode.OuterXml;
			exitMethod:
				return A_Value;
		}
		
		// to find out the xpath XML tag in the document.
		public static string SelectNodeValue(System.Xml.XmlDocument document,string xpath)
		{
			string A_Value = null;
			// Evaluated from the document node, so a relative path must begin with the root
			// element's name, e.g. "root/child" where SelectNodeText would take "child".
			XmlNode A_XmlNode = document.SelectSingleNode(xpath);
			if(A_XmlNode ==null)
				goto exitMethod;
			else
				A_Value = A_XmlNode.InnerText;
		exitMethod:
			return A_Value;
		}
		
		/// <summary>
		/// Returns whatever SelectNodes produces, with no checks on document or xpath.
		/// </summary>
		public static XmlNodeList SelectNodeList(System.Xml.XmlDocument document,string xpath)
		{
			XmlNodeList A_List;
			A_List = document.SelectNodes(xpath);

			return A_List;
		}

		public static string GetAttributeValueFromXml(string xmlText, string attributeName)
		{
			XmlDocument A_temp = null;
			string A_Value = null;
			if (xmlText == null)
				goto exitMethod;
			if (xmlText.Length == 0)
				goto exitMethod;
			if (attributeName == null)
				goto exitMethod;
			if (attributeName.Length == 0)
				goto exitMethod;

			A_temp = new XmlDocument();
			A_temp.XmlResolver = null;
			A_Value = null;
			try
			{
				A_temp.LoadXml(xmlText);
				
				// Only attributes of the root element are searched, by exact case-sensitive name;
				// any parse error is swallowed by the empty catch and the result stays null.
				foreach (System.Xml.XmlAttribute iA in A_temp.DocumentElement.Attributes)
				{
					if (iA.Name.Equals(attributeName))
					{
						A_Value = iA.Value;
						break;
					}
				}
				
			}
			catch
			{
			}
			exitMethod:
				return A_Value;

		}

		/// <summary>
		/// Each child of source's root is a tab and each child of a tab is an item, and both
		/// describe the element to create through their attributes. The node attribute's localized
		/// value becomes the element name. The description and name attributes, and for items also
		/// val and type, are copied as localized attributes. Attributes whose localization fails
		/// are skipped, and the method returns true once the walk completes.
		/// </summary>
		public static bool CopySettingsDocument(System.Xml.XmlDocument source,out System.Xml.XmlDocument target)
		{
			bool A_Ret = false;
			System.Xml.XmlDeclaration A_xmldecl;
			System.Xml.XmlNode A_XmlNode_Root;
			System.Xml.XmlNode A_XmlNode_Tabs;
			System.Xml.XmlNode A_XmlNode_Uitem;
			System.Xml.XmlElement A_XmlElement_ToolsSettings;
			System.Xml.XmlElement A_XmlElement_Uitem;
			System.Xml.XmlAttribute A_XmlAttribute;
			string A_AttrVal;

			target = new System.Xml.XmlDocument();
			
			// set the declaration
			string A_XConEncoder = SettingsSource.GetEncodingName();
			// A null or empty encoding name from SettingsSource falls back to ISO-8859-1, so the
			// declaration always carries an encoding.
			if (A_XConEncoder == null || A_XConEncoder.Length == 0)
				A_XConEncoder = "ISO-8859-1";
			A_xmldecl = target.CreateXmlDeclaration("1.0", A_XConEncoder, "");
			if (A_xmldecl != null)
				target.AppendChild(A_xmldecl);

			// root element
			A_XmlNode_Root = target.ImportNode(source.DocumentElement, false);
			// ImportNode with deep set to false brings over the root element without its children,
			// which the loops below rebuild from their attributes.
			if (A_XmlNode_Root != null)
				target.AppendChild(A_XmlNode_Root);

			if (target == null)
				goto exitMethod;
			if (source == null)
				goto exitMethod;

			// copy all the tab elements
			A_XmlNode_Tabs = source.DocumentElement.FirstChild;
			// The current tab element is kept outside the loop and only replaced when a node
			// attribute is met. Attributes are read in document order, so node must come before
			// description and name. Otherwise those attributes land on no element for the first
			// tab, or on the previous tab's element for later tabs.
			A_XmlElement_ToolsSettings = null;
			A_AttrVal = null;
			// Children of the root and of each tab have their Attributes enumerated directly, so
			// they are expected to be elements.
			while (A_XmlNode_Tabs != null)
			{
				// the node attribute names the new tab element, description and name are copied to it
				foreach(XmlAttribute iA_Attr in A_XmlNode_Tabs.Attributes)
				{
					if (iA_Attr.Name.Equals(UserSettings.node.ToString()))
					{
						if (TryLoadLocalizedString(iA_Attr.Value, out A_AttrVal))
						{
							// The localized text is used as an element name, so it must be a valid
							// XML name or CreateElement throws, and this method does not catch
							// that.
							A_XmlElement_ToolsSettings = target.CreateElement(A_AttrVal);
							if (A_XmlElement_ToolsSettings != null)
								A_XmlNode_Root.AppendChild(A_XmlElement_ToolsSettings);
						}
					}
					else if ((iA_Attr.Name.Equals(UserSettings.description.ToString()) ||
						iA_Attr.Name.Equals(UserSettings.name.ToString())) &&
						A_XmlElement_ToolsSettings != null)
					{
						if (TryLoadLocalizedString(iA_Attr.Value, out A_AttrVal))
						{
							A_XmlAttribute = target.CreateAttribute(iA_Attr.Name);
							A_XmlAttribute.Value = A_AttrVal;
							A_XmlElement_ToolsSettings.Attributes.Append(A_XmlAttribute);
						}
					}
				}

				// copy the user items of the tab
				A_XmlNode_Uitem = A_XmlNode_Tabs.FirstChild;
				// Reset for each tab, so items never attach to another tab's element; an item
				// element is appended only when its tab element exists.
				A_XmlElement_Uitem = null;
				while(A_XmlNode_Uitem != null)
				{
					foreach(XmlAttribute iA_ItemAttr in A_XmlNode_Uitem.Attributes)
					{
						if (iA_ItemAttr.Name.Equals(UserSettings.node.ToString()))
						{
							if (TryLoadLocalizedString(iA_ItemAttr.Value, out A_AttrVal))
							{
								A_XmlElement_Uitem = target.CreateElement(A_AttrVal);
								if (A_XmlElement_Uitem != null && A_XmlElement_ToolsSettings != null)
									A_XmlElement_ToolsSettings.AppendChild(A_XmlElement_Uitem);
							}
						}
						else if ((iA_ItemAttr.Name.Equals(UserSettings.description.ToString()) ||
							iA_ItemAttr.Name.Equals(UserSettings.val.ToString()) ||
							iA_ItemAttr.Name.Equals(UserSettings.type.ToString()) ||
							iA_ItemAttr.Name.Equals(UserSettings.name.ToString())) &&
							A_XmlElement_Uitem != null)
						{
							if (TryLoadLocalizedString(iA_ItemAttr.Value, out A_AttrVal))
							{
								A_XmlAttribute = target.CreateAttribute(iA_ItemAttr.Name);
								A_XmlAttribute.Value = A_AttrVal;
								A_XmlElement_Uitem.Attributes.Append(A_XmlAttribute);
							}
						}
					}

					A_XmlNode_Uitem = A_XmlNode_Uitem.NextSibling;
				}

				A_XmlNode_Tabs = A_XmlNode_Tabs.NextSibling;
			}

			A_Ret = true;
			exitMethod:
				return A_Ret;
		}
		
		/// <summary>
		/// Returns text unchanged unless it starts with "NLS:", in which case the remainder is
		/// looked up through CNLS.loadString; for example, "NLS:ABC" looks up "ABC". A bare "NLS:"
		/// leaves an empty key and is returned as it is. The result is false only for null text or
		/// an exception during lookup, and in the exception case localized still holds the original
		/// text.
		/// </summary>
		public static bool TryLoadLocalizedString(string text,out string localized)
		{
			bool A_Value = false;
			string A_ActualVal = null;
			localized = null;

			try
			{
				if (text == null)
					goto exitMethod;

				localized = text;
				if(text.StartsWith("NLS:"))
				{
					A_ActualVal = text.Substring("NLS:".Length);

					if (A_ActualVal != null && A_ActualVal.Length != 0)
						localized = CNLS.loadString(A_ActualVal);
				}
				A_Value = true;
			}
			catch
			{
				A_Value = false;
			}
			exitMethod:
				return A_Value;
		}

		/// <summary>
		/// Always reports the document as ready; the reference is neither read nor changed.
		/// </summary>
		public static bool IsDocumentReady(ref System.Xml.XmlDocument document)
		{
			return true;
		}

		/// <summary>
		/// Attribute names are unique on an element, so at most one attribute matches. The result
		/// is true only when that attribute has a non-empty value, but value still receives an
		/// empty string when the match is empty.
		/// </summary>
		public static bool TryGetAttributeValue(System.Xml.XmlNode node,string attributeName,out string value)
		{
			bool A_Ret = false;
			value = null;

			if (node == null)
				goto exitMethod;
			if (attributeName == null)
				goto exitMethod;
			if (attributeName.Length == 0)
				goto exitMethod;

			foreach (System.Xml.XmlAttribute iA in node.Attributes)
			{
				if (iA.Name == null || iA.Name.Length == 0)
					continue;
				if (string.Compare(iA.Name, attributeName) != 0)
					continue;
				value = iA.Value;
				if (value == null || value.Length == 0)
					continue;
				A_Ret = true;
			}

			exitMethod:
				return A_Ret;
		}

		/// <summary>
		/// document is always assigned a new XmlDocument with no resolver, even on failure, so
		/// callers never receive null. Null or empty text and any parse error return false.
		/// </summary>
		public static bool TryLoadXml(string xmlText,out System.Xml.XmlDocument document)
		{
			bool A_Ret = false;
			document = new System.Xml.XmlDocument();
			document.XmlResolver = null;

			if (xmlText == null)
				goto exitMethod;
			if (xmlText.Length == 0)
				goto exitMethod;

			try
			{
				document.LoadXml(xmlText);
				A_Ret = true;
			}
			catch
			{
				A_Ret = false;
			}
			exitMethod:
				return A_Ret;
		}

		/// <summary>
		/// Looks only at root-element attributes whose name equals the string form of
		/// CacheElem.refreshTimeStamp, skipping values TextHelper.HasText rejects. Any exception,
		/// including one from parsing, yields false.
		/// </summary>
		public static bool TryGetRefreshTimeStamp(string xmlText,out string timeStamp)
		{
			bool A_Ret = false;
			timeStamp = null;

			try
			{
				System.Xml.XmlDocument A_XmlDocument = null;
				if (!TextHelper.HasText(xmlText))
					goto exitMethod;
				if (!TryLoadXml(xmlText, out A_XmlDocument))
					goto exitMethod;
				if (A_XmlDocument.DocumentElement == null)
					goto exitMethod;
				if (A_XmlDocument.DocumentElement.Attributes == null)
					goto exitMethod;

				foreach (System.Xml.XmlAttribute iA in A_XmlDocument.DocumentElement.Attributes)
				{
					if (string.Compare(iA.Name, CacheElem.refreshTimeStamp.ToString()) != 0)
						continue;
					if (!TextHelper.HasText(iA.Value))
						continue;
					timeStamp = iA.Value;
					A_Ret = true;
				}
			}
			catch
			{
				A_Ret = false;
			}
			exitMethod:
				return A_Ret;
		}

		/// <summary>
		/// Escapes text in place; the ampersand is replaced first so the entities added by later
		/// replacements, &amp;#160; included, are not escaped again. Each pair of spaces becomes a
		/// space plus a non-breaking space entity, so runs of spaces survive: "a  b" becomes "a
		/// &amp;#160;b", and three spaces become " &amp;#160; ". Text that TextHelper.HasText
		/// rejects is left unchanged and false is returned.
		/// </summary>
		public static bool EscapeXmlText(ref string text)
		{
			bool A_Ret=false;

			try
			{
				if (!TextHelper.HasText(text))
					goto exitMethod;
				System.Text.StringBuilder A_sb = new System.Text.StringBuilder(text);
				A_sb.Replace("&", "&amp;");
				A_sb.Replace("  ", " &#160;");
				A_sb.Replace("<", "&lt;");
				A_sb.Replace(">", "&gt;");
				A_sb.Replace("\"", "&quot;");
				A_sb.Replace("'", "&apos;");
				text = A_sb.ToString();
				A_Ret = true;
			}
			catch
			{
				A_Ret = false;
			}
			exitMethod:
				return A_Ret;

		}
		
		/// <summary>
		/// Picks the delimiter for an XPath string literal around value: a double quote by default,
		/// or an apostrophe when value contains a double quote, so My"Db is written as 'My"Db'.
		/// </summary>
		public static bool GetQuoteForValue(string value,out string quote)
		{
			bool A_Ret=false;
			quote = "\"";
			try
			{
				if (TextHelper.HasText(value)) 
				{
					if (!(value.IndexOf("\"") < 0))
					{
						quote = "'";
					}
				}
				A_Ret = true;
			}
			catch
			{
				A_Ret = false;
			}
			return A_Ret;
		}
		
		/// <summary>
		/// Copies val attributes from source items onto matching target items, where a match has
		/// the same tab and item element names and equal description, name and type attributes.
		/// Source items without val, and target matches without val, are left alone. Returns false
		/// when either document or either root element is missing.
		/// </summary>
		public static bool MergeSettingsNodes(XmlDocument source,XmlDocument target)
		{
			bool A_Ret=false;

			try
			{
				XmlNode A_XmlNode_Tab = null;
				XmlNode A_XmlNode_Item = null;
				XmlNode A_XmlNode = null;
				XmlAttribute A_XmlAttribute_Val = null;
				XmlAttribute A_XmlAttribute_Target = null;
		
				if(source == null)
					goto exitMethod;
				if(source.DocumentElement == null)
					goto exitMethod;
				if(target == null)
					goto exitMethod;
				if(target.DocumentElement == null)
					goto exitMethod;

				// walk the tabs
				A_XmlNode_Tab = source.DocumentElement.FirstChild;
				while(A_XmlNode_Tab!=null)
				{
					// copy the value of each item
					A_XmlNode_Item = A_XmlNode_Tab.FirstChild;
					while(A_XmlNode_Item != null)
					{
						A_XmlAttribute_Val = A_XmlNode_Item.Attributes[UserSettings.val.ToString()];

						if(A_XmlAttribute_Val != null && A_XmlAttribute_Val.Value != null)
						{
							// For tab General and item Opt with description d, name n and type t,
							// this gives General/Opt[@description="d" and @name="n" and @type="t"]
							// when the UserSettings members print as those names. An item lacking
							// any of the three attributes throws; the catch then returns false,
							// with earlier values already copied.
							string A_Sel = 
								A_XmlNode_Tab.Name + "/" + 
								A_XmlNode_Item.Name + 
								"[@" + 
								UserSettings.description.ToString() + 
								"=\"" + 
								A_XmlNode_Item.Attributes[UserSettings.description.ToString()].Value + 
								"\" and @" + 
								UserSettings.name.ToString() + 
								"=\"" + 
								A_XmlNode_Item.Attributes[UserSettings.name.ToString()].Value + 
								"\" and @" + 
								UserSettings.type.ToString() + 
								"=\"" + 
								A_XmlNode_Item.Attributes[UserSettings.type.ToString()].Value + 
								"" +
								"\"]";

							// Evaluated from target's root element, mirroring the source walk,
							// which starts at the root's children.
							A_XmlNode = target.DocumentElement.SelectSingleNode(A_Sel);
							if(A_XmlNode != null)
							{
								A_XmlAttribute_Target = A_XmlNode.Attributes[UserSettings.val.ToString()];
								if(A_XmlAttribute_Target != null)
									A_XmlAttribute_Target.Value = A_XmlAttribute_Val.Value;
							}
						}
						
						A_XmlNode_Item = A_XmlNode_Item.NextSibling;
						
					}// while node

					A_XmlNode_Tab = A_XmlNode_Tab.NextSibling;

				}// while tab

				A_Ret = true;

			}
			catch
			{
				A_Ret = false;
			}
			exitMethod:
				return A_Ret;
		}

		/// <summary>
		/// Reads a global setting through FindSettingsNode; false when the name, document or
		/// element is missing, or when the element's text is empty.
		/// </summary>
		public static bool TryReadSettingValue(string settingName,System.Xml.XmlDocument document,out string value)
		{
			bool A_Ret = false;
			value = null;
		
			try
			{
				if (!TextHelper.HasText(settingName))
					goto exitMethod;

				if (document == null)
					goto exitMethod;

				System.Xml.XmlNode A_XmlNode = null;
				
				if(!FindSettingsNode(settingName,document,out A_XmlNode))
					goto exitMethod;

				if (A_XmlNode == null)
					goto exitMethod;

				value = A_XmlNode.InnerText;

				if (value == null)
					goto exitMethod;

				if (value.Length == 0)
					goto exitMethod;

				A_Ret = true;
			}
			catch
			{
				A_Ret = false;
			}
			exitMethod:
				return A_Ret;
		}
		
		/// <summary>
		/// Stores the value through GetOrCreateSettingsNode, so it goes into the global
		/// ToolsSettings element rather than under any connection. A null or empty value returns
		/// false without touching the document. Setting InnerText replaces any existing children of
		/// the element.
		/// </summary>
		public static bool TrySetConnectionValue(string settingName,string value,ref System.Xml.XmlDocument document)
		{
			bool A_Ret=false;
         	
			if (value == null)
				goto exitMethod;
			if (value.Length == 0)
				goto exitMethod;

			try
			{
				System.Xml.XmlNode A_XmlNode = null;
				if(!GetOrCreateSettingsNode(settingName,document,out A_XmlNode))
					goto exitMethod;

				A_XmlNode.InnerText = value;
				A_Ret = true;
			}
			catch
			{
				A_Ret = false;
				goto exitMethod;
			}

			exitMethod:
				return A_Ret;
		}

		/// <summary>
		/// Per-connection counterpart of TryReadSettingValue; an element with empty text counts as
		/// missing.
		/// </summary>
		public static bool TryReadConnectionValue(string settingName,string connectionName,System.Xml.XmlDocument document,out string value)
		{
			bool A_Ret=false;
			value = null;
			
			try
			{
				System.Xml.XmlNode A_XmlNode = null;
				if(!FindConnectionNode(settingName,connectionName,document,out A_XmlNode))
					goto exitMethod;

				value = A_XmlNode.InnerText;
				if (value == null)
					goto exitMethod;
				if (value.Length == 0)
					goto exitMethod;

				A_Ret = true;
			}
			catch
			{
				A_Ret = false;
			}
			
			exitMethod:
				return A_Ret;
		}

		/// <summary>
		/// Writes per connection through GetOrCreateConnectionNode, so the connection element must
		/// already exist; a null or empty value returns false.
		/// </summary>
		public static bool TrySaveConnectionValue
			(string settingName,string connectionName,string value,ref System.Xml.XmlDocument document)
		{
			bool A_Ret=false;
         	
			if (value == null)
				goto exitMethod;
			if (value.Length == 0)
				goto exitMethod;

			try
			{
				System.Xml.XmlNode A_XmlNode = null;
				if(!GetOrCreateConnectionNode(settingName,connectionName,document,out A_XmlNode))
					goto exitMethod;

				A_XmlNode.InnerText = value;
				A_Ret = true;
			}
			catch
			{
				A_Ret = false;
				goto exitMethod;
			}

			exitMethod:
				return A_Ret;
		}
		
		/// <summary>
		/// Returns the element FindConnectionNode finds, if any. Otherwise it locates the
		/// connection whose DBCONNNAME equals connectionName, adds a ToolsSettings child when that
		/// connection has none, and appends a new element named settingName. When no such
		/// connection exists, nothing is attached and the result is false.
		/// </summary>
		internal static bool GetOrCreateConnectionNode
			(string settingName,string connectionName,System.Xml.XmlDocument document,out System.Xml.XmlNode node)
		{
			bool A_Ret=false;
			node = null;
		
			if(FindConnectionNode(settingName,connectionName,document,out node))
			{
				A_Ret = true;
				goto exitMethod;
			}

			// The initial quote is overwritten through the out parameter; GetQuoteForValue
			// switches to an apostrophe when the name contains a double quote.
			string A_Sel = "\"";
			GetQuoteForValue(connectionName,out A_Sel);
			string A_Connection =
				CacheElem.DATACONNECTION.ToString() + "S/" +
				CacheElem.DATACONNECTION.ToString() + "[@DBCONNNAME=" + A_Sel + connectionName + A_Sel + "]";

			// Relative to the document node, so this matches only when the root element itself
			// carries the connections-list name.
			node = document.SelectSingleNode(A_Connection + "/ToolsSettings");

			if(node == null)
			{
				// the connection has no settings yet, hence create them
				XmlNode A_XmlNode_Settings = document.CreateElement("ToolsSettings");
				if(A_XmlNode_Settings != null)
				{
					XmlNode A_XmlNode_Connection = document.SelectSingleNode(A_Connection);
					if(A_XmlNode_Connection != null)
					{
						A_XmlNode_Connection.AppendChild(A_XmlNode_Settings);
						node = A_XmlNode_Settings;
					}
				}
			}

			if(node == null)
				goto exitMethod;

			// child does not exists, hence create it
			XmlNode A_XmlNode_ToolsSettings = document.CreateElement(settingName);

			if(A_XmlNode_ToolsSettings == null)
				goto exitMethod;
			
			node.AppendChild(A_XmlNode_ToolsSettings);
			node = A_XmlNode_ToolsSettings;
			A_Ret = true;

			exitMethod:
				return A_Ret;
		}
		
		internal static bool FindConnectionNode(string settingName,string connectionName,System.Xml.XmlDocument document,out System.Xml.XmlNode node)
		{
			bool A_Ret=false;
			node = null;
			
			if(!TextHelper.HasText(settingName))
				goto exitMethod;
			
			if(!TextHelper.HasText(connectionName))
				goto exitMethod;

			if(document == null)
				goto exitMethod;
			
			string A_Sel = "\"";
			GetQuoteForValue(connectionName,out A_Sel);

			XmlNode A_XNode_DataConnection = document.SelectSingleNode
				(CacheElem.DATACONNECTION.ToString() + "S/" +
				CacheElem.DATACONNECTION.ToString() + "[@DBCONNNAME="+A_Sel + connectionName + A_Sel+  "]/ToolsSettings/" + settingName);
			node = A_XNode_DataConnection;

			if(node == null)
				goto exitMethod;
			
			A_Ret = true;
			
			exitMethod:
				return A_Ret;
		}

		/// <summary>
		/// Global counterpart of GetOrCreateConnectionNode: it reuses the element FindSettingsNode
		/// finds, or else finds or adds the ToolsSettings element and appends a new settingName
		/// element to it.
		/// </summary>
		internal static bool GetOrCreateSettingsNode
			(string settingName,System.Xml.XmlDocument document,out System.Xml.XmlNode node)
		{
			bool A_Ret=false;
			node = null;

			if(FindSettingsNode(settingName,document,out node))
			{
				A_Ret = true;
				goto exitMethod;
			}

			string A_Parent = CacheElem.DATACONNECTION.ToString() + "S/ToolsSettings";
			node = document.SelectSingleNode(A_Parent);

			if(node == null)
			{
				// the settings element does not exist, hence create it
				XmlNode A_XmlNode_Settings = document.CreateElement("ToolsSettings");
				if(A_XmlNode_Settings != null)
				{
					// A new ToolsSettings element goes directly under the root, where the lookup
					// path expects it when the root carries the connections-list name.
					document.DocumentElement.AppendChild(A_XmlNode_Settings);
					node = A_XmlNode_Settings;
				}
			}

			if(node == null)
				goto exitMethod;

			// child does not exists, hence create it
			XmlNode A_XmlNode_ToolsSettings = document.CreateElement(settingName);

			if(A_XmlNode_ToolsSettings == null)
				goto exitMethod;
			
			node.AppendChild(A_XmlNode_ToolsSettings);

			node = A_XmlNode_ToolsSettings;
			A_Ret = true;

			exitMethod:
				return A_Ret;
		}
		
		/// <summary>
		/// The path is evaluated from the document node, so it only matches a ToolsSettings child
		/// of a root element named by the list string; only the first matching setting element is
		/// returned.
		/// </summary>
		internal static bool FindSettingsNode(string settingName,System.Xml.XmlDocument document,out System.Xml.XmlNode node)
		{
			bool A_Ret=false;
			node = null;
			
			if(!TextHelper.HasText(settingName))
				goto exitMethod;
			
			if(document == null)
				goto exitMethod;

			string A_Sel = CacheElem.DATACONNECTION.ToString() + "S/ToolsSettings/" + settingName;
			
			node = document.SelectSingleNode(A_Sel);
			if(node == null)
				goto exitMethod;
			A_Ret = true;
			
			exitMethod:
				return A_Ret;
		}
	}
}
