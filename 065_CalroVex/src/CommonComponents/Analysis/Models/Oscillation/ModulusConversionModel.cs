/*
 * Ties an analysis model to its step type: the base AnalysisModel is built from the definition,
 * and each step it asks for through CreateStep is a ModulusConversionStep bound back to this
 * model.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    public class ModulusConversionModel : AnalysisModel
    {
        #region Constructors

        public ModulusConversionModel(AnalysisModelDefinition definition)
            : base(definition)
        { }

        #endregion

        #region Protected Methods

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new ModulusConversionStep(this, stepDefinition);
        }

        #endregion
    }
}
