using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur on attempting to retrieve a msg translator
    /// that has not been registered with a TranslatorFactory.
    /// </summary>    
    public class TranslatorNotFoundException : System.Exception
    {
        /// <summary>
        /// Default constructor for the TranslatorNotFoundException class.
        /// </summary>
        public TranslatorNotFoundException()
        {
        }

        /// <summary>
        /// Constructor for the TranslatorNotFoundException class initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public TranslatorNotFoundException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Constructor for the TranslatorNotFoundException class
        /// initialized with an error message and an inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="inner">Inner exception.</param>
        public TranslatorNotFoundException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
