/*
 * Defines four stop options, with None as the default zero value.
 */
namespace CalroVex.MercuryCommonExecutionService
{
    internal enum StopButton
    {
        None,
        Stop,
        StopAfterCurrent,
        StopCurrentContinueNext
    }
}
