/*
 * Fits a least-squares straight line y = Slope * x + Yield incrementally. AddPoint updates five
 * running sums and the point count, and the properties and GetResults compute slope, intercept and
 * the absolute correlation coefficient from those sums on demand. Reset clears the sums so a new
 * fit can start.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	public class RollingStraightLineFit
	{
		private const int SumXIndex = 0;
		private const int SumYIndex = 1;
		private const int SumXSquaredIndex = 2;
		private const int SumYSquaredIndex = 3;
		private const int SumXYIndex = 4;
		private const int NumValues = 5;
		/// <summary>
		/// Running sums of x, y, x squared, y squared and x*y, in that order, read and written
		/// through the private sum properties.
		/// </summary>
		private double[] m_values = new double[5];

		public int PointCount { get; private set; }

		/// <summary>
		/// Fewer than two points give 0. When x or y barely varies, the intercept falls back to the
		/// mean of y.
		/// </summary>
		public double Yield
		{
			get
			{
				double yield;
				if (PointCount < 2) { yield = 0; }
				else if ((PointCount * SumXSquared - SumX * SumX < 1e-35) || (PointCount * SumYSquared - SumY * SumY < 1e-35)) { yield = SumY / PointCount; }
				else
				{
					double slope = (PointCount * SumXY - SumX * SumY) / (PointCount * SumXSquared - SumX * SumX);
					yield = (SumY - slope * SumX) / PointCount;
				}
				return yield;
			}
		}

		public double Slope
		{
			get
			{
				double slope;
				if (PointCount < 2 || BadData) { slope = 0; }
				else { slope = (PointCount * SumXY - SumX * SumY) / (PointCount * SumXSquared - SumX * SumX); }
				return slope;
			}
		}

		/// <summary>
		/// Absolute correlation coefficient. For (0,1),(1,3),(2,5) the sums give 12 / (sqrt(6) *
		/// sqrt(24)) = 1, with slope 12 / 6 = 2 and yield (9 - 2*3) / 3 = 1.
		/// </summary>
		public double Regression
		{
			get
			{
				double regression;
				if (PointCount < 2) { regression = 0; }
				else if (BadData) { regression = 1; }
				else
				{
					regression = Math.Abs(PointCount * SumXY - SumX * SumY) / (Math.Sqrt(PointCount * SumXSquared - SumX * SumX) * Math.Sqrt(PointCount * SumYSquared - SumY * SumY));
				}
				return regression;
			}
		}

		private double SumX
		{
			get { return m_values[0]; }
			set { m_values[0] = value; }
		}

		private double SumY
		{
			get { return m_values[1]; }
			set { m_values[1] = value; }
		}

		private double SumXSquared
		{
			get { return m_values[2]; }
			set { m_values[2] = value; }
		}

		private double SumYSquared
		{
			get { return m_values[3]; }
			set { m_values[3] = value; }
		}

		private double SumXY
		{
			get { return m_values[4]; }
			set { m_values[4] = value; }
		}

		/// <summary>
		/// True when spread is near zero, that is when n*sum(x²) - sum(x)² or the same for y is
		/// below 1e-35, as when every x or every y is equal. Slope is then 0 and Regression is 1.
		/// </summary>
		private bool BadData { get { return (PointCount * SumXSquared - SumX * SumX < 1e-35) || (PointCount * SumYSquared - SumY * SumY < 1e-35); } }

		public void AddPoint(double x, double y)
		{
			SumX += x;
			SumY += y;
			SumXSquared += x * x;
			SumYSquared += y * y;
			SumXY += x * y;
			PointCount++;
		}

		public void GetResults(out double yield, out double slope, out double regression)
		{
			if (PointCount < 2)
			{
				slope = 0;
				yield = 0;
				regression = 0;
			}
			else if (BadData)
			{
				slope = 0;
				yield = (SumY - slope * SumX) / PointCount;
				regression = 1;
			}
			else
			{
				slope = (PointCount * SumXY - SumX * SumY) / (PointCount * SumXSquared - SumX * SumX);
				yield = (SumY - slope * SumX) / PointCount;
				regression = Math.Abs(PointCount * SumXY - SumX * SumY) / (Math.Sqrt(PointCount * SumXSquared - SumX * SumX) * Math.Sqrt(PointCount * SumYSquared - SumY * SumY));
			}
		}

		public void Reset()
		{
			m_values = new double[5];
			PointCount = 0;
		}

		public double YValueAtX(double x)
		{
			return x * Slope + Yield;
		}

		public double XValueAtY(double y)
		{
			double slope = Slope;
			// A near-zero slope gives no unique x for y, so NaN is returned.
			if (!ExtensionMethods.IsZeroish(slope))
			{
				return (y - Yield) / slope;
			}
			return double.NaN;
		}
	}
}
