/*
 * Supplies ArrheniusTTSStep as the step type created from each step definition; everything else
 * comes from AnalysisModel.
 */
using CalroVex.CommonComponents.Analysis.Models;


namespace CalroVex.CommonComponents.Analysis.Models.TTS
{
	public class ArrheniusTTSModel : AnalysisModel
	{
		public ArrheniusTTSModel(AnalysisModelDefinition definition)
			:
			base(definition)
		{

		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new ArrheniusTTSStep(this, stepDefinition);
		}

	}
}
