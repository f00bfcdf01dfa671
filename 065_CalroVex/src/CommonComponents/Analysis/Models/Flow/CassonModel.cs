/*
 * Model type for the Casson fit. Its only added behaviour is building a CassonStep from each step
 * definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class CassonModel : AnalysisModel
    {
        public CassonModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CassonStep(this, stepDefinition);
        }
    }
}
