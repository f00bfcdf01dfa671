using CalroVex.CommonComponents.General;
using Flee.PublicTypes;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	/// <summary>
	/// OxidationTemperatureModel
	/// </summary>
	public class OxidationTemperatureModel : AnalysisModel
	{
       /// <summary>
        /// The definition/descriptor of this model.
        /// </summary>
		public OxidationTemperatureModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}
        /// <summary>
        /// Create a new OxidationTemperatureStep
        /// </summary>
        /// <param name="stepDefinition"> The step definition that contains information about this step </param>
        /// <returns> The newly created step </returns>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			// Every model of this kind runs an OxidationTemperatureStep, whose form and threshold
			// logic live in that step.
			return new OxidationTemperatureStep(this, stepDefinition);
		}
	}
}
