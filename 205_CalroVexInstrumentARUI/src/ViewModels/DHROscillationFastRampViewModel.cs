/*
 * Sets up the fast-ramp variant of the oscillation view model. It builds on the shared oscillation
 * base and always passes true for transient data collection. It then points two properties' range
 * checks at fast-ramp limit ids.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.InstrumentARUI.ViewModels
{
	public class DHROscillationFastRampViewModel : BaseDHROscillationViewModel
	{
		public DHROscillationFastRampViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool supportContinuousOsc = true) 
            : base(doc, scalars, limits, instrument, supportContinuousOsc, true)
		{
			// Each override is applied only when the matching scalar exists in the bucket. A
			// bucket without that scalar leaves the property's range id untouched.
			if (scalars.Contains(RheologyScalarIds.ProcedureTemperatureRampRate))
				ValidatableProperties["ProcedureTemperatureRampRate"].OverridenRangeId = ArLimitId.FastRampOverriddenTemperatureRate;
			if (scalars.Contains(RheologyScalarIds.ProcedureTotalTime))
				ValidatableProperties["ProcedureTotalTime"].OverridenRangeId = ArLimitId.FastRampOverriddenTime;
		}
	}
}
