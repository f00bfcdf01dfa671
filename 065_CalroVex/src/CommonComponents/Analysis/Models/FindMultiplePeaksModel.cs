namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Analysis model whose steps find the highest peaks between two end points.
	/// </summary>
	public class FindMultiplePeaksModel : AnalysisModel
	{
		public FindMultiplePeaksModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new FindMultiplePeaksStep(this, stepDefinition);
		}
	}
}
