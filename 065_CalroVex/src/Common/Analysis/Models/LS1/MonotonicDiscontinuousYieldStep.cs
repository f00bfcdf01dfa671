/*
 * Finds the discontinuous-yield features of a monotonic stress-strain curve and builds the
 * overlays that draw them. DoAnalysis walks the turning points of the data (x in column 0, y in
 * column 1) to pick an upper yield peak, a lower yield trough and a last trough. It then
 * intersects a horizontal line at the last trough with a tangent running to the final data row,
 * giving the strain hardening point and the yield point elongation. Results go to the output
 * parameters, while the two lines and three flags stay in fields, so GenerateTheoreticalCurve must
 * run after DoAnalysis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Common.Analysis.Models.LS1
{
	//A.1.110	Monotonic discontinuous yield
	//•	Files: EFAMonotonicDiscontinuousYield.h and MonotonicDiscontinuousYield.cpp
	public class MonotonicDiscontinuousYieldStep : WizardStep
	{
		#region Constants
		// Output parameter indices
		internal const int UpperYieldStressIndexOutput = 0;
		internal const int UpperYieldStrainIndexOutput = 1;
		internal const int LowerYieldStressIndexOutput = 2;
		internal const int LowerYieldStrainIndexOutput = 3;
		internal const int YieldPointElongationIndexOutput = 4;

		/// <summary>
		/// Indices 5 to 8 hold the last trough and the strain hardening point; IsLabelVisible puts
		/// each stress/strain pair on one shared label.
		/// </summary>
		internal const int LastZeroStressIndexOutput = 5;
		internal const int LastZeroStrainIndexOutput = 6;
		internal const int StrainHardeningStressIndexOutput = 7;
		internal const int StrainHardeningStrainIndexOutput = 8;

		/// <summary>
		/// Half-width of the horizontal last-zero line, as a percentage of the strain from the
		/// upper yield point to the last trough: upper strain 1 and trough strain 3 give a line
		/// from 2.8 to 3.2.
		/// </summary>
		private const double LastZeroLineLengthAsXRangePercentage = 10;
		/// <summary>
		/// Extra height of the drawn strain hardening line above its intersection point, as a
		/// percentage of the value matrix.GetMax returns for column 1.
		/// </summary>
		private const double StrainHardeningLineHeightAsYRangePercentage = 10;
		#endregion
		#region Fields

		/// <summary>
		/// Rebuilt by DoAnalysis only when a last trough is found, and read by
		/// GenerateTheoreticalCurve only under that same condition.
		/// </summary>
		private Statistics _lastZeroLine;
		private Statistics _strainHardeningLine;

		/// <summary>
		/// DoAnalysis sets these in order: the lower flag can only turn true after the upper one,
		/// and the last-zero flag only after both, so _lastZeroFound implies the other two.
		/// </summary>
		bool _upperYieldStrengthFound = false;
		bool _lowerYieldStrengthFound = false;
		bool _lastZeroFound = false;
		#endregion
		#region Constructor
		public MonotonicDiscontinuousYieldStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
			ForceArrows = true;
		}
		#endregion
		#region ITheoreticalCurveGenerator

		public override void GenerateTheoreticalCurve()
		{
			double frm = double.NaN;
			double UpperStrain = double.NaN, UpperStress = double.NaN, LastZeroStrain = double.NaN, LastZeroStress = double.NaN;

			// Upper yield point
			if (_upperYieldStrengthFound)
			{
				// The upper yield point is the single marker in outputMatrix; it is emptied when
				// no peak was found.
				outputMatrix.RowCount = 1;

				UpperStrain = OutputParameters[UpperYieldStrainIndexOutput].Value;
				UpperStress = OutputParameters[UpperYieldStressIndexOutput].Value;

				outputMatrix[0, 0] = UpperStrain;
				outputMatrix[0, 1] = UpperStress;
			}
			else
			{
				outputMatrix.RowCount = 0;
			}

			// Slots from index 1 of OutputData hold the other overlays in a fixed order: lower
			// yield, last-zero line, strain hardening line, elongation bracket, nominal and true
			// end points. Each slot is added the first time it is needed and reused on later
			// calls.
			int rowIndex = 1;

			AnalysisMatrixInputData inputData = MatrixInputData;

			// Lower yield point
			if (inputData.OutputData.Count < rowIndex + 1)
			{
				inputData.OutputData.Add(new AnalysisMatrix(1, 2));
			}
			AnalysisMatrix points = inputData.OutputData[rowIndex++];
			if (_lowerYieldStrengthFound)
			{
				points.RowCount = 1;

				points[0, 0] = OutputParameters[LowerYieldStrainIndexOutput].Value;
				points[0, 1] = OutputParameters[LowerYieldStressIndexOutput].Value;
			}
			else
			{
				points.RowCount = 0;
			}

			// Last zero line
			if (inputData.OutputData.Count < rowIndex + 1)
			{
				inputData.OutputData.Add(new AnalysisMatrix(1, 3));
			}
			points = inputData.OutputData[rowIndex++];
			if (_lastZeroFound)
			{
				// Three points at the last trough's stress: the left end of _lastZeroLine, the
				// trough strain, and its right end.
				points.RowCount = 3;

				double strain = OutputParameters[LastZeroStrainIndexOutput].Value;
				double stress = OutputParameters[LastZeroStressIndexOutput].Value;

				points[0, 0] = _lastZeroLine.MinX;
				points[0, 1] = stress;
				points[1, 0] = OutputParameters[LastZeroStrainIndexOutput].Value;
				points[1, 1] = stress;
				points[2, 0] = _lastZeroLine.MaxX;
				points[2, 1] = stress;
			}
			else
			{
				points.RowCount = 0;
			}

			// Strain hardening line
			if (inputData.OutputData.Count < rowIndex + 1)
			{
				inputData.OutputData.Add(new AnalysisMatrix(1, 2));
			}
			points = inputData.OutputData[rowIndex++];
			if (_lastZeroFound)
			{
				points.RowCount = 2;

				// These locals hold the strain hardening point, not the last trough, and the
				// elongation bracket below reuses them, so this block must run first.
				LastZeroStrain = OutputParameters[StrainHardeningStrainIndexOutput].Value;
				LastZeroStress = OutputParameters[StrainHardeningStressIndexOutput].Value;

				points[1, 0] = LastZeroStrain;
				points[1, 1] = LastZeroStress;

				int col;
				frm = matrix.GetMax(1, out col);

				// The upper end of the drawn tangent lies above the intersection by 10% of the
				// column-1 value from GetMax; stress 285 and a value of 400 give y = 325. Its x is
				// read back from the tangent line.
				double y = LastZeroStress + frm * StrainHardeningLineHeightAsYRangePercentage / 100;

				points[0, 0] = _strainHardeningLine.GetXAt(y);
				points[0, 1] = y;
			}
			else
			{
				points.RowCount = 0;
			}

			// Yield point elongation
			if (inputData.OutputData.Count < rowIndex + 1)
			{
				inputData.OutputData.Add(new AnalysisMatrix(1, 2));
			}
			points = inputData.OutputData[rowIndex++];
			// The elongation is non-NaN only when a last trough was found, which also means the
			// upper yield point and the locals above are filled.
			if (!double.IsNaN(OutputParameters[YieldPointElongationIndexOutput].Value))
			{
				// Five points draw a bracket: down from the upper yield point to half the strain
				// hardening stress, across through the midpoint strain to the strain hardening
				// strain, then up to the strain hardening point.
				points.RowCount = 5;

				double strainHardeningStress = OutputParameters[StrainHardeningStressIndexOutput].Value * 0.5;
				double upperStrain = UpperStrain, upperStress = UpperStress, lastZeroStrain = LastZeroStrain, lastZeroStress = LastZeroStress;

				points[0, 0] = upperStrain;
				points[0, 1] = upperStress;

				points[1, 0] = upperStrain;
				points[1, 1] = strainHardeningStress;

				points[2, 0] = (upperStrain + lastZeroStrain) / 2;
				points[2, 1] = strainHardeningStress;

				points[3, 0] = lastZeroStrain;
				points[3, 1] = strainHardeningStress;

				points[4, 0] = lastZeroStrain;
				points[4, 1] = lastZeroStress;
			}
			else
			{
				points.RowCount = 0;
			}

			// Nominal stress
			if (inputData.OutputData.Count < rowIndex + 1)
			{
				inputData.OutputData.Add(new AnalysisMatrix(1, 2));
			}
			AnalysisMatrix nominalPoints = inputData.OutputData[rowIndex++];
			// The end points of series 0 and 1 are written on every call, whatever features were
			// found.
			nominalPoints[0, 0] = GetEndPointX(0);
			nominalPoints[0, 1] = GetEndPointY(0);

			// True stress
			if (inputData.OutputData.Count < rowIndex + 1)
			{
				inputData.OutputData.Add(new AnalysisMatrix(1, 2));
			}
			AnalysisMatrix trueStressPoints = inputData.OutputData[rowIndex++];
			trueStressPoints[0, 0] = GetEndPointX(1);
			trueStressPoints[0, 1] = GetEndPointY(1);
		}
		#endregion

		#region AnalysisStep Overridden Methods

		protected override void DoAnalysis()
		{
			// All outputs start as NaN, so any feature not found in this run reports no value.
			OutputParameters[UpperYieldStressIndexOutput].Value = double.NaN;
			OutputParameters[UpperYieldStrainIndexOutput].Value = double.NaN;
			OutputParameters[LowerYieldStressIndexOutput].Value = double.NaN;
			OutputParameters[LowerYieldStrainIndexOutput].Value = double.NaN;
			OutputParameters[LastZeroStressIndexOutput].Value = double.NaN;
			OutputParameters[LastZeroStrainIndexOutput].Value = double.NaN;
			OutputParameters[YieldPointElongationIndexOutput].Value = double.NaN;
			OutputParameters[StrainHardeningStressIndexOutput].Value = double.NaN;
			OutputParameters[StrainHardeningStrainIndexOutput].Value = double.NaN;

			// Turning points
			TurningPointFinder turningPoints = new TurningPointFinder(matrix, 0, 1, 1, 1000);
			List<TurningPoint> points = turningPoints.TurningPoints;

			// Upper yield point
			_upperYieldStrengthFound = false;
			_lowerYieldStrengthFound = false;
			_lastZeroFound = false;
			double upperXData = double.NaN;
			double lastZeroXData = double.NaN;
			double lastZeroYData = double.NaN;
			// The first peak becomes the upper yield point and the first trough after it the lower
			// yield point. Every later trough overwrites the last zero, so the final trough wins,
			// and later peaks are ignored. For example, peak (1, 300), trough (1.2, 280), peak (2,
			// 290) and trough (3, 285) give upper (1, 300), lower (1.2, 280) and last zero (3,
			// 285).
			foreach (TurningPoint point in points)
			{
				if (!_upperYieldStrengthFound)
				{
					if (point.IsPeak)
					{
						_upperYieldStrengthFound = true;
						upperXData = point.X;
						OutputParameters[UpperYieldStrainIndexOutput].Value = upperXData;
						OutputParameters[UpperYieldStressIndexOutput].Value = point.Y;
					}
				}
				else if (!_lowerYieldStrengthFound)
				{
					if (!point.IsPeak)
					{
						_lowerYieldStrengthFound = true;
						OutputParameters[LowerYieldStrainIndexOutput].Value = point.X;
						OutputParameters[LowerYieldStressIndexOutput].Value = point.Y;
					}
				}
				else
				{
					if (!point.IsPeak)
					{
						_lastZeroFound = true;
						lastZeroXData = point.X;
						lastZeroYData = point.Y;
						OutputParameters[LastZeroStrainIndexOutput].Value = lastZeroXData;
						OutputParameters[LastZeroStressIndexOutput].Value = lastZeroYData;
					}
				}
			}

			if (_lastZeroFound)
			{
				// upperXData is always set here, because a last trough is only recorded after an
				// upper peak.
				double lastZeroLineLength = lastZeroXData - upperXData;
				double halfLength = lastZeroLineLength * LastZeroLineLengthAsXRangePercentage / 100;

				_lastZeroLine = new Statistics();
				_lastZeroLine.AddPoint(lastZeroXData - halfLength, lastZeroYData);
				_lastZeroLine.AddPoint(lastZeroXData, lastZeroYData);
				_lastZeroLine.AddPoint(lastZeroXData + halfLength, lastZeroYData);

				int rowCount = matrix.RowCount;
				// The strain hardening line is a tangent with positive slope between the last
				// trough and the final data row.
				_strainHardeningLine = DoInflectionTangent(lastZeroXData, lastZeroYData, matrix[rowCount - 1, 0], matrix[rowCount - 1, 1], InflectionSlopeSign.Positive);

				double xIntersection, yIntersection;
				_strainHardeningLine.GetIntersection(_lastZeroLine, out xIntersection, out yIntersection);
				// Yield point elongation is the strain from the upper yield point to where the
				// tangent meets the horizontal last-zero line.
				OutputParameters[YieldPointElongationIndexOutput].Value = xIntersection - upperXData;
				OutputParameters[StrainHardeningStressIndexOutput].Value = yIntersection;
				OutputParameters[StrainHardeningStrainIndexOutput].Value = xIntersection;
			}
		}
		#endregion

		#region Overridden WizardStep Methods

		/// <summary>
		/// Labels 0 to 4 are the output groups set in IsLabelVisible; the rest serve limit cursors.
		/// </summary>
		internal override int LabelCount
		{
			get { return 7; }
		}

		protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
		{
			suppressText = false;
			labelIndex = 0;
			bool result = false;
			// The base call fills every out value first; only labelIndex is remapped afterwards,
			// so visibility and text suppression stay as the base sets them.
			result = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);

			if (type == AnalysisParameterType.LimitValue || type == AnalysisParameterType.LimitValueX || type == AnalysisParameterType.LimitValueY)
			{
				// Limit labels follow the five output labels, one per X cursor: index modulo
				// XCursorCount, plus 5.
				labelIndex = 5 + index % XCursorCount;
			}
			else if (type == AnalysisParameterType.OutputValue)
			{
				if (index == UpperYieldStressIndexOutput || index == UpperYieldStrainIndexOutput)
				{
					labelIndex = 0;
				}
				else if (index == LowerYieldStressIndexOutput || index == LowerYieldStrainIndexOutput)
				{
					labelIndex = 1;
				}
				else if (index == LastZeroStressIndexOutput || index == LastZeroStrainIndexOutput)
				{
					labelIndex = 2;
				}
				else if (index == StrainHardeningStressIndexOutput || index == StrainHardeningStrainIndexOutput)
				{
					labelIndex = 3;
				}
				else if (index == YieldPointElongationIndexOutput)
				{
					labelIndex = 4; 
				}
			}

			return result;
		}

		/// <summary>
		/// The empty body means this step adds no limit curves.
		/// </summary>
		protected override void AddLimitCurves()
		{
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
		#endregion

	}
}
