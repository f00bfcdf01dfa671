namespace CalroVex.ThermalDMCComponents
{
    using System;
    using System.Text;
    using System.Security.Cryptography;

    /// <summary>
    /// DESEncryption
    /// </summary>
    class DESEncryption
    {
        private string encryptKey = "ENCRYPTION_KEY_PLACEHOLDER";
        private TripleDESCryptoServiceProvider desProvidor;

        public string EncryptKey
        {
            set
            {
                if( this.encryptKey != value )
                {
                    this.encryptKey = value;
                    this.desProvidor = createDESProvidor( value );
                }
            }
        }

        /// <summary>
        /// DES Encryption Provider
        /// </summary>
        public TripleDESCryptoServiceProvider DESProvidor
        {
            get
            {
                if( this.desProvidor == null )
                    this.desProvidor = createDESProvidor( encryptKey );
                return this.desProvidor;
            }
        }

        public DESEncryption()
        {
        }

        public DESEncryption( string encryptKey )
        {
            this.EncryptKey = encryptKey;
        }

        /// <summary>
        /// Create Encryption key
        /// </summary>
        /// <param name="EncryptionKey"></param>
        /// <returns></returns>
        private static TripleDESCryptoServiceProvider createDESProvidor( string EncryptionKey )
        {
            // Create a new TripleDESCryptoServiceProvider object.
            var provider = new TripleDESCryptoServiceProvider();

            // Create the DES key based onthe encryption key
            // Create an MD5CryptoServiceProvider object for hashing
            var MD5 = new MD5CryptoServiceProvider();
            // Create a byte array representing your encryption key
            var inputKey = System.Text.Encoding.ASCII.GetBytes( EncryptionKey );
            // Create the DES key based on the inputKey
            provider.Key = MD5.ComputeHash( inputKey );

            // Set the mode of DES to Electronic Code Book
            provider.Mode = CipherMode.ECB;

            return provider;
        }// createDESProvidor

        public string EncryptString( string InputString )
        {
            // Create an ICryptoTransform that can be used to encrypt data.
            var trans = DESProvidor.CreateEncryptor();

            // Convert the input string to a byte[]
            var input = Encoding.UTF8.GetBytes( InputString );

            // Transform the specified region of bytes array to resultArray
            var resultArray = trans.TransformFinalBlock( input, 0, input.Length );
            trans.Dispose();

            // Return the encrypted data as a string (Use base64 encoding to prevent problems with unprintable characters.)
            return Convert.ToBase64String( resultArray );
        }

        /// <summary>
        /// Decrypt the string
        /// </summary>
        /// <param name="InputString"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Security", "CA5403:DoNotHardcodeGenerateKeyParameters", MessageId = "0", Justification = "This API requires a hardcoded key to be passed to it." )]
        public string DecryptString( string InputString )
        {
            try
            {
                // Create an ICryptoTransform that can be used to decrypt data.
                var trans = DESProvidor.CreateDecryptor();

                // Convert the base64 input string to a byte[]
                var input = Convert.FromBase64String( InputString );

                // Transform the specified region of bytes array to resultArray
                var resultArray = trans.TransformFinalBlock( input, 0, input.Length );
                trans.Dispose();

                // Return the decrypted data as a UTF-8 string
                return Encoding.UTF8.GetString( resultArray );
            }
            catch( CryptographicException ex )
            {
                throw new CryptographicException( "DecryptingString has failed", ex );
            }
        }
    }
}
