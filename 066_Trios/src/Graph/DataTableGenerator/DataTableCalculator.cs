/*
 * Builds data-table rows by resampling measured results at a list of requested x values. The
 * public interpolation methods take a ResultsMatrix and an ordered variable list whose first item
 * is the x variable. They drop variables missing from the matrix and copy the rest into x-sorted
 * TAMatrix tables. They then fill a new ResultsMatrix with one reserved row per requested x, using
 * cubic spline or linear interpolation. Rows whose x is out of range are marked undefined, and NaN
 * results can mark a row invalid; Cleanup deletes both kinds only after the loop, so row indexes
 * stay aligned with the requested list while filling. The GetXValues overloads produce those x
 * lists, and AverageResultsMatrix merges several matrices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace Trios.Graph.DataTableGenerator
{
    /// <summary>
    /// This class calculates the values for the x axis and the various y axes for the selected type of calculation
    /// </summary>
    public static class DataTableCalculator
    {
        /// <summary>
        /// Returns null when the x variable is absent from the matrix; otherwise column 0 holds x
        /// and the other columns follow the order of the present variables. Each y variable gets
        /// its own x,y table. The row-level check below uses the widest x range over all tables,
        /// while the helper checks each variable's own range. With no y variables present the table
        /// list is empty, xCount is 0, and a matrix with columns but no rows is returned.
        /// </summary>
        public static ResultsMatrix CubicSplineInterpolate(ResultsMatrix matrix, List<DataTableVariable> listOfVariables, List<double> listOfValuesToCalculate, bool validDataPointsOnly)
        {
            bool xVariablePresent;
            List<DataTableVariable> variablesPresent = CheckVariablesPresent(matrix, listOfVariables, out xVariablePresent);
            if (xVariablePresent == false)
            {
                return null;
            }
            List<TAMatrix> taMatrixForAllGuids = GetValues(matrix, variablesPresent);
            ResultsMatrix resultMatrix = CreateResultsMatrix(variablesPresent);

            double minX;
            double maxX;
            // xCount is the largest single table's row count, not a total; it is 0 only when every
            // table is empty.
            int xCount = GetXCountAndRange(taMatrixForAllGuids, out minX, out maxX);
            if (xCount > 0)
            {
                int resultMatrixIndex = 0;
                bool hasInvalidData = false;
                bool hasUndefinedData = false;
                // Reserve the space for the result matrix
                resultMatrix.AddPoint(listOfValuesToCalculate.Count());
                foreach (double xValue in listOfValuesToCalculate)
                {
                    // minX and maxX come from tables whose x column had ApplyScaling applied, so
                    // the requested values must be in that scaled domain; this is why the stored x
                    // goes through RemoveScaling.
                    if (xValue >= minX && xValue <= maxX)
                    {
                        // Set x variable
                        resultMatrix.SetValue(0, resultMatrixIndex, variablesPresent[0].ValueHelper.RemoveScaling(xValue), FromExperiment.Yes);
                        for (int i = 1; i < variablesPresent.Count; i++)
                        {
                            // Table i-1 pairs x with variablesPresent[i], because GetValues builds
                            // no table for the x variable itself.
                            TAMatrix taMatrix = taMatrixForAllGuids[i - 1];
                            // The flag is passed in and returned, so once any variable sets it, it
                            // stays true for the rest of the loop.
                            hasInvalidData = CubicSplineInterpolate(validDataPointsOnly, taMatrix, xValue, resultMatrix, i, resultMatrixIndex, hasInvalidData, variablesPresent);
                        }
                    }
                    else
                    {
                        // Only the x cell is marked; Cleanup finds these rows by checking the x
                        // variable's id.
                        resultMatrix.SetValueUndefined(0, resultMatrixIndex);
                        hasUndefinedData = true;
                    }
                    resultMatrixIndex++;
                }
                // listOfVariables[0] is the same variable as variablesPresent[0], because the x
                // variable was confirmed present above.
                Cleanup(listOfVariables[0].Id, resultMatrix, hasUndefinedData, hasInvalidData);
            }
            return resultMatrix;
        }

        /// <summary>
        /// Recomputes the range of this one variable's table and builds a new spline from columns 0
        /// and 1 for every x value and variable. It returns the incoming flag, changed only when a
        /// NaN result marks the row invalid.
        /// </summary>
        private static bool CubicSplineInterpolate(bool validDataPointsOnly, TAMatrix taMatrix, double xValue, ResultsMatrix resultMatrix,
            int variableIndex, int rowIndex, bool hasInvalidData, List<DataTableVariable> listOfVariablesPresent)
        {
            double minX;
            double maxX;
            int xCount = GetXCountAndRange(taMatrix, out minX, out maxX);
            if (xCount > 0 && xValue >= minX && xValue <= maxX)
            {
                // The table was sorted and stripped of NaN rows in GetValues, which gives the
                // spline ascending, defined x values.
                CubicSpline cubicSplineForY = new CubicSpline(taMatrix, 0, 1);
                double interpolateValue = cubicSplineForY.Interpolate(xValue);
                if (validDataPointsOnly && double.IsNaN(interpolateValue))
                {
                    resultMatrix.SetPointInvalid(rowIndex); // Removal will be done later
                    hasInvalidData = true;
                }
                else
                {
                    // When validDataPointsOnly is false, a NaN interpolation is passed through
                    // RemoveScaling and stored like any other value.
                    resultMatrix.SetValue(variableIndex, rowIndex, listOfVariablesPresent[variableIndex].ValueHelper.RemoveScaling(interpolateValue), FromExperiment.Yes);
                }
            }
            else
            {
                // Outside this variable's own x range the cell is set to NaN without scaling and
                // the row is not marked invalid, so the row survives even when validDataPointsOnly
                // is true.
                resultMatrix.SetValue(variableIndex, rowIndex, double.NaN, FromExperiment.Yes);
            }
            return hasInvalidData;
        }

        /// <summary>
        /// Gives exactly the same result as LinearInterpolate, since both delegate to
        /// LinearInterpolate2.
        /// </summary>
        public static ResultsMatrix AllDataWithinRange(ResultsMatrix matrix, List<DataTableVariable> listOfVariables, List<double> listOfValuesToCalculate, bool validDataPointsOnly)
        {
            return LinearInterpolate2(matrix, listOfVariables, listOfValuesToCalculate, validDataPointsOnly);
        }
        public static ResultsMatrix LinearInterpolate(ResultsMatrix matrix, List<DataTableVariable> listOfVariables, List<double> listOfValuesToCalculate, bool validDataPointsOnly)
        {
            return LinearInterpolate2(matrix, listOfVariables, listOfValuesToCalculate, validDataPointsOnly);
        }

        /// <summary>
        /// Reserves as many rows as all input matrices have together. When that total is 0 it
        /// returns a matrix with no variables and no rows. For each y axis an AvgXYMatrix is built
        /// against the x axis, and its first avg.RowCount rows are copied; reserved rows beyond
        /// that count are not written here.
        /// </summary>
        public static ResultsMatrix AverageResultsMatrix(List<ResultsMatrix> listMatrix, List<DataTableVariable> allAxesList)
        {
            ResultsMatrix resultMatrix = new ResultsMatrix();
            int pointCount = listMatrix.Sum(matrix => matrix.PointCount);

            if (pointCount > 0)
            {
                AddVariablesToResultsMatrix(allAxesList, resultMatrix);

                resultMatrix.AddPoint(pointCount);

                // Calculate the averages
                for (int i = 1; i < allAxesList.Count; i++)
                {
                    AvgXYMatrix avg = new AvgXYMatrix(listMatrix, allAxesList[0].Id, allAxesList[i].Id, pointCount, allAxesList.Count, double.NaN, double.NaN);
                    for(int j = 0; j < avg.RowCount; j++)
                    {
                        // The x column is written again for every y axis, so its final values are
                        // those from the last axis's average.
                        resultMatrix.SetValue(0, j, avg[j, 0], FromExperiment.Yes);
                        resultMatrix.SetValue(i, j, avg[j, 1], FromExperiment.Yes);
                    }
                }
            }
            return resultMatrix;
        }

        private static void AddVariablesToResultsMatrix(IEnumerable<DataTableVariable> listOfVariables, ResultsMatrix resultMatrix)
        {
            foreach (DataTableVariable variable in listOfVariables)
            {
                resultMatrix.AddVariable(variable.Id);
            }
        }

        /// <summary>
        /// Unlike the spline path, uses one table holding all present variables, with column j
        /// matching variablesPresent[j]. It applies no scaling, so x values are stored exactly as
        /// requested and the x range is taken from this single table.
        /// </summary>
        private static ResultsMatrix LinearInterpolate2(ResultsMatrix matrix, List<DataTableVariable> listOfVariables, List<double> listOfValuesToCalculate, bool validDataPointsOnly)
        {
            bool xVariablePresent;
            List<DataTableVariable> variablesPresent = CheckVariablesPresent(matrix, listOfVariables, out xVariablePresent);
            if (xVariablePresent == false)
            {
                return null;
            }
            // NaN cells are not removed here, which differs from GetValues; interpolation may
            // return NaN, and that case is handled per cell below.
            TAMatrix taMatrix = GetValuesLinear(matrix, variablesPresent);

            ResultsMatrix resultMatrix = CreateResultsMatrix(variablesPresent);

            double minX;
            double maxX;
            int xCount = GetXCountAndRange(taMatrix, out minX, out maxX);
            if (xCount > 0)
            {
                int resultMatrixIndex = 0;
                bool hasInvalidData = false;
                bool hasUndefinedData = false;
                // Reserve the space for the result matrix
                resultMatrix.AddPoint(listOfValuesToCalculate.Count());
                foreach (double xValue in listOfValuesToCalculate)
                {
                    if (xValue >= minX && xValue <= maxX)
                    {
                        // Set x variable
                        resultMatrix.SetValue(0, resultMatrixIndex, xValue, FromExperiment.Yes);
                        for (int j = 1; j < taMatrix.ColumnCount; j++)
                        {
                            double interpolateValue = taMatrix.LinearInterpolate(0, j, xValue, true);
                            if (validDataPointsOnly && double.IsNaN(interpolateValue))
                            {
                                resultMatrix.SetPointInvalid(resultMatrixIndex); // Removal will be done later
                                hasInvalidData = true;
                            }
                            else
                            {
                                resultMatrix.SetValue(j, resultMatrixIndex, interpolateValue, FromExperiment.Yes);
                            }
                        }
                    }
                    else
                    {
                        resultMatrix.SetValueUndefined(0, resultMatrixIndex);
                        hasUndefinedData = true;
                    }
                    resultMatrixIndex++;
                }
                Cleanup(listOfVariables[0].Id, resultMatrix, hasUndefinedData, hasInvalidData);
            }
            return resultMatrix;
        }

        /// <summary>
        /// Reads listOfVariables[0] without a count check, so the list must hold at least one item.
        /// The result starts with the x variable, followed by the present y variables in their
        /// original order; it is empty when x is missing.
        /// </summary>
        private static List<DataTableVariable> CheckVariablesPresent(ResultsMatrix matrix, List<DataTableVariable> listOfVariables, out bool xVariablePresent)
        {
            List<DataTableVariable> variablesPresent = new List<DataTableVariable>();
            if (matrix.ContainsVariable(listOfVariables[0].Id))
            {
                // The X Variable is present in the results matrix
                xVariablePresent = true;
                variablesPresent.Add(listOfVariables[0]);
                for (int i = 1; i < listOfVariables.Count; i++)
                {
                    // Not all variables may be present in the matrix. Use only those what are present
                    if (matrix.ContainsVariable(listOfVariables[i].Id))
                    {
                        variablesPresent.Add(listOfVariables[i]);
                    }
                }
            }
            else
            {
                // No point to calculate because the desired x value does not exists
                xVariablePresent = false;
            }
            return variablesPresent;
        }

        /// <summary>
        /// Both passes run from the last row down, so removing a row never shifts a row not yet
        /// visited. For example, with undefined rows 1 and 3, row 3 is removed first and row 1
        /// keeps its index. A forward pass would move row 3 to index 2 after row 1 was removed.
        /// </summary>
        private static void Cleanup(Guid xVariableId, ResultsMatrix resultMatrix, bool hasUndefinedData, bool hasInvalidData)
        {
            // Remove rows that contain undefined data
            if (hasUndefinedData)
            {
                // Loop in reverse order to do the delete on the rows quickly
                for (int row = resultMatrix.PointCount - 1; row >= 0; row--)
                {
                    if (resultMatrix.GetValueUndefined(xVariableId, row))
                    {
                        resultMatrix.RemovePoint(row);
                    }
                }
            }
            if (hasInvalidData)
            {
                for (int point = resultMatrix.PointCount - 1; point >= 0; point--)
                {
                    if (resultMatrix.GetPointInvalid(point))
                    {
                        resultMatrix.RemovePoint(point);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number of rows in column 0 and its smallest and largest value; for an empty
        /// table both bounds are NaN.
        /// </summary>
        private static int GetXCountAndRange(TAMatrix taMatrix, out double minX, out double maxX)
        {
            List<double> xValues = taMatrix.GetColumn(0).ToList();
            if (xValues.Count > 0)
            {
                minX = xValues.Min();
                maxX = xValues.Max();
            }
            else
            {
                minX = double.NaN;
                maxX = double.NaN;
            }
            return xValues.Count;
        }

        /// <summary>
        /// Returns the largest single count and the widest min/max across all matrices. Empty
        /// matrices are skipped, and the bounds stay NaN only when every matrix is empty.
        /// </summary>
        private static int GetXCountAndRange(List<TAMatrix> taMatrixList, out double minX, out double maxX)
        {
            int xCount = 0;
            minX = double.NaN;
            maxX = double.NaN;
            for (int i = 0; i < taMatrixList.Count; i++)
            {
                double localMinX;
                double localMaxX;
                int localXCount = GetXCountAndRange(taMatrixList[i], out localMinX, out localMaxX);
                if (localXCount > 0)
                {
                    // The first non-empty table seeds the bounds because Math.Min and Math.Max
                    // return NaN when either argument is NaN. For example, tables with 10 rows
                    // over [2,5] and 7 rows over [1,4] give 10, 1 and 5.
                    if (xCount == 0)
                    {
                        xCount = localXCount;
                        minX = localMinX;
                        maxX = localMaxX;
                    }
                    else
                    {
                        xCount = Math.Max(localXCount, xCount);
                        minX = Math.Min(localMinX, minX);
                        maxX = Math.Max(localMaxX, maxX);
                    }
                }
            }
            return xCount;
        }

        private static ResultsMatrix CreateResultsMatrix(IEnumerable<DataTableVariable> listOfVariables)
        {
            ResultsMatrix resultMatrix = new ResultsMatrix();
            AddVariablesToResultsMatrix(listOfVariables, resultMatrix);
            return resultMatrix;
        }

        /// <summary>
        /// Builds one two-column table per y variable, skipping index 0 since that is x. Scaling
        /// comes after the sort, and NaN removal comes last, so NaN values produced by scaling are
        /// also dropped.
        /// </summary>
        private static List<TAMatrix> GetValues(ResultsMatrix matrix, List<DataTableVariable> listOfVariables)
        {
            List<TAMatrix> taMatrixList = new List<TAMatrix>();
            for (int i = 1; i < listOfVariables.Count; i++)
            {
                // Create a matrix of x, y ignoring any invalid points because cubic spline requires x to be ascending
                TAMatrix taMatrix = new TAMatrix(matrix, new List<Guid> { listOfVariables[0].Id, listOfVariables[i].Id }, true /* ignoreInvalidPoints */);
                taMatrix.Sort(0);
                ApplyScaling(listOfVariables[0], taMatrix, 0);
                ApplyScaling(listOfVariables[i], taMatrix, 1);
                RemoveInvalidEntries(taMatrix);
                taMatrixList.Add(taMatrix);
            }
            return taMatrixList;
        }

        /// <summary>
        /// Walks backwards so RemoveRow does not shift rows still to be checked; a row is dropped
        /// when either column is NaN.
        /// </summary>
        private static void RemoveInvalidEntries(TAMatrix taMatrix)
        {
            for (int row = taMatrix.RowCount - 1; row >= 0; row--)
            {
                if (double.IsNaN(taMatrix[row, 0]) || double.IsNaN(taMatrix[row, 1]))
                {
                    taMatrix.RemoveRow(row);
                }
            }
        }

        /// <summary>
        /// Overwrites the column in place with the variable's scaled values.
        /// </summary>
        private static void ApplyScaling(DataTableVariable item, TAMatrix taMatrix, int columnIndex)
        {
            for (int i = 0; i < taMatrix.RowCount; i++)
            {
                double value = taMatrix[i, columnIndex];
                taMatrix[i, columnIndex] = item.ValueHelper.ApplyScaling(value);
            }
        }

        /// <summary>
        /// Column order follows listOfVariables and rows are sorted by column 0; no scaling or NaN
        /// removal is done.
        /// </summary>
        private static TAMatrix GetValuesLinear(ResultsMatrix matrix, IEnumerable<DataTableVariable> listOfVariables)
        {
            TAMatrix taMatrix = new TAMatrix(matrix, listOfVariables.Select(item => item.Id).ToList(), true /* ignoreInvalidPoints */);
            taMatrix.Sort(0);
            return taMatrix;
        }

        /// <summary>
        /// Swaps the bounds when they are reversed, so callers may pass the range in either
        /// direction.
        /// </summary>
        private static void EnforceProperOrder(ref double xStart, ref double xEnd)
        {
            if (xStart > xEnd)
            {
                double tempEnd = xStart;
                xStart = xEnd;
                xEnd = tempEnd;
            }
        }

        /// <summary>
        /// Returns the matrix's own x values inside the inclusive range, sorted, with duplicates
        /// kept. Invalid points are not ignored, and there is no bound swap here, so xStart greater
        /// than xEnd gives an empty list.
        /// </summary>
        public static List<double> GetXValues(double xStart, double xEnd, ResultsMatrix matrix, List<Guid> axesGuids)
        {
            TAMatrix taMatrix = new TAMatrix(matrix, axesGuids, false /* ignoreInvalidPoints */);
            taMatrix.Sort(0);

            return taMatrix.GetColumn(0).
                ToList().
                Where(d => d >= xStart && d <= xEnd).
                ToList();
        }

        public static List<double> GetXValues(double xStart, double xEnd, double incrementBy)
        {
            EnforceProperOrder(ref xStart, ref xEnd);
            return GetIncrementValues(xStart, xEnd, incrementBy);
        }

        /// <summary>
        /// Chooses per-decade spacing when the axis is logarithmic and even spacing otherwise;
        /// scaledValues only affects the log path.
        /// </summary>
        public static List<double> GetXValues(double xStart, double xEnd, int numberOfPoints, IAxisValues axisValueHelper, bool scaledValues)
        {
            EnforceProperOrder(ref xStart, ref xEnd);

            List<double> returnList;
            if (axisValueHelper.LogScale)
            {
                returnList = GetXValuesLog(xStart, xEnd, numberOfPoints, axisValueHelper, scaledValues);
            }
            else
            {
                returnList = GetXValuesLinear(xStart, xEnd, numberOfPoints);
            }
            return returnList;
        }

        /// <summary>
        /// The step is the range divided by numberOfPoints, so the end value itself is not
        /// produced. For example, 0 to 10 with 5 points gives 0, 2, 4, 6 and 8. countDown caps the
        /// output, so a numberOfPoints of 0 returns an empty list.
        /// </summary>
        private static List<double> GetXValuesLinear(double xStart, double xEnd, int numberOfPoints)
        {
            List<double> returnList = new List<double>();
            double increment = (xEnd - xStart) / numberOfPoints;
            int countDown = numberOfPoints;
            while (xStart <= xEnd && countDown > 0)
            {
                returnList.Add(xStart);
                xStart += increment;
                countDown--;
            }
            return returnList;
        }

        // scaledValues indicates if the specified xStart and xEnd range are to be treated as "real" values.
        // Since "real" values are not used in log scales (axisValueHelper.ApplyScaling is needed) the valuse can have scaling applied.
        // This controls whether the resultant X values are returned with or without scaling.
        // We have a call site in session manager that specifies scaledValues = false because xStart and xEnd are scaled and the result
        // must be unscaled.
        public static List<double> GetXValuesLog(double xStart, double xEnd, int numberOfPoints, IAxisValues axisValueHelper, bool scaledValues)
        {
            List<double> returnList = new List<double>();

            // Both ends are moved into the scaled domain, and all iteration below happens there.
            double scaledStart = axisValueHelper.ApplyScaling(xStart);
            double scaledEnd = axisValueHelper.ApplyScaling(xEnd);

            // Round up to nearest whole number
            double scaledEndCeiling = (int)Math.Ceiling(scaledEnd);

            // This value will give us numberOfPoints between two whole decades
            double valueStep = axisValueHelper.RemoveScaling(0) / numberOfPoints;

            // We will use this as the decade iterator. We are iterating in the scaled value domain (five log decades are 0 to 5).
            double db1Iterator = (int)Math.Floor(scaledStart);

            // Stop when the iterator is greater than the ending decade
            while (db1Iterator <= scaledEndCeiling)
            {
                // The loop advances only while the iterator is within scaledEnd and stops at the
                // first value beyond it. Values below scaledStart are stepped over without being
                // added. For example, with scaledStart 1.5, scaledEnd 3.2 and a valueStep of 0.25,
                // it starts at 1, adds 1.5 through 3.0, and breaks at 3.25.
                if (DoubleRange.ValueLessThanOrEqual(db1Iterator, scaledEnd))
                {
                    if (DoubleRange.ValueGreaterThanOrEqual(db1Iterator, scaledStart))
                    {
                        returnList.Add(scaledValues ? db1Iterator : axisValueHelper.RemoveScaling(db1Iterator));
                    }

                    // The next db1 iterator will fill in the numberOfPoints between the whole decades.
                    db1Iterator += valueStep;
                }
                else
                {
                    break;
                }
            }

            return returnList;
        }

        /// <summary>
        /// The loop ends only once xStart passes xEnd, so incrementBy must be greater than zero.
        /// For example, 0 to 1 by 0.25 gives 0, 0.25, 0.5, 0.75 and 1.
        /// </summary>
        private static List<double> GetIncrementValues(double xStart, double xEnd, double incrementBy)
        {
            List<double> returnList = new List<double>();
            while (xStart <= xEnd)
            {
                returnList.Add(xStart);
                xStart += incrementBy;
            }
            return returnList;
        }
    }
}
