/*
 * Model type for the Sisko fit. Its only added behaviour is building a SiskoStep from each step
 * definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class SiskoModel : AnalysisModel
    {
        public SiskoModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new SiskoStep(this, stepDefinition);
        }
    }
}
