using System;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.Mercury.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService {
    /// <summary>
    /// This is a simple notification interface for clients that want to notify
    /// interested components of errors in a central location. Any client can use this
    /// interface to post notification, and any component that subscribes to the service will get the
    /// posted notification.
    /// </summary>
    public interface INotificationService : IService, INotifyPropertyChanged, IDisposable {

        /// <summary>
        /// Logs a debug message. The debug Level should not be used
        /// </summary>
        /// <param name="message">Supplemental text for the error.</param>
        /// <param name="exception">exception to log with error this error is attached with</param>
        void LogDebugMessage(string message, bool showDialog = false, Exception exception = null);


        /// <summary>
        /// Logs a debug message only if App is in ButtonPress-DebugMode. This used for logging button pressed events.
        /// </summary>
        /// <param name="message">Supplemental text for the error.</param>
        /// <param name="exception">exception to log with error this error is attached with</param>
        void LogDebugButtonPressMessage(string message, bool showDialog = false, Exception exception = null);

        /// <summary>
        /// Logs an info level message.
        /// </summary>
        /// <param name="code">The specific Notification that defines the error</param>
        /// <param name="message">The message string.</param>
        /// <param name="showDialog">True to show modal dialog to users to alert errors.</param>
        /// <param name="exception">Exception associated with the error, can be null</param>
        void LogInfoMessage(ushort code, string message, bool showDialog = false, Exception exception = null);

        /// <summary>
        /// Logs a warning level message.
        /// </summary>
        /// <param name="code">The specific Notification that defines the error</param>
        /// <param name="message">The message string.</param>
        /// <param name="showDialog">True to show modal dialog to users to alert errors.</param>
        /// <param name="exception">Exception associated with the error, can be null</param>
        void LogWarningMessage(ushort code, string message, bool showDialog = false, Exception exception = null);

        /// <summary>
        /// Logs a error message to notice all subscribers
        /// </summary>
        /// <param name="code">The specific Notification that defines the error</param>
        /// <param name="message">The message string.</param>
        /// <param name="showDialog">True to show modal dialog to users to alert errors.</param>
        /// <param name="exception">Exception associated with the error, can be null</param>
        void LogErrorMessage(ushort code, string message, bool showDialog= false, Exception exception = null);

        ///<summary>
        /// Logs a generic notice object.
        /// </summary>
        /// <param name="level">Message level.</param>
        /// <param name="code">Message code. Used to identify the notice message format to be displayed.</param>
        /// <param name="message">The message string.</param>
        /// <param name="showDialog">If message handler shows dialog for this notice.</param>
        /// <param name="exception">Exception related to the notice, usually to be attached to the save file for diagnostics.</param>
        void LogMessage(NotificationLevel level, ushort code, string message, bool showDialog = false, Exception exception = null);

        /// <summary>
        /// This event is fired when there is a notification to be printed on message box.
        /// </summary>
        event EventHandler<INotice> NewLogMessage;

        /// <summary>
        /// Check if the service has client(s) subscribed.
        /// </summary>
        bool Subscribed { get; }
    }
}
