/*
 * Analysis model whose CreateStep override returns a new IsoKineticsStep bound to this model for
 * every step definition it is given.
 */
using CalroVex.Common.GeneralUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics {
    public class IsoCrystallizationKineticsModel : AnalysisModel {
        public IsoCrystallizationKineticsModel(AnalysisModelDefinition definition) : base(definition) { }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) {
            return new IsoKineticsStep(this, stepDefinition);
        }
    }

}
