/*
 * Turns logging calls into Notice objects and raises each one through the NewLogMessage event to
 * whatever handlers are attached. Each Log method stamps its notice with the local time at
 * creation. The level comes from the method's name, or from the caller in the case of LogMessage.
 * Nothing is stored or queued, and a notice made while no handler is attached is discarded, so
 * subscribers must attach before the messages they want are sent.
 */
using System;

using CalroVex.Common.PublicInterfaces.Mercury;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.Utils;
using Enums = CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.NotificationService
{
    class NotificationService : Common.PrismUtility.SelfService<INotificationService>,
        INotificationService
    {
        #region INotificationService

        public void LogDebugMessage(String message, bool showDialog = false, Exception exception = null)
        {
            // Debug messages take no code from the caller and always get the fixed code 10000, so
            // the code alone cannot tell one debug notice from another.
            var notice = new Notice
            {
                TimeStamp = DateTime.Now,
                Level = Enums.NotificationLevel.Debug,
                Message = message,
                NotificationCode = 10000,
                ShowDialog = showDialog,
                E = exception
            };

            // With no subscriber, the null-conditional skips the call and the notice is lost.
            // Handlers run synchronously on the caller's thread, so an exception thrown by a
            // handler reaches the code that logged.
            NewLogMessage?.Invoke(this, notice);
        }

        public void LogDebugButtonPressMessage(String message, bool showDialog = false, Exception exception = null)
        {
            // This works like the plain debug path, but the text is prefixed: message "Save"
            // becomes "Button Press: Save", and a null message becomes just the prefix.
            var notice = new Notice
            {
                TimeStamp = DateTime.Now,
                Level = Enums.NotificationLevel.Debug,
                Message = "Button Press: " + message,
                NotificationCode = 10000,
                ShowDialog = showDialog,
                E = exception
            };

            NewLogMessage?.Invoke(this, notice);
        }

        public void LogInfoMessage(ushort code, String message, bool showDialog = false, Exception exception = null)
        {
            var notice = new Notice
            {
                TimeStamp = DateTime.Now,
                Level = Enums.NotificationLevel.Information,
                Message = message,
                NotificationCode = code,
                ShowDialog = showDialog,
                E = exception
            };

            NewLogMessage?.Invoke(this, notice);
        }

        public void LogWarningMessage(ushort code, String message, bool showDialog = false, Exception exception = null)
        {
            var notice = new Notice
            {
                TimeStamp = DateTime.Now,
                Level = Enums.NotificationLevel.Warning,
                Message = message,
                NotificationCode = code,
                ShowDialog = showDialog,
                E = exception
            };

            NewLogMessage?.Invoke(this, notice);
        }

        public void LogErrorMessage(ushort code, String message, bool showDialog = false, Exception exception = null)
        {
            var notice = new Notice
            {
                TimeStamp = DateTime.Now,
                Level = Enums.NotificationLevel.Error,
                Message = message,
                NotificationCode = code,
                ShowDialog = showDialog,
                E = exception
            };

            NewLogMessage?.Invoke(this, notice);
        }

        /// <summary>
        /// This is the general form of the four level-specific methods. The level is passed through
        /// as given, so any enum value the caller supplies ends up in the notice.
        /// </summary>
        public void LogMessage(Enums.NotificationLevel level, ushort code, String message, bool showDialog = false,
            Exception exception = null)
        {
            var notice = new Notice
            {
                TimeStamp = DateTime.Now,
                Level = level,
                Message = message,
                NotificationCode = code,
                ShowDialog = showDialog,
                E = exception
            };

            NewLogMessage?.Invoke(this, notice);
        }

        // Things that talk to the Notification Service can look here to see if they might as well not send messages
        public bool Subscribed => NewLogMessage != null;

        /// <summary>
        /// This is the service's only output. Each handler receives this service as sender and a
        /// new Notice for every call.
        /// </summary>
        public event EventHandler<Common.PublicInterfaces.Mercury.MercuryCommonNotificationService.INotice> NewLogMessage;

        #endregion
    }
}
