/*
 * Wires the Herschel-Bulkley flow fit into the analysis framework by returning a
 * HerschelBulkleyStep for every step definition.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Flow
{
	public class HerschelBulkleyModel : AnalysisModel
	{
		public HerschelBulkleyModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new HerschelBulkleyStep(this, stepDefinition);
		}
	}
}
