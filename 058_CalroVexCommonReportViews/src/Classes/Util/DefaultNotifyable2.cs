/*
 * Implementation of the notification interface whose members do nothing: every notify overload
 * returns without showing or recording anything.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    using CalroVex.Common.PublicInterfaces.Core.Interfaces;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;

    class DefaultNotifyable2 : INotifyable2
    {
        /// <summary>
        /// Getter-only with no assignment anywhere in the class, so it reads false for the object's
        /// whole life.
        /// </summary>
        public bool NotificationDialogDisplayed { get; }

        public void NotifyDialog(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool addPleaseContactTA = false, bool waitForUserResponseIfNonUIThread = false, List<ushort> clearingCodes = null)
        {
        }

        public void NotifyNoDialog(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool ensureControlVisible = false)
        {
        }

        public void NotifyNoDialog(NotificationLevel error, object notifyReportAddSubTextPartFailed, string v)
        {
        }
    }
}
