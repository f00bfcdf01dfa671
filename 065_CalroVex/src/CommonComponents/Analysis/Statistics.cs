using System;


using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// maintains statistics regarding a specific section of a matrix
	/// </summary>
	public class Statistics
	{
		private double _intercept;

		private double _slope;

		private double _regression;

		private double _xIntercept;

		public double Intercept
		{
			get
			{
				if (_needToCalculate)
					Calculate();

				return _intercept;
			}
		}

		public double Slope
		{
			get
			{
				if (_needToCalculate)
					Calculate();

				return _slope;
			}
		}

		public double Regression
		{
			get
			{
				if (_needToCalculate)
					Calculate();

				return _regression;
			}
		}

		public double XIntercept
		{
			get
			{
				if (_needToCalculate)
					Calculate();

				return _xIntercept;
			}
		}

		public double MeanX
		{
			get
			{
				if (_needToCalculate)
					Calculate();

				return _meanX;
			}
		}

		public double MeanY
		{
			get
			{
				if (_needToCalculate)
					Calculate();

				return _meanY;
			}
		}

		public double SumDeviationFromMeanSquared
		{
			get
			{
				if (_needToCalculate)
					Calculate();

				return _sumDeviationFromMeanSquared;
			}
		}

		public double MinX
		{
			get
			{
				if (_rangesInvalid)
					return double.NaN;
				else
					return _minX;
			}
		}

		public double MinY
		{
			get
			{
				if (_rangesInvalid)
					return double.NaN;
				else
					return _minY;
			}
		}

		public double MaxX => _rangesInvalid ? double.NaN : _maxX;

		public double MaxY => _rangesInvalid ? double.NaN : _maxY;

		public int Count => _numPoints;
		// internal values
		// statistics
		private double _meanY;

		private double _meanX;

		private double _sumDeviationFromMeanSquared;

		private double _minX = double.PositiveInfinity;

		private double _minY = double.PositiveInfinity;

		private double _maxX = double.NegativeInfinity;

		private double _maxY = double.NegativeInfinity;

		// used for data handling
		private TAMatrix _matrix;

		private int _numPoints;

		private double _sumX;

		private double _sumY;

		private double _sumXY;

		private double _sumXX;

		private double _sumYY;

		private int _xAxis;

		private int _yAxis;

		private bool _needToCalculate;

		private bool _rangesInvalid;

		public Statistics()
		{
		}

		/// <summary>
		/// construct a statistics object from a sequence of points within a data matrix
		/// </summary>
		public Statistics(TAMatrix matrix, int xAxis, int yAxis, int numPoints, int startIndex)
		{
			_matrix = matrix;
			_xAxis = xAxis;
			_yAxis = yAxis;

			if (matrix != null && matrix.RowCount > 0)
			{
				CheckParameter.ForOutOfRange(xAxis, 0, matrix.ColumnCount - 1);
				CheckParameter.ForOutOfRange(yAxis, 0, matrix.ColumnCount - 1);

                // they have specified a value that is more than available
                // however we will assume that they want the last panel
                if (startIndex >= matrix.RowCount)
                    startIndex = matrix.RowCount - 1;


                // if they ask for more data than what we have left, then just give them what we have left
                // until we reach the end of the matrix
                if (startIndex + numPoints - 1 >= matrix.RowCount)
                    numPoints = matrix.RowCount - startIndex;

                for (int row = startIndex; row < startIndex + numPoints; row++)
                    AddPoint(row);
            }
            else
                _numPoints = 0;

			// The fit is worked out at once, so a matrix with no rows, or a null one, starts with
			// the zero results.
			Calculate();
		}

        /// <summary>
        /// construct a statistics object on the whole matrix
        /// </summary>
		public Statistics(TAMatrix matrix, int xAxis, int yAxis)
			: this(matrix, xAxis, yAxis, (matrix == null) ? 0 : matrix.RowCount)
		{
		}

		public Statistics(TAMatrix matrix, int xAxis, int yAxis, int numPoints)
			: this(matrix, xAxis, yAxis, numPoints, 0)
		{
		}

		public Statistics(TAMatrix matrix)
			: this(matrix, 0, 1, (matrix == null) ? 0 : matrix.RowCount)
		{
		}

		/// <summary>
		/// get the y-value at a given x-value according to the current fit data
		/// </summary>
		/// <param name="x">the x-value to calculate y for</param>
		public double GetYAt(double x)
		{
			if (_needToCalculate)
				Calculate();
			return _intercept + _slope * x;
		}

		/// <summary>
		/// get the x-value at a given y-value according to the current fit data
		/// </summary>
		/// <param name="y">the y-value to calculate x for</param>
		public double GetXAt(double y)
		{
			if (_needToCalculate)
				Calculate();
			// Inverting a flat fit divides by a zero slope.
			return (y - _intercept) / _slope;
		}
		/// <summary>
		/// calculate the linear parameters by the method of least squares
		/// </summary>
		private void Calculate()
		{
			// see
			// http://mathworld.wolfram.com/LeastSquaresFitting.html
			if (_numPoints == 0)
			{
				_slope = 0.0;
				_intercept = 0.0;
				_regression = 0.0;
				_xIntercept = 0.0;
				_meanX = 0.0;
				_meanY = 0.0;
				_sumDeviationFromMeanSquared = 0.0;
			}
			else if (_numPoints == 1)
			{
				// No Slope
				_slope = 0.0;
				_intercept = _sumY;
				_xIntercept = System.Double.MinValue;
				_regression = 1.0;
				_meanX = _sumX;
				_meanY = _sumY;
				_sumDeviationFromMeanSquared = 0.0;
			}
			else if (
				(_numPoints * _sumXX - _sumX * _sumX) < 1e-30 ||
				(_numPoints * _sumYY - _sumY * _sumY) < 1e-30
			)
			{
				_slope = 0.0;
				_regression = 1.0;
				_intercept = _sumY / (double)_numPoints;
				// A flat fit has no x-intercept, so this sentinel is stored instead of dividing by
				// a zero slope.
				_xIntercept = System.Double.MinValue;
				_meanX = _sumX / (double)_numPoints;
				_meanY = _sumY / (double)_numPoints;
				_sumDeviationFromMeanSquared = _sumYY - _sumY * _sumY / (double)_numPoints;
			}
			else
			{
				// Ordinary least squares: slope = (n*Sxy - Sx*Sy) / (n*Sxx - Sx^2). Example:
				// points (0,1),(1,3),(2,5) give n=3, Sx=3, Sy=9, Sxy=13, Sxx=5, so slope =
				// (39-27)/(15-9) = 2 and intercept = (9-2*3)/3 = 1.
				_slope = (_numPoints * _sumXY - _sumX * _sumY) / (_numPoints * _sumXX - _sumX * _sumX);
				_intercept = (_sumY - _slope * _sumX) / (double)_numPoints;
				// The absolute value of Pearson's r, so a falling line reports the same
				// correlation as a rising one.
				_regression = Math.Abs((_numPoints * _sumXY - _sumX * _sumY)
					/
					(Math.Sqrt(_numPoints * _sumXX - _sumX * _sumX) *
					  Math.Sqrt(_numPoints * _sumYY - _sumY * _sumY)));

				_xIntercept = -_intercept / _slope;
				_meanX = _sumX / (double)_numPoints;
				_meanY = _sumY / (double)_numPoints;
				_sumDeviationFromMeanSquared = _sumYY - _sumY * _sumY / (double)_numPoints;
			}

			_needToCalculate = false;
		}

		public void GetIntersection(Statistics statistics, out double x, out double y)
		{
			if (_needToCalculate)
				Calculate();

			// The two fits meet where their y-values are equal, so x = (b1 - b2) / (m2 - m1);
			// parallel fits divide by zero here.
			x = (Intercept - statistics.Intercept) / (statistics.Slope - Slope);
			y = Intercept + Slope * x;
		}

		/// <summary>
		/// add a point to the set
		/// </summary>
		/// <param name="index">index of point</param>
		public void AddPoint(int index)
		{
			// Only valid on an instance built from a matrix; the parameterless constructor leaves
			// _matrix unset.
			double x = _matrix[index, _xAxis];
			double y = _matrix[index, _yAxis];

			AddPoint(x, y);
		}

		/// <summary>
		/// add a point to the set
		/// </summary>
		/// <param name="x">x-value</param>
		/// <param name="y">y-value</param>
		public void AddPoint(double x, double y)
		{
			// The ranges start at positive and negative infinity, so the first point added always
			// sets all four bounds.
			if (x < _minX)
				_minX = x;
			if (y < _minY)
				_minY = y;
			if (x > _maxX)
				_maxX = x;
			if (y > _maxY)
				_maxY = y;

			_sumX += x;
			_sumY += y;
			_sumXY += x * y;
			_sumXX += x * x;
			_sumYY += y * y;
			_numPoints++;
			// Results are worked out lazily on the next read, so adding many points costs only the
			// running sums.
			_needToCalculate = true;
		}

		/// <summary>
		/// removes a point from the set
		/// this will trigger a min and max recalculation, so use sparingly
		/// </summary>
		public void RemovePoint(double x, double y)
		{
			// Min and max cannot be rolled back from running sums, so the ranges report NaN until
			// RemoveAllPoints resets them.
			_rangesInvalid = true;

			// Each value is subtracted from the same sums that AddPoint builds, so it only cancels
			// out if this pair was added earlier; otherwise the sums no longer describe any real
			// point set.
			_sumX -= x;
			_sumY -= y;
			_sumXY -= x * y;
			_sumXX -= x * x;
			_sumYY -= y * y;
			_numPoints--;
			_needToCalculate = true;
		}

		/// <summary>
		/// removes all points that have been added to the set
		/// </summary>
		public void RemoveAllPoints()
		{
			_rangesInvalid = false;

			_sumX = 0.0;
			_sumY = 0.0;
			_sumXY = 0.0;
			_sumXX = 0.0;
			_sumYY = 0.0;
			_numPoints = 0;
			_minX = double.PositiveInfinity;
			_minY = double.PositiveInfinity;
			_maxX = double.NegativeInfinity;
			_maxY = double.NegativeInfinity;

			_needToCalculate = true;
		}

        public void CopyFrom(Statistics stats)
        {
            _intercept = stats._intercept;
            _slope = stats._slope;
            _regression = stats._regression;
            _xIntercept = stats._xIntercept;

            _meanY = stats._meanY;
            _meanX = stats._meanX;
            _sumDeviationFromMeanSquared = stats._sumDeviationFromMeanSquared;

            _minX = stats._minX;
            _minY = stats._minY;
            _maxX = stats._maxX;
            _maxY = stats._maxY;

            _matrix = stats._matrix;
            _numPoints = stats._numPoints;
            _sumX = stats._sumX;
            _sumY = stats._sumY;
            _sumXY = stats._sumXY;
            _sumXX = stats._sumXX;
            _sumYY = stats._sumYY;
            _xAxis = stats._xAxis;
            _yAxis = stats._yAxis;
            // The pending-calculation flag is copied along with the cached results, so the copy
            // recalculates exactly when the source would.
            _needToCalculate = stats._needToCalculate;
            _rangesInvalid = stats._rangesInvalid;
        }

		public override string ToString()
		{
			return string.Format("Slope = {0}, Intercept = {1}, MinX = {2}, MaxX = {3}",
				Slope, Intercept, MinX, MaxX);
		}
	}
}
