using System;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.Common.PublicInterfaces.Mercury.MercuryCommonNotificationService {
    /// <summary>
    ///     Notice Interface
    ///     All notices must implement this interface
    /// </summary>
    public interface INotice {
        /// <summary>
        ///     Time when the error was logged.
        /// </summary>
        DateTime TimeStamp { get; }

        /// <summary>
        ///     Notification Level
        /// </summary>
        NotificationLevel Level { get; }

        /// <summary>
        ///     Code field of notice, used to determine the system's response.
        /// </summary>
        ushort NotificationCode { get; }

        /// <summary>
        ///     String that describe the message
        /// </summary>
        string Message { get; }

        /// <summary>
        ///     If a messaged was logged with an exception, this contains the exception.
        ///     Value is null if no exception was involved.
        /// </summary>
        Exception E { get; }

        /// <summary>
        /// If the handler of this notice should show Dialog when it processes this notice.
        /// </summary>
        bool ShowDialog { get; }
    }
}
