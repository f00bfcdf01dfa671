namespace CalroVex.CommonComponents.Analysis.Models {
	/// <summary>
	/// Provides the analysis model for algorithms that calculate signal extremes.
	/// </summary>
	public class SignalMinModel : AnalysisModel {

		public SignalMinModel(AnalysisModelDefinition definition)
			: base(definition) {
		}

		/// <summary>
		/// Every step of this model searches for the minimum.
		/// </summary>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) {
			return new SignalMinStep(this, stepDefinition);
		}
	}
}
