/*
 * Model type for the Carreau–Yasuda fit. Its only added behaviour is building a CarreauYasudaStep
 * from each step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
    public class CarreauYasudaModel : AnalysisModel
    {
        public CarreauYasudaModel(AnalysisModelDefinition definition) : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CarreauYasudaStep(this, stepDefinition);
        }
    }
}
