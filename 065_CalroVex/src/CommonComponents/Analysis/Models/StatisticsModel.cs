/////////////////////////////////////////////////////////////////////////////
// This class represents a model that implements the StatisticsModel analysis.
/////////////////////////////////////////////////////////////////////////////

namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Analysis model whose steps are StatisticsStep instances.
	/// </summary>
	public class StatisticsModel : AnalysisModel
	{

		#region Constructor

		/// <summary>
		/// Create a new instance of this class.
		/// </summary>
		/// <param name="definition">Definition Element read from the configuration file
		/// that describes this model's behavior.</param>
		public StatisticsModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		/// <summary>
		/// Each step definition yields a statistics step bound to this model.
		/// </summary>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new StatisticsStep(this, stepDefinition);
		}

		#endregion
	}
}
