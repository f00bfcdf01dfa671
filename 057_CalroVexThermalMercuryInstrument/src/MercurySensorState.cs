/*
 * Sensor state by order: Unblocked is 0, which is the default.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercurySensorState
    {
        Unblocked,
        Blocked
    }
}
