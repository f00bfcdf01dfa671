/*
 * Analysis model whose step factory turns each step definition it is given into a FlowEnergyStep
 * bound to this model.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    public sealed class FlowEnergyModel : AnalysisModel
    {
        public FlowEnergyModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new FlowEnergyStep(this, stepDefinition);
        }
    }
}
