/*
 * Solenoid state by order: Off 0, On 1, Closed 2, Open 3.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercurySolenoidState
    {
        Off,
        On,
        Closed,
        Open,
    }
}
