/*
 * Modulus-only variant of the offset yield step: SuppressYield is true, and its input form is
 * created on first access and then cached.
 */
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.Common.Analysis.Models.LS1
{
	public class MonotonicModulusStep : MonotonicModulusWithOffsetYieldStep
	{
		public MonotonicModulusStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
			ForceArrows = true;
		}

		public override IAnalysisInputParametersForm InputParametersForm
		{
			get
			{
				return inputParametersForm ?? (inputParametersForm = new MonotonicModulusInputParametersForm((MonotonicModulusModel)_model));
			}
		}

		protected override bool SuppressYield
		{
			get { return true; }
		}
	}
}
