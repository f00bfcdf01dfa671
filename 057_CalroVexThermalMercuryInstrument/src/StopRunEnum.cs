/*
 * Queue stop choice, stored as an unsigned 32-bit value; 0 keeps the queue running.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum StopRunEnum : System.UInt32
    {
        ContinueRunningQueue = 0,
        StopImmediately = 1,
        StopAfterRun = 2
    }
}
