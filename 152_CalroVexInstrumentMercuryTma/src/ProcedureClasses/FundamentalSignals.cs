namespace CalroVex.InstrumentMercuryTma.ProcedureClasses
{
    /// <summary>
    /// Signal ids the TMA cortex node adds for modulated-force segments. The values are of our own
    /// choosing, numbered on past the ids SignalNameId holds.
    /// </summary>
    public enum FundamentalSignals
    {
        ModulatedForce = 209,
        ModulatedStress = 210,
    }
}
