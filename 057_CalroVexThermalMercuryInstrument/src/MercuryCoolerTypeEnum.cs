namespace CalroVex.Thermal.Mercury.InstrumentSupport
{

    /// <summary>
    /// These should match MercuryInstrumentType enum in c_modules.h
    /// from the instrument.
    /// </summary>
    public enum MercuryCoolerTypeEnum
    {
        /// <summary>
        /// The values must match the instrument, so do not renumber them.
        /// </summary>
        InvalidCooler = 0,
        FinnedCooler = 1,
        QuenchCooler = 2,
        LNPCooler = 3,
        RCS_40 = 4,
        RCS_90 = 5,
        RCS_120 = 6,
        RCS_80L = 7,
        CC_FAC = 8,
        /// <summary>
        /// LastCooler marks the end of the real cooler types. UnSet means no cooler has been
        /// chosen.
        /// </summary>
        LastCooler = 9,
        UnSet = 10
    }
}
