/*
 * Finds the strain at which the curve first reaches a target stress, by linear interpolation
 * between the rows around it, and draws the result as an L-shaped overlay. The target is input
 * parameter 0, or the end point of series 0 when that input is zero or the step is not running.
 * The chosen target is written back to the input.
 */
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
namespace CalroVex.Common.Analysis.Models.LS1
{
	public class MonotonicExtensionUnderLoadYieldStep : WizardStepSingleCursor
	{
		#region Fields

		// Input parameter indices
		internal const int StressIndexInput = 0;

		// Output parameter indices
		internal const int StrainIndexOutput = 0;



		#endregion

		#region Properties

		internal double InputStress
		{
			get
			{
				SuperValue superValue = (SuperValue)InputParameters[0].Scalar;
				return superValue.GetDouble();
			}
			set
			{
				SetParameter(AnalysisParameterType.InputValue, 0, value);
			}
		}

		#endregion

		#region Constructor

		public MonotonicExtensionUnderLoadYieldStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
			ForceArrows = true;
		}
	

		public override void GenerateTheoreticalCurve()
		{
			outputMatrix.RowCount = 3;

			// The overlay runs from (0, target) across to (result strain, target), then down to
			// (result strain, 0).
			double areaUnderTheCurve = InputParameters[0].Value;
			double yield = OutputParameters[0].Value;

			outputMatrix[0, 0] = 0;
			outputMatrix[0, 1] = areaUnderTheCurve;
			outputMatrix[1, 0] = yield;
			outputMatrix[1, 1] = areaUnderTheCurve;
			outputMatrix[2, 0] = yield;
			outputMatrix[2, 1] = 0;
		}

		protected override void DoAnalysis()
		{
			double targetY = GetTargetY();
			int leftIndex, rightIndex;
			if (GetTargetYBracketIndices(targetY, out leftIndex, out rightIndex))
			{
				double left_X = matrix[leftIndex, 0 ];
				double right_X = matrix[rightIndex, 0];

				double left_Y = matrix[leftIndex, 1];
				double right_Y = matrix[rightIndex, 1];

				// For example, rows (0.5, 200) and (0.6, 300) with target 250 give fraction 0.5
				// and strain 0.55.
				double fraction = (left_Y - targetY) / (left_Y - right_Y);
				OutputParameters[0].Value = left_X - ((left_X - right_X) * fraction);
			}
			else
			{
				OutputParameters[0].Value = double.NaN;
			}
		}

		private double GetTargetY()
		{
			double result = (InputParameters[0].Value == 0 || State != AnalysisStepState.Running) ? GetEndPointY(0) : InputParameters[0].Value;
			InputParameters[0].Value = result;
			return result;
		}

		private bool GetTargetYBracketIndices(double targetY, out int leftIndex, out int rightIndex)
		{
			leftIndex = rightIndex = -1;

			int rows = matrix.RowCount;
			// Returns the first pair of consecutive rows whose stress rises to or through the
			// target. Falling segments never match, and fewer than two rows return false, which
			// makes the output NaN.
			for (int i = 0; i < rows - 1; i++)
			{
				double left_Y = matrix[i, 1];
				double right_Y = matrix[i + 1, 1];

				if (left_Y <= targetY && targetY <= right_Y)
				{
					leftIndex = i;
					rightIndex = i + 1;
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
