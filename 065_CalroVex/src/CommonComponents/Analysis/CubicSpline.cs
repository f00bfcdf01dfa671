namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// Natural cubic spline through the rows of a matrix. Each row keeps the coefficients a,b,c,d
	/// of the segment that starts at its x, plus y' and y'' at that x.
	/// </summary>
	public class CubicSpline
	{
		readonly TAMatrix _matrix;
		readonly int _xAxis, _yAxis;
		bool _ok;
		TAMatrix _outputMatrix2;

		const int A = 0;
		const int B = 1;
		const int C = 2;
		const int D = 3;
		const int X = 4;
		const int YPrime = 5;
		const int YDoublePrime = 6;

		// Derivatives and SecondDerivatives are the first and second derivatives
		// of this spline curve.
		public TAVector Derivatives
		{
			get
			{
				return _outputMatrix2[YPrime];
			}
		}

		public TAVector SecondDerivatives
		{
			get
			{
				return _outputMatrix2[YDoublePrime];
			}
		}

		public bool Succeeded
		{
			get
			{
				return _ok;
			}

		}
		public CubicSpline(TAMatrix matrix, int xAxis, int yAxis)
		{
			_matrix = matrix;
			_xAxis = xAxis;
			_yAxis = yAxis;
			Analyze();
		}

		void Analyze()
		{
			_ok = false;
			int matrixSize = _matrix.RowCount;

			// We insist on at least 4 rows in the matrix.
			if (matrixSize >= 4)
			{
				// Calculate3 reads h[1] and u[1], so it needs at least three intervals; with fewer
				// rows the output stays zero-filled and Succeeded is false.
				_ok = Calculate3();
			}
			else
			{
				_outputMatrix2 = new TAMatrix(matrixSize, 7);
			}
		}

		public double Interpolate(double xValue, out double yDerivative, out double yDoubleDerivative)
		{
			// x will be interpolated so at any moment x falls between x1 and x2, y will be computed
			// based on the 2 pts bounding x.
			double interpolatedY = double.NaN;
			yDerivative = double.NaN;
			yDoubleDerivative = double.NaN;

			if (_ok)
			{
				// find the segment of the curve containing the request
				int[] indexList;
				_matrix.IndexOf(_xAxis, xValue, true, out indexList);
				double distanceToP0 = xValue - _matrix[indexList[0], _xAxis];
				double distanceToP1 = xValue - _matrix[indexList[1], _xAxis];

				// Determine which origin to use based on the shortest distance.
				// Because of floating point issues, there is a possibility that
				// the given xValue is between the x values of the last two points.
				// In this case because the (n, (n + 1)) points are the closest
				// they are used even if they result in extrapolation. 
				int origin;
				double distance;
				// With n rows, the last index is n-1; if the upper bound point is that row, the
				// lower point is used, because the last row has no segment coefficients of its
				// own.
				if (System.Math.Abs(distanceToP0) < System.Math.Abs(distanceToP1) ||
				    indexList[1] == _outputMatrix2.RowCount - 1)
				{
					origin = indexList[0];
					distance = distanceToP0;
				}
				else
				{
					origin = indexList[1];
					distance = distanceToP1;
				}

				double a = _outputMatrix2[origin, A];
				double b = _outputMatrix2[origin, B];
				double c = _outputMatrix2[origin, C];
				double d = _outputMatrix2[origin, D];

				// Perform the x to y transformation.
				// If the request lies outside all the input segments, we'll end up
				// extrapolating the end point ranges.
				interpolatedY = a + distance * b + distance * distance * c + distance * distance * distance * d;

				yDerivative = b + 2 * distance * c + 3 * distance * distance * d;
				yDoubleDerivative = 2 * c + 6 * distance * d;
			}

			return interpolatedY;
		}

		public double Interpolate(double xValue)
		{
			double y, dummy;
			return Interpolate(xValue, out y, out dummy);
		}

		/// <summary>
		/// Builds the spline by the tridiagonal method: a forward elimination into u and vk, then
		/// back substitution for the second derivatives z.
		/// </summary>
		bool Calculate3()
		{
			// At the end, in order to set derivatives and 2nd derivatives we extrapolate
			// the last segment spline data into the (n + 1) row to provide this data.

			bool ok = false;
			int indexMax = _matrix.RowCount - 1;
			_outputMatrix2 = new TAMatrix(indexMax + 1, 7);
			_outputMatrix2.CopyColumnFrom(A, _matrix[_yAxis]);
			_outputMatrix2.CopyColumnFrom(X, _matrix[_xAxis]);

			TAVector h = new TAVector(indexMax);
			TAVector d = new TAVector(indexMax);

			for (int i = 0; i < indexMax; ++i)
			{
				// Equal x values in neighbouring rows give h of zero and so infinite or NaN
				// slopes.
				h[i] = _matrix[i + 1, _xAxis] - _matrix[i, _xAxis];
				d[i] = (_matrix[i + 1, _yAxis] - _matrix[i, _yAxis]) / h[i];
			}

			TAVector u = new TAVector(indexMax);
			TAVector vk = new TAVector(indexMax);

			u[1] = 2.0 * (h[0] + h[1]);
			vk[1] = 6.0 * (d[1] - d[0]);

			for (int i = 2; i < indexMax; ++i)
			{
				u[i] = 2.0 * (h[i - 1] + h[i]) - (h[i - 1] * h[i - 1]) / u[i - 1];
				vk[i] = 6.0 * (d[i] - d[i - 1]) - h[i - 1] * vk[i - 1] / u[i - 1];
			}

			TAVector zRsltMatrix = new TAVector(indexMax + 1);

			// Natural end conditions: the second derivative is zero at both ends.
			zRsltMatrix[indexMax] = 0.0;

			for (int i = indexMax - 1; i >= 1; --i)
			{
				zRsltMatrix[i] = (vk[i] - h[i] * zRsltMatrix[i + 1]) / u[i];
			}

			zRsltMatrix[0] = 0.0;

			// populate the Y1, Y2, Y3, Y4 columns
			for (int i = 0; i < indexMax; ++i)
			{
				// Standard spline slope at the start of segment i: the chord slope corrected by
				// the end second derivatives.
				_outputMatrix2[i, B] = -h[i] / 6.0 * zRsltMatrix[i + 1] - h[i] / 3.0 * zRsltMatrix[i] + ((_matrix[i + 1, _yAxis] - _matrix[i, _yAxis]) / h[i]);
				_outputMatrix2[i, C] = zRsltMatrix[i] / 2.0;
				_outputMatrix2[i, D] = (zRsltMatrix[i + 1] - zRsltMatrix[i]) / (6.0 * h[i]);

				_outputMatrix2[i, YPrime] = _outputMatrix2[i, B];
				_outputMatrix2[i, YDoublePrime] = 2 * _outputMatrix2[i, C];
			}

			// Now simply extrapolate the last points.  This will set data for the (n + 1) row
			// allows us to know if the last real segment had distinct glass transition (GT) start
			// and end points.  If the (n) row index specifies start and (n + 1) specifies end then
			// we use the slope data below and the limit criteria to compute the GT start and end.
			double dx = _outputMatrix2[indexMax, X] - _outputMatrix2[indexMax - 1, X];

			double b = _outputMatrix2[indexMax - 1, B];
			double c = _outputMatrix2[indexMax - 1, C];
			double d3 = _outputMatrix2[indexMax - 1, D];

			// Use (n) for the x value but in the (n + 1) row.
			_outputMatrix2[indexMax, YPrime] = b + 2.0 * dx * c + 3.0 * dx * dx * d3;
			_outputMatrix2[indexMax, YDoublePrime] = 2.0 * c + 6.0 * dx * d3;

			// Succeed when the extrapolated derivatives hold a number.
			if (!double.IsNaN(_outputMatrix2[indexMax, YPrime]) || !double.IsNaN(_outputMatrix2[indexMax, YDoublePrime]))
			{
				ok = true;
			}

			return ok;
		}
	}
}
