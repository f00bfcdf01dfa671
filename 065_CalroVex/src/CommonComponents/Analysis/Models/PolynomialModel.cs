namespace CalroVex.CommonComponents.Analysis.Models
{
    /// <summary>
    /// Polynomial curve fit analysis layout providing parameters for analysis, as well as providing a
    /// curve to fit to the specified data set.
    /// </summary>
    public class PolynomialModel : AnalysisModel
    {
        #region Public Interface

        /// <summary>
        /// Constructor for Polynomial curve fit analysis layout.
        /// </summary>
        public PolynomialModel(AnalysisModelDefinition definition)
        : base(definition)
        {
        }

        ///<summary>
        /// Creates a <see cref="PolynomialStep"/> which is used to achieve a Polynomial curve
        /// fit of arbitrary order.
        /// </summary>
        ///<return>A <see cref="PolynomialStep"/> object enabling Polynomial curve fit.</return>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            // Each step definition gets its own PolynomialStep. The fit order comes from the
            // definition, so this model has no fixed order.
            return new PolynomialStep(this, stepDefinition);
        }

        #endregion
    }
}
