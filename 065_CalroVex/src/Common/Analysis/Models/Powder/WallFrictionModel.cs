/*
 * An analysis model that builds every step as a WallFrictionStep, whatever step definition the
 * base class passes in.
 */
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.Common.Analysis.Models.Powder
{
	/// <summary>Powder analysis wall friction model.</summary>
	public sealed class WallFrictionModel : AnalysisModel
	{
		/// <summary>Default constructor.</summary>
		public WallFrictionModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		/// <inheritdoc/>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			// The step receives this model as well as its definition.
			return new WallFrictionStep(this, stepDefinition);
		}
	}
}
