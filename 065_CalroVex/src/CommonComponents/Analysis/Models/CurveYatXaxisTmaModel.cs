namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// The TMA curve-Y-at-X analysis: each step reports the curve's Y at the cursor's X.
	/// </summary>
	public class CurveYatXaxisTmaModel : AnalysisModel
	{
		public CurveYatXaxisTmaModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new CurveYatXStep(this, stepDefinition);
		}
	}
}
