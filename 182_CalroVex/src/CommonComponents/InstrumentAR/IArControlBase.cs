/*
 * Extends the general instrument control contract with calls to start and stop refresh and a
 * command entry point that takes a string.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IArControlBase : IInstrControlBase
    {
        void StartRefresh();
        void StopRefresh();
        void DoCommand(string command);
    }
}
