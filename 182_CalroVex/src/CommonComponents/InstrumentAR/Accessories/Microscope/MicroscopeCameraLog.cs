/*
 * Sends camera errors and informational messages to the application's notification system,
 * remembering the last error number so that LogErrorUnlessRepeated can drop repeats.
 */
using System;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    class MicroscopeCameraLog : ICameraLog
    {
        /// <summary>
        /// Starts at 0 and is overwritten by every LogError call, whether or not a dialog is shown.
        /// </summary>
        int LastLoggedError { get; set; }

        public void LogError(ushort notificationNumber, string message, Exception exception, bool showError = true)
        {
            LastLoggedError = notificationNumber;
            if (showError)
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Error, notificationNumber, message, exception, true, false);
            }
            else
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, notificationNumber, message, exception, false);                
            }
        }

        /// <summary>
        /// Only the number is compared, so the same number with a new message is dropped, while any
        /// other error logged in between allows it again.
        /// </summary>
        public void LogErrorUnlessRepeated(ushort notificationNumber, string message, Exception exception, bool showError = true)
        {
            if (notificationNumber != LastLoggedError)
            {
                LogError(notificationNumber, message, exception, showError);
            }
        }

        public void LogMessage(ushort notificationNumber, string message)
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, notificationNumber, message, null, false);            
        }
    }
}
