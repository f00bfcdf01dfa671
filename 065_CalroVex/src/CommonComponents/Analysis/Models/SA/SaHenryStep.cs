/*
 * Fits Henry's law, weight change % = slope × activity, by least squares through the origin and
 * draws the resulting straight line.
 */
namespace CalroVex.CommonComponents.Analysis.Models.SA
{
	public class SaHenryStep : SaSorptionAnalysisStepBase
	{
		public const int SlopeIndex = 0;
		public const int HenryConstantIndex = 1;
		protected override int CommonOutputParamIndexShift
		{
			get { return 0 + 0; }
		}

		public SaHenryStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		protected override void DoAnalysis()
		{
			var input = MatrixInputData;
			var data = input.InputData[0];
			TAVector xValues = VectorXToAw(data[0]);
			TAVector yValues = VectorYToWeightChangePercent(data[1]);
			// The dot products give Σxy/Σx². Example: x = (0.1, 0.2) and y = (1, 2) give 0.5/0.05
			// = 10.
			double slope = xValues * yValues / (xValues * xValues);
			Parameters[SlopeIndex].OutputValue = slope;
			Parameters[HenryConstantIndex].OutputValue = slope * 10;
			UpdateProgressIndicators(CalculateStandardError());
		}

		public override void GenerateTheoreticalCurve()
		{
			int steps = outputMatrix.RowCount;
			double slope = Parameters[SlopeIndex].OutputValue;
			for (int i = 0; i < steps; i++)
			{
				var aw = XToAw(outputMatrix[i, 0]);
				outputMatrix[i, 1] = WeightChangePercentToY(aw * slope);
			}
		}


	}
}
