namespace CalroVex.CommonComponents.Analysis.Models.TGA
{
	using CalroVex.CommonComponents.Analysis.Models;
	using CalroVex.CommonComponents.ResultsHandler;

	/// <summary>
	/// Class that provides the TGAReset Model
	/// </summary>
	public class TGAResetModel : AnalysisModel
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="TGAResetModel" /> class.
		/// </summary>
		/// <param name="definition">The definition.</param>
		public TGAResetModel(AnalysisModelDefinition definition)
			:
			base(definition)
		{
		}
		#endregion constructors

		#region analysis methods
		/// <summary>
		/// Creates the step.
		/// </summary>
		/// <param name="stepDefinition">The step definition.</param>
		/// <returns></returns>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			// Each step of this model is a TGAResetStep, which works out the rescaled reference
			// weight.
			return new TGAResetStep(this, stepDefinition);
		}
		#endregion analysis methods
	}
}
