/////////////////////////////////////////////////////////////////////////////
// This class represents a model that implements the AreaUnderCurve analysis.
/////////////////////////////////////////////////////////////////////////////

namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Analysis model whose steps are AreaUnderCurveStep instances.
	/// </summary>
	public class AreaUnderCurveModel : AnalysisModel
	{

		#region Constructor

		/// <summary>
		/// Create a new instance of this class.
		/// </summary>
		/// <param name="definition">Definition Element read from the configuration file
		/// that describes this model's behavior.</param>
		public AreaUnderCurveModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		/// <summary>
		/// Each step definition yields an area-under-curve step bound to this model.
		/// </summary>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new AreaUnderCurveStep(this, stepDefinition);
		}

		#endregion
	}
}
