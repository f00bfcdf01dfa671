/*
 * Ties the model to SpriggsStep: each step the base AnalysisModel requests through CreateStep is a
 * SpriggsStep bound back to this model and its definition.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
	public class SpriggsModel : AnalysisModel
	{
        #region Constructors

        public SpriggsModel(AnalysisModelDefinition definition)
            : base(definition)
        { }

        #endregion

        #region Protected Methods

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new SpriggsStep(this, stepDefinition);
        }

        #endregion
    }
}
