namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    /// <summary>
    /// This is the model (the analysis model) these concrete creep ringing models
    /// incorporate the particular parameters with a multistep supplied from the wizard step.
    /// </summary>
    public class CreepRingingKelvinRecoilOverdampedModel : AnalysisModel
    {
        #region constructor
        public CreepRingingKelvinRecoilOverdampedModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepRingingKelvinRecoilOverdampedStep(this, stepDefinition);
        }
        #endregion
    }

    /// <summary>
    /// implement the Kelvin Recoil Overdamped Step
    /// </summary>
    public class CreepRingingKelvinRecoilOverdampedStep : CreepRingingKelvinRecoilUnderdampedStep
    {
        /// <summary>
        /// Switches the recoil formulas from sin/cos to sinh/cosh.
        /// </summary>
        protected override bool IsOverdamped { get { return true; } }
        #region Constructor
        public CreepRingingKelvinRecoilOverdampedStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        #endregion
    }
}
