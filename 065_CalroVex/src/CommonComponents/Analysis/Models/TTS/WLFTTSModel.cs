/*
 * Supplies WLFTTSStep as the step type created from each step definition; everything else comes
 * from AnalysisModel.
 */
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.CommonComponents.Analysis.Models.TTS
{
	public class WLFTTSModel : AnalysisModel
	{
		public WLFTTSModel(AnalysisModelDefinition definition)
			:
			base(definition)
		{
		
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new WLFTTSStep(this, stepDefinition);
		}
	}
}
