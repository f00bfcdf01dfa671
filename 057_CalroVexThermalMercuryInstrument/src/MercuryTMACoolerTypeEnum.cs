namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryTMACoolerTypeEnum
    {
        /// <summary>
        /// None is 0 and is the default value.
        /// </summary>
        None,
        MCA70,
        Gaseous,
        // Names the TMA parts use
        TMF38,
        LN2,
        Air,
        Liquid = LN2,
    }
}
