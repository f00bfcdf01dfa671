using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur during socket connection handling.
    /// </summary>    
    public class SocketStateObjectException : System.Exception
    {
        /// <summary>
        /// Default constructor for the SocketStateObjectException class.
        /// </summary>
        public SocketStateObjectException()
        {
        }

        /// <summary>
        /// Constructor for the SocketStateObjectException class initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public SocketStateObjectException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Constructor for the SocketStateObjectException class
        /// initialized with an error message and an inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="inner">Inner exception.</param>
        public SocketStateObjectException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
