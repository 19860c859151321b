/*
 * Encrypts and decrypts stored passwords with Triple-DES, reading the key from configuration on
 * every call; Encrypt writes the random IV ahead of the cipher text and DecryptPassword reads it
 * back from there.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.Lib.util
{
    /// <summary>
    /// Triple-DES for stored passwords: base64 text of an 8-byte IV followed by the CBC cipher
    /// text of the UTF-8 password. The key is the PasswordEncryptionKey setting (base64 of 16 or 24 bytes).
    /// </summary>
    public static class TripleDESHelper
    {
        private static byte[] Key()
        {
            string key = GUIConfiguration.getInstance().getString("PasswordEncryptionKey", string.Empty);
            // An absent setting is reported here rather than used as an empty key; a value that is
            // not base64 makes FromBase64String throw.
            if (key.Length == 0)
                throw new InvalidOperationException("The PasswordEncryptionKey setting is missing.");
            return Convert.FromBase64String(key);
        }

        public static string DecryptPassword(string encrypted)
        {
            byte[] data = Convert.FromBase64String(encrypted);
            using (TripleDES des = TripleDES.Create())
            {
                des.Key = Key();
                byte[] iv = new byte[8];
                // The first 8 bytes are the IV that Encrypt wrote and the rest is cipher text, so
                // input shorter than 8 bytes fails at this copy.
                Array.Copy(data, iv, 8);
                des.IV = iv;
                using (ICryptoTransform t = des.CreateDecryptor())
                    return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 8, data.Length - 8));
            }
        }

        internal static string Encrypt(string plain)
        {
            using (TripleDES des = TripleDES.Create())
            {
                des.Key = Key();
                // A fresh IV on each call makes the same password encrypt to different text each
                // time.
                des.GenerateIV();
                byte[] text = Encoding.UTF8.GetBytes(plain);
                using (ICryptoTransform t = des.CreateEncryptor())
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(des.IV, 0, 8);
                    byte[] cipher = t.TransformFinalBlock(text, 0, text.Length);
                    ms.Write(cipher, 0, cipher.Length);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }
    }
}
