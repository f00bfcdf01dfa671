namespace CalroVex.Common.PublicInterfaces.Utils.Enums
{
    /// <summary>
    /// Message numbers passed with a notification (as ushort) so the log tells which message it is.
    /// </summary>
    public enum NotificationMessage : ushort
    {
        /// <summary>
        /// An axis holds a unit override whose unit is not valid for its variable.
        /// </summary>
        InvalidUnitOverrideFound = 1,

        /// <summary>
        /// A configuration settings file could not be read.
        /// </summary>
        InvalidConfigurationFile = 2
    }
}
