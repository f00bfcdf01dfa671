using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.Utils
{
    /// <summary>
    /// Sends notifications to the running application's notification handling (the application
    /// implements INotifyable2): a dialog the user has to acknowledge, or an entry in the
    /// notification log only. Debug messages use level Debug and code 10000. Without a running
    /// application (or one that does not take notifications) the notification goes to the trace
    /// output.
    /// </summary>
    public static class MainAppNotify
    {
        private const ushort DebugNotificationCode = 10000;

        private static INotifyable2 Notifier
        {
            get { return MainApp.App as INotifyable2; }
        }

        /// <summary>
        /// With log false, a notification that has no running application to go to is dropped
        /// instead of being written to the trace output.
        /// </summary>
        public static void NotifyDialog(NotificationLevel level, ushort code, string message, Exception e = null,
            bool addPleaseContactTA = false, bool waitForUserResponseIfNonUIThread = false, bool ensureDialogOnTop = true, bool log = true)
        {
            if (!log && Notifier == null)
            {
                return;
            }
            NotifyDialog(level, code, message, null, e, addPleaseContactTA, waitForUserResponseIfNonUIThread, ensureDialogOnTop);
        }

        /// <summary>
        /// The clearing codes, given last, name notifications that this one clears.
        /// </summary>
        public static void NotifyDialog(NotificationLevel level, ushort code, string message, Exception e,
            bool addPleaseContactTA, bool waitForUserResponseIfNonUIThread, List<ushort> clearingCodes)
        {
            NotifyDialog(level, code, message, clearingCodes, e, addPleaseContactTA, waitForUserResponseIfNonUIThread, true);
        }

        /// <summary>
        /// The clearing codes name notifications that this one clears.
        /// </summary>
        public static void NotifyDialog(NotificationLevel level, ushort code, string message, List<ushort> clearingCodes,
            Exception e, bool addPleaseContactTA, bool waitForUserResponseIfNonUIThread)
        {
            NotifyDialog(level, code, message, clearingCodes, e, addPleaseContactTA, waitForUserResponseIfNonUIThread, true);
        }

        private static void NotifyDialog(NotificationLevel level, ushort code, string message, List<ushort> clearingCodes,
            Exception e, bool addPleaseContactTA, bool waitForUserResponseIfNonUIThread, bool ensureDialogOnTop)
        {
            INotifyable2 notifier = Notifier;
            if (notifier == null)
            {
                TraceNotification(level, code, message, e);
                return;
            }

            if (ensureDialogOnTop)
            {
                BringMainFormToFront();
            }
            notifier.NotifyDialog(level, code, message, e, addPleaseContactTA, waitForUserResponseIfNonUIThread, clearingCodes);
        }

        /// <summary>
        /// Shows the notification dialog with the option to send a request about it.
        /// </summary>
        public static void NotifyDialogWithRequest(NotificationLevel level, ushort code, string message, Exception e = null,
            bool addPleaseContactTA = false, bool waitForUserResponseIfNonUIThread = false, List<ushort> clearingCodes = null)
        {
            INotifyable2 notifier = Notifier;
            if (notifier == null)
            {
                TraceNotification(level, code, message, e);
                return;
            }

            notifier.NotifyDialogWithRequest(level, code, message, e, addPleaseContactTA, waitForUserResponseIfNonUIThread, clearingCodes);
        }

        public static void NotifyDialogDebug(string message, Exception e = null, bool addPleaseContactTA = false,
            bool waitForUserResponseIfNonUIThread = false, List<ushort> clearingCodes = null)
        {
            NotifyDialog(NotificationLevel.Debug, DebugNotificationCode, message, clearingCodes, e, addPleaseContactTA, waitForUserResponseIfNonUIThread, true);
        }

        /// <summary>
        /// With log false, a notification that has no running application to go to is dropped
        /// instead of being written to the trace output.
        /// </summary>
        public static void NotifyNoDialog(NotificationLevel level, ushort code, string message, Exception e = null, bool ensureControlVisible = false, bool log = true)
        {
            INotifyable2 notifier = Notifier;
            if (notifier == null)
            {
                if (log)
                {
                    TraceNotification(level, code, message, e);
                }
                return;
            }

            notifier.NotifyNoDialog(level, code, message, e, ensureControlVisible);
        }

        /// <summary>
        /// The form the calibration transformations call: refreshLogBook brings the log book into
        /// view to show the entry.
        /// </summary>
        public static void NotifyNoDialog(NotificationLevel level, ushort code, string message, Exception innerException, bool refreshLogBook)
        {
            NotifyNoDialog(level, code, message, innerException, ensureControlVisible: refreshLogBook);
        }

        /// <summary>
        /// Logs a debug message. With debugOnly set, the message is logged by debug builds only.
        /// </summary>
        public static void NotifyNoDialogDebug(string message, Exception ex = null, bool debugOnly = false)
        {
#if !DEBUG
            if (debugOnly)
            {
                return;
            }
#endif
            NotifyNoDialog(NotificationLevel.Debug, DebugNotificationCode, message, ex);
        }

        /// <summary>
        /// Logs a debug message in debug builds only.
        /// </summary>
        public static void NotifyNoDialogDebugDebugConfigOnly(string message, Exception e = null)
        {
            NotifyNoDialogDebug(message, e, true);
        }

        public static void CloseDialog()
        {
            INotifyable2 notifier = Notifier;
            if (notifier != null)
            {
                notifier.CloseDialog();
            }
        }

        public static void ShowNext()
        {
            INotifyable2 notifier = Notifier;
            if (notifier != null)
            {
                notifier.ShowNext();
            }
        }

        public static void ShowPrevious()
        {
            INotifyable2 notifier = Notifier;
            if (notifier != null)
            {
                notifier.ShowPrevious();
            }
        }

        private static void BringMainFormToFront()
        {
            Form mainForm = MainApp.App.MainForm;
            if (mainForm == null || mainForm.IsDisposed || !mainForm.IsHandleCreated)
            {
                return;
            }

            if (mainForm.InvokeRequired)
            {
                mainForm.BeginInvoke(new Action(mainForm.Activate));
            }
            else
            {
                mainForm.Activate();
            }
        }

        private static void TraceNotification(NotificationLevel level, ushort code, string message, Exception e)
        {
            Trace.WriteLine(string.Format("{0} {1}: {2}{3}", level, code, message, (e != null) ? Environment.NewLine + e : string.Empty));
        }
    }
}
