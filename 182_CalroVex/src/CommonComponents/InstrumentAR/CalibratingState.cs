namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary> Calibrating state flags </summary>
    public enum CalibratingState
    {
        Idle = 0,
        Calibrating = 1,
        Completed = 2,
        UserAborted = 3,
        Failed = 4,
        ReadingInitialData = 5,
        ShowInformation = 6,
        WaitingForAccept = 7,
        /// <summary>
        /// Completing and ReinstatingInstrument have no explicit values, so they take 8 and 9.
        /// </summary>
        Completing,
        ReinstatingInstrument,
    }
}
