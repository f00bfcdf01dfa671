using System;

using System.IO;

using System.Security.Cryptography;



namespace CalroVex.Common.Guardian
{


        /// <summary>
        /// Symmetric AES helpers: the same Key and IV must be passed to Decrypt as were used in
        /// Encrypt, or the padding check fails on read.
        /// </summary>
        internal static class SimpleStringEncryption
        {

                /// <summary>

                /// Encrypts a string using an AES algorithm with a provided Key and IV byte array.

                /// </summary>
                /// <param name="plainText">The text to encrypt</param>
                /// <returns>Returns an encrypted byte array.</returns>
                public static byte[] Encrypt(string plainText, byte[] Key, byte[] IV)
                {



                        // An empty string is rejected along with null, so every ciphertext
                        // produced here holds at least one padded block.
                        if (plainText == null || plainText.Length <= 0)

                        {

                                throw new ArgumentNullException("plainText");

                        }

                        if (Key == null || Key.Length == 0)

                        {

                                throw new ArgumentNullException("Key");

                        }

                        if (IV == null || IV.Length == 0)

                        {

                                throw new ArgumentNullException("IV");

                        }



                        byte[] encryptedBytes = null;



                        using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())

                        {

                                // KeySize is derived from the byte length, e.g. 32 bytes gives 256
                                // bits; a length AES does not support throws here.
                                aes.KeySize = Key.Length * 8;

                                aes.Key = Key;

                                aes.IV = IV;



                                // Create a encryptor to perform the stream transform.

                                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);



                                // Create the streams used for encryption.

                                using (MemoryStream ms = new MemoryStream())

                                {

                                        // Disposing the CryptoStream writes the final padded
                                        // block, so the ciphertext is complete only after the
                                        // writer and this stream close.
                                        using (CryptoStream cryptoStream = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))

                                        {

                                                // StreamWriter uses UTF-8 without a byte order mark
                                                // by default; Decrypt relies on StreamReader reading
                                                // the same encoding.
                                                using (StreamWriter sw = new StreamWriter(cryptoStream))

                                                {

                                                        sw.Write(plainText);

                                                }

                                                // Read after the writer is disposed, which has
                                                // already flushed and finalized the CryptoStream;
                                                // reading inside the writer block would return
                                                // truncated output.
                                                encryptedBytes = ms.ToArray();

                                        }

                                }
                        }



                        return encryptedBytes;
                }

                /// <summary>
                /// Decrypts a byte array using an AES algorithm with a provided Key and IV byte array.
                /// </summary>
                  /// <param name="cipherText">The text to decrypt</param>
                /// <returns>Returns a plain text string</returns>
                public static string Decrypt(byte[] cipherText, byte[] Key, byte[] IV)
                {
			// Only null or zero-length input is rejected here; a wrong key, IV or truncated data
			// throws CryptographicException while reading.
			if (cipherText == null || cipherText.Length == 0)
                        {
                                throw new ArgumentNullException("cipherText");
                        }
                        if (Key == null || Key.Length == 0)
                        {
                                throw new ArgumentNullException("Key");
                        }

                        if (IV == null || IV.Length == 0)
                        {
                                throw new ArgumentNullException("IV");
                        }
                        
			// Declare the string used to hold the decrypted text.
                        string plainText = null;

                        // Create an AES object
                        // with the specified key and IV.
                        using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
                        {
                                // KeySize is not set explicitly; assigning Key sets it from the
                                // array length.
                                aes.Key = Key;
                                aes.IV = IV;

                                // Create a decrytor to perform the stream transform.
                                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                                // Create the streams used for decryption.
                                using (MemoryStream ms = new MemoryStream(cipherText))
                                {
                                        using (CryptoStream cryptoStream = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                                        {
                                                using (StreamReader sr = new StreamReader(cryptoStream))
                                                {

                                                        // Read the decrypted bytes from the decrypting stream
                                                        // and place them in a string.

                                                        plainText = sr.ReadToEnd();
                                                }
                                        }
                                }
                        }
                        return plainText;
                }
	
        }

}
