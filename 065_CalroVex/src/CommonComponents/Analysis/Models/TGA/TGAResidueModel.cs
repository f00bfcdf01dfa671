namespace CalroVex.CommonComponents.Analysis.Models.TGA
{
	/// <summary>
	/// Class that provides the TGAResidue Model
	/// </summary>
	public class TGAResidueModel : AnalysisModel
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="TGAResidueModel" /> class.
		/// </summary>
		/// <param name="definition">The definition.</param>
		public TGAResidueModel(AnalysisModelDefinition definition)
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
			// Each step of this model is a TGAResidueStep.
			return new TGAResidueStep(this, stepDefinition);
		}
		#endregion analysis methods
	}
}
