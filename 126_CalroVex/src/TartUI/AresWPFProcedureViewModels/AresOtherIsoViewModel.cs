/*
 * View model for an isothermal procedure. Its termination and equilibrium properties read the step
 * lists from ScalarListScalars by key on every get, where the axial and extensional view models
 * read gap lists.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    class AresOtherIsoViewModel : BaseAresProcedureViewModel
    {
        public AresOtherIsoViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base(doc, scalars, limits, instrument)
        {

        }

        /// <summary>
        /// Keyed "TartProcStepTermVars"; EquilibriumVariables pairs it with
        /// "TartProcStepEquilVars".
        /// </summary>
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
