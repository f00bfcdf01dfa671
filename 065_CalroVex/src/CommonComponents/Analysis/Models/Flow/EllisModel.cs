/*
 * Model type for the Ellis fit. Its only added behaviour is building an EllisStep from each step
 * definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class EllisModel : AnalysisModel
    {
        public EllisModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new EllisStep(this, stepDefinition);
        }
    }
}
