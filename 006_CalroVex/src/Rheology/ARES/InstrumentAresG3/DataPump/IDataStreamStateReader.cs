/*
 * Read side of the stream counters: point, record, zone and processed counts plus the processor
 * state.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    public interface IDataStreamStateReader
    {
        int PointCount { get; }

        int RecordCount { get; }

        int ZoneCount { get; }

        DataStreamRecordProcessorState State { get; }

        int ProcessedCount { get; }
    }
}
