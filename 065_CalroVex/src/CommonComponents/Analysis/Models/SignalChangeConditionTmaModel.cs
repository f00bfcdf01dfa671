namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// The TMA signal change condition: each step measures the signal change between two end points.
	/// </summary>
	public class SignalChangeConditionTmaModel : AnalysisModel
	{
		public SignalChangeConditionTmaModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new SignalChangeStep(this, stepDefinition);
		}
	}
}
