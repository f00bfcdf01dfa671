/*
 * Binds the Henry's-law sorption model to a SaHenryStep for every step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.SA
{
	class SaHenryModel : AnalysisModel
	{
		public SaHenryModel(AnalysisModelDefinition definition): base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new SaHenryStep(this, stepDefinition);
		}
	}
}
