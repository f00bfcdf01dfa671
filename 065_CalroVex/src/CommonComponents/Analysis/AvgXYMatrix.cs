/*
 * A two-column matrix that averages y against x over several results matrices. Each input is
 * reduced to its x and y columns with NaN rows removed, passed through ProcessMatrix and fitted
 * with a cubic spline. The curve is then sampled at evenly spaced x, stored in column 0, with the
 * mean spline value in column 1. The deviation builders compare each spline with that mean at the
 * same x values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis
{
	public class AvgXYMatrix : TAMatrix
	{
		private List<CubicSpline> splineSet;

		public AvgXYMatrix(){}

		public AvgXYMatrix(List<ResultsMatrix> rms, Guid xVar, Guid yVar, 
												int NumberOfPoints, int NumberOfColumns,
												double minValue = double.NaN, double maxValue = double.NaN)
			: base(NumberOfPoints, NumberOfColumns)
		{
			int nmsCnt = rms.Count;
			splineSet = new List<CubicSpline>();
			double maxBegin = double.MinValue;
			double minEnd = double.MaxValue;
			foreach (ResultsMatrix m in rms)
			{
				// Throws ArgumentException if any matrix lacks either variable.
				if (!m.ContainsVariable(xVar) || !m.ContainsVariable(yVar))
					throw new ArgumentException(Resources.AvgXYMatrix_AvgXYMatrix_Missing_variable_in_matrix, "variables");

				TAMatrix tam = new TAMatrix(m, xVar, yVar);
				tam.RemoveNaN();
				TAMatrix proc = ProcessMatrix(tam);
				double mx = proc[0].Max;
				double mn = proc[0].Min;
				// Tracks the largest start and smallest end so that sampling stays within every
				// curve's x span.
				if (mn > maxBegin) maxBegin = mn;
				if (mx < minEnd) minEnd = mx;
				splineSet.Add(new CubicSpline(proc, 0, 1));
				bool OK = splineSet[splineSet.Count - 1].Succeeded;
			}
			// Given limits can only narrow the common span; a NaN limit means none.
			if (maxBegin > minValue || double.IsNaN(minValue)) minValue = maxBegin;
			if (minEnd < maxValue || double.IsNaN(maxValue)) maxValue = minEnd;
			double stp = (maxValue - minValue) / NumberOfPoints;
			for (int i = 0; i < NumberOfPoints; ++i)
			{
				double xv = minValue + i * stp;
				double sum = 0;
				foreach (CubicSpline cs in splineSet) sum += cs.Interpolate(xv);
				this[i, 0] = xv;
				this[i, 1] = sum / nmsCnt;
			}
		}

		public bool IsValid { get; set; }

		/// <summary>
		/// A hook for subclasses to transform each input before fitting; the base version returns
		/// it unchanged and sets IsValid.
		/// </summary>
		protected virtual TAMatrix ProcessMatrix(TAMatrix m)
		{
			IsValid = true;
			return m;
		}

		public TAMatrix BuildDeviationMatrix(bool bRelativeDev)
		{
			TAMatrix mRes = new TAMatrix(RowCount, splineSet.Count + 1);
			for (int i = 0; i < RowCount; ++i) // rows
			{
				double xv = this[i, 0];
				double av = this[i, 1];
				mRes[i, 0] = xv;
				for (int j = 0; j < splineSet.Count; ++j)
				{ // columns
					double iv = splineSet[j].Interpolate(xv);
					double dv = iv - av;
					// Relative deviation is the absolute ratio to the mean, taken as 0 where the
					// mean is 0. Absolute deviation keeps its sign.
					if (bRelativeDev) dv = av != 0 ? Math.Abs(dv / av) : 0;
					mRes[i, j + 1] = dv;
				}
			}
			return mRes;
		}

		public List<double> BuildDeviationVector()
		{
			TAMatrix m = BuildDeviationMatrix(true); // relative
			List<double> vec = new List<double> { };
			for (int i = 0; i < splineSet.Count; ++i)
				vec.Add(m[i + 1].Average());
			return vec;
		}
	}
}
