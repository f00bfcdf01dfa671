/*
 * Maps each cursor-limit text box of the compressibility form onto an odd-numbered LimitValue
 * parameter of the model, with the first box on axis 0 and every later box on axis 1.
 */
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.Common.Analysis.Models.Powder
{
	/// <summary>Cursor limits form for compressibility tests</summary>
	public sealed class CompressibilityCursorLimitsForm : SingleCursorLimitsForm
	{
		public CompressibilityCursorLimitsForm(AnalysisModel model)
			: base(model)
		{
		}

		/// <inheritdoc/>
		protected override double GetLimitValue(AnalysisModel model, int index, out int axis)
		{
			axis = index == 0 ? 0 : 1;
			// Box 0 reads parameter 1 and box 1 reads parameter 3; GetLimitValueIndex uses the
			// same formula, so reading and writing a box use the same slot.
			return model.GetParameter(AnalysisParameterType.LimitValue, index * 2 + 1);
		}

		/// <inheritdoc/>
		protected override int GetLimitValueIndex(int textBoxIndex)
		{
			return textBoxIndex * 2 + 1;
		}
	}
}
