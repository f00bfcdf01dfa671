namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Thermocouple fitted to the SDT. R and TypeR are the same type (callers use both names).
    /// Values follow the DSC ThermocoupleType (PlatinellII = 0, TypeR = 1) that SdtCalData writes
    /// it as.
    /// </summary>
    public enum MercuryThermocoupleTypeEnum
    {
        Platinel = 0,
        R = 1,
        TypeR = R,
        Unknown = -1,
    }
}
