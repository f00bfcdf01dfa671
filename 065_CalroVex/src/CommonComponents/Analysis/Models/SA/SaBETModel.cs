/*
 * Creates SaBETStep instances for the BET sorption model and reports that the model supports an
 * automatic analysis range.
 */
namespace CalroVex.CommonComponents.Analysis.Models.SA
{
	class SaBETModel : AnalysisModel
	{
		public override bool SupportAutoRange
		{
			get { return true; }
		}

		public SaBETModel(AnalysisModelDefinition definition) : base(definition)
		{

		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new SaBETStep(this, stepDefinition);
		}
	}
}
