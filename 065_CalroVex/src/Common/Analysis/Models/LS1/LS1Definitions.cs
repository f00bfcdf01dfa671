/*
 * Two analysis models that differ only in the step they build. The base AnalysisModel calls
 * CreateStep for each step definition, and each model answers with its own step type, passing
 * itself and the definition.
 */
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.Common.Analysis.Models.LS1
{
    public class MonotonicDiscontinuousYieldModel : AnalysisModel
    {
        public MonotonicDiscontinuousYieldModel(AnalysisModelDefinition definition) : base(definition) { }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new MonotonicDiscontinuousYieldStep(this, stepDefinition);
        }
    }

    public class MonotonicFirstMaximumYieldModel : AnalysisModel
    {
        public MonotonicFirstMaximumYieldModel(AnalysisModelDefinition definition) : base(definition) { }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new MonotonicFirstMaximumYieldStep(this, stepDefinition);
        }
    }
}
