/*
 * Analysis model whose CreateStep builds a TRxxStep for each step definition; the base class
 * supplies the rest.
 */
namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public class TRxxModel : AnalysisModel
    {
        public TRxxModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new TRxxStep(this, stepDefinition);
        }
    }
}
