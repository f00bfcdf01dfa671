/*
 * Model type for the thixotropy measurement. Its only added behaviour is building a ThixotropyStep
 * from each step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class ThixotropyModel : AnalysisModel
    {
        public ThixotropyModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new ThixotropyStep(this, stepDefinition);
        }
    }
}
