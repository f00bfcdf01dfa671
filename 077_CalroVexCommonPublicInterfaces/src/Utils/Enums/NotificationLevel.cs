namespace CalroVex.Common.PublicInterfaces.Utils.Enums
{
    using System;

    /// <summary>
    /// Notification level.
    /// </summary>
    [Serializable]
    public enum NotificationLevel
    {
        /// <summary>
        /// No notifications.
        /// </summary>
        None = 0,

        /// <summary>
        /// Only debug.
        /// </summary>
        Debug = 1,

        /// <summary>
        /// All information and above.
        /// </summary>
        Information = 2,

        /// <summary>
        /// Only warnings and above.
        /// </summary>
        Warning = 4,

        /// <summary>
        /// Only errors
        /// </summary>
        Error = 9
    }
}
