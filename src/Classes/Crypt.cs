using System;
using System.Security.Cryptography;
using System.Text;

namespace ZC_Word_Plugin.Classes
{
    /// <summary>
    /// Symmetric encryption of a stored setting. The key is derived from the passphrase, salt, hash
    /// name and iterations; Decrypt undoes Encrypt only when given the same arguments.
    /// </summary>
    class Crypt
    {
        /// <summary>
        /// Returns the text encrypted with AES in CBC mode, as Base64. initVector must be 16 ASCII
        /// characters and keySize 128, 192 or 256.
        /// </summary>
        public string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using (ICryptoTransform encryptor = CreateCipher(passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector, keySize).CreateEncryptor())
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plainTextBytes, 0, plainTextBytes.Length));
            }
        }

        /// <summary>
        /// Throws when the text is not Base64 or was encrypted with other arguments.
        /// </summary>
        public string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
            using (ICryptoTransform decryptor = CreateCipher(passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector, keySize).CreateDecryptor())
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherTextBytes, 0, cipherTextBytes.Length));
            }
        }

        private static Aes CreateCipher(string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, Encoding.ASCII.GetBytes(saltValue), hashAlgorithm, passwordIterations);
            Aes cipher = Aes.Create();
            cipher.Mode = CipherMode.CBC;
            cipher.Key = password.GetBytes(keySize / 8);
            cipher.IV = Encoding.ASCII.GetBytes(initVector);
            return cipher;
        }
    }
}
