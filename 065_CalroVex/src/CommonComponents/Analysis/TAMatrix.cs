/*
 * Stores a dense rows-by-columns array of doubles, where each row is a data point and each column
 * a variable, and provides column arithmetic, row filtering, reordering, searching, interpolation,
 * FFT smoothing, slope-trend searches and binary serialization. _originalOrder runs alongside the
 * rows and records, for each current row, the row index it had when the matrix was built, so
 * callers can map results back after sorting or filtering. IndexOf(x, y) depends on per-column
 * ranges that are cached lazily. Methods that change values or shape clear _rangesValid so the
 * next search rebuilds that cache. Most per-column arithmetic goes through the private Maths
 * overloads, and the scalar overload can also drop rows that fail a domain or threshold test.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using System.IO;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Implements deep copy through CopyFrom(object), writing through Write, and reading through
    /// Read; the serialized form carries the dimensions, every value and the original row order.
    /// </summary>
    public class TAMatrix : IDeepCopyableFrom, IWritable, ILegacyFormatReadable
    {
        #region Enums

        /// <summary>
        /// Log10, Log and Sqrt both transform values and drop rows whose value is zero or negative;
        /// RemoveNaN and RemoveLessThan only filter rows; UnLog10, UnLog and the four arithmetic
        /// actions transform values and never drop rows.
        /// </summary>
        private enum MatrixAction
        {
            Log10,
            Log,
            Sqrt,
            UnLog10,
            UnLog,
            Add,
            Subtract,
            Divide,
            Multiply,
            RemoveNaN,
            RemoveLessThan,
        }

        public enum SearchType
        {
            LessThanOrEqual,
            GreaterThanOrEqual,
        }

        #endregion

        /// <summary>
        /// Leaves _matrix and _originalOrder null with zero counts, so CopyFrom, Read or a size
        /// setter has to populate the matrix before any element is indexed.
        /// </summary>
        public TAMatrix()
        {
        }

        /// <summary>
        /// Allocates a zero-filled matrix whose original order is the identity, so rows = 3 gives
        /// _originalOrder {0, 1, 2}.
        /// </summary>
        public TAMatrix(int rows, int columns)
        {
            _rowCount = rows;
            _columnCount = columns;
            _matrix = new double[rows, columns];
            _originalOrder = new int[rows];
            for (int ii = 0; ii < rows; ii++)
                _originalOrder[ii] = ii;
        }

        public TAMatrix(ResultsMatrix resultsMatrix, Guid xVariable, Guid yVariable)
            : this(resultsMatrix, new List<Guid> { xVariable, yVariable })
        {
        }

        /// <summary>
        /// Column jj holds variable variables[jj] and row ii holds point ii of the results, so the
        /// original order equals the point index. A column whose Guid is Guid.Empty stays all zero.
        /// </summary>
        public TAMatrix(ResultsMatrix resultsMatrix, List<Guid> variables, bool removeHidden = false)
            : this(resultsMatrix.PointCount, variables.Count)
        {
            for (int ii = 0; ii < _rowCount; ii++)
                for (int jj = 0; jj < _columnCount; jj++)
                    if (variables[jj] != Guid.Empty)
                        _matrix[ii, jj] = resultsMatrix.GetDouble(variables[jj], ii);

            // Hidden rows are marked by writing NaN into column 0. RemoveNaN then drops every row
            // with NaN in any column, which also removes points whose own data were already NaN.
            // The survivors keep their point indices in _originalOrder.
            if (removeHidden)
            {
                List<int> varIndices = new List<int>();
                foreach (Guid variable in variables) varIndices.Add(resultsMatrix.GetVariableIndex(variable));
                // GetApplicableIndices is asked about every point from 0 to PointCount; a false
                // entry marks a point to be removed.
                bool[] applicableIndices = resultsMatrix.GetApplicableIndices(varIndices, true, 0, resultsMatrix.PointCount);

                for (int ii = 0; ii < applicableIndices.Length; ii++)
                    if (!applicableIndices[ii]) _matrix[ii, 0] = Double.NaN;

                Maths(AllColumns, MatrixAction.RemoveNaN, Double.NaN);
            }
        }

        /// <summary>
        /// Resamples onto numPts evenly spaced x values taken from column 0 of a full copy. Because
        /// step is (xMax - xMin) / numPts, the last sample falls one step short of xMax: a range of
        /// 0 to 10 with numPts 5 gives 0, 2, 4, 6 and 8.
        /// </summary>
        public TAMatrix(ResultsMatrix resultsMatrix, List<Guid> variables, int numPts)
            : this(numPts, variables.Count)
        {
            TAMatrix theMatrix = new TAMatrix(resultsMatrix, variables, false);
            double xMin, xMax;
            theMatrix.GetRange(0, out xMin, out xMax);
            double step = (xMax - xMin) / numPts;

            for (int ii = 0; ii < numPts; ii++)
            {
                double xVal = xMin + ii * step;
                this[ii, 0] = xVal;

                // Each column, column 0 included, is interpolated at xVal against column 0 of the
                // copy. Passing true selects the binary search, which assumes column 0 of the
                // source ascends.
                for (int jj = 0; jj < ColumnCount; jj++)
                    this[ii, jj] = theMatrix.LinearInterpolate(0, jj, xVal, true);
            }
        }

        public TAMatrix(TAMatrix source)
        {
            CopyFrom(source);
        }

        /// <summary>
        /// Releases the storage and marks the range cache stale; the cached range arrays themselves
        /// are left as they are and are rebuilt on the next use.
        /// </summary>
        public virtual void Clear()
        {
            _matrix = null;
            _originalOrder = null;
            _rowCount = 0;
            _columnCount = 0;
            _rangesValid = false;
        }

        /// <summary>
        /// Rows where this column is zero or negative are removed, and the survivors are replaced
        /// by their base-10 logarithm.
        /// </summary>
        public void Log10Column(int column)
        {
            Maths(column, MatrixAction.Log10, Double.NaN);
        }

        /// <summary>
        /// A row is dropped if any of its columns is zero or negative, so one bad variable removes
        /// the whole point.
        /// </summary>
        public void Log10Columns()
        {
            Maths(AllColumns, MatrixAction.Log10, Double.NaN);
        }

        /// <summary>
        /// Raises 10 to each value in every column; no rows are removed.
        /// </summary>
        public void UnLog10Coluns()
        {
            Maths(AllColumns, MatrixAction.UnLog10, Double.NaN);
        }

        public void LogColumns()
        {
            Maths(AllColumns, MatrixAction.Log, Double.NaN);
        }

        public void UnLogColumns()
        {
            Maths(AllColumns, MatrixAction.UnLog, Double.NaN);
        }

        /// <summary>
        /// Like the logarithm variants, this drops rows with any column at or below zero, so zeros
        /// are removed even though their square root exists.
        /// </summary>
        public void SqrtColumns()
        {
            Maths(AllColumns, MatrixAction.Sqrt, Double.NaN);
        }

        public void LogColumn(int column)
        {
            Maths(column, MatrixAction.Log, Double.NaN);
        }

        public void MultiplyColumnBy(int column, double value)
        {
            Maths(column, MatrixAction.Multiply, value);
        }

        /// <summary>
        /// Row ii of the column is multiplied by vector[ii]; the vector length must equal RowCount.
        /// </summary>
        public void MultiplyColumnBy(int column, TAVector vector)
        {
            Maths(column, MatrixAction.Multiply, vector);
        }

        public void SubtractFromColumn(int column, double value)
        {
            Maths(column, MatrixAction.Subtract, value);
        }

        public void SubtractFromColumn(int column, TAVector vector)
        {
            Maths(column, MatrixAction.Subtract, vector);
        }

        public void AddToColumn(int column, double value)
        {
            Maths(column, MatrixAction.Add, value);
        }

        public void AddToColumn(int column, TAVector vector)
        {
            Maths(column, MatrixAction.Add, vector);
        }

        public void DivideColumnBy(int column, double value)
        {
            Maths(column, MatrixAction.Divide, value);
        }

        public void DivideColumnBy(int column, TAVector vector)
        {
            Maths(column, MatrixAction.Divide, vector);
        }

        /// <summary>
        /// Divides row by row with no row removal, so a zero divisor gives infinity or NaN under
        /// IEEE arithmetic. If both arguments name the same column, each value is divided by
        /// itself.
        /// </summary>
        public void DivideColumnByColumn(int column, int columnDivideBy)
        {
            MathsColumn(column, MatrixAction.Divide, columnDivideBy);
        }

        public void RemoveNaN()
        {
            Maths(AllColumns, MatrixAction.RemoveNaN, Double.NaN);
        }

        /// <summary>
        /// Keeps a row only when its value in this column is at least threshold; a NaN value is
        /// also kept, because NaN &lt; threshold is false.
        /// </summary>
        public void RemoveLessThan(int column, double threshold)
        {
            Maths(column, MatrixAction.RemoveLessThan, threshold);
        }

        /// <summary>
        /// Negation is a multiplication by -1, which never removes rows.
        /// </summary>
        public void NegateColumn(int column)
        {
            Maths(column, MatrixAction.Multiply, -1.0);
        }

        public void NegateColumns()
        {
            Maths(AllColumns, MatrixAction.Multiply, -1.0);
        }

        /// <summary>
        /// The setter clears the range cache because IndexOf normalises its distances with the
        /// cached column ranges.
        /// </summary>
        public double this[int row, int column]
        {
            get { return _matrix[row, column]; }
            set
            {
                _matrix[row, column] = value;
                _rangesValid = false;
            }
        }

        /// <summary>
        /// The getter returns a new vector holding a copy of the column, so changing it does not
        /// change the matrix. The setter requires the vector length to equal RowCount.
        /// </summary>
        internal TAVector this[int column]
        {
            get
            {
                CheckParameter.ForOutOfRange(column, 0, _columnCount - 1);
                TAVector vector = new TAVector(_rowCount);

                for (int ii = 0; ii < _rowCount; ii++)
                    vector[ii] = _matrix[ii, column];

                return vector;
            }
            set
            {
                CheckParameter.ForOutOfRange(column, 0, _columnCount - 1);
                CheckParameter.ForEquality(value.Count, _rowCount);

                for (int ii = 0; ii < _rowCount; ii++)
                    _matrix[ii, column] = value[ii];

                _rangesValid = false;
            }
        }

        /// <summary>
        /// Growing keeps the existing rows and appends zero rows whose original index is their new
        /// position, so going from 3 to 5 rows appends indices 3 and 4. Shrinking keeps the leading
        /// rows and their original indices.
        /// </summary>
        public int RowCount
        {
            get { return _rowCount; }
            set
            {
                CheckParameter.ForMinimum(value, 0);

                if (value != _rowCount)
                {
                    double[,] newMatrix = new double[value, _columnCount];
                    int[] newOriginal = new int[value];
                    int transferCount = Math.Min(value, _rowCount);

                    for (int ii = 0; ii < transferCount; ii++)
                    {
                        for (int jj = 0; jj < _columnCount; jj++)
                            newMatrix[ii, jj] = _matrix[ii, jj];

                        newOriginal[ii] = _originalOrder[ii];
                    }

                    for (int ii = transferCount; ii < value; ii++)
                        newOriginal[ii] = ii;

                    _rowCount = value;
                    _matrix = newMatrix;
                    _originalOrder = newOriginal;
                    _rangesValid = false;
                }
            }
        }

        /// <summary>
        /// Keeps the leftmost columns and zero-fills any added ones. Row order and _originalOrder
        /// are not affected.
        /// </summary>
        public int ColumnCount
        {
            get { return _columnCount; }
            set
            {
                CheckParameter.ForMinimum(value, 0);

                if (value != _columnCount)
                {
                    double[,] newMatrix = new double[_rowCount, value];
                    int transferCount = Math.Min(value, _columnCount);

                    for (int ii = 0; ii < _rowCount; ii++)
                        for (int jj = 0; jj < transferCount; jj++)
                            newMatrix[ii, jj] = _matrix[ii, jj];

                    _columnCount = value;
                    _matrix = newMatrix;
                    _rangesValid = false;
                }
            }
        }

        /// <summary>
        /// The sentinel -1 tells the Maths overloads to span every column instead of one.
        /// </summary>
        private int AllColumns { get { return -1; } }

        /// <summary>
        /// In a single pass, applies one action to a column, or to all columns, and drops rows that
        /// fail the action's test. A failing column stops further transforms in that row, and the
        /// row is then left out of the compacted result, so partial changes never survive. For
        /// example, Log10 on a column holding {10, -1, 100} keeps rows 0 and 2 as {1, 2}, with
        /// _originalOrder {0, 2}.
        /// </summary>
        private void Maths(int columnToUse, MatrixAction action, double value)
        {
            int startColumn, endColumn;
            if (columnToUse == AllColumns)
            {
                startColumn = 0;
                endColumn = _columnCount - 1;
            }
            else
            {
                startColumn = endColumn = columnToUse;
            }

            List<int> rowsToKeep = new List<int>();

            for (int ii = 0; ii < _rowCount; ii++)
            {
                bool keepRow = true;

                for (int jj = startColumn; jj <= endColumn; jj++)
                {
                    double val = _matrix[ii, jj];

                    // Only the domain-restricted and filtering actions can clear keepRow. Once
                    // keepRow is cleared it stays false for the remaining columns of that row.
                    if (action == MatrixAction.Log10 || action == MatrixAction.Log || action == MatrixAction.Sqrt)
                    {
                        if (val <= 0.0)
                            keepRow = false;
                    }
                    else if (action == MatrixAction.RemoveNaN)
                    {
                        if (Double.IsNaN(val))
                            keepRow = false;
                    }
                    else if (action == MatrixAction.RemoveLessThan)
                    {
                        if (val < value)
                            keepRow = false;
                    }

                    // The transform is applied only while the row is still kept. The arithmetic
                    // actions read the value again from _matrix, which equals val at this point.
                    if (keepRow)
                    {
                        if (action == MatrixAction.Log10)
                            _matrix[ii, jj] = Math.Log10(val);
                        else if (action == MatrixAction.Log)
                            _matrix[ii, jj] = Math.Log(val);
                        else if (action == MatrixAction.Sqrt)
                            _matrix[ii, jj] = Math.Sqrt(val);
                        else if (action == MatrixAction.UnLog10)
                            _matrix[ii, jj] = Math.Pow(10.0, val);
                        else if (action == MatrixAction.UnLog)
                            _matrix[ii, jj] = Math.Exp(val);
                        else if (action == MatrixAction.Add)
                            _matrix[ii, jj] = _matrix[ii, jj] + value;
                        else if (action == MatrixAction.Subtract)
                            _matrix[ii, jj] = _matrix[ii, jj] - value;
                        else if (action == MatrixAction.Multiply)
                            _matrix[ii, jj] = _matrix[ii, jj] * value;
                        else if (action == MatrixAction.Divide)
                            _matrix[ii, jj] = _matrix[ii, jj] / value;
                    }
                }

                if (keepRow)
                {
                    rowsToKeep.Add(ii);
                }
            }

            // Compaction runs only when some row failed. It copies the kept rows in their existing
            // order and carries their original indices along, so the mapping back to source points
            // is preserved.
            if (rowsToKeep.Count < _rowCount)
            {
                double[,] newMatrix = new double[rowsToKeep.Count, _columnCount];
                int[] newOriginalOrder = new int[rowsToKeep.Count];
                int ii = 0;

                foreach (int index in rowsToKeep)
                {
                    for (int jj = 0; jj < _columnCount; jj++)
                        newMatrix[ii, jj] = _matrix[index, jj];

                    newOriginalOrder[ii] = _originalOrder[index];
                    ii++;
                }

                _matrix = newMatrix;
                _originalOrder = newOriginalOrder;
                _rowCount = rowsToKeep.Count;
            }

            // The cache is cleared even when no row was dropped, because the values themselves
            // have changed.
            _rangesValid = false;
        }

        /// <summary>
        /// Combines a target column with another column of the same row, in place and without any
        /// row removal. Neither column index is range-checked here.
        /// </summary>
        private void MathsColumn(int column, MatrixAction action, int columnToApply)
        {
            for (int ii = 0; ii < _rowCount; ii++)
            {
                double val1 = _matrix[ii, column];
                double val2 = _matrix[ii, columnToApply];

                if (action == MatrixAction.Add)
                    _matrix[ii, column] = val1 + val2;
                else if (action == MatrixAction.Subtract)
                    _matrix[ii, column] = val1 - val2;
                else if (action == MatrixAction.Multiply)
                    _matrix[ii, column] = val1 * val2;
                else if (action == MatrixAction.Divide)
                    _matrix[ii, column] = val1 / val2;
            }

            _rangesValid = false;
        }

        /// <summary>
        /// Vector element ii applies to row ii of every column in the span. No row is removed, so
        /// NaN or infinite results stay in the matrix.
        /// </summary>
        private void Maths(int columnToUse, MatrixAction action, TAVector vector)
        {
            CheckParameter.ForEquality(RowCount, vector.Count);
            int startColumn, endColumn;
            if (columnToUse == AllColumns)
            {
                startColumn = 0;
                endColumn = _columnCount - 1;
            }
            else
            {
                startColumn = endColumn = columnToUse;
            }

            for (int ii = 0; ii < _rowCount; ii++)
            {
                for (int jj = startColumn; jj <= endColumn; jj++)
                {
                    double val1 = _matrix[ii, jj];
                    double val2 = vector[ii];

                    if (action == MatrixAction.Add)
                        _matrix[ii, jj] = val1 + val2;
                    else if (action == MatrixAction.Subtract)
                        _matrix[ii, jj] = val1 - val2;
                    else if (action == MatrixAction.Multiply)
                        _matrix[ii, jj] = val1 * val2;
                    else if (action == MatrixAction.Divide)
                        _matrix[ii, jj] = val1 / val2;
                }
            }

            _rangesValid = false;
        }

        /// <summary>
        /// Array.Sort(keys, items) orders the rows ascending by the sort column and permutes the
        /// row indices to match. That sort is not stable, so rows with equal keys may change their
        /// relative order, and NaN keys come first. Each moved row takes its original index with
        /// it. The range cache stays valid because a permutation leaves every column's minimum and
        /// maximum unchanged.
        /// </summary>
        public void Sort(int sortColumn)
        {
            CheckParameter.ForOutOfRange(sortColumn, 0, _columnCount - 1);
            int[] outIndices = new int[_rowCount];
            double[] values = new double[_rowCount];

            for (int ii = 0; ii < _rowCount; ii++)
            {
                outIndices[ii] = ii;
                values[ii] = _matrix[ii, sortColumn];
            }

            Array.Sort(values, outIndices);
            double[,] newMatrix = new double[_rowCount, _columnCount];
            int[] newOriginalOrder = new int[_rowCount];

            for (int ii = 0; ii < _rowCount; ii++)
            {
                for (int jj = 0; jj < _columnCount; jj++)
                    newMatrix[ii, jj] = _matrix[outIndices[ii], jj];

                newOriginalOrder[ii] = _originalOrder[outIndices[ii]];
            }

            _matrix = newMatrix;
            _originalOrder = newOriginalOrder;
        }

        /// <summary>
        /// Builds a new array one row shorter, copying every other row in order together with its
        /// original index.
        /// </summary>
        public void RemoveRow(int toDelete)
        {
            CheckParameter.ForOutOfRange(toDelete, 0, _rowCount - 1);
            double[,] newMatrix = new double[_rowCount - 1, _columnCount];
            int[] newOriginal = new int[_rowCount - 1];
            int jj = 0;

            for (int ii = 0; ii < _rowCount; ii++)
            {
                if (ii != toDelete)
                {
                    for (int kk = 0; kk < _columnCount; kk++)
                        newMatrix[jj, kk] = _matrix[ii, kk];

                    newOriginal[jj] = _originalOrder[ii];
                    jj++;
                }
            }

            _rowCount--;
            _matrix = newMatrix;
            _originalOrder = newOriginal;
            _rangesValid = false;
        }

        /// <summary>
        /// Removing a column shifts the later columns left by one. The cache is cleared because its
        /// arrays are indexed by column, while _originalOrder is unaffected.
        /// </summary>
        public void RemoveColumn(int toDelete)
        {
            CheckParameter.ForOutOfRange(toDelete, 0, _columnCount - 1);
            double[,] newMatrix = new double[_rowCount, _columnCount - 1];
            int jj = 0;

            for (int ii = 0; ii < _columnCount; ii++)
            {
                if (ii != toDelete)
                {
                    for (int kk = 0; kk < _rowCount; kk++)
                        newMatrix[kk, jj] = _matrix[kk, ii];

                    jj++;
                }
            }

            _columnCount--;
            _matrix = newMatrix;
            _rangesValid = false;
        }

        /// <summary>
        /// Keeps rows whose value lies in the inclusive interval [min, max]. A NaN value fails both
        /// comparisons, so NaN rows are dropped. For example, min 0 and max 5 on {-1, 2, 5, 7} keep
        /// rows 1 and 2.
        /// </summary>
        public void ApplyLimits(int applyColumn, double min, double max)
        {
            CheckParameter.ForOutOfRange(applyColumn, 0, _columnCount - 1);
            List<int> indices = new List<int>();

            for (int ii = 0; ii < _rowCount; ii++)
            {
                if (_matrix[ii, applyColumn] >= min && _matrix[ii, applyColumn] <= max)
                {
                    indices.Add(ii);
                }
            }

            // Nothing is reallocated when every row passes, and the cache is then left as it was.
            if (indices.Count < _rowCount)
            {
                double[,] newMatrix = new double[indices.Count, _columnCount];
                int[] newOriginal = new int[indices.Count];

                for (int ii = 0; ii < indices.Count; ii++)
                {
                    for (int jj = 0; jj < _columnCount; jj++)
                    {
                        newMatrix[ii, jj] = _matrix[indices[ii], jj];
                        newOriginal[ii] = _originalOrder[indices[ii]];
                    }
                }

                _rowCount = indices.Count;
                _matrix = newMatrix;
                _originalOrder = newOriginal;
                _rangesValid = false;
            }

            return;
        }

        /// <summary>
        /// Filters by original point index rather than current position, so it still selects the
        /// same source points after a sort or removal. For example, min 10 and max 20 keep every
        /// row whose source point was 10 through 20, wherever that row now sits.
        /// </summary>
        public void ApplyPointRange(int min, int max)
        {
            List<int> indices = new List<int>();

            for (int ii = 0; ii < _rowCount; ii++)
            {
                if (_originalOrder[ii] >= min && _originalOrder[ii] <= max)
                {
                    indices.Add(ii);
                }
            }

            if (indices.Count < _rowCount)
            {
                double[,] newMatrix = new double[indices.Count, _columnCount];
                int[] newOriginal = new int[indices.Count];

                for (int ii = 0; ii < indices.Count; ii++)
                {
                    for (int jj = 0; jj < _columnCount; jj++)
                    {
                        newMatrix[ii, jj] = _matrix[indices[ii], jj];
                        newOriginal[ii] = _originalOrder[indices[ii]];
                    }
                }

                _rowCount = indices.Count;
                _matrix = newMatrix;
                _originalOrder = newOriginal;
                _rangesValid = false;
            }
        }

        /// <summary>
        /// The values and the original indices are swapped together. The range cache is kept
        /// because a swap leaves each column's extremes unchanged.
        /// </summary>
        public void SwapRows(int row1, int row2)
        {
            CheckParameter.ForOutOfRange(row1, 0, _rowCount - 1);
            CheckParameter.ForOutOfRange(row2, 0, _rowCount - 1);

            for (int jj = 0; jj < _columnCount; jj++)
            {
                double temp = _matrix[row2, jj];
                _matrix[row2, jj] = _matrix[row1, jj];
                _matrix[row1, jj] = temp;
            }

            int tempOriginal = _originalOrder[row2];
            _originalOrder[row2] = _originalOrder[row1];
            _originalOrder[row1] = tempOriginal;
        }

        /// <summary>
        /// Maps a current row back to the row index it had when the matrix was built, which
        /// survives sorting, swapping and filtering.
        /// </summary>
        public int GetOriginalIndex(int newIndex)
        {
            return _originalOrder[newIndex];
        }

        public void CopyColumnFrom(int column, TAVector source)
        {
            CheckParameter.ForOutOfRange(column, 0, _columnCount - 1);
            CheckParameter.ForEquality(source.Count, _rowCount);

            for (int ii = 0; ii < _rowCount; ii++)
                _matrix[ii, column] = source[ii];

            _rangesValid = false;
        }

        /// <summary>
        /// With no rows this returns min = +infinity and max = -infinity. NaN values never win
        /// either comparison, so they are ignored.
        /// </summary>
        public void GetRange(int column, out double min, out double max)
        {
            GetRange(column, 0, RowCount, out min, out max);
        }

        /// <summary>
        /// Scans rows startIndex through startIndex + numPoints - 1, which must stay inside the
        /// matrix.
        /// </summary>
        public void GetRange(int column, int startIndex, int numPoints, out double min, out double max)
        {
            min = Double.PositiveInfinity;
            max = Double.NegativeInfinity;

            for (int ii = startIndex; ii < startIndex + numPoints; ii++)
            {
                double val = this[ii, column];
                if (val > max) max = val;
                if (val < min) min = val;
            }
        }

        /// <summary>
        /// A linear scan for the smallest absolute difference, where -1 for either bound selects
        /// the matrix edge. Ties keep the first row found. The result is -1 when the span is empty
        /// or every value is NaN, because a NaN difference never beats the running best.
        /// </summary>
        public int FindNearestIndex(int column, double x, int minSearchIndex = -1, int maxSearchIndex = -1)
        {
            double result = Double.PositiveInfinity;
            int index = -1;

            int minIndex = minSearchIndex == -1 ? 0 : minSearchIndex;
            int maxIndex = maxSearchIndex == -1 ? RowCount - 1 : maxSearchIndex;
            for (int ii = minIndex; ii <= maxIndex; ii++)
            {
                double deltaX = Math.Abs(this[ii, column] - x);
                if (deltaX < result)
                {
                    result = deltaX;
                    index = ii;
                }
            }

            return index;
        }

        /// <summary>
        /// Finds the row nearest to the point (x1, y1), looking only at rows that bound a step in
        /// the x column across x1. Distances are scaled by each column's cached range so that x and
        /// y weigh equally. For example, with x {0, 1, 2}, y {0, 10, 20} and the point (1.4, 14),
        /// only the step from row 1 to row 2 brackets x1. The scaled distances are 0.08 for row 1
        /// and 0.18 for row 2, so the result is 1.
        /// </summary>
        public int IndexOf(int xAxis, int yAxis, double x1, double y1)
        {
            if (_rowCount == 0)
            {
                return -1;
            }
            else if (_rowCount == 1)
            {
                return 0;
            }

            // The ranges are rebuilt here only when a change has cleared _rangesValid.
            if (!_rangesValid) CacheRanges();

            double xRange = _range[xAxis];
            double yRange = _range[yAxis];
            int closestIndex = -1;
            double closestSquared = Double.PositiveInfinity;

            double lastX = _matrix[0, xAxis];

            for (int ii = 0; ii < _rowCount - 1; ii++)
            {
                double thisX = _matrix[ii + 1, xAxis];

                // The test accepts x crossing x1 in either direction, so unsorted or descending x
                // columns still work. An x1 exactly on a row's x matches both steps that meet at
                // that row.
                if ((lastX <= x1 && thisX >= x1) || (lastX >= x1 && thisX <= x1))
                {
                    double lastY = _matrix[ii, yAxis];
                    double xDelta = (x1 - lastX) / xRange;
                    double yDelta = (y1 - lastY) / yRange;

                    // A NaN y difference, for instance from a NaN y1, falls back to x distance
                    // alone, so a point can be picked by x only.
                    double squared = (Double.IsNaN(yDelta) ? xDelta * xDelta
                                                           : xDelta * xDelta + yDelta * yDelta);

                    if (squared < closestSquared)
                    {
                        closestSquared = squared;
                        closestIndex = ii;
                    }

                    double thisY = _matrix[ii + 1, yAxis];
                    xDelta = (x1 - thisX) / xRange;
                    yDelta = (y1 - thisY) / yRange;

                    squared = (Double.IsNaN(yDelta) ? xDelta * xDelta
                                                    : xDelta * xDelta + yDelta * yDelta);

                    if (squared < closestSquared)
                    {
                        closestSquared = squared;
                        closestIndex = ii + 1;
                    }
                }

                lastX = thisX;
            }

            // When no step brackets x1, which happens when x1 lies outside every step, the end row
            // whose x is nearer to x1 is chosen.
            if (closestIndex == -1)
            {
                closestIndex = (Math.Abs(_matrix[0, xAxis] - x1) < Math.Abs(_matrix[_rowCount - 1, xAxis] - x1)) ? 0 : _rowCount - 1;
            }

            return closestIndex;
        }

        public int[] IndexOf(int xAxis, int yAxis, double x1, double y1, double x2, double y2)
        {
            // returns the first and last indices of the points lying between the two x values
            int[] results = new int[0];

            if (_rowCount == 0)
            {
                return results;
            }
            else if (_rowCount == 1)
            {
                return new int[2] { 0, 0 };
            }

            // Orders the two points so that x1 is not greater than x2 before the nearest rows are
            // looked up.
            if (x1 > x2)
            {
                double x = x1;
                double y = y1;
                x1 = x2;
                y1 = y2;
                x2 = x;
                y2 = y;
            }

            int startIndex = IndexOf(xAxis, yAxis, x1, y1);
            int endIndex = IndexOf(xAxis, yAxis, x2, y2);

            int a = Math.Min(startIndex, endIndex);
            int b = Math.Max(startIndex, endIndex);
            // Widens the interval [x1, x2] by a relative 0.001 percent so that end rows differing
            // only by rounding still count as inside. The sign checks make the widening move
            // outward, so x1 = 2 gives a lower bound near 1.99998 and x1 = -2 gives one near
            // -2.00002.
            double factor = 1.00001;

            // If the nearest row at an end falls outside the widened interval, that end moves one
            // row inward. When the ends then cross, the empty array is returned.
            if (!(_matrix[a, xAxis] >= (x1 < 0 ? x1 * factor : x1 / factor)) || !(_matrix[a, xAxis] <= (x2 < 0 ? x2 / factor : x2 * factor)))
                a++;

            if (!(_matrix[b, xAxis] >= (x1 < 0 ? x1 * factor : x1 / factor)) || !(_matrix[b, xAxis] <= (x2 < 0 ? x2 / factor : x2 * factor)))
                b--;

            return (a > b) ? results : new int[2] { a, b };
        }

        /// <summary>
        /// Finds the two rows around xValue and interpolates along the straight line between them.
        /// For example, x {0, 1, 2}, y {0, 10, 20} and xValue 1.5 bracket rows 1 and 2 and give 10
        /// + 10 × 0.5 / 1 = 15. On the sorted path, a value beyond the data extrapolates from the
        /// nearest pair of rows.
        /// </summary>
        public double LinearInterpolate(int xAxis, int yAxis, double xValue, bool guaranteedSortedByX = false)
        {
            double result;

            int[] min_max;
            IndexOf(xAxis, xValue, guaranteedSortedByX, out min_max);

            double X1 = _matrix[min_max[0], xAxis];
            double X2 = _matrix[min_max[1], xAxis];
            double Y1 = _matrix[min_max[0], yAxis];
            double Y2 = _matrix[min_max[1], yAxis];

            // The two rows coincide on an exact match, or when there are fewer than two rows, and
            // the formula would then divide by zero.
            if (min_max[0] == min_max[1])
            {
                // x Values are equal, so return Y1
                result = Y1;
            }
            else
            {
                result = Y1 + (Y2 - Y1) * (xValue - X1) / (X2 - X1);
            }

            return result;
        }

        /// <summary>
        /// Returns two row indices for value on the given column. Fewer than two rows gives {0, 0}.
        /// A -1 for either bound selects the matrix edge.
        /// </summary>
        public void IndexOf(int axis, double value, bool guaranteedSortedByX, out int[] index, int minimumIndex = -1, int maximumIndex = -1)
        {
            index = new int[2];

            if (_rowCount < 2)
            {
                index[0] = 0;
                index[1] = 0;
            }
            else
            {
                int indexFirst = minimumIndex == -1 ? 0 : minimumIndex;
                int indexLast = maximumIndex == -1 ? _rowCount - 1 : maximumIndex;

                index[0] = indexFirst;
                index[1] = indexLast;

                // The binary search assumes the column ascends between the bounds. It narrows the
                // span until the two indices are adjacent, keeping index[0] below value where
                // possible, then collapses both indices onto a row that equals value exactly.
                if (guaranteedSortedByX)
                {
                    while (index[1] - index[0] > 1)
                    {
                        int middle = (index[1] + index[0]) / 2;

                        if (value > _matrix[middle, axis])
                            index[0] = middle;
                        else
                            index[1] = middle;
                    }

                    if (value == _matrix[index[0], axis]) index[1] = index[0];
                    else if (value == _matrix[index[1], axis]) index[0] = index[1];
                }
                else
                {
                    // The unsorted path scans for the largest value at or below the target and the
                    // smallest at or above it, treating values that EqualishTo the target as both
                    // and skipping NaN. If nothing lies below, index[0] keeps the lower bound, and
                    // if nothing lies above, index[1] keeps the upper bound.
                    double closestBelow = Double.MinValue;
                    double closestAbove = Double.MaxValue;

                    for (int ii = indexFirst; ii <= indexLast; ii++)
                    {
                        double temp = _matrix[ii, axis];

                        if (temp > closestBelow && (temp <= value || temp.EqualishTo(value)) && !double.IsNaN(temp))
                        {
                            index[0] = ii;
                            closestBelow = temp;
                        }
                        if (temp < closestAbove && (temp >= value || temp.EqualishTo(value)) && !double.IsNaN(temp))
                        {
                            index[1] = ii;
                            closestAbove = temp;
                        }
                    }

                    // Equal closest values mean a match was found on both sides, so both indices
                    // point to the first matching row.
                    if (closestBelow == closestAbove)
                    {
                        index[1] = index[0];
                    }
                    else if (Math.Abs(index[1] - index[0]) > 1)
                    {
                        if (Math.Abs(closestBelow - value) < Math.Abs(closestAbove - value))
                        {
                            if (index[0] == _rowCount - 1)
                            {
                                index[1] = index[0] - 1;
                            }
                            else
                            {
                                index[1] = index[0] + 1;
                            }
                        }
                        else
                        {
                            if (index[1] == 0)
                            {
                                index[0] = 1;
                            }
                            else
                            {
                                index[0] = index[1] - 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Low-pass filters one column in frequency space. The straight line from the first to the
        /// last point is removed, the result is zero-padded to a power of two, transformed, damped
        /// by a falling parabolic factor, transformed back, and the line is restored. With 100
        /// points and window 5, the padded length is 110 rounded up to 128.
        /// </summary>
        public void FFTSmooth(int axis, double window)
        {
            int np = _rowCount;
            if (window < 2) window = 2;
            int rows = np + (int)(2 * window + 0.5);
            int cols = 2;
            while (cols < rows) cols *= 2;

            // The vector has one extra slot because the transform routines index from 1, so data
            // points go into slots 1 to np.
            TAVector temp = new TAVector(cols + 1);

            for (int ii = 0; ii < np; ii++)
            {
                temp[ii + 1] = _matrix[ii, axis];
            }

            // The filter factor is 1 - (window / cols)² × k² for frequency k, so it reaches zero
            // at k = cols / window. With window 5 and cols 128 that is 25.6, so frequencies 26 and
            // above are cleared.
            double filterDecay = window / cols;
            filterDecay *= filterDecay;
            double dataAreRotationalIndex1 = temp[1];
            double dataAreRotationalIndex2 = temp[np];
            double constant = 1.0 / (np - 1);

            // Subtracting the line through the first and last values makes both ends zero. That
            // keeps the transform from seeing a jump where the padded data wrap around. Here
            // constant is 1 / (np - 1).
            for (int ii = 1; ii <= np; ii++)
                temp[ii] = temp[ii] - constant * (dataAreRotationalIndex1 * (np - ii) + dataAreRotationalIndex2 * (ii - 1));

            for (int ii = np + 1; ii <= cols; ii++)
                temp[ii] = 0.0;

            int mmax = cols >> 1;
            // The forward transform treats the cols real values as mmax complex values. Slot 1
            // then holds the zero-frequency term, slot 2 the highest frequency, and slots 2k+1 and
            // 2k+2 the real and imaginary parts of frequency k.
            Realft(temp, mmax, 1);

            // Dividing by mmax here and inside filterFunction supplies the normalisation that the
            // unscaled inverse transform omits.
            temp[1] /= mmax;
            double filterFunction = 1.0;

            for (int ii = 1; ii < mmax; ii++)
            {
                int aTemp = 2 * ii + 1;

                // Once the factor has reached zero, every higher frequency is cleared directly
                // without computing the factor again.
                if (filterFunction == 0.0)
                {
                    temp[aTemp + 1] = temp[aTemp] = 0.0;
                }
                else
                {
                    if ((filterFunction = (1.0 - filterDecay * ii * ii) / mmax) < 0.0)
                        filterFunction = 0.0;

                    temp[aTemp] = filterFunction * temp[aTemp];
                    temp[aTemp + 1] = filterFunction * temp[aTemp + 1];
                }
            }

            // Because window is at least 2, 1 - 0.25 × window² is zero or negative, so the check
            // always yields 0 and the highest-frequency term in slot 2 is cleared.
            if ((filterFunction = 1.0 - 0.25 * window * window) / mmax < 0.0)
                filterFunction = 0.0;

            temp[2] *= filterFunction;

            Realft(temp, mmax, -1);

            // Adds back the same line removed before the transform, then copies only the np real
            // points back and discards the padding.
            for (int ii = 1; ii <= np; ii++)
                temp[ii] = temp[ii] + constant * (dataAreRotationalIndex1 * (np - ii) + dataAreRotationalIndex2 * (ii - 1));

            for (int ii = 0; ii < np; ii++)
            {
                _matrix[ii, axis] = temp[ii + 1];
            }

            _rangesValid = false;
        }

        /// <summary>
        /// Transforms 2n real values held in data[1..2n] by treating them as n complex numbers.
        /// Forward (isign 1) runs the complex transform first and then separates the two
        /// interleaved halves. The inverse recombines first, with 0.5 factors, and then runs the
        /// inverse complex transform. Here theta is π / n.
        /// </summary>
        private void Realft(TAVector data, int n, int isign)
        {
            int i, i2, i3, i4;
            double wrTemp, h1r, h1i, h2r, h2i;
            double theta = 3.141592653589793 / (double)n;

            if (isign == 1)
            {
                wrTemp = -0.5;
                Four1(data, n, 1);
            }
            else
            {
                wrTemp = 0.5;
                theta = -theta;
            }

            // The twiddle factor is advanced by a trigonometric recurrence on each iteration,
            // which avoids calling Sin and Cos in the loop.
            double wr = Math.Sin(0.5 * theta);
            double wpr = -2.0 * wr * wr;
            double wi = Math.Sin(theta);
            double wpi = 1.0 + wpr;
            double wpi2 = wi;

            int np3 = 2 * n + 3;

            // Slot i1a pairs with its mirror i3 = 2n + 3 - i4, so frequency k and n - k are
            // combined together. Slots i4 and i2 hold their imaginary parts.
            for (i = 2; i <= n / 2; i++)
            {
                int i1a;
                i2 = 1 + (i3 = np3 - (i4 = 1 + (i1a = i + i - 1)));

                h1r = 0.5 * (data[i1a] + data[i3]);
                h1i = 0.5 * (data[i4] - data[i2]);
                h2r = -wrTemp * (data[i4] + data[i2]);
                h2i = wrTemp * (data[i1a] - data[i3]);

                data[i1a] = h1r + wpi * h2r - wpi2 * h2i;
                data[i4] = h1i + wpi * h2i + wpi2 * h2r;
                data[i3] = h1r - wpi * h2r + wpi2 * h2i;
                data[i2] = -h1i + wpi * h2i + wpi2 * h2r;

                wpi = (wr = wpi) * wpr - wpi2 * wi + wpi;
                wpi2 = wpi2 * wpr + wr * wi + wpi2;
            }

            // On the forward pass, the zero-frequency and highest-frequency terms, both real, are
            // packed into slots 1 and 2.
            if (isign == 1)
            {
                data[1] = (h1r = data[1]) + data[2];
                data[2] = h1r - data[2];
            }
            else
            {
                data[1] = 0.5 * ((h1r = data[1]) + data[2]);
                data[2] = 0.5 * (h1r - data[2]);
                Four1(data, n, -1);
            }
        }

        /// <summary>
        /// An in-place radix-2 complex transform on data[1..2nn], holding real and imaginary parts
        /// interleaved, where nn must be a power of two. It reorders the data by bit reversal and
        /// then runs butterfly passes of doubling size. isign picks the direction, and no scaling
        /// is applied.
        /// </summary>
        private void Four1(TAVector data, int nn, int isign)
        {
            int istep;
            int m, j, i1;

            int n = nn << 1;
            int j1 = 1;

            // Swaps each complex pair with its bit-reversed partner. The j1 > i1 test makes each
            // pair swap once.
            for (i1 = 1; i1 < n; i1 += 2)
            {

                if (j1 > i1)
                {

                    double tempr = data[j1];
                    data[j1] = data[i1];
                    data[i1] = tempr;

                    double tempi = data[j1 + 1];
                    data[j1 + 1] = data[i1 + 1];
                    data[i1 + 1] = tempi;
                }

                m = n >> 1;
                while (m >= 2 && j1 > m)
                {
                    j1 -= m;
                    m >>= 1;
                }

                j1 += m;
            }

            for (int mmax = 2; n > mmax; mmax = istep)
            {

                istep = 2 * mmax;
                // 2π / (isign × mmax) is the twiddle angle for this pass, negated for the inverse
                // direction.
                double theta = 6.28318530717959 / (isign * mmax);
                double wtemp = Math.Sin(0.5 * theta);
                double wpr = -2.0 * wtemp * wtemp;
                double wpi = Math.Sin(theta);
                double wr = 1.0;
                double wi = 0.0;

                for (m = 1; m < mmax; m += 2)
                {

                    for (i1 = m; i1 <= n; i1 += istep)
                    {

                        j = i1 + mmax;
                        double tempr = wr * data[j] - wi * data[j + 1];
                        double tempi = wr * data[j + 1] + wi * data[j];
                        data[j] = data[i1] - tempr;
                        data[j + 1] = data[i1 + 1] - tempi;
                        data[i1] = data[i1] + tempr;
                        data[i1 + 1] = data[i1 + 1] + tempi;
                    }

                    wr = (wtemp = wr) * wpr - wi * wpi + wr;
                    wi = wi * wpr + wtemp * wpi + wi;
                }
            }
        }

        /// <summary>
        /// Fewer than three rows always count as monotonic. The first and last values choose the
        /// direction, with equal ends taking the non-increasing test. Equal neighbours never break
        /// monotonicity, and any NaN comparison is false and passes.
        /// </summary>
        public bool IsMonotonic(int axis)
        {
            CheckParameter.ForOutOfRange(axis, 0, _columnCount - 1);
            bool result = true;

            if (_rowCount >= 3)
            {
                if (_matrix[0, axis] < _matrix[_rowCount - 1, axis])
                {
                    for (int ii = 0; ii < _rowCount - 1; ii++)
                    {
                        if (_matrix[ii + 1, axis] < _matrix[ii, axis])
                        {
                            result = false;
                            break;
                        }
                    }
                }
                else
                {
                    for (int ii = 0; ii < _rowCount - 1; ii++)
                    {
                        if (_matrix[ii + 1, axis] > _matrix[ii, axis])
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Stores each column's minimum, maximum and width. A width of zero, as in a constant
        /// column, or NaN is replaced by 1 so that IndexOf never divides by it.
        /// </summary>
        private void CacheRanges()
        {
            _range = new double[_columnCount];
            _rangeMinValue = new double[_columnCount];
            _rangeMaxValue = new double[_columnCount];

            for (int ii = 0; ii < _columnCount; ii++)
            {
                GetRange(ii, out _rangeMinValue[ii], out _rangeMaxValue[ii]);
                _range[ii] = _rangeMaxValue[ii] - _rangeMinValue[ii];

                if (double.IsNaN(_range[ii]) || _range[ii] == 0.0)
                {
                    _range[ii] = 1.0;
                }
            }

            _rangesValid = true;
        }

        /// <summary>
        /// Returns a copy of the column through the internal indexer, with the same range check.
        /// </summary>
        public TAVector GetColumn(int columnIndex)
        {
            return this[columnIndex];
        }

        /// <summary>
        /// Ties keep the first row. pointIndex stays -1 when there are no rows or every value is
        /// NaN, and the result is then -infinity.
        /// </summary>
        public double GetMax(int columnIndex, out int pointIndex)
        {
            pointIndex = -1;
            double result = Double.NegativeInfinity;

            for (int ii = 0; ii < _rowCount; ii++)
            {
                double temp = _matrix[ii, columnIndex];

                if (temp > result)
                {
                    result = temp;
                    pointIndex = ii;
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors GetMax: ties keep the first row, and pointIndex stays -1 with +infinity when
        /// there are no rows or every value is NaN.
        /// </summary>
        public double GetMin(int columnIndex, out int pointIndex)
        {
            pointIndex = -1;
            double result = Double.PositiveInfinity;

            for (int ii = 0; ii < _rowCount; ii++)
            {
                double temp = _matrix[ii, columnIndex];

                if (temp < result)
                {
                    result = temp;
                    pointIndex = ii;
                }
            }

            return result;
        }

        /// <summary>
        ///  Moves up or down the data within failedToFindDistance checking the slope trend against referenceSlope by +/- tolerance
        ///  Returns baseIndex if the search distance is exceeded
        /// </summary>
        public int CheckSlopeTrendAgainstValueAndTolerance(int baseIndex,
                                                           int increment,
                                                           double referenceSlope,
                                                           int windowWidth,
                                                           int xAxis,
                                                           int yAxis,
                                                           double tolerance,
                                                           int failedToFindDistance,
                                                           bool stopOnFail)
        {
            // Each loop step moves sigmoidIndex by increment and fits a slope over a window of
            // |windowWidth| rows. A positive width starts the window at the current index; a
            // negative width starts it at index + windowWidth + 1, so width -5 at index 20 starts
            // at 16.
            int loops = 0;
            int sigmoidIndex = baseIndex;
            bool bFail = false;

            bool slopeTrendPass;
            double windowSlope;
            bool withinTolerance;

            do
            {
                sigmoidIndex += increment;
                loops++;

                windowSlope = new Statistics(this,
                                       xAxis,
                                       yAxis,
                                       Math.Abs(windowWidth),
                                       windowWidth > 0 ? sigmoidIndex : sigmoidIndex + windowWidth + 1).Slope;

                // The distance is measured along the search direction. With base 50, increment -2
                // and limit 10, indices 48 to 40 are allowed and 38 sets bFail, since 12 > 10.
                bFail = (sigmoidIndex - baseIndex) * Math.Sign(increment) > failedToFindDistance;

                // The relative difference from referenceSlope is compared with tolerance. If
                // stopOnFail is true, the search goes on while within tolerance; if false, it goes
                // on while outside.
                withinTolerance = Math.Abs((windowSlope - referenceSlope) / referenceSlope) < tolerance;
                slopeTrendPass = (stopOnFail == withinTolerance) && !bFail;
            }
            while (slopeTrendPass);

            // Stopping on the first step counts as finding nothing, so the base index is returned.
            if (loops == 1) // check failed failed on first iteration
            {
                sigmoidIndex = baseIndex;
            }

            return bFail ? baseIndex : sigmoidIndex;
        }

        /// <summary>
        ///  Moves up or down the data within failedToFindDistance as long as the slope stays above minSlope,
        ///  otherwise return baseIndex
        /// </summary>
        public int CheckSlopeTrendAgainstMin(int baseIndex,
                                              int increment,
                                              double minSlope,
                                              int windowWidth,
                                              int xAxis,
                                              int yAxis,
                                              int failedToFindDistance)
        {
            // A NaN maximum disables the upper bound, so only the minimum slope is tested.
            return CheckSlopeTrendAgainstMinAndMax(baseIndex,
                                                   increment,
                                                   minSlope,
                                                   double.NaN,
                                                   windowWidth,
                                                   xAxis,
                                                   yAxis,
                                                   failedToFindDistance,
                                                   false);
        }

        /// <summary>
        /// A NaN minimum disables the lower bound, so the search keeps going while the window slope
        /// stays below maxSlope.
        /// </summary>
        public int CheckSlopeTrendAgainstMax(int baseIndex,
                                             int increment,
                                             double maxSlope,
                                             int windowWidth,
                                             int xAxis,
                                             int yAxis,
                                             int failedToFindDistance)
        {
            return CheckSlopeTrendAgainstMinAndMax(baseIndex,
                                                   increment,
                                                   double.NaN,
                                                   maxSlope,
                                                   windowWidth,
                                                   xAxis,
                                                   yAxis,
                                                   failedToFindDistance,
                                                   false);
        }

        /// <summary>
        /// Steps from baseIndex until the window slope leaves the open interval (minSlope,
        /// maxSlope), or enters it if stopOnPass is true. A NaN bound is ignored. The distance
        /// check runs before the slope is fitted, so no window is fitted beyond the limit.
        /// </summary>
        public int CheckSlopeTrendAgainstMinAndMax(int baseIndex,  // start point
                                                   int increment,  //  amount to search in each direction
                                                   double minSlope,  // must have larger value
                                                   double maxSlope,  // must have smaller value
                                                   int windowWidth,  // data for regression
                                                   int xAxis,  // variable to apply regression to
                                                   int yAxis,  // variable to apply regression to
                                                   int failedToFindDistance,  // stop the search if we have gone to or past this point
                                                   bool stopOnPass = false  // invert check
            )
        {
            int loops = 0;
            int sigmoidIndex = baseIndex;
            bool bFail = false;
            bool slopeFail = true;

            try
            {
                do
                {
                    sigmoidIndex += increment;
                    loops++;

                    bFail = (sigmoidIndex - baseIndex) * Math.Sign(increment) > failedToFindDistance;

                    if (!bFail)
                    {
                        double windowSlope = new Statistics(this,
                                                        xAxis,
                                                        yAxis,
                                                        Math.Abs(windowWidth),
                                                        windowWidth > 0 ? sigmoidIndex : sigmoidIndex + windowWidth + 1).Slope;

                        bool aboveMin = double.IsNaN(minSlope) || windowSlope > minSlope;
                        bool belowMax = double.IsNaN(maxSlope) || windowSlope < maxSlope;
                        // slopeFail is true while the slope lies inside the bounds, and a true
                        // value keeps the loop running.
                        slopeFail = aboveMin && belowMax;

                        if (stopOnPass) // invert the check
                        {
                            slopeFail = !slopeFail;
                        }
                    }
                }
                while (slopeFail && (!bFail));
            }
            catch
            {
            }

            if (loops == 1) // check failed failed on first iteration
            {
                sigmoidIndex = baseIndex;
            }

            return bFail ? baseIndex : sigmoidIndex;
        }

        /// <summary>
        /// Finds first point whose value in the column is more than "toExceed"
        /// </summary>
        public int FindFirstIndexExceeding(int column,
                                            double toExceed,
                                            int minSearchIndex = -1,
                                            int maxSearchIndex = -1)
        {
            // A -1 for either bound selects the matrix edge. The comparison is strict, so a value
            // equal to toExceed does not match, and -1 is returned when nothing exceeds it.
            int minIndex = minSearchIndex == -1 ? 0 : minSearchIndex;
            int maxIndex = maxSearchIndex == -1 ? RowCount - 1 : maxSearchIndex;

            for (int ii = minIndex; ii <= maxIndex; ii++)
            {
                if (_matrix[ii, column] > toExceed)
                    return ii;
            }

            return -1;
        }

        #region Operators

        /// <summary>
        /// This is the standard matrix product, which needs x1's column count to equal x2's row
        /// count. Each result cell starts at zero and accumulates the sum over kk through the
        /// indexer. The result's original order is the identity.
        /// </summary>
        public static TAMatrix operator *(TAMatrix x1, TAMatrix x2)
        {
            CheckParameter.ForEquality(x1.ColumnCount, x2.RowCount);
            TAMatrix result = new TAMatrix(x1.RowCount, x2.ColumnCount);

            for (int ii = 0; ii < result.RowCount; ii++)
                for (int jj = 0; jj < result.ColumnCount; jj++)
                    for (int kk = 0; kk < x1.ColumnCount; kk++)
                        result[ii, jj] += x1[ii, kk] * x2[kk, jj];

            return result;
        }

        /// <summary>
        /// Computes each result element as the dot product of one matrix row with the vector, which
        /// needs the vector length to equal the column count.
        /// </summary>
        public static TAVector operator *(TAMatrix matrix, TAVector vector)
        {
            CheckParameter.ForEquality(matrix.ColumnCount, vector.Count);
            TAVector result = new TAVector(matrix.RowCount);

            for (int ii = 0; ii < result.Count; ii++)
                for (int jj = 0; jj < matrix.ColumnCount; jj++)
                    result[ii] += matrix[ii, jj] * vector[jj];

            return result;
        }

        #endregion

        /// <summary>
        /// Builds a new matrix with rows and columns exchanged. Its original order is the identity
        /// over its new rows and does not refer to the source.
        /// </summary>
        public static TAMatrix Transpose(TAMatrix matrix)
        {
            TAMatrix result = new TAMatrix(matrix.ColumnCount, matrix.RowCount);

            for (int ii = 0; ii < result.RowCount; ii++)
                for (int jj = 0; jj < result.ColumnCount; jj++)
                    result[ii, jj] = matrix[jj, ii];

            return result;
        }

        /// <summary>
        /// Thins the rows by taking every d-th row from row 0 and always appending the last row.
        /// For example, 1000 rows and a maximum of 300 give d = 4 and newCount = 998 / 4 + 2 = 251,
        /// that is rows 0, 4, … 996 and then 999. The result numbers its rows from 0, so
        /// originalIndices is the way back to this matrix. When no thinning is needed it is null,
        /// and a full copy is returned.
        /// </summary>
        public TAMatrix Reduce(int maxPointCount, out int[] originalIndices)
        {
            int np = RowCount;
            if (RowCount > maxPointCount)
            {
                int d = RowCount / maxPointCount + 1;
                int newCount = (np - 2) / d + 2;
                originalIndices = new int[newCount];
                int curIndex = 0;
                for (int ii = 0; ii < newCount - 1; ii++)
                {
                    originalIndices[ii] = curIndex;
                    curIndex += d;
                }

                originalIndices[newCount - 1] = np - 1;

                TAMatrix result = new TAMatrix();
                result.CopyFrom(this, originalIndices);

                return result;
            }
            else
            {
                originalIndices = null;
                return new TAMatrix(this);
            }
        }

        /// <summary>
        /// Deep-copies values and original order. The arrays are allocated again only when the
        /// shape differs; otherwise the existing arrays are overwritten in place.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            TAMatrix source = o as TAMatrix;
            CheckParameter.ForAsFailure(source);

            if (_rowCount != source._rowCount || _columnCount != source._columnCount)
            {
                Clear();
                _rowCount = source._rowCount;
                _columnCount = source._columnCount;
                _matrix = new double[_rowCount, _columnCount];
                _originalOrder = new int[_rowCount];
            }

            for (int ii = 0; ii < _rowCount; ii++)
            {
                for (int jj = 0; jj < _columnCount; jj++)
                {
                    _matrix[ii, jj] = source._matrix[ii, jj];
                }

                _originalOrder[ii] = source._originalOrder[ii];
            }

            _rangesValid = false;
        }

        /// <summary>
        /// Copies rows start through end inclusive, so 10 to 19 gives 10 rows, and keeps the
        /// source's original indices for them.
        /// </summary>
        public void CopyFrom(object o, int start, int end)
        {
            CheckParameter.ForNull(o);
            TAMatrix source = o as TAMatrix;
            CheckParameter.ForAsFailure(source);

            int rowCount = end - start + 1;

            _matrix = new double[rowCount, source.ColumnCount];
            _rowCount = rowCount;
            _columnCount = source.ColumnCount;
            _originalOrder = new int[rowCount];

            for (int ii = start; ii <= end; ii++)
            {
                for (int jj = 0; jj < _columnCount; jj++)
                {
                    _matrix[ii - start, jj] = source._matrix[ii, jj];
                }

                _originalOrder[ii - start] = source._originalOrder[ii];
            }

            _rangesValid = false;
        }

        /// <summary>
        /// Copies the listed rows in the given order, so repeats and any ordering are allowed. Each
        /// copied row's original index is set to its new position.
        /// </summary>
        public void CopyFrom(object o, int[] indices)
        {
            TAMatrix source = o as TAMatrix;
            CheckParameter.ForAsFailure(source);

            int rowCount = indices.Length;

            _matrix = new double[rowCount, source.ColumnCount];
            _rowCount = rowCount;
            _columnCount = source.ColumnCount;
            _originalOrder = new int[rowCount];

            for (int ii = 0; ii < rowCount; ii++)
            {
                for (int jj = 0; jj < _columnCount; jj++)
                {
                    _matrix[ii, jj] = source._matrix[indices[ii], jj];
                }

                _originalOrder[ii] = ii;
            }

            _rangesValid = false;
        }

        #region Serialization

        private byte Version
        {
            get { return 2; }
        }

        /// <summary>
        /// Reserves an entity id, or uses entityIdToUse, and has the helper write the header with
        /// the type id and Version. FastWriteContent supplies the body.
        /// </summary>
        public EntityId? Write(
            IWriter writer,
            Object context,
            EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            EntityId id = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(
                writer,
                id,
                ObjectTypeId,
                Version,
                FastWriteContent,
                context
                );

            return id;
        }

        /// <summary>
        /// PreRead reports the stored version. The body is read, and PostRead called, only when
        /// PreRead returns true, and that same flag is the return value.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int propertyBagCount;
            bool bReadProperty = readHelper.PreRead(out thisVersion, out propertyBagCount);

            if (bReadProperty)
            {
                FastReadContent(reader, thisVersion);
                readHelper.PostRead();
            }

            return bReadProperty;
        }

        /// <summary>
        /// Writes the row count, then the column count, then every value, then the original row
        /// order. The value and order fields each go out as external data under a newly generated
        /// Guid key.
        /// </summary>
        private void FastWriteContent(
            IWriter writer,
            EntityId entityId,
            object context)
        {
            writer.WriteField(
                entityId,
                Fields.RowCount,
                _rowCount,
                TargetFormatFlags.LegacyAndVersionHandler);

            writer.WriteField(
                entityId,
                Fields.ColumnCount,
                _columnCount,
                TargetFormatFlags.LegacyAndVersionHandler);

            writer.WriteExternalDataField(
                entityId,
                Fields.ColumnMajorMatrixValues,
                Guid.NewGuid().ToString("n"),
                this,
                (TAMatrix s, BinaryWriter w) =>
                {
                    // The row index is the outer loop, so each row's columns are written next to
                    // each other. FastReadContent reads them back in the same order.
                    int colCount = s._columnCount;
                    double[,] mat = s._matrix;

                    for (int ii = 0, iiEnd = s._rowCount; ii < iiEnd; ii++)
                        for (int jj = 0; jj < colCount; jj++)
                            w.Write(mat[ii, jj]);
                },
                TargetFormatFlags.LegacyAndVersionHandler);

            writer.WriteExternalDataField(entityId, Fields.MatrixOriginalRowOrder, Guid.NewGuid().ToString("n"), this, (TAMatrix s, BinaryWriter w) =>
            {
                int[] mat = s._originalOrder;
                for (int ii = 0, iiEnd = s._rowCount; ii < iiEnd; ii++)
                    w.Write(mat[ii]);
            }, TargetFormatFlags.LegacyAndVersionHandler);
        }

        /// <summary>
        /// Reads two Int32 dimensions, then rowCount × columnCount doubles in row-outer order, then
        /// rowCount Int32 original indices when the version is above 1. Version 1 data gets the
        /// identity order.
        /// </summary>
        private void FastReadContent(BinaryReader reader, byte thisVersion)
        {
            int rowCount = reader.ReadInt32();
            int columnCount = reader.ReadInt32();

            if (rowCount < 0 || columnCount < 0)
                throw new InvalidDataException("Matrix dimensions in the stream are negative.");

            Stream stream = reader.BaseStream;
            // On a seekable stream the size is checked before any allocation. The cell count is
            // formed as a long so 100000 × 100000 does not overflow int, and it is compared
            // against the remaining bytes divided by the element size. A non-seekable stream skips
            // this check, and BinaryReader then throws when the data run out.
            if (stream.CanSeek)
            {
                long remaining = stream.Length - stream.Position;
                long cells = (long)rowCount * columnCount;

                if (cells > remaining / sizeof(double))
                    throw new InvalidDataException("Matrix dimensions exceed the data in the stream.");

                remaining -= cells * sizeof(double);

                // After the doubles are accounted for, version 2 data must also leave room for one
                // Int32 per row of original order.
                if (thisVersion > 1 && rowCount > remaining / sizeof(int))
                    throw new InvalidDataException("Matrix dimensions exceed the data in the stream.");
            }

            _rowCount = rowCount;
            _columnCount = columnCount;
            _matrix = new double[_rowCount, _columnCount];
            _originalOrder = new int[_rowCount];

            for (int i = 0; i < _rowCount; i++)
            {
                for (int j = 0; j < _columnCount; j++)
                {
                    _matrix[i, j] = reader.ReadDouble();
                }
            }

            for (int i = 0; i < _rowCount; i++)
            {
                if (thisVersion > 1)
                {
                    _originalOrder[i] = reader.ReadInt32();
                }
                else
                {
                    _originalOrder[i] = i;
                }
            }

            _rangesValid = false;
        }

        private short ObjectTypeId
        {
            get { return 12048; }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Indexed as [row, column]. Every method that replaces it also replaces _originalOrder, so
        /// the two always have the same row count.
        /// </summary>
        private double[,] _matrix = null;
        private int[] _originalOrder = null;
        private int _rowCount = 0;
        private int _columnCount = 0;

        /// <summary>
        /// Set only by CacheRanges and cleared whenever values or the shape change. The three
        /// arrays below are sized to the column count at the time they were cached.
        /// </summary>
        private bool _rangesValid = false;
        private double[] _rangeMinValue = null;
        private double[] _rangeMaxValue = null;
        private double[] _range = null;

        #endregion
    }
}
