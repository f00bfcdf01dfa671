
/*
 * Analysis model whose smoothing type, window type and window width are read and written on its
 * first step, which must exist and be a SmoothingStep. CreateStep returns a SmoothingStep for any
 * step definition it is given.
 */
namespace CalroVex.CommonComponents.Analysis.Models
{
	public class SmoothingModel : AnalysisModel
	{
		#region Public properties.

		public SmoothingType SmoothingType
		{
			get
			{
				// Only the first step is consulted; any later steps are not read.
				return (Steps[0] as SmoothingStep).Type;
			}
			set
			{
				(Steps[0] as SmoothingStep).Type = value;
			}
		}

		public DerivativeAndSmoothingWindowType WindowType
		{
			get
			{
				return (Steps[0] as SmoothingStep).WindowType;
			}
			set
			{
				(Steps[0] as SmoothingStep).WindowType = value;
			}
		}

		public double Window
		{
			get
			{
				return (Steps[0] as SmoothingStep).Window;
			}
			set
			{
				(Steps[0] as SmoothingStep).Window = value;
			}
		}
		#endregion
		#region Object life

		public SmoothingModel(AnalysisModelDefinition definition) :
			base(definition)
		{
		}
		#endregion
		#region Private and protected methods

		// Custom step type initialization...
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new SmoothingStep(this, stepDefinition);
		}
		#endregion
	}
}
