/*
 * Connects the Newtonian flow fit to the analysis framework: every step definition becomes a
 * NewtonianFlowStep owned by this model.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
	public class NewtonianFlowModel : AnalysisModel
	{
		public NewtonianFlowModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new NewtonianFlowStep(this, stepDefinition);
		}
	}
}
