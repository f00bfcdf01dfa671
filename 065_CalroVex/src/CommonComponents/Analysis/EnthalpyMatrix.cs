/*
 * Builds a four-column TAMatrix of time, temperature, heat flow and heat-flow derivative, used to
 * locate where a thermal event starts and ends. Heat flow is smoothed and then rescaled to 0..1 so
 * that the larger-magnitude peak sits at 1. A CubicSpline of heat flow against time gives the
 * derivative, which is scaled to [-1, 1]. GetLimits searches outward from the derivative's
 * extremes for points where it falls within ±param. The static GetRange wraps construction and
 * GetLimits together. Only the results-zone constructor fills temperature, heating rate and
 * IsoTemp.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis
{
	public class EnthalpyMatrix : TAMatrix
	{
		/// <summary>
		/// Identifies the derivative column in MatrixIds. It is computed here, not read from the
		/// source.
		/// </summary>
		static Guid HeatFlowNormalizedDerivative = new Guid(" B67FDF1F-4571-4CB8-8671-73C77B9139DB");

		/// <summary>
		/// The list order matches the column constants below.
		/// </summary>
		static List<Guid> matrixSignals = new List<Guid> { VariableConstants.ExperimentTimeSeconds, VariableConstants.Temperature, VariableConstants.HeatFlow, HeatFlowNormalizedDerivative };
		List<Guid> signals;

		const int iTime = 0;
		const int iTemp = 1;
		const int iHf = 2;
		const int idHfdT = 3;
		const int ColCnt = 4;

		public enum LimitType
		{
			Unknown = 0,
			Derivative,
		}

		#region GetRange
		public static bool GetRange(IResultsZone rz, Guid tempId, Guid hfId, bool tempFlag, out double x1, out double x2)
		{
			double smoothWindow = 0.01;
			double limitArg = 0.01;

			// Uses a smoothing window and a derivative threshold of 0.01 each.
			EnthalpyMatrix dataMatrix = new EnthalpyMatrix(rz, VariableConstants.ExperimentTimeSeconds, tempId, hfId, smoothWindow);

			double xIn1;
			double xIn2;

			bool gotLimits = dataMatrix.GetLimits(LimitType.Derivative, limitArg, out xIn1, out xIn2);

			// GetLimits returns times. When tempFlag is clear, each time is passed through
			// LinearInterpolate between column 0 (time) and column 1 (temperature).
			if (tempFlag)
			{
				x1 = xIn1;
				x2 = xIn2;
			}
			else
			{
				x1 = dataMatrix.LinearInterpolate(0, 1, xIn1);
				x2 = dataMatrix.LinearInterpolate(0, 1, xIn2);
			}

			return gotLimits;
		}
		#endregion

		#region ctors
		public EnthalpyMatrix(IResultsZone rz, Guid timeId, Guid tempId, Guid hfId, double smoothWindow) : base(((IResultsZoneMain)rz).Matrix.PointCount, ColCnt)
		{
			signals = new List<Guid>();

			ResultsMatrix sourceMatrix = ((IResultsZoneMain)rz).Matrix;

			signals.Add(timeId);
			signals.Add(tempId);
			signals.Add(hfId);
			// Guid.Empty stops the loop below, so only the first three signals are mapped to
			// source columns. The derivative column is filled later.
			signals.Add(Guid.Empty);

			List<int> iSourceCols = new List<int>();

			foreach (Guid id in signals)
			{
				if (id == Guid.Empty)
				{
					break;
				}
				iSourceCols.Add(sourceMatrix.GetVariableIndex(id));
			}

			for (int i = 0; i < RowCount; ++i)
			{
				for (int j = 0; j < iSourceCols.Count; ++j)
					this[i, j] = sourceMatrix.GetDouble(iSourceCols[j], i);
			}

			// The order matters. The spline must read the smoothed, normalized heat flow, and
			// calcHeatingRate must set HeatRate before IsIso is checked.
			FFTSmooth(iHf, smoothWindow);
			NormalizeHeatFlowColumn(iHf);

			CubicSpline spline = new CubicSpline(this, iTime, iHf);
			CopyColumnFrom(idHfdT, spline.Derivatives);
			NormalizeDerivativeColumn(idHfdT);

			calcHeatingRate();

			if (IsIso)
				calcIsoTemp();
			else
				IsoTemp = double.NaN;
		}

		/// <summary>
		/// Copies only time and heat flow. Temperature, HeatRate and IsoTemp keep their defaults.
		/// </summary>
		public EnthalpyMatrix(TAMatrix source, int iTimeCol, int iYCol, double smoothWindow) : base(source.RowCount, ColCnt)
		{
			for (int i = 0; i < RowCount; ++i)
			{
				this[i, iTime] = source[i, iTimeCol];
				this[i, iHf] = source[i, iYCol];
			}

			FFTSmooth(iHf, smoothWindow);
			NormalizeHeatFlowColumn(iHf);

			CubicSpline spline = new CubicSpline(this, iTime, iHf);
			CopyColumnFrom(idHfdT, spline.Derivatives);
			NormalizeDerivativeColumn(idHfdT);
		}
		#endregion

		public bool IsExo
		{
			get;
			set;
		}

		public bool IsIso
		{
			get
			{
				return HeatRate == 0;
			}
		}

		public int MaxInd
		{
			get;
			set;
		}

		public double HeatRate
		{
			get;
			set;
		}

		public double IsoTemp
		{
			get;
			set;
		}

		/// <summary>
		/// Builds a new list on each call, in column order.
		/// </summary>
		public List<string> ColumnNames
		{
			get
			{
				return new List<string> { Resources.EnthalpyMatrix_ColumnNames_time, Resources.EnthalpyMatrix_ColumnNames_Temperature, Resources.EnthalpyMatrix_ColumnNames_iHf, Resources.EnthalpyMatrix_ColumnNames_idHfdT };
			}
		}

		#region GetLimits
		public bool GetLimits(LimitType limType, double param, out double x1, out double x2)
		{
			// These defaults are kept when no crossing is found or the limit type is not handled.
			// The method returns true in either case.
			x1 = this[0, iTime];
			x2 = this[RowCount - 1, iTime];

			double maxDeriv = double.NegativeInfinity;
			double minDeriv = double.PositiveInfinity;
			int iMaxInd = 0;
			int iMinInd = 0;

			for (int i = 0; i < RowCount; ++i)
			{
				double tmp = this[i, idHfdT];
				// Strict comparisons keep the first row where a tie for the maximum or minimum
				// occurs.
				if (tmp > maxDeriv)
				{
					iMaxInd = i;
					maxDeriv = tmp;
				}
				if (tmp < minDeriv)
				{
					iMinInd = i;
					minDeriv = tmp;
				}
			}

			switch (limType)
			{
				case LimitType.Derivative:
				{
					// Walks back from the steepest rise to the first row whose derivative drops
					// below param. The scan at 753 walks forward from the steepest fall to the
					// first row above -param.
					for (int i = iMaxInd; i >= 0; --i)
					{
						if (this[i, idHfdT] < param)
						{
							x1 = this[i, iTime];
							break;
						}
					}


					for (int i = iMinInd; i < RowCount; ++i)
					{
						System.Diagnostics.Trace.WriteLine(i.ToString() + " " + this[i, idHfdT].ToString());

						if (this[i, idHfdT] > -param)
						{
							x2 = this[i, iTime];
							break;
						}
					}

					break;
				}
			}

			System.Diagnostics.Trace.WriteLine("GetLimits(): " + x1.ToString() + " -- " + x2.ToString());
			return true;
		}
		#endregion

		#region MatrixIds
		public List<Guid> MatrixIds
		{
			get
			{
				// Returns the same static list every time, so changes made through it are seen by
				// every instance.
				return matrixSignals;
			}
		}
		#endregion

		#region calcHeatingRate
		void calcHeatingRate()
		{
			HeatRate = 0;

			double x1 = this[0, iTime];
			double x2 = this[RowCount - 1, iTime];

			double y1 = this[0, iTemp];
			double y2 = this[RowCount - 1, iTemp];


			if (x1 != x2)
			{
				// Uses the slope between the end points. For example, 25 to 25.05 degrees over 100
				// s gives 0.0005, which is snapped to 0, so IsIso is true.
				HeatRate = (y2 - y1) / (x2 - x1);

				if (Math.Abs(HeatRate) < 0.001)
					HeatRate = 0;
			}
		}
		#endregion

		#region calcIsoTemp
		void calcIsoTemp()
		{
			IsoTemp = this[0, iTemp];
		}
		#endregion

		void NormalizeHeatFlowColumn(int iCol)
		{
			double max, min;
			GetRange(iCol, out min, out max);

			double deltaY = max - min;

			// The peak is taken as exothermic when the maximum is farther from zero than the
			// minimum.
			IsExo = Math.Abs(min) < Math.Abs(max);

			double top = IsExo ? 1 : -1;
			double bottom = IsExo ? 0 : 1;

			double maxVal = double.NegativeInfinity;

			System.Diagnostics.Trace.WriteLine("IsExo: " + IsExo.ToString() + " max: " + max.ToString() + " min: " + min.ToString());

			// A flat column becomes all 1.0, and MaxInd is left unchanged.
			if (max == min)
			{
				for (int i = 0; i < RowCount; ++i)
					this[i, iCol] = 1.0;
			}
			else
			{
				for (int i = 0; i < RowCount; ++i)
				{
					double y0 = this[i, iCol];
					double y = (y0 - min) / deltaY;

					// Maps the scaled value y to y, or to 1 - y when not exothermic, so the
					// dominant extreme becomes 1. For example, with min -5 and max 1, -5 maps to
					// 1. MaxInd records the first row where that peak occurs.
					y = (top * y) + bottom;
					if (y > maxVal)
					{
						maxVal = y;
						MaxInd = i;
					}

					this[i, iCol] = y;
				}
			}
		}

		void NormalizeDerivativeColumn(int iCol)
		{
			double max, min;
			GetRange(iCol, out min, out max);

			if (max == min)
			{
				for (int i = 0; i < RowCount; ++i)
					this[i, iCol] = 1.0;
			}
			else
			{
				max = Math.Abs(max);
				min = Math.Abs(min);

				// Dividing by the larger absolute extreme keeps the sign. With max 0.4 and min -2,
				// values are divided by 2, giving a range of 0.2 down to -1. GetLimits relies on
				// these signs when it compares against ±param.
				double maxVal = (max > min) ? max : min;

				for (int i = 0; i < RowCount; ++i)
				{
					double y0 = this[i, iCol];
					double y = (y0 / maxVal);
					this[i, iCol] = y;
				}
			}
		}
	}
}
