using System.Collections.Generic;
using System.Linq;

namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Finds the highest local maxima between the two end points. The outputs come in groups of
	/// three, one group a peak (found flag, Y, X), for at most five peaks; the peaks are reported in
	/// order of X.
	/// </summary>
	public class FindMultiplePeaksStep : WizardStep
	{
		private const int OutputsPerPeak = 3;
		private const int MaxPeaks = 5;

		public FindMultiplePeaksStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		protected override void DoAnalysis()
		{
			int peakCount = System.Math.Min(MaxPeaks, OutputParameters.Count / OutputsPerPeak);
			var peaks = new List<int>();
			int[] range = GetXIndexRange(0, 1, true);
			if (range.Length == 2)
			{
				for (int i = range[0] + 1; i < range[1]; i++)
				{
					if (matrix[i, 1] > matrix[i - 1, 1] && matrix[i, 1] >= matrix[i + 1, 1])
					{
						peaks.Add(i);
					}
				}
			}
			peaks = peaks.OrderByDescending(i => matrix[i, 1]).Take(peakCount).OrderBy(i => matrix[i, 0]).ToList();

			for (int peak = 0; peak < peakCount; peak++)
			{
				bool found = peak < peaks.Count;
				OutputParameters[peak * OutputsPerPeak].Value = found ? 1.0 : 0.0;
				OutputParameters[peak * OutputsPerPeak + 1].Value = found ? matrix[peaks[peak], 1] : double.NaN;
				OutputParameters[peak * OutputsPerPeak + 2].Value = found ? matrix[peaks[peak], 0] : double.NaN;
			}
		}

		public override void GenerateTheoreticalCurve()
		{
			var found = new List<int>();
			for (int peak = 0; peak < OutputParameters.Count / OutputsPerPeak && peak < MaxPeaks; peak++)
			{
				if (OutputParameters[peak * OutputsPerPeak].Value == 1.0)
				{
					found.Add(peak);
				}
			}
			outputMatrix.RowCount = found.Count;
			for (int row = 0; row < found.Count; row++)
			{
				outputMatrix[row, (int)Dimension.X] = OutputParameters[found[row] * OutputsPerPeak + 2].Value;
				outputMatrix[row, (int)Dimension.Y] = OutputParameters[found[row] * OutputsPerPeak + 1].Value;
			}
		}

		public override IAnalysisInputParametersForm InputParametersForm => null;
	}
}
