namespace CalroVex.InstrumentTriosMercuryTGA
{
    /// <summary>
    /// Ramp types of the zones a TGA temperature calibration writes: a DTA melt zone or a Curie
    /// temperature (CT) zone. The calibration transform sets Dta/Curie and the results calculator
    /// reads DTA/CT, the same two values. The values are the ones TriosMercuryTgaInstrument writes
    /// for these zones (1 for DTA, 100 for Curie).
    /// </summary>
    public enum RampType
    {
        DTA = 1,
        CT = 100,
        Dta = DTA,
        Curie = CT,
    }
}
