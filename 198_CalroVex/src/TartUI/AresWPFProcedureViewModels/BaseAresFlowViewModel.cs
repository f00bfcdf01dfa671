/*
 * Flow-procedure view model that exposes the termination and equilibrium scalar lists stored under
 * the flow keys of ScalarListScalars. The lists are looked up on every get, so once
 * ScalarListScalars changes and the base class re-raises these property names, bindings read the
 * new entries.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    public class BaseAresFlowViewModel : BaseAresProcedureViewModel
    {
        /// <summary>
        /// One constructor per instrument generation; both only pass through to the base, which
        /// records the instrument for CameraConnected.
        /// </summary>
        public BaseAresFlowViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base(doc, scalars, limits, instrument)
        {
            
        }

        public BaseAresFlowViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument) : base(doc, scalars, limits, instrument)
        {
        }

        public IScalarScalarListProperty TerminationVariables
        {
            get { return ScalarListScalars["TartProcFlowTermVars"]; }
        }

        public IScalarScalarListProperty EquilibriumVariables
        {
            get { return ScalarListScalars["TartProcFlowEquilVars"]; }
        }
    }
}
