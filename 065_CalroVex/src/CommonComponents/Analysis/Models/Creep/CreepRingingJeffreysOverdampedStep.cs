namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    /// <summary>
    /// This is the model (the analysis model) these concrete creep ringing models
    /// incorporate the particular parameters with a multistep supplied from the wizard step.
    /// </summary>
    public class CreepRingingJeffreysOverdampedModel : AnalysisModel
    {
        #region constructor
        public CreepRingingJeffreysOverdampedModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepRingingJeffreysOverdampedStep(this, stepDefinition);
        }
        #endregion
    }

    /// <summary>
    /// implement the Jeffreys Overdamped Step
    /// </summary>
    public class CreepRingingJeffreysOverdampedStep : CreepRingingJeffreysUnderdampedStep
    {
        /// <summary>
        /// Switches the shared formulas from sin/cos to sinh/cosh.
        /// </summary>
        protected override bool IsOverdamped { get { return true; } }
        #region Constructor
        public CreepRingingJeffreysOverdampedStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        #endregion
    }
}
