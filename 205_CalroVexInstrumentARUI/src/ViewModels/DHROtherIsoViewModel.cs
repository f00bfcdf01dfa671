/*
 * View model for a DHR procedure that exposes two scalar-list properties, the termination and
 * equilibrium variables. Both are looked up by key in the base class's ScalarListScalars
 * collection.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using System.Collections.Generic;

namespace CalroVex.InstrumentARUI.ViewModels
{
    internal class DHROtherIsoViewModel : BaseDHRProcedureViewModel
    {
        public DHROtherIsoViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
            :
            base(doc, scalars, limits, instrument)
        {}

        public IScalarScalarListProperty TerminationVariables
        {
            // Both keys share the ARProcedureTempRampIsoStrain prefix and differ only in their
            // last word.
            get { return ScalarListScalars["ARProcedureTempRampIsoStrainTerminationVariables"]; }
        }

        public IScalarScalarListProperty EquilibriumVariables
        {
            get { return ScalarListScalars["ARProcedureTempRampIsoStrainEquilibriumVariables"]; }
        }
    }
}
