/*
 * Numbers the gas kinds for source two from 0 to 18. Nitrogen is 0, so a field that is never
 * assigned reads as Nitrogen.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercurySourceTwoGasType
    {
        Nitrogen = 0,
        Helium = 1,
        Argon = 2,
        Air = 3,
        Oxygen = 4,
        None = 5,
        OutsidePurge = 6,
        Unknown = 7,
        CarbonDioxide = 8,
        FormingGas = 9,
        CarbonMonoxide = 10,
        UnSet = 11,
        Automatic = 12,
        ComprssdAir = 13,
        EmptyPan = 14,
        Methane = 15,
        PolrInert = 16,
        NotUsed = None,
        /// <summary>
        /// Unset and GasTypeNotSet mean UnSet, which is 11, and NotUsed means None, which is 5.
        /// </summary>
        Unset = UnSet,
        Carbon_Dioxide = CarbonDioxide,
        Carbon_Monoxide = CarbonMonoxide,
        Forming_Gas = FormingGas,
        GasTypeNotSet = UnSet,
        Gas1 = 17,
        Gas2Aux3 = 18
    }
}
