using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur during message send or receive 
    /// because the message start code is not found at the correct
    /// offset.
    /// </summary>    
    public class MessageSyncException : System.Exception
    {
        /// <summary>
        /// Default constructor for the MessageSyncException class.
        /// </summary>
        public MessageSyncException()
        {
        }

        /// <summary>
        /// Constructor for the MessageSyncException class initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public MessageSyncException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Constructor for the MessageSyncException class
        /// initialized with an error message and an inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="inner">Inner exception.</param>
        public MessageSyncException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
