/*
 * Reuses the maximum search with a strict less-than test and a positive infinity start, so the
 * first lowest plotted Y in range is reported.
 */
namespace CalroVex.CommonComponents.Analysis.Models {
	/// <summary>
	/// Provides several algorithms for signals.
	/// </summary>
	public class SignalMinStep : SignalMaxStep {
		public SignalMinStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition) {
		}
		protected override bool IsNewExtreme(double value, double currentExtreme) {
			return value < currentExtreme;
		}

		protected override double FirstExtreme => double.PositiveInfinity;
	}
}
