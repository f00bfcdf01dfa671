/*
 * Severity levels for notifications, with gaps in the values. Info and Informational equal
 * Information, so all three compare equal at 2.
 */
namespace CalroVex.PublicInterfaces.Utils.Enums
{
    public enum NotificationLevel
    {
        None = 0,
        Debug = 1,
        Information = 2,
        Warning = 4,
        Error = 9,
        Critical = 10,
        Fatal = 11,
        Status = 12,
        Notification = 13,
        InstrError = 14,
        Unrecoverable = 15,
        Info = Information,
        Informational = Information
    }
}
