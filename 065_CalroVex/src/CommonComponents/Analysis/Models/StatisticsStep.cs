#region Using Directives

using System;
using CalroVex.CommonComponents.Variables;

#endregion Using Directives

namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Definition of the StatisticsModel analysis
	/// </summary>
	public class StatisticsStep : RheologyWizardStep
	{
		/// <summary>
		/// Index in OutputParameters of the Y max value.
		///</summary>
		public const int MaxYOutputIndex = 0;
		/// <summary>
		/// Index in OutputParameters of the Y min value.
		///</summary>
		public const int MinYOutputIndex = 1;
		/// <summary>
		/// Index in OutputParameters of the Y mean value.
		///</summary>
		public const int MeanYOutputIndex = 2;
		/// <summary>
		/// Index in OutputParameters of the Y variance value.
		///</summary>
		public const int VarianceYOutputIndex = 3;
		/// <summary>
		/// Index in OutputParameters of the Y standard deviation value.
		///</summary>
		public const int StandardDeviationYOutputIndex = 4;
		/// <summary>
		/// Index in OutputParameters of the Y relative standard deviation value.
		///</summary>
		public const int RelativeStandardDeviationYOutputIndex = 5;

		#region Overrides

		public override bool SupportsPointValues
		{
			get { return false; }
		}

		public StatisticsStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		/// <summary>
		/// Computes max, min, mean, sample variance, standard deviation and relative standard
		/// deviation of the y values in display scale, ignoring NaN.
		/// </summary>
		protected override void DoAnalysis()
		{
			#region Variables

			double sum = 0.0;
			double min = System.Double.MaxValue;
			double max = System.Double.MinValue;
			// Make all computations on a modifiable clone of the input data
			TAMatrix m = new TAMatrix((TAMatrix)matrix);
			// Convert y values of m to display scale
			for (int i = 0; i < m.RowCount; i++)
			{
				// Statistics are taken on the display scale, so a log axis gives statistics of the
				// displayed values.
				m[i, 1] = MatrixInputData.GraphAxes[1].AxisValueToDisplayValue(m[i,1],MatrixInputData.Variables[1]);
			}
			// Number of data points in the range of analysis
			int n = 0;

			#endregion

			#region Calculations

			foreach (double value in m.GetColumn(1))
			{
				if (!Double.IsNaN(value))
				{
					n++;
					sum += value;
					min = Math.Min(min, value);
					max = Math.Max(max, value);
				}
			}
			// With no non-NaN points n is 0 and the mean is NaN.
			double mean = sum / n;

			// We now have the mean, use it to calculate the variance.
			sum = 0.0;
			foreach (double value in m.GetColumn(1))
			{
				if (!Double.IsNaN(value))
				{
					double diff = value - mean;
					sum += diff * diff;
				}
			}
			// Sample variance divides by n-1; for y values 1, 2 and 3 the mean is 2, the sum of
			// squares is 2 and the variance is 1.
			double variance = sum / (n - 1);

			// Standard deviation
			double stdDev = 0.0;
			// Relative standard deviation
			double relStdDev = 0.0;
			// A sum of squares of 0 leaves the standard deviation at 0.
			if (Math.Abs(sum) > 1.0E-35)
			{
				stdDev = Math.Sqrt(variance);
			}

			// A mean of 0 leaves the relative standard deviation at 0 instead of dividing by it.
			if (Math.Abs(mean) > 1.0E-35)
			{
				relStdDev = stdDev / mean;
			}

			#endregion
			
			#region Setting Output Parameters

			// The outputs are ordered as specified
			OutputParameters[MaxYOutputIndex].Value = max;
			OutputParameters[MinYOutputIndex].Value = min;
			OutputParameters[MeanYOutputIndex].Value = mean;
			OutputParameters[VarianceYOutputIndex].Value = variance;
			OutputParameters[StandardDeviationYOutputIndex].Value = stdDev;
			OutputParameters[RelativeStandardDeviationYOutputIndex].Value = relStdDev;

			#endregion
		}

		public override void GenerateTheoreticalCurve()
		{
			AnalysisMatrixInputData inputData = MatrixInputData;
			if (inputData != null)
			{
				#region One point in the middle of the two limits

				outputMatrix = inputData.OutputData[0];
				outputMatrix.RowCount = 1;
				// The single output point is the middle row of the analysed data.
				outputMatrix[0, 0] = matrix[matrix.RowCount / 2, 0];
				outputMatrix[0, 1] = matrix[matrix.RowCount / 2, 1];

				#endregion
			}
		}

		#endregion Overrides
	}
}
