namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    // Ramp types and notification codes used by the OWCh step. The instrument is stood in for
    // here: these values are of our own choosing, not taken from any instrument or product.

    /// <summary>
    /// Ramp types reported by the OWCh step.
    /// </summary>
    internal static class ProcedureRampTypes
    {
        public const int InternalOscStepRamp = 0;
        public const int StandardAnalysisRamp = 1;
    }

    /// <summary>
    /// Notification codes for the OWCh chirps.
    /// </summary>
    internal static class NotificationIdentifiers
    {
        public static class ARCodedNotifications
        {
            public const ushort AR_CUSTOM_RUNTIME_NOTIFICATION = 1235;
        }
    }

    /// <summary>
    /// Message codes for OWCh step alerts.
    /// </summary>
    internal static class MessageIds
    {
        public const ushort RheometerAlert = 1236;
    }
}
