namespace CalroVex.PublicInterfaces.Utils.Enums
{
    /// <summary>
    /// Levels are not consecutive: Warning is 4 and Error is 9.
    /// </summary>
    public enum NotificationLevel
    {
        None = 0,
        Debug = 1,
        Information = 2,
        Warning = 4,
        Error = 9
    }
}
