using CalroVex.CommonComponents.Analysis.Models.Thermal2;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    /// <summary>
    /// Peak integration model whose step is a PurityStep.
    /// </summary>
    public class PurityModel : PeakIntegrationModel
    {
        public PurityModel(AnalysisModelDefinition definition) : base(definition) { }

        /// <summary>
        /// Override creation of the step to the purity step.
        /// </summary>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new PurityStep(this, stepDefinition);
        }
    }
}
