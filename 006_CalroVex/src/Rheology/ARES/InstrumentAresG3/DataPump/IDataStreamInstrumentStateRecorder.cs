/*
 * Receives point, record and zone counts for the running experiment.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    public interface IDataStreamInstrumentStateRecorder
    {
        void UpdateInstrumentExperimentCounters(int pointCount, int recordCount, int zoneCount);
    }
}
