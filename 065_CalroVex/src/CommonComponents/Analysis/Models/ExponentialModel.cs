/*
 * Model for the exponential fit; each step definition it is given becomes an ExponentialStep
 * through CreateStep.
 */
namespace CalroVex.CommonComponents.Analysis.Models
{
    public class ExponentialModel : AnalysisModel
    {
        public ExponentialModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new ExponentialStep(this, stepDefinition);
        }
    }
}
