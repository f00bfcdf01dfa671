/*
 * An analysis model that turns each step definition passed to CreateStep into a
 * PeakIntegrationStep tied to this model.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    public class PeakIntegrationModel : AnalysisModel
    {
        public PeakIntegrationModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            // Passing this links each new step to the model that created it.
            return new PeakIntegrationStep(this, stepDefinition);
        }
    }
}
