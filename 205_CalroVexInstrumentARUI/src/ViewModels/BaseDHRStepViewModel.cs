/*
 * Step procedure view model that adds the termination and equilibrium variable lists, each looked
 * up by name in ScalarListScalars on every read. The base class raises their change notifications
 * when ScalarListScalars changes, so bindings re-read them.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.InstrumentARUI.ViewModels
{
	internal class BaseDHRStepViewModel : BaseDHRProcedureViewModel
	{
		public BaseDHRStepViewModel(
			IResultsDoc doc,
			ScalarBucket scalars,
			List<ILimitsPool> limits,
			IInstrumentAr instrument)
			: base(doc, scalars, limits, instrument)
		{
		}

		public IScalarScalarListProperty TerminationVariables => ScalarListScalars["ARProcedureStepTerminationVariables"];

		public IScalarScalarListProperty EquilibriumVariables => ScalarListScalars["ARProcedureStepEquilibriumVariables"];
	}
}
