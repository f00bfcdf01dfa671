/*
 * Maps every GAB sorption step definition to a new SaGABStep bound to this model.
 */
namespace CalroVex.CommonComponents.Analysis.Models.SA
{
	class SaGABModel : AnalysisModel
	{
		public SaGABModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new SaGABStep(this, stepDefinition);
		}
	}
}
