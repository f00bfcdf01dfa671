/*
 * Model type for the power-law flow fit. Its only added behaviour is building a PowerLawFlowStep
 * from each step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class PowerLawFlowModel : AnalysisModel
    {
        public PowerLawFlowModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new PowerLawFlowStep(this, stepDefinition);
        }
    }
}
