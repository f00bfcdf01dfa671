/*
 * Analysis model that creates a TGAKineticsConversionLevelStep for each step definition. That step
 * reads the conversion levels and builds their lines.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class TGAKineticsConversionLevelModel : AnalysisModel
    {
        public TGAKineticsConversionLevelModel(AnalysisModelDefinition definition)
            : base(definition)
        {

        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new TGAKineticsConversionLevelStep(this, stepDefinition);
        }
    }

}
