/*
 * View model for orthogonal procedures that exposes termination and equilibrium scalar lists
 * stored under the step keys of ScalarListScalars, the same keys BaseAresStepViewModel reads. Each
 * get repeats the dictionary lookup, so bindings see new lists after the base re-raises the
 * property names when ScalarListScalars changes.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.CommonComponents.TartUI;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    public class BaseAresOrthogonalViewModel : BaseAresProcedureViewModel
    {
        /// <summary>
        /// The G2 and G3 constructors differ only in the instrument type handed to the base.
        /// </summary>
        public BaseAresOrthogonalViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
            : base(doc, scalars, limits, instrument)
        {

        }

        public BaseAresOrthogonalViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
            : base(doc, scalars, limits, instrument)
        {
        }

        public IScalarScalarListProperty TerminationVariables
        {
            get { return ScalarListScalars["TartProcStepTermVars"]; }
        }

        public IScalarScalarListProperty EquilibriumVariables
        {
            get { return ScalarListScalars["TartProcStepEquilVars"]; }
        }
    }
}
