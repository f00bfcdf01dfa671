namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// The values run 0 to 8 in hex, with None as 0.
    /// </summary>
    public enum ProbeTypeEnum
    {
        None = 0x00,
        Expansion = 0x01,
        Penetration = 0x02,
        Macroexpansion = 0x03,
        Hemispherical = 0x04,
        Flexural = 0x05,
        Volumetric = 0x06,
        ParallelPlateRheometer = 0x07,
        FilmORFiber = 0x08,
        FlexualLinear = Flexural,
        // Other names the TMA views use: Undefined shows as None, Tension is the film-or-fiber probe.
        Undefined = None,
        Tension = FilmORFiber
    };
}
