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
        Tension = FilmORFiber,
        // Probe names the TMA instrument and results code use; values of our own choosing, numbered on from 9.
        Quartz_2 = 9,
        UNKNOWN = 10,
        TMA_PROBE_TYPE_EMPTY = 11,
        ROUND_DISK_STANDARD = 12,
        ROUND_DISK_GENERIC = 13,
        ROUND_DISK_EXPANDER = 14,
        ROUND_DISK_FILM = 15,
        ROUND_DISK_FIBER = 16,
        TENSION_STANDARD = 17,
        SHEAR_GENERIC = 18,
        Compression = 19,
        Dilatometer = 20,
        ExpansionVIIFixture = 21,
        ExpansionVIIMovable = 22,
        PenetrationLWT = 23,
        PenetrationMedium = 24,
        PenetrationShort = 25,
        Punch = 26,
        kNone = 27,
        kUnknown = 28,
        kReserved = 29,
        kTension = 30,
        kCompression0125Rigid = 31,
        kCompression10mmFixture = 32,
        kCompression6mmFixture = 33,
        kCompressionLiquid = 34,
        kExpansionCompression0250 = 35,
    };
}
