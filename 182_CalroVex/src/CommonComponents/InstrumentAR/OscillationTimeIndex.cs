/*
 * Selects whether oscillation length is set by time, by cycles, or by either.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    internal enum OscillationTimeIndex
    {
        TimeOrCycles,
        Time,
        Cycles
    }
}
