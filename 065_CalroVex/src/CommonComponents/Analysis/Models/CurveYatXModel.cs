/*
 * Analysis model whose only customisation is creating a CurveYatXStep for each step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models
{
	public class CurveYatXModel : AnalysisModel
	{
		public CurveYatXModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new CurveYatXStep(this, stepDefinition);
		}
	}
}
