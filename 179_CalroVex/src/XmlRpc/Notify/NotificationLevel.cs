namespace CalroVex.XmlRpc.Notify
{
    /// <summary>
    /// Notification severities; values rise with severity but are not consecutive.
    /// </summary>
    public enum NotificationLevel
    {
        None = 0,
        Debug = 1,
        Information = 2,
        Warning = 4,
        Error = 9,
    }
}
