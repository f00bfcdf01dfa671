/*
 * Contract for consuming LS1 data blocks together with the current data length, followed by a
 * finishing call.
 */
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public interface IApexDataProcessor
    {
        void ProcessData(Ls1Data data, long currentDataLength);
        void Finish();
    }
}
