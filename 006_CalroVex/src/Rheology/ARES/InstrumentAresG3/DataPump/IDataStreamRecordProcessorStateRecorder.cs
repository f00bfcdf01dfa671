/*
 * Records a record processor's state changes and counts each data or event record it handles.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    public interface IDataStreamRecordProcessorStateRecorder
    {
        void UpdateDataStreamRecordProcessorState(DataStreamRecordProcessorState state);

        void IncrementDataAndEventRecordCounter();
    }
}
