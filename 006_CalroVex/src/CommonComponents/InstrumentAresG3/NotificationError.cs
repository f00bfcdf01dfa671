namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Notification ids of ARES-G3 errors (client range, after the step termination ids).
    /// </summary>
    public static class NotificationError
    {
        public const ushort AresG3InstrumentKeysLimitedOnUpload = 29288;
    }
}
