/*
 * An initialization exception that carries a notification number along with its message. A number
 * of zero is reported as 10700. Message wraps the stored text in a resource format string, while
 * the base constructor receives the raw text.
 */
namespace Trios
{
    internal class TriosInitializationException : System.Exception
    {
        private readonly string _localMessage;
        private readonly ushort _notificationNumber;
        public TriosInitializationException(string message, ushort notificationNumber)
            : base(message)
        {
            _localMessage = message;
            _notificationNumber = notificationNumber;
        }

        public TriosInitializationException(string message, ushort notificationNumber, System.Exception innerException)
            : base(message, innerException)
        {
            _localMessage = message;
            _notificationNumber = notificationNumber;
        }

        public ushort NotificationNumber
        {
            get { return ((_notificationNumber == 0) ? (ushort)10700 : _notificationNumber); }
        }

        public override string Message
        {
            get { return string.Format(Trios.Properties.Resources.TriosInitializationException_Message_, _localMessage); }
        }
    }
}
