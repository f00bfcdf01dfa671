/*
 * Analysis model whose one customisation is that each step it creates is a
 * MonotonicExtensionUnderLoadYieldStep.
 */
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.Common.Analysis.Models.LS1
{
	public class MonotonicExtensionUnderLoadYieldModel : AnalysisModel
	{
		public MonotonicExtensionUnderLoadYieldModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new MonotonicExtensionUnderLoadYieldStep(this, stepDefinition);
		}
	}
}
