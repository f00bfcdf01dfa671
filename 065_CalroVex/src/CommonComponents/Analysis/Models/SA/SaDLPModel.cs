
/*
 * Supplies a SaDLPStep as the step for each definition of the DLP sorption model.
 */
namespace CalroVex.CommonComponents.Analysis.Models.SA
{
	class SaDLPModel : AnalysisModel
	{
		public SaDLPModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new SaDLPStep(this, stepDefinition);
		}
	}
}
