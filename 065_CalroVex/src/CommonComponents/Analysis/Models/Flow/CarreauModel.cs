/*
 * Model type for the Carreau fit. Its only added behaviour is building a CarreauStep from each
 * step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class CarreauModel : AnalysisModel
    {
        public CarreauModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CarreauStep(this, stepDefinition);
        }
    }
}
