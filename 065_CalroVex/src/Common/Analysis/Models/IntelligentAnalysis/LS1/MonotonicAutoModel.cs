/*
 * Exposes the options and view of its step as its own properties. Every get and set is forwarded
 * to the MonotonicAutoStep that CreateStep builds, and the cast in TheStep depends on that.
 */
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1 {
	public sealed class MonotonicAutoModel: AnalysisModel, IMonotonicAutoOptionsHandler {
		public MonotonicAutoModel(AnalysisModelDefinition definition): base(definition) { }
		private MonotonicAutoStep TheStep => (MonotonicAutoStep)Step;
		public MonotonicAutoStandardOptions Options {
			get => TheStep.Options;
			set => TheStep.Options = value;
		}
		public IAnalyseableView View {
			get => TheStep.View;
			set => TheStep.View = value;
		}
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) => new MonotonicAutoStep(this, stepDefinition);
	}
}
