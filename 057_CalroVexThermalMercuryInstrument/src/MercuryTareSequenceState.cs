/*
 * Tare sequence step by order; Done is 0, which is the default.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryTareSequenceState
    {
        Done,
        Taring,
        InProgress,
        Processing,
    }
}
