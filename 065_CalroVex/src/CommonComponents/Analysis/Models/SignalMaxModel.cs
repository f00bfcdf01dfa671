namespace CalroVex.CommonComponents.Analysis.Models {
	/// <summary>
	/// Provides the analysis model for algorithms that calculate signal extremes.
	/// </summary>
	public class SignalMaxModel : AnalysisModel {

		public SignalMaxModel(AnalysisModelDefinition definition)
			: base(definition) {
		}

		/// <summary>
		/// Every step of this model searches for the maximum.
		/// </summary>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) {
			return new SignalMaxStep(this, stepDefinition);
		}
	}
}
