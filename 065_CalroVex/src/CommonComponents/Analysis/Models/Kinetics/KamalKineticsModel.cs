/*
 * Analysis model whose steps are created as KamalKineticsStep instances, each bound to this model
 * and its step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Kinetics {
    public class KamalKineticsModel : AnalysisModel {
        public KamalKineticsModel(AnalysisModelDefinition definition)
            : base(definition) {
        }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) {
            return new KamalKineticsStep(this, stepDefinition);
        }
    }
}
