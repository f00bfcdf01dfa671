namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Signal change over a magnitude: each step measures the signal change between two end points.
	/// </summary>
	public class SignalChangeOverMagnitudeModel : AnalysisModel
	{
		public SignalChangeOverMagnitudeModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new SignalChangeStep(this, stepDefinition);
		}
	}
}
