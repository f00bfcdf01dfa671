/*
 * Numbers four gas lines from 0. Each Gas or GAS alias shares its line's value, so GasLine2, Gas2
 * and GAS2 are all 1.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum GasLineEnum
    {
        GasLine1 = 0,
        GasLine2,
        GasLine3,
        GasLine4,
        Gas2 = GasLine2,
        Gas3 = GasLine3,
        GAS1 = GasLine1,
        GAS2 = GasLine2,
        GAS3 = GasLine3,
        Gas1 = GasLine1,
        Gas4 = GasLine4,
        GAS4 = GasLine4,
    }
}
