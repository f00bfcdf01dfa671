using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur during message send or receive because the end code
    /// is not found at the correct offset from the start of message.
    /// </summary>    
    public class MessageEndException : System.Exception
    {
        /// <summary>
        /// Default constructor for the MessageEndException class.
        /// </summary>
        public MessageEndException()
        {
        }

        /// <summary>
        /// Constructor for the MessageEndException class initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public MessageEndException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Constructor for the MessageEndException class
        /// initialized with an error message and an inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="inner">Inner exception.</param>
        public MessageEndException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
