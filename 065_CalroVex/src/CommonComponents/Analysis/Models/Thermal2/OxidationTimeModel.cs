namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// Implements onset calculation per discussions with Applications group.
    /// </summary>
    public class OxidationTimeModel : AnalysisModel
    {
        /// <summary>
        /// Create an instance of <see cref="OxidationTimeModel"/> using given definition.
        /// </summary>
        /// <param name="definition"> The definition to use.</param>
        public OxidationTimeModel(AnalysisModelDefinition definition)
            : base(definition) 
        {}

        /// <summary>
        /// abstract function implementation (factory pattern).
        /// Create an instance of a concrete <see cref="AnalysisStep"/>.
        /// </summary>
        /// <param name="stepDefinition">The <see cref="AnalysisStepDefinition"/> to use for the creation of 
        /// the step instance.</param>
        /// <returns>The step instance created.</returns>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            // Each step this model creates is an OxidationTimeStep, which the input form relies on
            // when it casts model.Step.
            return new OxidationTimeStep(this, stepDefinition);
        }
    }
}
