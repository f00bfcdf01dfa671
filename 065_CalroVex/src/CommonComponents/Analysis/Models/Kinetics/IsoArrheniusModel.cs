/*
 * Analysis model whose steps are created as IsoArrheniusStep instances bound to this model and
 * their step definitions.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Kinetics {
    public class IsoArrheniusModel : AnalysisModel {
        public IsoArrheniusModel(AnalysisModelDefinition definition)
            : base(definition) {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) {
            return new IsoArrheniusStep(this, stepDefinition);
        }
    }
}
