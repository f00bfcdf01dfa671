/*
 * Declares an analysis model whose steps are created as BDKineticsStep instances.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
	public class BDKineticModel : AnalysisModel
	{
		public BDKineticModel (AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) => new BDKineticsStep(this, stepDefinition);
	}
}
