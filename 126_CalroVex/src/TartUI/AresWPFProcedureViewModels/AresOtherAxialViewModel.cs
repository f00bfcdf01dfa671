/*
 * View model for an axial procedure that adds two list properties to the base ARES procedure view
 * model. Both read the gap termination and equilibrium lists from ScalarListScalars by key,
 * repeating the lookup on every get.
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
    class AresOtherAxialViewModel : BaseAresProcedureViewModel
    {
        public AresOtherAxialViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base(doc, scalars, limits, instrument)
        {

        }

        /// <summary>
        /// Uses the same "TartProcGapTermVars" key as the extensional view model, while the
        /// isothermal one reads step lists.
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
