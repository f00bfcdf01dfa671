/*
 * A peak integration model whose only specialization is the step factory: each step definition
 * passed in becomes a GeneralPeakIntegrationStep bound to this model.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    public class GeneralPeakIntegrationModel : PeakIntegrationModel
    {
        public GeneralPeakIntegrationModel(AnalysisModelDefinition definition) : base(definition)
        {

        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new GeneralPeakIntegrationStep(this, stepDefinition);
        }
    }
}
