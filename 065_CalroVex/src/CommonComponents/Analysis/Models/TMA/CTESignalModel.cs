/*
 * Analysis model whose CreateStep builds a CTESignalStep for each step definition; all remaining
 * behaviour is inherited.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public class CTESignalModel : AnalysisModel
    {
        public CTESignalModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CTESignalStep(this, stepDefinition);
        }
    }
}
