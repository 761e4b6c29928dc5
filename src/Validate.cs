/*
 * Checks a fixed token by decrypting it with DES and comparing the plaintext with an expected
 * string. The encryptor Base64-encodes the ciphertext, slips eight random characters into it and
 * escapes '+' as "%2B". The decryptor undoes those steps in reverse order before decrypting, so
 * both must keep the same key/IV padding and insertion positions.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Ixmeria.Validate
{
    public class Validate
    {
        private static string Key = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private static string Str = "1b14c5dc99db09c907d2735f0ec09c838d4ab2351d578320";
        private static byte[] Keys = new byte[8] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        public static bool ValidateVersion()
        {
            // A decryption failure yields null and a short token yields "", and neither matches,
            // so the result is false.
            if (DESDecrypt("UEpAF[gLrE1]caWYkHGbYJ1zf9dx4A==", "1b14c5dc", "07d2735f") == "IxmeriaCMS")
            {
                return true;
            }
            else
                return false;
        }

        private static string DESEncrypt(string encryptStr, string key, string IV)
        {
            // Padding and then cutting to eight characters gives DES its 8-byte key and IV; for
            // example, "abc" becomes "abc12345". Multibyte UTF-8 characters would give more than
            // eight bytes.
            key = key + "12345678";
            IV = IV + "12345678";

            key = key.Substring(0, 8);
            IV = IV.Substring(0, 8);

            SymmetricAlgorithm des = new DESCryptoServiceProvider();
            des.Key = Encoding.UTF8.GetBytes(key);
            des.IV = Encoding.UTF8.GetBytes(IV);
            ICryptoTransform desencrypt = des.CreateEncryptor();
            byte[] bytes = Encoding.UTF8.GetBytes(encryptStr);
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, desencrypt, CryptoStreamMode.Write);
            cStream.Write(bytes, 0, bytes.Length);
            cStream.FlushFinalBlock();
            cStream.Close();
            string result = Convert.ToBase64String(mStream.ToArray());

            Random rd = new Random();
            for (int i = 0; i < 8; i++)
            {
                // Codes 65 to 100 give characters 'A' through 'd'.
                int num = rd.Next(36);
                char ch = Convert.ToChar(num + 65);
                // Each pass inserts at 2i+1 in the growing string, so the extra characters end up
                // at the odd indexes 1, 3, …, 15.
                result = result.Substring(0, 2 * i + 1) + ch.ToString() + result.Substring(2 * i + 1);
            }

            // This escaping happens after insertion, so decryption must unescape before removing
            // characters.
            return result.Replace("+", "%2B");
        }

        private static string DESDecrypt(string encryptedValue, string key, string IV)
        {
            string newEncryptedValue = encryptedValue.Replace("%2B", "+");

            // Fewer than 16 characters cannot hold the eight inserted characters plus their
            // neighbours.
            if (newEncryptedValue.Length < 16)
            {
                return "";
            }
            else
            {
                for (int j = 0; j < 8; j++)
                {
                    // Removing index j+1 on each pass removes the odd-index insertions, because
                    // every earlier removal shifts the next one left by one.
                    newEncryptedValue = newEncryptedValue.Substring(0, j + 1) + newEncryptedValue.Substring(j + 2);
                }
                encryptedValue = newEncryptedValue;



                key = key + "12345678";
                IV = IV + "12345678";

                key = key.Substring(0, 8);
                IV = IV.Substring(0, 8);

                try
                {
                    SymmetricAlgorithm des = new DESCryptoServiceProvider();
                    des.Key = Encoding.UTF8.GetBytes(key);
                    des.IV = Encoding.UTF8.GetBytes(IV);
                    ICryptoTransform desencrypt = des.CreateDecryptor();
                    byte[] bytes = Convert.FromBase64String(encryptedValue);
                    MemoryStream mStream = new MemoryStream();
                    CryptoStream cStream = new CryptoStream(mStream, desencrypt, CryptoStreamMode.Write);
                    cStream.Write(bytes, 0, bytes.Length);
                    cStream.FlushFinalBlock();
                    cStream.Close();
                    return Encoding.UTF8.GetString(mStream.ToArray());
                }
                catch (System.Exception)
                {
                    // Invalid Base64, a wrong key or bad padding ends here.
                    return null;
                }
            }
        }
    }
}
