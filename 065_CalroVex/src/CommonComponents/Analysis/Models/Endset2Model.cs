
/*
 * Analysis model whose CreateStep builds an Endset2Step, bound back to this model, for each step
 * definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models
{
    public class Endset2Model : AnalysisModel
    {
        public Endset2Model(AnalysisModelDefinition definition) : base(definition) { }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new Endset2Step(this, stepDefinition);
        }
    }
}
