/*
 * Internal step-procedure view model that exposes termination and equilibrium scalar lists under
 * the step keys of ScalarListScalars, the same keys that BaseAresOrthogonalViewModel uses. The
 * lookups run on every get, so bindings pick up replaced lists when the base re-raises these
 * names.
 */
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

using CalroVex.CommonComponents.TartUI;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    class BaseAresStepViewModel : BaseAresProcedureViewModel
    {
        /// <summary>
        /// Both constructors only pass through; the instrument type decides which base overload
        /// runs.
        /// </summary>
        public BaseAresStepViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base(doc, scalars, limits, instrument)
        {
            
        }

        public BaseAresStepViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument) : base(doc, scalars, limits, instrument)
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
