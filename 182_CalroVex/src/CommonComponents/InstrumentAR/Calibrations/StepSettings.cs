namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// StepSettings ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    [System.Flags]
    public enum StepSettings
    {
        None = 0,
        ReadyForReady = 1,
        ReadyForPause = 2,
        ReadyForAbort = 4,
        ReadyForBack = 8,
    }
}
