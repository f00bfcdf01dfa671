using CalroVex.Common.Analysis;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    /// <summary>
    /// Model whose only step picks the pre-shear steady-state stress point.
    /// </summary>
    public class PreshearSteadyStateStressModel : AnalysisModel
    {
        public PreshearSteadyStateStressModel(AnalysisModelDefinition definition)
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
            // Each step definition becomes a pick-point step for the pre-shear steady-state
            // stress.
            return new PreshearSteadyStateStressStep(this, stepDefinition);
        }
    }
}
