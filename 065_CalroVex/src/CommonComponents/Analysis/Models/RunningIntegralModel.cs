/*
 * Analysis model whose only customisation is creating a RunningIntegralStep for each step
 * definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models
{
	public class RunningIntegralModel : AnalysisModel
	{
		public RunningIntegralModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new RunningIntegralStep(this, stepDefinition);
		}
	}
}
