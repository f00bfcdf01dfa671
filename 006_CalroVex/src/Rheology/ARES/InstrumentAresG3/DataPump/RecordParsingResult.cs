/*
 * Outcome of record parsing: success is zero, cancellation is one.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal enum RecordParsingResult
    {
        Succeeded = 0,
        Cancelled = 1,
    }
}
