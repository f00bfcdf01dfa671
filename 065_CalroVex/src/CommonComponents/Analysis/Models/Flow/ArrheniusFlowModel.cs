/*
 * Model type for the Arrhenius flow fit. Its only added behaviour is building an ArrheniusFlowStep
 * from each step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class ArrheniusFlowModel : AnalysisModel
    {
        public ArrheniusFlowModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new ArrheniusFlowStep(this, stepDefinition);
        }
    }
}
