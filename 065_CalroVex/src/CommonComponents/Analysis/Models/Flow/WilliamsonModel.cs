/*
 * Model type for the Williamson fit. Its only added behaviour is building a WilliamsonStep from
 * each step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class WilliamsonModel : AnalysisModel
    {
        public WilliamsonModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new WilliamsonStep(this, stepDefinition);
        }
    }
}
