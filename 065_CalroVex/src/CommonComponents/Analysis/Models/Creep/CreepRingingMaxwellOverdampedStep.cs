using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;

#pragma warning disable 659

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    /// <summary>
    /// This is the model (the analysis model) these concrete creep ringing models
    /// incorporate the particular parameters with a multistep supplied from the wizard step.
    /// </summary>
    public class CreepRingingMaxwellOverdampedModel : AnalysisModel
    {
        #region constructor
        public CreepRingingMaxwellOverdampedModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepRingingMaxwellOverdampedStep(this, stepDefinition);
        }
        #endregion
    }
	/// <summary>
	/// implement the creep ringing maxwell overdamped step.
	/// </summary>
	public class CreepRingingMaxwellOverdampedStep : CreepRingingMaxwellUnderdampedStep
	{
		/// <summary>
		/// Switches the Maxwell formulas from sin/cos to sinh/cosh.
		/// </summary>
		protected override bool IsOverdamped { get { return true; } }
		#region Constructor
		public CreepRingingMaxwellOverdampedStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}
		#endregion
	}
}
