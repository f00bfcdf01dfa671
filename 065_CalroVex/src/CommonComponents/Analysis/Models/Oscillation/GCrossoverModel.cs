#region Using Directives



#endregion Using Directives

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    /// <summary>
    /// Analysis model that creates a GCrossoverStep for each step definition.
    /// </summary>
    public class GCrossoverModel : AnalysisModel
    {
        /// <summary>
        /// Forwards construction to the base class.
        /// </summary>
        /// <param name="definition">Definition of this instance</param>
        public GCrossoverModel(AnalysisModelDefinition definition)
            :
            base(definition)
        {
        }

        /// <summary>
        /// The overridden method to create an instance of the derived step object.
        /// </summary>
        /// <param name="stepDefinition">Definition to replicate.</param>
        /// <returns>De facto an instance of GCrossoverStep.</returns>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new GCrossoverStep(this, stepDefinition);
        }
    }
}
