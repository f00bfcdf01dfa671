/*
 * Model for user-defined equations. The public constructor builds steps from definitions through
 * CreateStep, while the internal one makes a model with a single placeholder step whose label
 * visibility is already created.
 */
namespace CalroVex.CommonComponents.Analysis.Models
{
    public class UserDefinedModel : AnalysisModel
    {
        public UserDefinedModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        internal UserDefinedModel()                                                 //Creates a "placeholder" model, used in UserDefinedModelUI
        {
            AnalysisStep placeholderStep = new UserDefinedStep(this);
            placeholderStep.CreateLabelVisibility();
            Steps.Add(placeholderStep);
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new UserDefinedStep(this, stepDefinition);
        }

    }
}
