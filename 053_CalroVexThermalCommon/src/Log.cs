namespace CalroVex.ThermalCommon
{
    /// <summary>
    /// Notification codes of thermal log entries. Calibration errors use 10000, the code the
    /// calibration transformations notify failed conditions with.
    /// </summary>
    public static class Log
    {
        public const ushort Error_LogBookDuringCalibration = 10000;
    }
}
