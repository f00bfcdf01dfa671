namespace CalroVex.Common.PublicInterfaces
{
    /// <summary>
    /// Notification numbers of the notification log's own messages. The values are the numbers
    /// NotificationControl2 gives the same messages.
    /// </summary>
    public enum PublicErrorStringCode
    {
        Info_UserAddeTextNotification = 930,
        Info_NotificationFileSaveSuccessful = 10010,
        Info_NotificationFileLoadSuccessful = 10011,
        LogFileCorruptedUnableToRead = 10066,
        LogFileCorruptedDeleted = 10067,
        OperationalBuildVersion = 10132
    }
}
