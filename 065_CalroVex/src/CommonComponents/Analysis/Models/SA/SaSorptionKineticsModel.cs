/*
 * Creates SaSorptionKineticsStep steps for the sorption kinetics model and allows automatic
 * analysis ranges.
 */
namespace CalroVex.CommonComponents.Analysis.Models.SA
{
	class SaSorptionKineticsModel : AnalysisModel
	{
		public override bool SupportAutoRange
		{
			get { return true; }
		}

		public SaSorptionKineticsModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new SaSorptionKineticsStep(this, stepDefinition);
		}
	}
}
