/*
 * Analysis model in which every step it creates is an Onset2Step, built from this model and the
 * step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models
{
	public class Onset2Model : AnalysisModel
	{
		public Onset2Model(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new Onset2Step(this, stepDefinition);
		}
	}
}
