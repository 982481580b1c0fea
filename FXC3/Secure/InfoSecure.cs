/*
 * Encrypts short strings to Base64 with AES and decrypts them back. Both directions rebuild the
 * same key and IV from the configured secret and a salt, so a value decrypts only with the salt it
 * was encrypted with. A wrong salt gives an error or unreadable text.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FXC3.Secure
{
    /// <summary>
    /// Encrypts values that travel in links and request headers (AES, Base64 text), with a key
    /// derived from the "FXC3.SecureKey" setting and a salt (the user name, where one is given).
    /// </summary>
    public static class InfoSecure
    {
        private const string DefaultSalt = "FXC3.InfoSecure";

        public static string FXCEncrypt(string plainText, string salt = DefaultSalt)
        {
            using (var aes = CreateAes(salt))
            using (var enc = aes.CreateEncryptor())
            {
                var bytes = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(enc.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        /// <summary>
        /// Matches FXCEncrypt called without a salt.
        /// </summary>
        public static string FXCDecrypt(string cipherText)
        {
            return FXCDecrypt(cipherText, DefaultSalt);
        }

        public static string FXCDecrypt(string cipherText, string salt)
        {
            using (var aes = CreateAes(salt))
            using (var dec = aes.CreateDecryptor())
            {
                var bytes = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        private static Aes CreateAes(string salt)
        {
            var secret = ConfigurationManager.AppSettings["FXC3.SecureKey"] ?? string.Empty;
            // Rfc2898DeriveBytes rejects salts shorter than 8 bytes, so short salts are padded
            // with dots. For example, "bob" becomes "bob....." and a null salt becomes eight dots.
            var saltBytes = Encoding.UTF8.GetBytes((salt ?? string.Empty).PadRight(8, '.'));
            var aes = Aes.Create();
            using (var kdf = new Rfc2898DeriveBytes(secret, saltBytes, 10000))
            {
                // Key and IV come from consecutive output of one derivation: bytes 0–31 form the
                // 256-bit key and bytes 32–47 form the IV.
                aes.Key = kdf.GetBytes(32);
                aes.IV = kdf.GetBytes(16);
            }
            return aes;
        }
    }
}
