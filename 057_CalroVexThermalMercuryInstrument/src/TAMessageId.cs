namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Notification codes. 10000 is the code the calibration transformations notify a failed
    /// analysis condition with.
    /// </summary>
    public static class TAMessageId
    {
        public const ushort TA10000ProcedureExecutionError = 10000;
    }
}
