/*
 * Kinds of step in a raw monotonic test; Unknown is value zero, so it is the enum's default.
 */
namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public enum RawMonotonicStepType
    {
        Unknown,
        Preload,
        SoakRamp,
        SoakDwell,
        Precycle,
        Ramp,
    }
}
