namespace CalroVex.InstrumentTriosTma.AutoCalClasses
{
    /// <summary>
    /// Notification codes of the TMA auto calibrations.
    /// </summary>
    internal static class StringCodes
    {
        /// <summary>
        /// The code the Mercury auto calibrations report their progress messages with.
        /// </summary>
        public const ushort BaseMessageForSurNotificationServiceMessages = 10834;
    }
}
