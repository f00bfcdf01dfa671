using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.InstrumentARUI.ViewModels
{
    /// <summary>
    /// Base VM for a Dielectric Flow procedure
    /// </summary>
    public class BaseDHRDielectricFlowViewModel : BaseDHRProcedureViewModel
    {
        /// <summary>
        /// Adds the dielectric flow termination and equilibrium variable lists on top of the shared
        /// procedure view model.
        /// </summary>
        public BaseDHRDielectricFlowViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
            : base(doc, scalars, limits, instrument)
        {
        }

        /// <summary>
        /// Gets the DielectricFlowTerminationVariable IScalarScalarListProperty.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get
            {
                // The indexer key must match the scalar list name exactly; the dielectric lists
                // are separate from the regular flow ones.
                return ScalarListScalars["ARProcedureDielectricFlowTerminationVariables"];
            }
        }

        /// <summary>
        /// Gets the DielectricFlowEquilibriumVariables IScalarScalarListProperty. 
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables
        {
            get
            {
                return ScalarListScalars["ARProcedureDielectricFlowEquilibriumVariables"];
            }
        }
    }

    /// <summary>
    /// Base VM for a regular Flow procedure
    /// </summary>
    public class BaseDHRFlowViewModel : BaseDHRProcedureViewModel
    {
        /// <summary>
        /// Initializes a new instance of the BaseDHRFlowViewModel class.
        /// </summary>
        /// <param name="doc">The doc this VM belongs to.</param>
        public BaseDHRFlowViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
            : base(doc, scalars, limits, instrument)
        {
        }

        /// <summary>
        /// Gets the FlowTerminationVariable IScalarScalarListProperty.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get
            {
                // Regular flow uses its own termination list rather than the dielectric or
                // oscillation ones.
                return ScalarListScalars["ARProcedureFlowTerminationVariables"];
            }
        }

        /// <summary>
        /// Gets the FlowEquilibriumVariables IScalarScalarListProperty. 
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables
        {
            get
            {
                // Equilibrium choices come from a list separate from the termination choices, so
                // the two can differ.
                return ScalarListScalars["ARProcedureFlowEquilibriumVariables"];
            }
        }
   }
}
