using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur while processing network messages.
    /// </summary>    
    public class ReceivedMessageProcessingException : System.Exception
    {
        /// <summary>
        /// Default constructor for the ReceivedMessageProcessingException class.
        /// </summary>
        public ReceivedMessageProcessingException()
        {
        }

        /// <summary>
        /// Constructor for the ReceivedMessageProcessingException
        /// initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public ReceivedMessageProcessingException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Constructor for the ReceivedMessageProcessingException
        /// initialized with an error message and inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="inner">Inner exception.</param>
        public ReceivedMessageProcessingException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
