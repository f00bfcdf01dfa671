/*
 * Model type whose steps are BestFitViscosityVsRateStep instances, each built by CreateStep from
 * its step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class BestFitViscosityVsRateModel : AnalysisModel
    {
        public BestFitViscosityVsRateModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new BestFitViscosityVsRateStep(this, stepDefinition);
        }
    }
}
