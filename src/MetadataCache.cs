/*
 * Caches database object metadata as XML files on disk and turns such XML back into a DataSet.
 * WriteCacheFile builds a per-server folder next to the default cache location, creates a uniquely
 * named temporary file in a subfolder for the object type, writes the XML and returns the file's
 * path. ConvertXmlStringToDataSet parses the XML, chooses an index, trigger or column schema from
 * the object type, and adds one row per matching element. Errors go to a message box instead of
 * being thrown, and callers see null or an empty string.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using IBM.Data.DB2;
namespace IBM.Data.Tools.Config{ public class MetadataCache {
  public MetadataCache () {}

  /// <summary>
  /// Returns null when serverName has no text, when the cache location cannot be created, when no
  /// file stream is produced, or when any step throws. If the default cache location has no text,
  /// serverPath stays null and the method returns null once createCacheLocation has run.
  /// </summary>
  public static string WriteCacheFile ( string objectType, string xmlText, string serverName) {
    string filePath = null;
    FileStream stream = null;
    try {
      string serverPath = null;
      if (!TextHelper.HasText(serverName))
        return null;
      /* Get local service path. */
      string cacheLocation = FileUtil.getDefaultCacheLocation(true);
      if (TextHelper.HasText(cacheLocation)) {
        // Cuts the cache location at its last backslash, so "C:\a\cache" gives "C:\a" and the
        // server folder "C:\a\server_files\<server>". A location with no backslash makes
        // LastIndexOf return -1, Substring throws, and the catch returns null.
        string rootPath = cacheLocation.Substring(0, cacheLocation.LastIndexOf("\\"));
        /* Make name legal for a file system. */
        FileUtil.fixNameToFileFriendly(ref serverName);
        serverPath = rootPath + "\\server_files\\" + serverName;
      }
      if (!FileUtil.createCacheLocation(true, serverName))
        return null;
      // The comparison is case-sensitive, so "table" gets no prefix, and any type other than TABLE
      // or VIEW keeps the empty prefix.
      string prefix = "";
      if (string.Compare(objectType, ObjectType.TABLE.ToString(), false) == 0)
        prefix = "ibmdbtbl";
      else if (string.Compare(objectType, ObjectType.VIEW.ToString(), false) == 0)
        prefix = "ibmdbvw";
      if (!TextHelper.HasText(serverPath))
        return filePath;
      // The subfolder is the object type plus "S", for example "TABLE" becomes "...\TABLES".
      string directory = serverPath + "\\" + objectType + "S";
      if (!Directory.Exists(directory))
        Directory.CreateDirectory(directory);
      /* Create the file in the File System. */
      ObjectType type = ConnectionXmlSerializer.ParseObjectType(objectType);
      FileUtil.createUniqueFile(directory, type, prefix, "_tmp", out stream);
      if (stream == null)
        return null;
      StreamWriter writer = new StreamWriter(stream);
      /* Grab path to later return. */
      filePath = stream.Name;
      /* Write to file */
      writer.Write(xmlText);
      /* Close the writers */
      writer.Close();
      // Closing the writer also closes the stream. The finally block closes the stream on the
      // early-return and error paths too.
      stream.Close();
    } catch (Exception ex) {
      // A file created before the failure stays on disk, but its path is not returned.
      filePath = null;
      MessageBox.Show(ex.Message);
    } finally {
      if (stream != null)
        stream.Close();
    }
    return filePath;
  }

  /// <summary>
  /// Returns "" when the path has no text or Path throws. For example, "C:\dir\a.b.xml" gives
  /// "a.b".
  /// </summary>
  public static string GetFileStem ( string path) {
    string stem = "";
    try {
      if (TextHelper.HasText(path))
        stem = Path.GetFileNameWithoutExtension(path);
    } catch (Exception ex) {
      MessageBox.Show(ex.Message);
    }
    return stem;
  }

  /// <summary>
  /// Returns null when xml or objectType is empty, when loading fails, when no record list is
  /// found, or on an exception. refreshTimeStamp stays "" unless it is read from the XML.
  /// </summary>
  public static DataSet ConvertXmlStringToDataSet ( string objectType, string xml, out string refreshTimeStamp) {
    refreshTimeStamp = "";
    XmlDocument document = new XmlDocument();
    DataSet dataSet = null;
    try {
      if (!TextHelper.HasText(xml))
        return dataSet;
      if (!XmlSettingsHelper.TryLoadXml(xml, out document))
        return dataSet;
      if (document == null || document.DocumentElement == null)
        return dataSet;
      string rootName = document.DocumentElement.Name;
      if (objectType == null || objectType.Length == 0)
        return null;
      DataTable table = new DataTable(objectType);
      XmlNodeList nodes = null;
      // The root name is matched ignoring case. TABLE and VIEW roots keep their records and
      // timestamp under a COLUMNS child, while other roots hold both directly.
      bool isTableOrView = string.Compare(rootName, "TABLE", true) == 0 || string.Compare(rootName, "VIEW", true) == 0;
      if (isTableOrView) {
        XmlNode columns = document.DocumentElement.SelectSingleNode("COLUMNS");
        if (columns != null) {
          refreshTimeStamp = XmlSettingsHelper.GetAttributeValueFromXml(columns.OuterXml, CacheElem.refreshTimeStamp.ToString());
          nodes = columns.ChildNodes;
        }
      } else {
        refreshTimeStamp = XmlSettingsHelper.GetAttributeValueFromXml(document.DocumentElement.OuterXml, CacheElem.refreshTimeStamp.ToString());
        nodes = document.DocumentElement.ChildNodes;
      }
      // The schema is built from the first element whose name equals objectType, and the break
      // keeps it from being added more than once. If no element matches, the loop below adds no
      // rows.
      if (nodes != null && nodes.Count != 0) {
        foreach (XmlNode node in nodes) {
          if (string.Compare(node.Name, objectType, false) != 0)
            continue;
          if (string.Compare("INDEX", objectType, false) == 0) {
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("INDNAME"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("INDSCHEMA"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("COLNAMES"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("UNIQUERULE"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("INDEXTYPE"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("COLCOUNT"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("REMARKS"));
          } else if (string.Compare("TRIGGER", objectType, false) == 0) {
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("TRIGSCHEMA"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("TRIGNAME"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("DEFINER"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("TRIGTIME"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("TRIGEVENT"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("GRANULARITY"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("TEXT"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("REMARKS"));
          } else {
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("COLNAME"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("COLNO"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("UDSCHEMA"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("TYPENAME"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("LENGTH"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("SOURCETYPE"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("SCALE"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("NULLS"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("KEYSEQ"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("IDENTITY"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("REMARKS"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("SOURCETYPEID"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("DATATYPEID"));
            table.Columns.Add(IBM.Data.DB2.CNLS.loadString("ORDINAL_POSITION"));
          }
          break;
        }
      }
      if (nodes == null || nodes.Count == 0)
        return dataSet;
      foreach (XmlNode node in nodes) {
        if (string.Compare(node.Name, objectType, false) != 0)
          continue;
        DataRow row = table.NewRow();
        foreach (XmlNode child in node.ChildNodes) {
          string value = child.InnerText;
          string name = child.Name;
          // Element names go through the same localized lookup as the schema columns. For INDEX,
          // CREATOR and NAME are renamed to INDSCHEMA and INDNAME, and UDTYPE becomes TYPENAME for
          // every type.
          string columnName = IBM.Data.DB2.CNLS.loadString(name);
          if (string.Compare("INDEX", objectType, false) == 0) {
            if (string.Compare(name, "CREATOR", false) == 0)
              columnName = IBM.Data.DB2.CNLS.loadString("INDSCHEMA");
            else if (string.Compare(name, "NAME", false) == 0)
              columnName = IBM.Data.DB2.CNLS.loadString("INDNAME");
          }
          if (string.Compare(name, "UDTYPE", false) == 0)
            columnName = IBM.Data.DB2.CNLS.loadString("TYPENAME");
          // Children whose mapped name is not a schema column are dropped, and TABNAME and
          // TABSCHEMA are never stored, so those fields stay DBNull in the row.
          if (!table.Columns.Contains(columnName) || value == null || !TextHelper.HasText(name) || !TextHelper.HasText(columnName))
            continue;
          if (string.Compare(name, "TABNAME", false) == 0 || string.Compare(name, "TABSCHEMA", false) == 0)
            continue;
          row[columnName] = value;
        }
        table.Rows.Add(row);
      }
      // The DataSet takes the root element's name and holds a single table named after objectType.
      dataSet = new DataSet(rootName);
      dataSet.Tables.Add(table);
    } catch (Exception ex) {
      MessageBox.Show("In convertXmlStringToDataSet: " + ex.Message);
    }
    return dataSet;
  }
}
}
