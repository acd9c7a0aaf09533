/*
 * Checks the round trip of passwords. ConnectionXmlSerializer takes them out of a connection
 * document into a separate text, DesCipher stores that text encrypted in a file and reads it back,
 * and TryUpdatePasswords puts them back. The SaveUserInfo option decides whether user names stay
 * in the document and whether passwords are kept at all.
 */
using System.IO;
using System.Text;
using System.Xml;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class PasswordCacheTests
    {
        /// <summary>
        /// c0 has no connection string, c1 has Password last, and c2 has a lower-case password
        /// mid-string and a DBPASSWORD containing ';'.
        /// </summary>
        const string Connections =
            "<DATACONNECTIONS>" +
            "<DATACONNECTION DBCONNNAME='c0' DBPASSWORD='p0'/>" +
            "<DATACONNECTION DBCONNNAME='c1' DBUSER='u1' DBPASSWORD='p1' DBCONNSTRING='database=A;Password=p1;user Id=u1'/>" +
            "<DATACONNECTION DBCONNNAME='c2' DBUSER='u2' DBPASSWORD='p;2' DBCONNSTRING='database=B;user Id=u2;password=p2;schema=S'/>" +
            "</DATACONNECTIONS>";

        static XmlDocument Load(bool saveUserInfo, out string passwords)
        {
            // bool.ToString gives "True" or "False" as the option value.
            Env.Options("<DBAccess><SaveUserInfo val='" + saveUserInfo + "'/></DBAccess>");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Connections);
            Assert.True(ConnectionXmlSerializer.TryLoadPasswordSettings(ref doc, out passwords));
            return doc;
        }

        [Fact]
        public void KeepsPasswordsInAnEncryptedFile()
        {
            string passwords;
            XmlDocument doc = Load(true, out passwords);
            XmlNode c1 = doc.SelectSingleNode("//DATACONNECTION[@DBCONNNAME='c1']");
            XmlNode c2 = doc.SelectSingleNode("//DATACONNECTION[@DBCONNNAME='c2']");
            Assert.Equal("", c1.Attributes["DBPASSWORD"].Value);
            // The password pair is removed wherever it sits and whatever its case, while the user
            // name stays.
            Assert.Equal("database=A;user Id=u1", c1.Attributes["DBCONNSTRING"].Value);
            Assert.Equal("database=B;user Id=u2;schema=S", c2.Attributes["DBCONNSTRING"].Value);
            Assert.Equal("u1", c1.Attributes["DBUSER"].Value);

            string file = Path.GetTempFileName();
            Assert.True(DesCipher.EncryptToFile(file, passwords));
            // The plain password must not appear in the file when it is read as UTF-16.
            Assert.DoesNotContain("p1", Encoding.Unicode.GetString(File.ReadAllBytes(file)));
            string read;
            Assert.True(DesCipher.DecryptFromFile(file, out read));
            Assert.Equal(passwords, read);
            // Encrypting over the existing file succeeds again.
            Assert.True(DesCipher.EncryptToFile(file, passwords));

            Assert.True(ConnectionXmlSerializer.TryUpdatePasswords(read, ref doc));
            Assert.Equal("p1", c1.Attributes["DBPASSWORD"].Value);
            // The password comes back appended to the end of the connection string, not at its old
            // place.
            Assert.Equal("database=A;user Id=u1;Password=p1", c1.Attributes["DBCONNSTRING"].Value);
            // A semicolon inside a password survives.
            Assert.Equal("p;2", c2.Attributes["DBPASSWORD"].Value);
            Assert.Equal("p0", doc.DocumentElement.FirstChild.Attributes["DBPASSWORD"].Value);
        }

        [Fact]
        public void DropsUserNamesWhenUserInfoIsNotSaved()
        {
            string passwords;
            XmlDocument doc = Load(false, out passwords);
            XmlNode c1 = doc.SelectSingleNode("//DATACONNECTION[@DBCONNNAME='c1']");
            Assert.DoesNotContain("p1", passwords);
            // The entry for c1 is its name, ';' and a newline, with nothing between them, so no
            // password is restored.
            Assert.Contains("c1;\n", passwords);
            Assert.Equal("", c1.Attributes["DBUSER"].Value);
            // User Id is also removed from connection strings.
            Assert.Equal("database=A", c1.Attributes["DBCONNSTRING"].Value);
            Assert.Equal("database=B;schema=S", doc.SelectSingleNode("//DATACONNECTION[@DBCONNNAME='c2']/@DBCONNSTRING").Value);

            Assert.True(ConnectionXmlSerializer.TryUpdatePasswords(passwords, ref doc));
            Assert.Equal("", c1.Attributes["DBPASSWORD"].Value);
            Assert.Equal("database=A", c1.Attributes["DBCONNSTRING"].Value);
        }

        [Fact]
        public void EncryptsAndDecryptsBytesOfAnyLength()
        {
            byte[] data = Encoding.ASCII.GetBytes("secret"), encrypted, decrypted;
            Assert.True(DesCipher.EncryptBytes(data, out encrypted));
            // Six bytes encrypt to one 8-byte block, and decryption returns the original six.
            Assert.Equal(8, encrypted.Length);
            DesCipher.DecryptBytes(encrypted, out decrypted);
            Assert.Equal(data, decrypted);
            Assert.True(DesCipher.ConvertStringToBytes("secret", out encrypted));
            Assert.Equal(8, encrypted.Length);
            Assert.False(DesCipher.ConvertStringToBytes(null, out encrypted));
        }
    }
}
