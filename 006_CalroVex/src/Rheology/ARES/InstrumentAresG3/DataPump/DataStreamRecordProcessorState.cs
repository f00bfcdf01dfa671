/*
 * States of a data stream record processor, with Idle as the zero default.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    public enum DataStreamRecordProcessorState
    {
        Idle = 0,
        Processing = 1,
        Done = 2,
        Error = 3,
    }
}
