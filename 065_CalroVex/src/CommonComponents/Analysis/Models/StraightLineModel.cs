/*
 * Model for straight-line fits; CreateStep wraps each step definition in a StraightLineStep.
 */
using CalroVex.CommonComponents.General.FastSerialization;


namespace CalroVex.CommonComponents.Analysis.Models
{
    public class StraightLineModel : AnalysisModel
    {
        public StraightLineModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new StraightLineStep(this, stepDefinition);
        }
    }
}
