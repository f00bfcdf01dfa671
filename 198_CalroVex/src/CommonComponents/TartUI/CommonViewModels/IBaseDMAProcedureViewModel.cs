using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.TextImport.ValroLix;
using CalroVex.Utils;
using Immutable;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.DataManager;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.SimpleStep.Patterns;
using CalroVex.CommonComponents.ValroLix.ValroLix;
using CalroVex.ZalteTrosXAML.SupportClasses.ViewModels;
using SpecialProcedures = CalroVex.CommonComponents.InstrumentAresG2.Geometries.DMASpecialProcedures;

namespace CalroVex.CommonComponents.TartUI.CommonViewModels
{
    /// <summary>
    /// Adds the clamp and procedure object to the base procedure view model.
    /// </summary>
    public interface IBaseDMAProcedureViewModel : IBaseProcedureViewModel
    {
        IDmaClamp Clamp { get; }
        IProcedure ProcedureObject { get; }
    }
}
