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
	public class CreepRingingKelvinOverdampedModel : AnalysisModel
	{
		#region constructor
		public CreepRingingKelvinOverdampedModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new CreepRingingKelvinOverdampedStep(this, stepDefinition);
		}
		#endregion
	}

	/// <summary>
	/// implement the Kelvin Overdamped Step
	/// </summary>
	public class CreepRingingKelvinOverdampedStep : CreepRingingKelvinUnderdampedStep
	{
		/// <summary>
		/// Switches the Kelvin formulas from sin/cos to sinh/cosh.
		/// </summary>
		protected override bool IsOverdamped { get { return true; } }
		#region Constructor
		public CreepRingingKelvinOverdampedStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		#endregion
	}
}
