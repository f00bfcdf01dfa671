/*
 * Isothermal kinetics analysis model whose steps are always created as IsoKineticsStep, built from
 * this model and each step definition.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using TANotificationCenter;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    #region Model
    public class IsoKineticsModel : AnalysisModel
    {
        public IsoKineticsModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new IsoKineticsStep(this, stepDefinition);
        }
    }
    #endregion
}
