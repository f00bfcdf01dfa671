//----------------------------------------------------------------------
//
//      Class: MonotonicFirstMaximumYieldStep
//
//  Description:
//
//  •	Same test data for monotonic tests
//•	Find first major maximum on curve and report its stress and strain. 
//	No values are reported if no maximum is found.
//•	A modified “turning point” algorithm (find first maximum): 
//	The algorithm in Appendix Q modified 	to use a fairly long moving 
//	average length and to find the first real peak in the stress-strain curve
//
//----------------------------------------------------------------------
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.Common.Analysis.Models.LS1
{
	public class MonotonicFirstMaximumYieldStep : WizardStep
	{
		// Output parameter indices
		internal const int StressIndexOutput = 0;
		internal const int StrainIndexOutput = 1;

		/// <summary>
		/// Turning-point sensitivity passed to TurningPointFinder.
		/// </summary>
		private const double TurningPointSensitivity = 1.0;
		/// <summary>
		/// Points on either side used for smoothing, as a percentage of the curve's point count.
		/// </summary>
		private const double TurningPointPointsEitherSidePercentage = 0.5;

		public MonotonicFirstMaximumYieldStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
			ForceArrows = true;
		}

		public override void GenerateTheoreticalCurve()
		{
			double xValue = OutputParameters[StrainIndexOutput].Value;
			double yValue = OutputParameters[StressIndexOutput].Value;

			if (!double.IsNaN(xValue) && !double.IsNaN(yValue))
			{
				outputMatrix.RowCount = 1;

				outputMatrix[0, 0] = OutputParameters[StrainIndexOutput].Value;
				outputMatrix[0, 1] = OutputParameters[StressIndexOutput].Value;
			}
			else
			{
				// There's no yield point, so present a small central point instead,
				// so the user can modify an analysis end point to get a yield point
				SetOutputToSingleCentralPoint();
			}
		}

		protected override void DoAnalysis()
		{
			int points = matrix.RowCount;
			// Uses 0.5 % of the points, but at least 20. The division is integer, so 10000 points
			// give 50 and 3000 points give 15, which is raised to 20.
			int sampleLength = Math.Max((int)(points / 100 * TurningPointPointsEitherSidePercentage), 20);

			TurningPointFinder turningPoints = new TurningPointFinder(matrix, 0, 1, TurningPointSensitivity, sampleLength);
			List<TurningPoint> points2 = turningPoints.TurningPoints;

			// The first turning point is reported. When there is none, the outputs become NaN and
			// the curve falls back to a central point.
			if (points2.Count > 0)
			{
				OutputParameters[StrainIndexOutput].Value = points2[0].X;
				OutputParameters[StressIndexOutput].Value = points2[0].Y;
			}
			else
			{
				OutputParameters[StrainIndexOutput].Value = double.NaN;
				OutputParameters[StressIndexOutput].Value = double.NaN;
			}
		}

		protected override bool RequiresClipping
		{
			get
			{
				return true;
			}
		}

		protected override bool RequiresUnclipping
		{
			get
			{
				return true;
			}
		}
	}
}
