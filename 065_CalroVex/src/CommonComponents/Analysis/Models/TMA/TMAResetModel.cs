/*
 * Analysis model that creates a TMAResetStep for each step definition it receives.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public class TMAResetModel : AnalysisModel 
    {
        public TMAResetModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new TMAResetStep(this, stepDefinition);
        }
    }
}
