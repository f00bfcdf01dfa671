namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Unknown is 0 and is the default value.
    /// </summary>
    public enum MercuryNodeUpgradeType
    {
        Unknown = 0,
        Application = 1,
        Bootloader = 2
    }
}
