/*
 * View model for the DETA procedure. Like the DETA-DMA one, it adds only the termination and
 * equilibrium list properties, and both always return null.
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
    class AresOtherDETAViewModel : BaseAresProcedureViewModel
    {
        public AresOtherDETAViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base(doc, scalars, limits, instrument)
        {

        }

        /// <summary>
        /// A binding to this property gets null rather than a list. EquilibriumVariables behaves
        /// the same way.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get { return null; }
        }

        public IScalarScalarListProperty EquilibriumVariables
        {
            get { return null; }
        }
    }
}
