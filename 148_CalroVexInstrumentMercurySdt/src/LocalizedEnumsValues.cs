/*
 * Turns Mercury thermocouple type values into localized display text from the shared resources.
 */
namespace CalroVex.InstrumentMercurySdt
{
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.ThermalResources.Properties;

    public static class LocalizedEnumsValues
    {
        /// <summary>
        /// Any value besides Platinel and TypeR, including undefined casts, yields the Unknown
        /// text.
        /// </summary>
        public static string ThermalCoupleType(MercuryThermocoupleTypeEnum value) =>
            value switch
            {
                MercuryThermocoupleTypeEnum.Platinel => Resources.Platinel,
                MercuryThermocoupleTypeEnum.TypeR => Resources.TypeR,
                _ => Resources.Unknown,
            };
    }
}
