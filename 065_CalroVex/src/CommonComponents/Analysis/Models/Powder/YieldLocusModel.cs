/*
 * Ties the model to YieldLocusStep: the base AnalysisModel is built from the definition, and every
 * step it requests through CreateStep is a YieldLocusStep bound back to this model.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    public sealed class YieldLocusModel : AnalysisModel
	{
        #region Constructors

        public YieldLocusModel(AnalysisModelDefinition definition)
            : base(definition)
        { }

        #endregion

        #region Protected Methods

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new YieldLocusStep(this, stepDefinition);
        }

        #endregion
    }
}
