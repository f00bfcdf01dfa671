/*
 * Defines an exception that pairs its message with a 16-bit notification number, both fixed in the
 * constructors; Message returns the stored constructor text, and the second constructor also
 * passes an inner exception to the base class.
 */
using System;

namespace CalroVex.CommonComponents.General
{
    public class TriosGeneralException : Exception
    {
        private readonly string _localMessage;

        public TriosGeneralException(string message, UInt16 notificationNumber)
            : base(message)
        {
            _localMessage = message;
            NotificationNumber = notificationNumber;
        }

        public TriosGeneralException(string message, UInt16 notificationNumber, Exception innerException)
            : base(message, innerException)
        {
            _localMessage = message;
            NotificationNumber = notificationNumber;
        }

        /// <summary>
        /// The setter is private, so only these constructors assign the number, though a subclass
        /// can override the getter.
        /// </summary>
        public virtual UInt16 NotificationNumber { get; private set; }

        public override string Message
        {
            get { return _localMessage; }
        }
    }
}
