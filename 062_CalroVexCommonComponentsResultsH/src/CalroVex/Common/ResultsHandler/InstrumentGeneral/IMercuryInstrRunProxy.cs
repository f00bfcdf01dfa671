/*
 * Extends the run proxy with a lookup that returns a double for an integer key.
 */
namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    public interface IMercuryInstrRunProxy : IInstrRunProxy
    {
        // Signal metadata.
        double GetSignalValue(int key);
    }
}
