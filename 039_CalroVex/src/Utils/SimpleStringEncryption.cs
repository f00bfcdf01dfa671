using System;
using System.IO;
using System.Security.Cryptography;

namespace CalroVex.Utils
{
    /// <summary>
    /// AES with a caller-supplied key and IV, using the provider's default mode and padding. The
    /// key must be 16, 24 or 32 bytes. The same key and IV must be passed to Decrypt.
    /// </summary>
    public static class SimpleStringEncryption
    {
        /// <summary>
        /// Encrypts a string using AES encryption.
        /// </summary>
        /// <param name="plainText">String to be encrypted.</param>
        /// <param name="Key">Data buffer for 32-byte (or 24 or 16) key.</param>
        /// <param name="IV">Data buffer for initialization vector (IV).</param>
        /// <returns>An encrypted byte array</returns>
        public static byte[] Encrypt(string plainText, byte[] Key, byte[] IV)
        {
            // An empty string is rejected like null, with ArgumentNullException.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            // Declare the stream used to encrypt to an in memory
            // array of bytes.
            byte[] encrypted;

            // Create an AesCryptoServiceProvider object
            // with the specified key and IV.
            using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
            {
                // Key size is taken from the key length, so 32 bytes gives 256 bits. A length AES
                // does not accept is rejected here with CryptographicException.
                aesAlg.KeySize = Key.Length * 8;
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create a encrytor to perform the stream transform.
                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for encryption.
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }
                        // Read only after the writer is disposed. Disposing flushes the
                        // CryptoStream and writes the final padded block. A MemoryStream still
                        // allows ToArray after it is closed.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }
            return encrypted;
        }

        /// <summary>
        /// Decrypts a string using AES encryption.
        /// </summary>
        /// <param name="cipherText">Bytes to be decrypted.</param>
        /// <param name="Key">Data buffer for 32-byte (or 24 or 16) key.</param>
        /// <param name="IV">Data buffer for initialization vector (IV).</param>
        /// <returns></returns>
        public static string Decrypt(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // An empty array is rejected like null, with ArgumentNullException.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            // Declare the string used to hold
            // the decrypted text.
            string decryptedText = null;

            // Create an AesCryptoServiceProvider object
            // with the specified key and IV.
            using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
            {
                //Add secret key and iv
                aesAlg.Key = Key;
                // Assigning Key also sets the key size from its length.
                aesAlg.IV = IV;

                // Create a decrytor to perform the stream transform.
                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    // A wrong key or IV, or damaged data, usually shows up as a
                    // CryptographicException about padding during ReadToEnd.
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            decryptedText = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            return decryptedText;
        }
    }
}
