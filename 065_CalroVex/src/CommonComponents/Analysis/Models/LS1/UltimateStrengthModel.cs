/*
 * Analysis model that creates an UltimateStrengthStep for each step definition; that step produces
 * the one-row result.
 */
namespace CalroVex.CommonComponents.Analysis.Models.LS1
{
    public class UltimateStrengthModel : AnalysisModel
    {
        public UltimateStrengthModel(AnalysisModelDefinition definition)
            : base(definition)
        { }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new UltimateStrengthStep(this, stepDefinition);
        }
    }
}
