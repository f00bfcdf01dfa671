/*
 * Its step factory builds an SaLangmuirStep tied to this model for every step definition passed
 * in; the constructor only forwards the definition to the base.
 */
namespace CalroVex.CommonComponents.Analysis.Models.SA
{
    /// <summary>
    /// Definition of the model for Langmuir analysis
    /// </summary>
    class SaLangmuirModel : AnalysisModel
    {
        #region Constructor
        public SaLangmuirModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        #endregion Constructor

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new SaLangmuirStep(this, stepDefinition);
        }
    }
}
