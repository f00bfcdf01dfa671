/*
 * View model for an extensional procedure. Its termination and equilibrium list properties read
 * the gap lists from ScalarListScalars by key on every get, the same keys the axial view model
 * uses.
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
    class AresOtherExtensionalViewModel : BaseAresProcedureViewModel
    {
        public AresOtherExtensionalViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base(doc, scalars, limits, instrument)
        {

        }

        /// <summary>
        /// Keyed "TartProcGapTermVars", matching the axial view model rather than the step lists
        /// used by the isothermal one.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get { return ScalarListScalars["TartProcGapTermVars"]; }
        }

        public IScalarScalarListProperty EquilibriumVariables
        {
            get { return ScalarListScalars["TartProcGapEquilVars"]; }
        }
    }
}
