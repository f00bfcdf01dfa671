using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur during message sends because the expected
    /// AckNak message was not received in time.
    /// </summary>    
    public class MessageAckTimeOutException : System.Exception
    {
        /// <summary>
        /// Default constructor for the MessageAckTimeOutException class.
        /// </summary>
        public MessageAckTimeOutException()
        {
        }

        /// <summary>
        /// Constructor for the MessageAckTimeOutException class initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public MessageAckTimeOutException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Constructor for the MessageAckTimeOutException class
        /// initialized with an error message and an inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="inner">Inner exception.</param>
        public MessageAckTimeOutException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
