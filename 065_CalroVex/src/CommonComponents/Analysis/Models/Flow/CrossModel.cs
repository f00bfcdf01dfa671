/*
 * Model type for the Cross fit. Its only added behaviour is building a CrossStep from each step
 * definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class CrossModel : AnalysisModel
    {
        public CrossModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CrossStep(this, stepDefinition);
        }
    }
}
