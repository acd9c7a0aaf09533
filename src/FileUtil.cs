/*
 * Builds per-user cache and install paths from environment variables, creates named or timestamped
 * files under them, and copies or downloads XML files. getDefaultCacheLocation,
 * createCacheLocation and getDefaultUserSettingsFile all start from getAppDataLocation, so they
 * share its fallback order. The file-creating helpers return a bool and hand back an open
 * FileStream through an out parameter, which the caller must close. Names supplied by callers pass
 * through fixNameToFileFriendly before they become path parts. The creating, copying and
 * downloading methods catch exceptions and report failure as false.
 */
using System;
using System.Web;
using System.IO;
using IBM.Data.Tools.Config;
using IBM.Data.DB2;
using IBM.Data.Tools.db2vutlx;
using System.Xml;


namespace IBM.Data.Tools.Config
{
    /// <summary>
    /// Holds only static helpers; the constructor sets no state.
    /// </summary>
    public class FileUtil
    {
        public FileUtil() { }

        
        /// <summary>
        /// Tries APPDATA first, then USERPROFILE plus the Application Data folder, then SystemDrive
        /// plus the Documents and Settings path for the current user; if all three are unset, it
        /// returns whatever SystemDrive gave, null or empty.
        /// </summary>
        public static string getAppDataLocation()
        {
            string cacheLocation;
            cacheLocation = System.Environment.GetEnvironmentVariable(CacheLocation.APPDATA.ToString());
          
           // Null and empty both count as unset; String.Empty.Equals(null) is false, so the
           // separate null test is what catches a missing variable.
           if (String.Empty.Equals(cacheLocation) || cacheLocation == null)
            {
                cacheLocation = System.Environment.GetEnvironmentVariable(CacheLocation.USERPROFILE.ToString());
                if (!String.Empty.Equals(cacheLocation) && cacheLocation != null)
                {
                    cacheLocation += "\\Application Data";
                }
                else
                {
                    cacheLocation = System.Environment.GetEnvironmentVariable(CacheLocation.SystemDrive.ToString());
                    if (!String.Empty.Equals(cacheLocation) && cacheLocation != null)
                    {
                        cacheLocation = cacheLocation + "\\Documents and Settings\\" + System.Environment.UserName + "\\Application Data";
                    }
                }
            }
                    return cacheLocation;
                }

            
            /// <summary>
            /// A null or empty install location is returned unchanged, so callers must check the
            /// result before using it as a path.
            /// </summary>
            public static string getDefaultRegFileLocation(bool bWithFile)
            {
                string location;
                location = ToolsInstallLocator.GetInstallLocation();
                if (location != null)
                {
                    if (location.Length != 0)
                    {
                        if (bWithFile)
                        {
                            location += "\\tools\\vsnet2005\\AddinsReg.xml";
                        }
                        else
                        {
                            location += "\\tools\\vsnet2005";
                        }
                    }
                }
                return location;
            }
            
            /// <summary>
            /// Appends the fixed two-level cache subfolder to the app data folder, and the cache
            /// file name when bWithFile is true; a null or empty base is returned as is.
            /// </summary>
            public static string getDefaultCacheLocation(bool bWithFile)
            {
                string location;
                location = getAppDataLocation();
                if (location != null)
                {
                    if (location.Length != 0)
                    {
                        location = location + "\\Fabrikam\\vsnet2005";
                        if (bWithFile)
                        {
                            location += "\\userCache.xml";
                        }
                    }
                }
                return location;
            }

            /// <summary>
            /// Creates each level of the cache folder tree in turn, from the app data folder down;
            /// unlike the other creating helpers it catches nothing, so directory errors reach the
            /// caller.
            /// </summary>
            public static bool createCacheLocation(bool isRoutineSourceLocation, string connName)
            {
                String locationDir;
                locationDir = getAppDataLocation();
                // Without an app data folder there is nowhere to build the tree, so it reports
                // false before touching the disk.
                if (String.IsNullOrEmpty(locationDir))
                {
                    return false;
                }

                if (!Directory.Exists(locationDir))
                {
                    Directory.CreateDirectory(locationDir);
                }
                locationDir += "\\Fabrikam";
                if (!Directory.Exists(locationDir))
                {
                    Directory.CreateDirectory(locationDir);
                }
                locationDir += "\\vsnet2005";
                if (!Directory.Exists(locationDir))
                {
                    Directory.CreateDirectory(locationDir);
                }
                // Routine source files get a server_files folder and, when a connection name is
                // given, one subfolder per connection.
                if (isRoutineSourceLocation)
                {
                    locationDir += "\\server_files";
                    if (!Directory.Exists(locationDir))
                    {
                        Directory.CreateDirectory(locationDir);
                    }
                    if (TextHelper.HasText(connName))
                    {
                        // The connection name is made file-friendly first, so a name such as
                        // "db:main" becomes the folder "db_main".
                        fixNameToFileFriendly(ref connName);
                        locationDir = locationDir + "\\" + connName;

                        if (!Directory.Exists(locationDir))
                        {
                            Directory.CreateDirectory(locationDir);
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// If the cache location is null it concatenates as empty, leaving only the file name
            /// with a leading backslash.
            /// </summary>
            public static string getDefaultUserSettingsFile()
            {
                string location;
                location = getDefaultCacheLocation(false) +  "\\userOptions.xml";
                return location;
            }

            /// <summary>
            /// The return value says whether the element carries a version attribute at all;
            /// bExists says whether that version is below 2. For version "1.5" both are true; for
            /// "2" it returns true with bExists false.
            /// </summary>
            public static bool olderFileExists(string fileLocation, string xmlElement, out bool bExists)
            {
                bool olderExists;
                olderExists = false;
                bExists = false;

                if (xmlElement != null)
                {
                    if (xmlElement.Length != 0)
                    {
                        try
                        {
                            XmlDocument xmlDoc;
                            String location;
                            XmlNode node;
                            XmlAttribute attr;
                            decimal minVersion, actual;


                            xmlDoc = new XmlDocument();
                            // With no resolver, DTDs or entities the file refers to are not
                            // fetched while loading.
                            xmlDoc.XmlResolver = null;
                            xmlDoc.Load(fileLocation);
                            location = xmlElement;
                            node = xmlDoc.SelectSingleNode(location);
                            if (node != null)
                            {
                                if (node.Attributes != null)
                                {
                                    attr = node.Attributes[CacheElem.version.ToString()];
                                    if (attr != null)
                                    {
                                        minVersion = System.Convert.ToDecimal("2");
                                        // A non-numeric version throws here and the catch returns
                                        // false; bExists stays false because it is assigned only
                                        // after both conversions succeed.
                                        actual = System.Convert.ToDecimal(attr.Value);
                                        bExists = actual.CompareTo(minVersion) < 0;
                                        olderExists = true;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            olderExists = false;
                        }
                    }
                }
                return olderExists;
            }   

        /// <summary>
        /// Unlike createUniqueFile, the path is fixed by uniqueName and friendlyName, so a second
        /// call with the same names reopens and empties the same file rather than making a new one.
        /// </summary>
        public static bool createUniqueFileRoutine(string dirName, string friendlyName, string uniqueName,
                 string fileExtension, out FileStream fs)
        {
            bool ret = false;
            fs = null;
            try
            {
                if (!TextHelper.HasText(dirName))
                {
                    return false;
                }
                if (!TextHelper.HasText(friendlyName))
                {
                    return false;
                }
                if (!TextHelper.HasText(uniqueName))
                {
                    return false;
                }
                if (!TextHelper.HasText(fileExtension))
                {
                    return false;
                }
                if (!fixNameToFileFriendly(ref friendlyName))
                {
                    return false;
                }
                if (!fixNameToFileFriendly(ref uniqueName))
                {
                    return false;
                }
                // uniqueName becomes a subfolder of dirName, and the file is placed inside it.
                dirName = dirName + "\\" + uniqueName;
                if (!Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName);
                }
                string[] location = {dirName, "\\" , friendlyName , ".", fileExtension};
                if (File.Exists(String.Concat(location)))
                {
                    // An existing file is opened with Truncate, so its old contents are discarded
                    // before writing.
                    fs = File.Open(String.Concat(dirName, "\\", friendlyName, ".", fileExtension), FileMode.Truncate, FileAccess.Write, FileShare.Write);
                }
                else
                {
                    fs = File.Create(System.String.Concat(dirName,"\\", friendlyName, ".",fileExtension));
                }
                if (fs != null)
                {
                    ret = true;
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

            


        /// <summary>
        /// The file name is the object type name followed directly by the current file time, e.g. a
        /// type name then a long number, then the extension; calls in the same clock tick produce
        /// the same name.
        /// </summary>
        public static bool createUniqueFile(string dirName, ObjectType fileName, string fileExtension, out FileStream fs)
        {

                fs = null;

                bool ret;
                ret = false;
                try
                {
                    if (!TextHelper.HasText(dirName))
                    {
                        return false;
                    }

                    if (!TextHelper.HasText(fileExtension))
                    {
                        return false;
                    }
                    // ToFileTime gives the local time as 100-nanosecond intervals since 1601, so
                    // later calls give larger numbers.
                    string[] location = { dirName, "\\", fileName.ToString(), DateTime.Now.ToFileTime().ToString(), ".", fileExtension };
                    fs = File.Create(String.Concat(location));
                    if (fs != null)
                    {
                        ret = true;
                    }
                }
                catch
                {
                    ret = false;
                }
                return ret;
        }

        /// <summary>
        /// Here the timestamp names a new subfolder under dirName and the file keeps its friendly
        /// name inside it.
        /// </summary>
        public static bool createUniqueFile(string dirName, string friendlyName, string fileExtension, out FileStream fs)
        {
            fs = null;
            try
            {
                if (!TextHelper.HasText(dirName))
                {
                    return false;
                }
                if (!TextHelper.HasText(friendlyName))
                {
                    return false;
                }
                if (!TextHelper.HasText(fileExtension))
                {
                    return false;
                }
                if (!fixNameToFileFriendly(ref friendlyName))
                {
                    return false;
                }
                DateTime t = DateTime.Now;
                dirName = dirName + @"\" + t.ToFileTime();
                Directory.CreateDirectory(dirName);
                string[] strArray = { dirName, @"\", friendlyName, ".", fileExtension };
                fs = File.Create(string.Concat(strArray));
                return fs != null;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Same as the overload without a suffix, except a non-empty suffix is placed between the
        /// type name and the timestamp.
        /// </summary>
        public static bool createUniqueFile(string dirName, ObjectType fileName, string fileExtension, string fileNameSuffix, out FileStream fs)
        {
            fs = null;
            try
            {
                if (!TextHelper.HasText(dirName))
                {
                    return false;
                }
                if (!TextHelper.HasText(fileExtension))
                {
                    return false;
                }
                DateTime t = DateTime.Now;
                String f = "";
                if (!TextHelper.HasText(fileNameSuffix))
                {
                    string[] location = { dirName, "\\", fileName.ToString(), t.ToFileTime().ToString(), ".", fileExtension };
                    f = String.Concat(location);
                }
                else
                {
                    string[] location = { dirName, "\\", fileName.ToString(), fileNameSuffix, t.ToFileTime().ToString(), ".", fileExtension };
                    f = String.Concat(location);
                }
                fs = File.Create(f);
                return fs != null;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Turns a timestamped path into its plain form and copies it there: "dir\proc_ts_123.sql"
        /// splits into "dir\proc_ts_123" and ".sql", cutting at the last "_ts_" gives "dir\proc",
        /// and the file is copied to "dir\proc.sql".
        /// </summary>
        public static bool CreateCopy(ref string sourceFile)
        {
            int pos;
            pos = 0;
            try
            {
                string file, suffix, copyLocation;
                bool bSuccess;
                bSuccess = false;
                if (!TextHelper.HasText(sourceFile))
                {
                    return bSuccess;
                }
                pos = sourceFile.LastIndexOf(".");
                // A dot at position 0 or no dot at all leaves no base name, so nothing is copied.
                if (pos <= 0)
                {
                    return bSuccess;
                }

                    file = sourceFile.Substring(0, pos);
                    suffix = sourceFile.Substring(pos, sourceFile.Length - pos);
                    if (!TextHelper.HasText(file))
                    {
                        return bSuccess;
                    }
                    pos = file.LastIndexOf("_ts_");
                    // Only names that contain "_ts_" after at least one character are handled;
                    // others return false.
                    if (pos <= 0)
                    {
                        return bSuccess;
                    }
                    copyLocation = file.Substring(0, pos);
                    if (!TextHelper.HasText(copyLocation))
                    {
                        return bSuccess;
                    }
                    if (!TextHelper.HasText(suffix))
                    {
                        return bSuccess;
                    }
                    // Any existing target is deleted before the overwriting copy.
                    if (File.Exists(copyLocation + suffix))
                    {
                        File.Delete(copyLocation + suffix);
                    }
                    File.Copy(sourceFile, copyLocation + suffix, true);
                    // On success the ref argument is changed to the new path, so the caller
                    // continues with the copy.
                    sourceFile = copyLocation + suffix;
                    bSuccess = true;
                    return bSuccess;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Replaces characters that are not allowed or awkward in Windows file names with
        /// underscores; a null value throws inside the try, so it returns false and val stays null.
        /// </summary>
        public static bool fixNameToFileFriendly(ref string val)
        {
            bool bSuccess = false;
            try
            {
                val = val.Replace(":", "_");
                val = val.Replace("/", "_");
                val = val.Replace("?", "_");
                val = val.Replace("&", "_");
                val = val.Replace("\\", "_");
                val = val.Replace("*", "_");
                val = val.Replace("\"", "_");
                val = val.Replace("<", "_");
                val = val.Replace(">", "_");
                val = val.Replace("#", "_");
                val = val.Replace("%", "_");
                bSuccess = true;
            }
            catch
            {
                bSuccess = false; 
            }
            return bSuccess;
        }

        /// <summary>
        /// Also replaces dots and spaces, so "my proc.v1" becomes "my_proc_v1", where
        /// fixNameToFileFriendly would give "my proc.v1".
        /// </summary>
        public static bool fixNameToFileFriendlyCodeGen(ref string val)
        {
            bool bSuccess = false;
            try
            {
                val = val.Replace(":", "_");
                val = val.Replace("/", "_");
                val = val.Replace("?", "_");
                val = val.Replace("&", "_");
                val = val.Replace("\\", "_");
                val = val.Replace("*", "_");
                val = val.Replace("\"", "_");
                val = val.Replace("<", "_");
                val = val.Replace(">", "_");
                val = val.Replace("#", "_");
                val = val.Replace("%", "_");
                val = val.Replace(".", "_");
                val = val.Replace(" ", "_");
                bSuccess = true;
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Reads the root element of the XML at url and writes it as text into fileName; any
        /// exception's message is returned through errorMessage.
        /// </summary>
        public static bool createXmlFileFromURL(string url, string fileName, out string errorMessage)
        {
            bool bSuccess;
            errorMessage = null;
            bSuccess = false;
            XmlTextReader reader = null;
            FileStream fs = null;
            try
            {
                if (!TextHelper.HasText(url))
                {
                    return bSuccess;
                }
                String contents;
                StreamWriter sw;
                if (!TextHelper.HasText(fileName))
                {
                    return bSuccess;
                }

                reader = new XmlTextReader(url);
                // DTDs in the source are skipped instead of processed.
                reader.DtdProcessing = DtdProcessing.Ignore;
                // MoveToContent skips the declaration, comments and whitespace, so ReadOuterXml
                // returns the root element with its contents.
                reader.MoveToContent();
                contents = reader.ReadOuterXml();
                if (!TextHelper.HasText(contents))
                {
                    return bSuccess;
                }
                // Truncate needs the target file to exist already; if it does not, the exception
                // is caught and its message reported.
                fs = new FileStream(fileName, FileMode.Truncate);
                sw = new StreamWriter(fs);
                sw.Write(contents);
                sw.Flush();
                sw.Close();
                fs.Close();
                bSuccess = true;
            }
            catch(Exception e)
            {
                errorMessage = e.Message;
                bSuccess = false;
            }
            finally
            {
                // Closing again in finally covers the early returns and the exception path;
                // calling Close on a stream already closed has no further effect.
                if (reader != null)
                    reader.Close();
                if (fs != null)
                    fs.Close();
            }
            return bSuccess;
        }



    }
}
