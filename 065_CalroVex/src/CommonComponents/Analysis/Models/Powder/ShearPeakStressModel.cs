namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    /// <summary>
    /// Model whose only step is a shear peak stress step.
    /// </summary>
    public class ShearPeakStressModel : AnalysisModel
    {
        public ShearPeakStressModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        /// <summary>
        /// Override this method to create AnalysisStep object(s) in the model
        /// </summary>
        /// <param name="stepDefinition">Step definition necessary to create an AnalysisStep object</param>
        /// <returns>A AnalysisStep object</returns>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            // Each step definition becomes a shear peak stress step.
            return new ShearPeakStressStep(this, stepDefinition);
        }
    }
}
