/*
 * Encrypts and decrypts strings and byte arrays with DES, using one shared static key and vector.
 * EncryptToFile turns text into UTF-16 bytes and writes them through the shared Provider's
 * encryptor into a file. DecryptFromFile reads such a file back with the same encoding.
 * EncryptBytes and DecryptBytes form a separate pair: each builds its own DES instance in ECB mode
 * with PKCS7 padding, so their output does not match the file format, which uses Provider's own
 * mode settings. ConvertStringToBytes narrows each char to one byte before handing the bytes to
 * EncryptBytes.
 */
using System;
using System.Data;
using System.Text;
using System.IO;

using System.Windows.Forms;
using System.Security.Cryptography;

namespace IBM.Data.Tools.Config
{
    // Class used to encrypt and decrypt cached values
    public class DesCipher
    {
        /// <summary>
        /// The file methods share this instance. They pass Key and InitVector explicitly but keep
        /// this instance's Mode and Padding, so changing those settings changes how files are
        /// written and read.
        /// </summary>
        public static DESCryptoServiceProvider
            Provider = new DESCryptoServiceProvider ();

        // 8 byte, 64 bit placeholder key and vector
        public static byte[]
            Key = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF },
                InitVector = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

        // Generate a byte[]
        public static byte[] ToUnicodeBytes(string text)
        {
            // Convert password to byte
            UnicodeEncoding
                encoding = new UnicodeEncoding ();
            // UnicodeEncoding is UTF-16 little-endian and GetBytes adds no byte order mark, so
            // "ab" gives four bytes. DecryptFromFile must read with the same encoding.
            return encoding.GetBytes (text);
        }

        // Save a encrypted password in file
        public static bool EncryptToFile(string fileName,
                                         string text)
        {
            bool
                result = false;

            // A null or empty name or text returns false without touching the file system.
            if (fileName != null && text != null && fileName.Length != 0 && text.Length != 0)
            {
                try
                {
                    // FileMode.Create truncates an existing file, so a previous value is replaced
                    // rather than appended to.
                    FileStream
                        fileStream = new FileStream (fileName, FileMode.Create, FileAccess.Write);

                    byte[]
                        bytes = ToUnicodeBytes (text);
                    ICryptoTransform
                        encryptor = Provider.CreateEncryptor (Key, InitVector);

                    CryptoStream
                        cryptoStream = new CryptoStream (fileStream, encryptor, CryptoStreamMode.Write);

                    // Encrypt
                    cryptoStream.Write (bytes, 0, bytes.Length);
                    // Close writes the final padded block and also closes fileStream; without it
                    // the last block would be missing from the file.
                    cryptoStream.Close ();

                    result = true;
                }
                catch
                {
                    result = false;
                }

            }

            return result;
        }

        public static bool DecryptFromFile(string fileName,
                                           out string text)
        {
            bool
                result = false;
            // An out parameter must be assigned on every path, and this one stays null when the
            // name is empty or reading fails.
            text = null;
            if (fileName != null && fileName.Length != 0)
            {
                try
                {
                    using (FileStream
                        fileStream = new FileStream (fileName, FileMode.Open, FileAccess.Read))
                    {
                        ICryptoTransform
                            decryptor = Provider.CreateDecryptor (Key, InitVector);
                        CryptoStream
                            cryptoStream = new CryptoStream (fileStream, decryptor, CryptoStreamMode.Read);
                        StreamReader
                            reader = new StreamReader (cryptoStream, new UnicodeEncoding ());

                        // A wrong key, wrong vector or corrupted file can throw here, and the
                        // catch turns that into false.
                        text = reader.ReadToEnd ();
                        result = true;
                    }
                }
                catch
                {
                    result = false;
                }
            }
            return result;
        }

        public static bool EncryptBytes(byte[] data,
                                        out byte[] encrypted)
        {
            bool
                result = false;
            encrypted = null;
            try
            {
                //The key used in encryption and decryption
                SymmetricAlgorithm
                    algorithm = new DESCryptoServiceProvider ();

                // 8 byte, 64 bit
                byte[]
                    key = Key,
                    vector = InitVector;

                algorithm.Key = key;
                algorithm.IV = vector;
                // ECB encrypts each 8-byte block on its own and ignores the IV set above. PKCS7
                // always adds padding, so 5 input bytes give 8 output bytes and 8 give 16.
                algorithm.Mode = CipherMode.ECB;
                algorithm.Padding = PaddingMode.PKCS7;

                ICryptoTransform
                    encryptor = algorithm.CreateEncryptor (key, vector);

                // A null data throws here, and the catch returns false with encrypted still null.
                encrypted = encryptor.TransformFinalBlock (data, 0, data.GetLength (0));

                if (encrypted != null)
                {
                    // Return value
                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Reverses EncryptBytes with the same ECB and PKCS7 settings. This method has no catch, so
        /// bad data or a length that is not a multiple of 8 throws to the caller.
        /// </summary>
        public static void DecryptBytes(byte[] data,
                                        out byte[] decrypted)
        {
            //The key used in encryption and decryption
            System.Security.Cryptography.SymmetricAlgorithm
                algorithm = new DESCryptoServiceProvider ();

            // 8 byte, 64 bit
            byte[]
                key = Key,
                vector = InitVector;

            algorithm.Key = key;
            algorithm.IV = vector;
            algorithm.Mode = CipherMode.ECB;
            algorithm.Padding = PaddingMode.PKCS7;

            System.Security.Cryptography.ICryptoTransform
                decryptor = algorithm.CreateDecryptor (key, vector);

            decrypted = decryptor.TransformFinalBlock (data, 0, data.Length);
        }

        // Convert a string to bytes and encrypt them
        public static bool ConvertStringToBytes(string text,
                                                out byte[] encrypted)
        {
            bool
                result = false;

            // One byte per char, not two as in ToUnicodeBytes, so "abc" gives 3 bytes and then an
            // 8-byte ciphertext.
            byte[]
                bytes = new byte[text == null ? 0 : text.Length];
            encrypted = null;
            try
            {
                if (TextHelper.HasText (text) == true)
                {
                    for (int
                                index = 0;
                            index < text.Length;
                            index++)
                    {
                        // Convert.ToByte throws OverflowException for any char above 255, and the
                        // catch turns that into false. Chars up to 255 map to their code value.
                        bytes [index] = System.Convert.ToByte (text [index]);
                    }

                    if (EncryptBytes (bytes, out encrypted) == true)
                    {
                        // On success
                        result = true;
                    }
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
