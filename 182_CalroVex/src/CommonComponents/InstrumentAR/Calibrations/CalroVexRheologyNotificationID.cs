namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// CalroVexRheologyNotificationID ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public static class CalroVexRheologyNotificationID
    {
        public const ushort CalibrationFailure = 0;
        public const ushort Information = 1;
    }
}
