/*
 * Analysis model whose CreateStep builds an AlphaFitX1ToX2Step for each step definition; all other
 * behaviour comes from AnalysisModel.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public class AlphaFitX1ToX2Model : AnalysisModel
    {
        public AlphaFitX1ToX2Model(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new AlphaFitX1ToX2Step(this, stepDefinition);
        }
    }
}
