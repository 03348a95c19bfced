/*
 * Static helpers for key generation, MD5 hashing, RSA signing, reading volume serial numbers and
 * reversible DES encryption of strings. The MD5 methods turn text into bytes in different ways:
 * GetHash hashes UTF-16 bytes and returns Base64, while the other string overloads keep only each
 * char's low byte and return hex or raw bytes. StringEncrypt and StringDecrypt share the fixed key
 * and IV fields, and DecryptConnectionStringPassword calls StringDecrypt.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Management;

namespace Dalritor.Core.Cryptography
{
    /// <summary>
    /// Методы шифрования данных
    /// </summary>
    public static class CryptographyUtility
    {
        public static byte[] GenerateKey()
        {
            // Setting KeySize discards any key already generated, so reading Key afterwards
            // creates a new random 256-bit key, returned as 32 bytes.
            Rijndael rij = Rijndael.Create();
            rij.KeySize = 256;
            return rij.Key;
        }

        public static byte[] SignData(Assembly assembly, string keyFileName, string password, string data)
        {
            var path = Path.GetDirectoryName(assembly.Location);
            var keyPath = Path.Combine(path, keyFileName);

            var rsaByKeyFile = new RSACryptoServiceProvider();

            using (var file = new FileStream(keyPath, FileMode.Open))
            {
                var content = new byte[file.Length];
                file.Read(content, 0, content.Length);

                rsaByKeyFile.ImportCspBlob(content);
            }

            // ExportParameters(true) needs the imported blob to hold the private key. The text is
            // signed as its UTF-16 bytes, so a verifier must encode it the same way.
            return RsaHelper.HashAndSignBytes(Encoding.Unicode.GetBytes(data), rsaByKeyFile.ExportParameters(true));
        }

        public static string GetHash(string input)
        {
            MD5 md5Hash = MD5.Create();
            byte[] data = Encoding.Unicode.GetBytes(input);

            // An MD5 digest is 16 bytes, which Base64 turns into 24 characters ending in "==".
            return Convert.ToBase64String(md5Hash.ComputeHash(data));
        }

        public static string GetMd5Hash(string input)
        {
            var md5Hash = MD5.Create();
            var data = md5Hash.ComputeHash(StringToByteArray(input));

            var sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
                sBuilder.Append(data[i].ToString("x2"));

            return sBuilder.ToString();
        }
        #region GetHash
        public static string GetMd5Hash(byte[] input)
        {
            var md5Hash = MD5.Create();
            var data = md5Hash.ComputeHash(input);

            var sBuilder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
                sBuilder.Append(data[i].ToString("x2"));

            return sBuilder.ToString();
        }

        public static byte[] GetMd5HashBytes(string input)
        {
            return GetMd5HashBytes(StringToByteArray(input));
        }

        public static byte[] GetMd5HashBytes(byte[] input)
        {
            var md5Hash = MD5.Create();

            return md5Hash.ComputeHash(input);
        }

        private static byte[] StringToByteArray(string sourceString)
        {
            // Each char becomes one byte, and the cast keeps only the low 8 bits. So 'A' (0x41)
            // stays 0x41, but 'Я' (U+042F) becomes 0x2F, and different strings can map to the same
            // bytes.
            var b = new byte[sourceString.Length];

            var i = 0;
            foreach (var t in sourceString)
            {
                b[i] = (byte)t;
                i++;
            }

            return b;
        }
        #endregion

        public static string GetLogicalVolumeDiskInfo(string discLetter)
        {
            var disk =
                new ManagementObject(String.Format("Win32_LogicalDisk.DeviceId=\"{0}\"",
                                                                discLetter));
            disk.Get();
            return disk["VolumeSerialNumber"].ToString();
        }

        public static string GetSystemVolumeDiscInfo()
        {
            var systemDir = new DirectoryInfo(Environment.SystemDirectory);

            // Root.Name for the system folder looks like C:\. Removing the backslash gives C:, the
            // DeviceId form that GetLogicalVolumeDiskInfo puts into its WMI path.
            return GetLogicalVolumeDiskInfo(systemDir.Root.Name.Replace("\\", ""));
        }
        //Рассчетные параметры для DES-шифрования.
        private static byte[] _iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        // Any key that DES accepts (not weak or semi-weak) will do: it only encrypts passwords that the
        // program itself decrypts again in its own settings.
        private static byte[] _bKey = { 0x10, 0xA4, 0x3E, 0x89, 0x4D, 0xDC, 0x31, 0xB9 };


        /// <summary>
        /// Шифруем строковые данные
        /// </summary>
        public static string StringEncrypt(string textToEncrypt)
        {
            var inputByteArray = Encoding.Default.GetBytes(textToEncrypt);
            var provider = DES.Create();
            provider.IV = _iv;
            provider.Key = _bKey;
            string encryptedData;
            using (var ms = new MemoryStream())
            {
                var encrypt = provider.CreateEncryptor();
                // DES uses the library defaults of CBC mode and PKCS7 padding, so the output is
                // rounded up to whole 8-byte blocks. For example, 5 input bytes give 8 cipher
                // bytes (12 Base64 chars), and 8 input bytes give 16 because a full padding block
                // is added.
                var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                encryptedData = Convert.ToBase64String(ms.ToArray());
            }
            return encryptedData;
        }


        /// <summary> 

        /// Расшифровываем данные. 

        /// </summary> 

        /// <param name="textToDecrypt">Зашифрованная строка.</param>
        /// <returns>Расшифрованная строка.</returns>
        public static string StringDecrypt(string textToDecrypt)
        {
            var inputByteArray = Convert.FromBase64String(textToDecrypt);
            var errArray = new byte[inputByteArray.Length];
            string decryptedData;
            var provider = DES.Create();
            provider.IV = _iv;
            provider.Key = _bKey;
            using (var ms = new MemoryStream(inputByteArray))
            {
                var encrypt = provider.CreateDecryptor();
                var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Read);
                try
                {
                    // A wrong key or damaged data surfaces as a CryptographicException. It is
                    // rewrapped as FormatException, the same type that invalid Base64 raises
                    // above, so callers catch only one type.
                    cs.Read(errArray, 0, inputByteArray.Length);
                }
                catch (CryptographicException cryptEx)
                {
                    throw new FormatException("Decrypt password problem", cryptEx);
                }

                decryptedData = Encoding.Default.GetString(errArray);
                // The buffer is the size of the ciphertext, which padding makes longer than the
                // plaintext, so zero bytes are left after the text. They are stripped here, along
                // with any zero characters inside the text itself.
                decryptedData = decryptedData.Replace("\0", "");
            }
            return decryptedData;
        }

        public static string DecryptConnectionStringPassword(this string encryptedConnectionString)
        {
            var connectionStringBuilder = new SqlConnectionStringBuilder(encryptedConnectionString);

            if (encryptedConnectionString.Length > 0 && connectionStringBuilder.Password.Length > 0)
            {
                try
                {
                    // If the password is not valid Base64 or fails to decrypt, the FormatException
                    // is swallowed and the password is kept as it was. A plain-text password
                    // therefore passes through unchanged.
                    connectionStringBuilder.Password = StringDecrypt(connectionStringBuilder.Password);
                }
                catch (FormatException) { }
            }

            // The builder rebuilds the string, so keyword spelling and order may differ from the
            // input even when nothing was decrypted.
            return connectionStringBuilder.ToString();
        }
    }
}
