/*
 * Adds two read-only members to the base procedure view model for DMA procedures: the DMA clamp
 * and a procedure object.
 */
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.CommonComponents.TartUI.CommonViewModels
{
    public interface IBaseDMAProcedureViewModel : IBaseProcedureViewModel
    {
        /// <summary>
        /// Both members have only getters, so callers using this interface can read the clamp and
        /// the procedure but not replace them.
        /// </summary>
        IDmaClamp Clamp { get; }
        IProcedure ProcedureObject { get; }
    }
}
