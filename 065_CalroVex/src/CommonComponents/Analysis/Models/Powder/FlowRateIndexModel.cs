namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    /// <summary>
    /// Model whose only step computes the flow rate index.
    /// </summary>
    public sealed class FlowRateIndexModel : AnalysisModel
    {
        public FlowRateIndexModel(AnalysisModelDefinition definition)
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
            // Each step definition becomes a flow rate index step.
            return new FlowRateIndexStep(this, stepDefinition);
        }    
    }
}
