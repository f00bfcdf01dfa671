/*
 * Implements INotifyable2 by forwarding each call to the static MainAppNotify methods, and reports
 * that no notification dialog is displayed.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Utils;
using INotifyable2 = CalroVex.Common.PublicInterfaces.Core.Interfaces.INotifyable2;

namespace Trios.Reports.Classes.Notifier
{
    internal class Notifier : INotifyable2
    {
        public bool NotificationDialogDisplayed
        {
            // Constant false, whatever MainAppNotify shows.
            get { return false; }
        }

        public void NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool addPleaseContactTA = false, bool waitForUserResponseIfNonUIThread = false, List<ushort> clearingCodes = null)
        {
            // The clearing-codes overload is used only when a list is supplied.
            if (clearingCodes != null)
            {
                MainAppNotify.NotifyDialog(level, notificationCode, message, clearingCodes, e, addPleaseContactTA, waitForUserResponseIfNonUIThread);
            }
            else
            {
                MainAppNotify.NotifyDialog(level, notificationCode, message, e, addPleaseContactTA, waitForUserResponseIfNonUIThread);
            }
        }

        public void NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool ensureControlVisible = false)
        {
            MainAppNotify.NotifyNoDialog(level, notificationCode, message, e, ensureControlVisible); 
        }
        /// <summary>
        /// The second argument is an object: a boxed ushort is used as the code, and anything else
        /// becomes 0. This includes null and a boxed int, so passing (int)5 gives code 0.
        /// </summary>
        public void NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel error, object notifyReportAddSubTextPartFailed, string v)
        {
            MainAppNotify.NotifyNoDialog(error, notifyReportAddSubTextPartFailed is ushort ? (ushort)notifyReportAddSubTextPartFailed : (ushort)0, v);
        }
    }
}
