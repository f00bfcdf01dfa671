namespace CalroVex.Mercury.General
{
    /// <summary>
    /// Event numbers the Mercury instrument plug-in passes with its calibration and
    /// communication notifications (the plug-in's generic error number is 10000).
    /// </summary>
    public enum SystemLogEventId : ushort
    {
        FailedToSetCalibration = 10001,
        CalibrationAppliedSuccessfully = 10002,
        CalibrationData = 10003,
        FailedToCommunicateWithInstrument = 10004,
        InstrumentCommunicationsError = 10005,
    }
}
