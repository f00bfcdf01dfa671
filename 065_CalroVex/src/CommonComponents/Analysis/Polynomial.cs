using System;
using System.Collections.Generic;
using MathNet.Numerics.LinearAlgebra;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Least squares polynomial fit of one matrix column against another. Coefficients[ii] is the
    /// coefficient of x to the power ii; a fit of n terms has powers 0 to n - 1.
    /// </summary>
    public class Polynomial
    {
        private readonly TAVector _coefficients;
        private readonly double _error;

        /// <summary>
        /// Fits every row of the matrix.
        /// </summary>
        public Polynomial(TAMatrix matrix, int xColumn, int yColumn, int terms)
            : this(matrix, xColumn, yColumn, terms, 0, matrix.RowCount, null)
        {
        }

        /// <summary>
        /// Fits every row, holding the coefficients whose indices are listed at zero.
        /// </summary>
        public Polynomial(TAMatrix matrix, int xColumn, int yColumn, int terms, List<int> lockedAtZero)
            : this(matrix, xColumn, yColumn, terms, 0, matrix.RowCount, lockedAtZero)
        {
        }

        /// <summary>
        /// Fits count rows from startRow; rows outside the matrix are skipped.
        /// </summary>
        public Polynomial(TAMatrix matrix, int xColumn, int yColumn, int terms, int startRow, int count)
            : this(matrix, xColumn, yColumn, terms, startRow, count, null)
        {
        }

        private Polynomial(TAMatrix matrix, int xColumn, int yColumn, int terms, int startRow, int count, List<int> lockedAtZero)
        {
            int first = Math.Max(startRow, 0);
            int last = Math.Min(startRow + count, matrix.RowCount) - 1;
            int rows = Math.Max(last - first + 1, 0);

            var freeTerms = new List<int>();
            for (int term = 0; term < terms; term++)
            {
                if (lockedAtZero == null || !lockedAtZero.Contains(term))
                {
                    freeTerms.Add(term);
                }
            }

            _coefficients = new TAVector(terms);
            for (int term = 0; term < terms; term++)
            {
                _coefficients[term] = 0.0;
            }

            if (rows > 0 && freeTerms.Count > 0)
            {
                var design = new TAMatrix(rows, freeTerms.Count);
                var y = new TAVector(rows);
                for (int row = 0; row < rows; row++)
                {
                    double x = matrix[first + row, xColumn];
                    y[row] = matrix[first + row, yColumn];
                    for (int column = 0; column < freeTerms.Count; column++)
                    {
                        design[row, column] = Math.Pow(x, freeTerms[column]);
                    }
                }

                TAVector solution = SolveLeastSquares(design, y);
                for (int column = 0; column < freeTerms.Count; column++)
                {
                    _coefficients[freeTerms[column]] = solution[column];
                }
            }

            // The standard error of the fit: the root of the residual sum of squares over the
            // degrees of freedom (at least 1).
            double sumOfSquares = 0.0;
            for (int row = 0; row < rows; row++)
            {
                double residual = matrix[first + row, yColumn] - GetPointValue(matrix[first + row, xColumn]);
                sumOfSquares += residual * residual;
            }
            _error = Math.Sqrt(sumOfSquares / Math.Max(rows - freeTerms.Count, 1));
        }

        public TAVector Coefficients
        {
            get { return _coefficients; }
        }

        /// <summary>
        /// The standard error of the fit.
        /// </summary>
        public double Error
        {
            get { return _error; }
        }

        /// <summary>
        /// The fitted polynomial's value at x.
        /// </summary>
        public double GetPointValue(double x)
        {
            double value = 0.0;
            for (int term = _coefficients.Count - 1; term >= 0; term--)
            {
                value = value * x + _coefficients[term];
            }
            return value;
        }

        /// <summary>
        /// The fitted polynomial's slope (first derivative) at x.
        /// </summary>
        public double GetSlope(double x)
        {
            double slope = 0.0;
            for (int term = _coefficients.Count - 1; term >= 1; term--)
            {
                slope = slope * x + term * _coefficients[term];
            }
            return slope;
        }

        /// <summary>
        /// The least squares solution of design * a = y, through the pseudo-inverse, so singular
        /// directions get no weight.
        /// </summary>
        private static TAVector SolveLeastSquares(TAMatrix design, TAVector y)
        {
            var svd = new SingularValueDecomposition(design);
            TAVector uty = TAMatrix.Transpose(svd.U) * y;
            double largest = svd.S.Count > 0 ? svd.S.Max : 0.0;
            double tolerance = largest * Math.Max(design.RowCount, design.ColumnCount) * 1e-15;
            var scaled = new TAVector(svd.S.Count);
            for (int ii = 0; ii < svd.S.Count; ii++)
            {
                scaled[ii] = svd.S[ii] > tolerance ? uty[ii] / svd.S[ii] : 0.0;
            }
            return svd.V * scaled;
        }

        /// <summary>
        /// The thin singular value decomposition X = U diag(S) V^T of an m by n matrix: U is m by
        /// k, S has k values in decreasing order and V is n by k, where k = min(m, n).
        /// </summary>
        public class SingularValueDecomposition
        {
            public SingularValueDecomposition(TAMatrix x)
            {
                int m = x.RowCount;
                int n = x.ColumnCount;
                int k = Math.Min(m, n);

                var source = Matrix<double>.Build.Dense(m, n, (row, column) => x[row, column]);
                var svd = source.Svd(true);

                U = new TAMatrix(m, k);
                V = new TAMatrix(n, k);
                S = new TAVector(k);
                for (int ii = 0; ii < k; ii++)
                {
                    S[ii] = svd.S[ii];
                    for (int row = 0; row < m; row++)
                    {
                        U[row, ii] = svd.U[row, ii];
                    }
                    for (int row = 0; row < n; row++)
                    {
                        V[row, ii] = svd.VT[ii, row];
                    }
                }
            }

            public TAMatrix U { get; }

            public TAVector S { get; }

            public TAMatrix V { get; }
        }
    }
}
