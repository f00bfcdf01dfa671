/*
 * Forwards its Options and View properties to the RheologyTgAutoStep that CreateStep builds, which
 * carries the actual analysis. The cast in TheStep relies on Step being that created step.
 */
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.Rheology {
	public sealed class RheologyTgAutoModel: AnalysisModel, IRheologyTgAutoOptionsHandler {
		public RheologyTgAutoModel(AnalysisModelDefinition definition): base(definition) { }
		private RheologyTgAutoStep TheStep => (RheologyTgAutoStep)Step;
		public RheologyTgAutoOptions Options {
			get => TheStep.Options;
			set => TheStep.Options = value;
		}
		public IAnalyseableView View {
			get => TheStep.View;
			set => TheStep.View = value;
		}
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) => new RheologyTgAutoStep(this, stepDefinition);
	}
}
