namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Analysis model whose steps report the curve's X at the cursor's Y.
	/// </summary>
	public class CurveXatYModel : AnalysisModel
	{
		public CurveXatYModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new CurveXatYStep(this, stepDefinition);
		}
	}
}
