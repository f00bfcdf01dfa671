namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>
    /// Ramp types of DSC validation zones. The value is of our own choosing (no file gives it).
    /// </summary>
    public enum DSCApplicationID
    {
        StepAndHold = 1,
    }
}
