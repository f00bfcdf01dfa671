using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur when a message is answered
    /// with a NAK.
    /// </summary>    
    public class MessageNakException : System.Exception
    {
        public NakErrors NakError { get; set; }
        /// <summary>
        /// Default constructor for the MessageNakException class.
        /// </summary>
        public MessageNakException()
        {
        }

        /// <summary>
        /// Constructor for the MessageNakException class initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="nakError">Error id for the NAK</param>
        public MessageNakException(string msg, NakErrors nakError)
            : base(msg)
        {
            NakError = nakError;
        }

        /// <summary>
        /// Constructor for the MessageNakException class
        /// initialized with an error message and an inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="nakError">Error id for the NAK</param>
        /// <param name="inner">Inner exception.</param>
        public MessageNakException(string msg, NakErrors nakError, Exception inner)
            : base(msg, inner)
        {
            NakError = nakError;
        }
    }

    public enum NakErrors : uint
    {
        Failed = 1,
        UnknownCommand = 2,
        MalformedMessage = 3,
        Busy = 4,
        NotLoggedIn = 5,
        AccessDenied = 6,
        OperationTimedOut = 7
    }
}
