using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// Peak integration model whose only specialization is that its step is a WaxContentLightStep.
    /// </summary>
    public class WaxContentLightModel : PeakIntegrationModel
    {
        public WaxContentLightModel(AnalysisModelDefinition definition) : base(definition) { }

        /// <summary>
        /// Override creation of the step to our own wax content light step.
        /// </summary>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) {
            return new Models.Thermal2.WaxContentLightStep(this, stepDefinition);
        }
    }
}
