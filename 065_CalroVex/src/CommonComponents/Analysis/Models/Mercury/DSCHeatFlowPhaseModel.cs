/*
 * Analysis model that builds each of its steps as a DSCHeatFlowPhaseStep, passing the new step
 * this model and its step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Mercury
{
	public class DSCHeatFlowPhaseModel : AnalysisModel
	{
		public DSCHeatFlowPhaseModel( AnalysisModelDefinition definition )
			: base( definition )
		{
		}

		protected override AnalysisStep CreateStep( AnalysisStepDefinition stepDefinition )
		{
			return new DSCHeatFlowPhaseStep( this, stepDefinition );
		}
	}
}
