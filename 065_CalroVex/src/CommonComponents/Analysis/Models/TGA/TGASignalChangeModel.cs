namespace CalroVex.CommonComponents.Analysis.Models.TGA
{
	using CalroVex.CommonComponents.Analysis.Models;

	/// <summary>
	/// Class that implements the MassLoss model.
	/// </summary>
	public class TGASignalChangeModel : SignalChangeModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TGASignalChangeModel" /> class.
		/// </summary>
		/// <param name="definition">The definition.</param>
		public TGASignalChangeModel(AnalysisModelDefinition definition)
			:
			base(definition)
		{}

		/// <summary>
		/// Creates the step.
		/// </summary>
		/// <param name="stepDefinition">The step definition.</param>
		/// <returns></returns>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			// Each step of this model is a TGASignalChangeStep, which measures weight change
			// between two cursors.
			return new TGASignalChangeStep(this, stepDefinition);
		}
	}
}
