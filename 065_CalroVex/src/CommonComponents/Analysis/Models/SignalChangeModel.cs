/*
 * Model for the signal-change analysis; CreateStep turns each step definition into a
 * SignalChangeStep.
 */
namespace CalroVex.CommonComponents.Analysis.Models
{
    public class SignalChangeModel : AnalysisModel
    {
        public SignalChangeModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new SignalChangeStep(this, stepDefinition);
        }
    }
}
