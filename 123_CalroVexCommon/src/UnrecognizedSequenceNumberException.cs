using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur when a msg reponse is received with
    /// a sequence number that does not match any message request.
    /// </summary>    
    public class UnrecognizedSequenceNumberException : System.Exception
    {
        /// <summary>
        /// Default constructor for the UnrecognizedSequenceNumberException class.
        /// </summary>
        public UnrecognizedSequenceNumberException()
        {
        }

        /// <summary>
        /// Constructor for the UnrecognizedSequenceNumberException
        /// initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public UnrecognizedSequenceNumberException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Constructor for the UnrecognizedSequenceNumberException
        /// initialized with an error message and an inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="inner">Inner exception.</param>
        public UnrecognizedSequenceNumberException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
