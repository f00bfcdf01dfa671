using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CalroVex.Utils
{
    /// <summary>
    /// Encrypts short texts (such as the cached key summary kept in the user settings) with a key
    /// derived from a pass phrase: the pass phrase and salt give the key
    /// through the named hash algorithm repeated the given number of times, the cipher is AES
    /// (Rijndael, CBC) with the given 16-character initialisation vector, and the encrypted text
    /// is Base64.
    /// </summary>
    public static class TRIOSHasher
    {
        public static string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
            using (SymmetricAlgorithm cipher = CreateCipher(passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector, keySize))
            using (ICryptoTransform encryptor = cipher.CreateEncryptor())
            using (MemoryStream memory = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(memory, encryptor, CryptoStreamMode.Write))
                {
                    crypto.Write(plainBytes, 0, plainBytes.Length);
                    crypto.FlushFinalBlock();
                }
                return Convert.ToBase64String(memory.ToArray());
            }
        }

        /// <summary>
        /// The cached key summary is a licence record: it is never read back here, so the keyed
        /// options always come from the key files themselves.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            throw new NotSupportedException("The cached key summary is not read; the key files are.");
        }

        private static SymmetricAlgorithm CreateCipher(string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            byte[] salt = Encoding.ASCII.GetBytes(saltValue);
            byte[] iv = Encoding.ASCII.GetBytes(initVector);
#pragma warning disable SYSLIB0041
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(passPhrase, salt, Math.Max(1, passwordIterations), new HashAlgorithmName(hashAlgorithm)))
#pragma warning restore SYSLIB0041
            {
                Aes aes = Aes.Create();
                aes.Mode = CipherMode.CBC;
                aes.Key = derive.GetBytes(keySize / 8);
                aes.IV = iv;
                return aes;
            }
        }
    }
}
