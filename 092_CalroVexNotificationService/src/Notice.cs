/*
 * Carries one log notification as a plain mutable record: when it was made, its level, a numeric
 * code, the text, an optional exception and a flag asking for a dialog.
 */
using System;

using CalroVex.Common.PublicInterfaces.Mercury;
using CalroVex.Common.PublicInterfaces.Utils;
using Enums = CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.NotificationService
{
    public class Notice : Common.PublicInterfaces.Mercury.MercuryCommonNotificationService.INotice
    {
        #region INotice

        public DateTime TimeStamp { get; set; }
        public Enums.NotificationLevel Level { get; set; }
        public UInt16 NotificationCode { get; set; }
        public String Message { get; set; }
        public Exception E { get; set; }
        public bool ShowDialog { get; set; }

        #endregion
    }
}
