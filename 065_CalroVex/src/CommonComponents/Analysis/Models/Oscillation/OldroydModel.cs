/*
 * Supplies OldroydStep as the step type of an analysis model and otherwise relies on
 * AnalysisModel.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    public class OldroydModel : AnalysisModel
    {
        public OldroydModel(AnalysisModelDefinition definition)
            :
            base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new OldroydStep(this, stepDefinition);
        }
    }
}
