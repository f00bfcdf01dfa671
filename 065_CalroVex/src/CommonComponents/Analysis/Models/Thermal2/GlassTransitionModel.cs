/*
 * Analysis model that builds each of its steps as a GlassTransitionStep, passing itself and the
 * step definition.
 */
using Flee.PublicTypes;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	public class GlassTransitionModel : AnalysisModel
	{
		public GlassTransitionModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new GlassTransitionStep(this, stepDefinition);
		}
	}
}
