/*
 * Adds to the base procedure view model only the extensional termination and equilibrium variable
 * lists. Each is fetched from ScalarListScalars by key on every read, and the constructor forwards
 * all arguments unchanged to the base.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.InstrumentARUI.ViewModels
{
    internal class DHROtherExtensionalViewModel : BaseDHRProcedureViewModel
    {
        public DHROtherExtensionalViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
            : base(doc, scalars, limits, instrument)
        {
        }

        public IScalarScalarListProperty TerminationVariables { get { return ScalarListScalars["ARProcedureExtensionalTerminationVariables"]; } }
        public IScalarScalarListProperty EquilibriumVariables { get { return ScalarListScalars["ARProcedureExtensionalEquilibriumVariables"]; } }
    }
}
