namespace CalroVex.ZenvoTor
{
    /// <summary>
    /// Segment sub-command ids of the JalraRix segments; each equals the id the segment passes to
    /// its base and that JalraRixInstrumentItemSegmentFactory.CreateSegmentForId maps back.
    /// </summary>
    public enum MercurySubCommandIds : uint
    {
        GasLine = 196638,
        EquilibrateTP = 196658,
        EquilibratePressure = 196659,
        StepPressure = 196660,
        IncrementPressure = 196661,
        EquilibratePressure750 = 196687,
        EquilibrateTP750 = 196688,
        OpenGasLine750 = 196689,
    }
}
