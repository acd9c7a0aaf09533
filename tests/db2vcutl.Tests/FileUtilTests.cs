/*
 * Tests FileUtil's file-system helpers: locations built from environment variables, the per-server
 * cache folder, unique file creation, copying of time-stamped files, name sanitizing, the version
 * check of XML files and copying XML from a URL. The first test changes process-wide environment
 * variables and resets APPDATA, USERPROFILE and DB2PATH in finally. The other tests work in the
 * folder returned by Env.AppData().
 */
using System;
using System.IO;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class FileUtilTests
    {
        [Fact]
        public void FindsLocationsInTheEnvironment()
        {
            string appData = Environment.GetEnvironmentVariable("APPDATA"), profile = Environment.GetEnvironmentVariable("USERPROFILE");
            try
            {
                Environment.SetEnvironmentVariable("APPDATA", "C:\\AppData");
                // With true, the cache location is the full path of userCache.xml under APPDATA.
                // The user settings file sits in the same folder.
                Assert.Equal("C:\\AppData\\Fabrikam\\vsnet2005\\userCache.xml", FileUtil.getDefaultCacheLocation(true));
                Assert.Equal("C:\\AppData\\Fabrikam\\vsnet2005\\userOptions.xml", FileUtil.getDefaultUserSettingsFile());
                // With APPDATA empty, the location falls back to USERPROFILE plus Application
                // Data. With neither variable, it is built from SystemDrive, Documents and
                // Settings and the user name.
                Environment.SetEnvironmentVariable("APPDATA", "");
                Environment.SetEnvironmentVariable("USERPROFILE", "C:\\Users\\me");
                Assert.Equal("C:\\Users\\me\\Application Data", FileUtil.getAppDataLocation());
                Environment.SetEnvironmentVariable("USERPROFILE", null);
                Environment.SetEnvironmentVariable("SystemDrive", "D:");
                Assert.Equal("D:\\Documents and Settings\\" + Environment.UserName + "\\Application Data", FileUtil.getAppDataLocation());
                Environment.SetEnvironmentVariable("SystemDrive", null);
                // createCacheLocation with false and a null server returns false.
                Assert.False(FileUtil.createCacheLocation(false, null));
                Environment.SetEnvironmentVariable("DB2PATH", "C:\\SQLLIB");
                // The registration location is built from DB2PATH, the variable
                // ToolsInstallLocator reads. true gives the file and false its folder.
                Assert.Equal("C:\\SQLLIB\\tools\\vsnet2005\\AddinsReg.xml", FileUtil.getDefaultRegFileLocation(true));
                Assert.Equal("C:\\SQLLIB\\tools\\vsnet2005", FileUtil.getDefaultRegFileLocation(false));
            }
            finally
            {
                Environment.SetEnvironmentVariable("APPDATA", appData);
                Environment.SetEnvironmentVariable("USERPROFILE", profile);
                Environment.SetEnvironmentVariable("DB2PATH", null);
            }
        }

        [Fact]
        public void CreatesTheCacheFolderAndUniqueFiles()
        {
            string appData = Env.AppData();
            // The server name host:50000/db becomes the folder host_50000_db under server_files,
            // with ':' and '/' replaced by '_'.
            Assert.True(FileUtil.createCacheLocation(true, "host:50000/db"));
            string dir = Path.Combine(appData, "Fabrikam", "vsnet2005", "server_files", "host_50000_db");
            Assert.True(Directory.Exists(dir));

            FileStream fs;
            // The routine file goes in a subfolder named after the id with ':' replaced (SQL_1),
            // and its name is the routine name plus the extension.
            Assert.True(FileUtil.createUniqueFileRoutine(dir, "SCHEMA.PROC", "SQL:1", "sql", out fs));
            fs.WriteByte(1);
            fs.Close();
            // Creating it again truncates the existing file, so the byte written before is gone
            // and the length is 0.
            Assert.True(FileUtil.createUniqueFileRoutine(dir, "SCHEMA.PROC", "SQL:1", "sql", out fs));
            fs.Close();
            Assert.Equal(0, new FileInfo(Path.Combine(dir, "SQL_1", "SCHEMA.PROC.sql")).Length);
            // An empty routine name fails.
            Assert.False(FileUtil.createUniqueFileRoutine(dir, "", "SQL:1", "sql", out fs));

            // Type-based files start with the type's name, then the optional suffix. An empty
            // extension fails with and without the suffix.
            Assert.True(FileUtil.createUniqueFile(dir, ObjectType.TABLE, "xml", out fs));
            Assert.StartsWith("TABLE", Path.GetFileName(fs.Name));
            fs.Close();
            Assert.True(FileUtil.createUniqueFile(dir, ObjectType.VIEW, "xml", "_tmp", out fs));
            Assert.StartsWith("VIEW_tmp", Path.GetFileName(fs.Name));
            fs.Close();
            // A given name is made file-friendly, so "a/b" becomes a_b.txt.
            Assert.True(FileUtil.createUniqueFile(dir, "a/b", "txt", out fs));
            Assert.Equal("a_b.txt", Path.GetFileName(fs.Name));
            fs.Close();
            Assert.False(FileUtil.createUniqueFile(dir, ObjectType.TABLE, "", out fs));
            Assert.False(FileUtil.createUniqueFile(dir, ObjectType.TABLE, "", "_tmp", out fs));
        }

        [Fact]
        public void CopiesATimeStampedFile()
        {
            string dir = Env.AppData();
            // Copying proc_ts_123.sql gives proc.sql with the same contents, and source is
            // replaced by the new path.
            string source = Path.Combine(dir, "proc_ts_123.sql");
            File.WriteAllText(source, "body");
            Assert.True(FileUtil.CreateCopy(ref source));
            Assert.Equal(Path.Combine(dir, "proc.sql"), source);
            Assert.Equal("body", File.ReadAllText(source));
            // A second call on proc.sql, which has no time-stamp part, returns false.
            Assert.False(FileUtil.CreateCopy(ref source));
        }

        [Fact]
        public void MakesNamesFileFriendly()
        {
            // fixNameToFileFriendly replaces each of : / ? & \ * " < > # % with '_' and keeps dots
            // and spaces. The code-gen variant also replaces dots and spaces.
            string name = "a:b/c?d&e\\f*g\"h<i>j#k%l.m n";
            string codeGen = name;
            Assert.True(FileUtil.fixNameToFileFriendly(ref name));
            Assert.Equal("a_b_c_d_e_f_g_h_i_j_k_l.m n", name);
            Assert.True(FileUtil.fixNameToFileFriendlyCodeGen(ref codeGen));
            Assert.Equal("a_b_c_d_e_f_g_h_i_j_k_l_m_n", codeGen);
        }

        [Fact]
        public void ChecksVersionsAndCopiesXmlFromAUrl()
        {
            string dir = Env.AppData();
            string file = Path.Combine(dir, "cache.xml");
            bool older;
            File.WriteAllText(file, "<DATACONNECTIONS version='1.5'><DATACONNECTION/></DATACONNECTIONS>");
            // True when the file exists with the given root element. older is true for version 1.5
            // and false for version 2, and a different root or a missing file gives false.
            Assert.True(FileUtil.olderFileExists(file, "DATACONNECTIONS", out older));
            Assert.True(older);
            File.WriteAllText(file, "<DATACONNECTIONS version='2'/>");
            Assert.True(FileUtil.olderFileExists(file, "DATACONNECTIONS", out older));
            Assert.False(older);
            Assert.False(FileUtil.olderFileExists(file, "SERVERS", out older));
            Assert.False(FileUtil.olderFileExists(Path.Combine(dir, "none.xml"), "DATACONNECTIONS", out older));

            string target = Path.Combine(dir, "copy.xml"), error;
            File.WriteAllText(target, "old contents that are longer");
            // The file: URL is copied over the target, and none of its longer old contents may
            // remain. The XML is written anew, so the single quotes become double quotes and the
            // empty element ends in " />".
            Assert.True(FileUtil.createXmlFileFromURL(new Uri(file).AbsoluteUri, target, out error));
            Assert.Equal("<DATACONNECTIONS version=\"2\" />", File.ReadAllText(target));
            // This call, with a plain path and a target that does not exist yet, fails and sets
            // error.
            Assert.False(FileUtil.createXmlFileFromURL(file, Path.Combine(dir, "absent.xml"), out error));
            Assert.NotNull(error);
            File.WriteAllText(file, "<DATACONNECTIONS/>");
        }
    }
}
