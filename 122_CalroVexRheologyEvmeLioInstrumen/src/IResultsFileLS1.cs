/*
 * Contract for an LS1 results file: a general results file that also has geometry and acts as a
 * data router source. It adds a clamp geometry, setters for the cyclic waveform, monotonic steps
 * and specimen, and updates for the original file size and total cycle count. The cyclic waveform
 * can be set from zone data or from a test setup.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentElectroForce.Geometry;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public interface IResultsFileLS1 : 
        IResultsFile,
        IHasGeometry,
        ILs1DataRouterSource
    {
        ElectroForceClampGeometry ClampGeometry { get; }

        void SetClampGeometry(ElectroForceClampGeometry geometry);
        void SetCyclicWaveform(Ls1Data zoneData);
        void SetCyclicWaveform(ApexTestSetup testSetup);
        void SetMonotonicSteps(MonotonicTest monotonicTest);
        void SetSpecimen(Specimen specimen);

        void UpdateOriginalFileSize(long fileSize);
        void UpdateTotalCycleCount(long cycleCount);
    }
}
