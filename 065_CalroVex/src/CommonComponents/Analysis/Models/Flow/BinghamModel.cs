/*
 * Model type for the Bingham fit. Its only added behaviour is building a BinghamStep from each
 * step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class BinghamModel : AnalysisModel
    {
        public BinghamModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new BinghamStep(this, stepDefinition);
        }
    }
}
