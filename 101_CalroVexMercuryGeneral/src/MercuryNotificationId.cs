namespace CalroVex.Mercury.General
{
    /// <summary>
    /// Event numbers of the Mercury calibration transformation notifications. The values are of
    /// our own choosing (no file gives them), after those of SystemLogEventId.
    /// </summary>
    public enum MercuryNotificationId : ushort
    {
        InvalidTemperatureCalibration = 10006,
        TZeroCalVarNameMissing = 10007,
    }
}
