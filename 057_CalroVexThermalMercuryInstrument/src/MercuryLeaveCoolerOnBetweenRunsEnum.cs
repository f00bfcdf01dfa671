/*
 * Cooler setting between runs; UnSet takes the value of On, which is 1.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryLeaveCoolerOnBetweenRunsEnum
    {
        On = 1,
        Off = 0,
        UnSet = On,
        Selected = 2,
    }
}
