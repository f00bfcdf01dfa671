using System;

namespace CalroVex.Common
{
    /// <summary>
    /// Represents errors that occur when a network socket unexpectedly closes. This is typically
    /// caused by a disruption in communications with the remote endpoint.
    /// </summary>    
    public class SocketClosedUnexpectedlyException : System.Exception
    {
        /// <summary>
        /// Default constructor for the SocketClosedUnexpectedlyException class.
        /// </summary>
        public SocketClosedUnexpectedlyException()
        {
        }

        /// <summary>
        /// Constructor for the SocketClosedUnexpectedlyException
        /// initialized with an error message.
        /// </summary>
        /// <param name="msg">Error message.</param>
        public SocketClosedUnexpectedlyException(string msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Constructor for the SocketClosedUnexpectedlyException
        /// initialized with an error message and inner exception.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="inner">Inner exception.</param>
        public SocketClosedUnexpectedlyException(string msg, Exception inner)
            : base(msg, inner)
        {
        }
    }
}
