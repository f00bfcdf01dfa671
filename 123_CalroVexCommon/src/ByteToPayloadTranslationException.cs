using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur when attempting to translate a message
    /// from bytes into a payload.
    /// </summary>    
    public class ByteToPayloadTranslationException : System.Exception
    {
        /// <summary>
        /// Default constructor for the ByteToPayloadTranslationException class.
        /// </summary>
        public ByteToPayloadTranslationException()
        {
        }

        /// <summary>
        /// Constructor for the ByteToPayloadTranslationException
        /// initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public ByteToPayloadTranslationException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Constructor for the ByteToPayloadTranslationException
        /// initialized with an error message and inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="inner">Inner exception.</param>
        public ByteToPayloadTranslationException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
