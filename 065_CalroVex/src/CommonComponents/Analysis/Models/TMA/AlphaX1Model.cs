/*
 * Analysis model whose CreateStep builds an AlphaX1Step for each step definition; the base class
 * supplies everything else.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public class AlphaX1Model : AnalysisModel
    {
        public AlphaX1Model(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new AlphaX1Step(this, stepDefinition);
        }
    }
}
