/*
 * Analysis model whose CreateStep turns every step definition into a CompressibilityStep bound to
 * this model.
 */
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.Common.Analysis.Models.Powder
{
    public sealed class CompressibilityModel : AnalysisModel
    {
        public CompressibilityModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CompressibilityStep(this, stepDefinition);
        }
    }
}
