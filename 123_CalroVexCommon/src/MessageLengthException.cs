using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur when a message does not contain enough data
    /// to determine the message length, or the message is too short / long.
    /// </summary>    
    public class MessageLengthException : System.Exception
    {
        /// <summary>
        /// Default constructor for the MessageLengthException class.
        /// </summary>
        public MessageLengthException()
        {
        }

        /// <summary>
        /// Constructor for the MessageLengthException class initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public MessageLengthException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Constructor for the MessageLengthException class
        /// initialized with an error message and an inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="inner">Inner exception.</param>
        public MessageLengthException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
