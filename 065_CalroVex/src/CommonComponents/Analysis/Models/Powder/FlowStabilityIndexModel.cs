/*
 * Analysis model whose step factory creates a FlowStabilityIndexStep bound to this model for each
 * step definition it receives.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    public sealed class FlowStabilityIndexModel : AnalysisModel
    {
        public FlowStabilityIndexModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new FlowStabilityIndexStep(this, stepDefinition);
        }  
    }
}
