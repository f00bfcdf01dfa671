/*
 * Wraps one results matrix and two curve axes to answer a graph's questions about a single curve:
 * point values formatted with units, screen positions, conversions between screen positions and
 * base values, nearest visible points and statistics of a selection. Values and positions come
 * from the results matrix, and every lookup passes the Y curve axis's AxisIndex, for X values as
 * well. Conversions need the curve axes to hold AxisDefinition objects, and the index-mapping and
 * search methods need the matrix to be a concrete GraphResultsMatrix. The curve holds no state of
 * its own beyond the three read-only fields, so equal curves can be built again at any time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// One plotted curve: a results matrix drawn with one X and one Y curve axis. Point indices
    /// passed to the Format and display-position methods are indices into the results matrix;
    /// GetOriginalPointIndex and GetCachedPointIndex map between them and displayed points.
    /// Undefined has no matrix and no axes.
    /// </summary>
    public sealed class GraphCurve : IGraphCurve, IGraphCurveFormat, IGraphCurveFind
    {
        /// <summary>
        /// IsDefined is false for this instance because its matrix is null, so FormatXValue and
        /// FormatYValue give empty strings and FindFirstVisiblePointAfter and
        /// FindLastVisiblePointBefore give NaN with index -1.
        /// </summary>
        public static readonly GraphCurve Undefined = new GraphCurve(null, CurveAxis.Undefined, CurveAxis.Undefined);

        private readonly IGraphResultsMatrix _graphResultsMatrix;
        private readonly CurveAxis _xAxis;
        private readonly CurveAxis _yAxis;

        public GraphCurve(IGraphResultsMatrix graphResultsMatrix, CurveAxis xAxis, CurveAxis yAxis)
        {
            _graphResultsMatrix = graphResultsMatrix;
            _xAxis = xAxis;
            _yAxis = yAxis;
        }

        /// <summary>
        /// Both curve axes are built on the same matrix that the curve plots.
        /// </summary>
        public GraphCurve(IGraphResultsMatrix graphResultsMatrix, IAxis xAxis, IVariableDisplay xVariable, IAxis yAxis, IVariableDisplay yVariable)
            : this(graphResultsMatrix, new CurveAxis(xAxis, xVariable, graphResultsMatrix), new CurveAxis(yAxis, yVariable, graphResultsMatrix))
        {
        }

        public IGraphResultsMatrix GraphResultsMatrix
        {
            get { return _graphResultsMatrix; }
        }

        public CurveAxis XAxis
        {
            get { return _xAxis; }
        }

        public CurveAxis YAxis
        {
            get { return _yAxis; }
        }

        /// <summary>
        /// These return the same fields as XAxis and YAxis; the explicit implementations below
        /// expose them as ICurveAxis for IGraphCurve.
        /// </summary>
        public CurveAxis XCurveAxis
        {
            get { return _xAxis; }
        }

        public CurveAxis YCurveAxis
        {
            get { return _yAxis; }
        }

        ICurveAxis IGraphCurve.XAxis
        {
            get { return _xAxis; }
        }

        ICurveAxis IGraphCurve.YAxis
        {
            get { return _yAxis; }
        }

        public bool IsDefined
        {
            // All three parts are needed; a curve with a matrix but an undefined axis counts as
            // undefined.
            get { return _graphResultsMatrix != null && _xAxis.IsDefined && _yAxis.IsDefined; }
        }

        /// <summary>
        /// The colour the graph draws this curve in; Color.Empty when the curve is not on a graph.
        /// </summary>
        public Color CurveColor
        {
            get
            {
                // The colour is looked up only when the Y axis is a GraphBaseObject placed on a
                // parent; the parent is asked for the settings of this Y axis, Y variable index
                // and matrix.
                GraphBaseObject yAxisObject = _yAxis.Axis as GraphBaseObject;
                if (IsDefined && yAxisObject != null && yAxisObject.Parent != null)
                {
                    GraphCurveDisplaySettings settings = yAxisObject.Parent.GetCurveDisplaySettings(_yAxis.Axis, _yAxis.VariableIndex, _graphResultsMatrix);
                    if (settings != null)
                    {
                        return settings.Color;
                    }
                }
                return Color.Empty;
            }
        }

        public bool DoShowProperties
        {
            // The flag lives on the matrix, so setting it here changes it for every curve built
            // from the same matrix; without a matrix the getter gives false and the setter does
            // nothing.
            get { return _graphResultsMatrix != null && _graphResultsMatrix.DoShowProperties; }
            set
            {
                if (_graphResultsMatrix != null)
                {
                    _graphResultsMatrix.DoShowProperties = value;
                }
            }
        }

        public DisplayValue GetXValueDisplayPosition(int pointIndex)
        {
            // The Y axis index is passed even though the X curve axis is the one being read.
            return _graphResultsMatrix.GetValueDisplayPosition(pointIndex, _xAxis, _yAxis.AxisIndex);
        }

        public DisplayValue GetYValueDisplayPosition(int pointIndex)
        {
            return _graphResultsMatrix.GetValueDisplayPosition(pointIndex, _yAxis, _yAxis.AxisIndex);
        }

        public string FormatXValue(int pointIndex)
        {
            return FormatValue(_xAxis, pointIndex);
        }

        public string FormatYValue(int pointIndex)
        {
            return FormatValue(_yAxis, pointIndex);
        }

        public string FormatPoint(int pointIndex)
        {
            return FormatPoint(pointIndex, PointStampContents.XAndY);
        }

        /// <summary>
        /// The X and/or Y value of the point, as stampContents asks, separated by the list separator.
        /// </summary>
        public string FormatPoint(int pointIndex, PointStampContents stampContents)
        {
            // Each flag is tested on its own; with neither set the result is empty. For example,
            // in a culture whose list separator is "," an X text of "2 s" and a Y text of "5 m"
            // give "2 s, 5 m".
            bool withX = (stampContents & PointStampContents.X) != 0;
            bool withY = (stampContents & PointStampContents.Y) != 0;
            if (withX && withY)
            {
                return FormatXValue(pointIndex) + CultureInfo.CurrentCulture.TextInfo.ListSeparator + " " + FormatYValue(pointIndex);
            }
            if (withX)
            {
                return FormatXValue(pointIndex);
            }
            return withY ? FormatYValue(pointIndex) : string.Empty;
        }

        /// <summary>
        /// The zone stamp gives the zone's name; the other stamps give the point.
        /// </summary>
        public string FormatPointStamp(int pointIndex, string command)
        {
            // The command must match exactly; the zone stamp gives an empty string when there is
            // no matrix or no zone.
            if (command == "GraphStampPointZone")
            {
                return _graphResultsMatrix != null && _graphResultsMatrix.Zone != null ? _graphResultsMatrix.Zone.Name : string.Empty;
            }
            return FormatPoint(pointIndex);
        }

        /// <summary>
        /// The results-matrix index of a displayed point, -1 when there is none.
        /// </summary>
        public int GetOriginalPointIndex(int pointIndex)
        {
            // Only a concrete GraphResultsMatrix can map indices; any other IGraphResultsMatrix
            // gives -1.
            GraphResultsMatrix graphResultsMatrix = _graphResultsMatrix as GraphResultsMatrix;
            return graphResultsMatrix != null ? graphResultsMatrix.GetOriginalPointIndex(pointIndex, _xAxis, _yAxis) : -1;
        }

        /// <summary>
        /// The displayed index of a results-matrix point, -1 when it is not displayed.
        /// </summary>
        public int GetCachedPointIndex(int originalPointIndex)
        {
            GraphResultsMatrix graphResultsMatrix = _graphResultsMatrix as GraphResultsMatrix;
            return graphResultsMatrix != null ? graphResultsMatrix.GetCachedPointIndex(originalPointIndex, _xAxis, _yAxis) : -1;
        }

        /// <summary>
        /// The screen position of the point on the X axis, NaN when the axis cannot show it.
        /// </summary>
        public float XValueToDisplayPosition(int pointIndex)
        {
            return GetXValueDisplayPosition(pointIndex).DisplayPosition;
        }

        public float YValueToDisplayPosition(int pointIndex)
        {
            return GetYValueDisplayPosition(pointIndex).DisplayPosition;
        }

        public PointF ValueToDisplayPosition(int pointIndex)
        {
            return new PointF(XValueToDisplayPosition(pointIndex), YValueToDisplayPosition(pointIndex));
        }

        /// <summary>
        /// The screen position on the X axis of a value in the X variable's base units.
        /// </summary>
        public float XBaseValueToDisplayPosition(double baseValue)
        {
            // AxisOf throws InvalidOperationException when the axis is not an AxisDefinition,
            // which includes the axes of Undefined.
            return AxisOf(_xAxis).BaseValueToDisplayPosition(baseValue, _xAxis.Variable);
        }

        public float YBaseValueToDisplayPosition(double baseValue)
        {
            return AxisOf(_yAxis).BaseValueToDisplayPosition(baseValue, _yAxis.Variable);
        }

        /// <summary>
        /// The value, in the X variable's base units, at a screen position on the X axis.
        /// </summary>
        public double XDisplayPositionToBaseValue(float displayPosition, AxisValueType axisValueType)
        {
            AxisDefinition axis = AxisOf(_xAxis);
            // The conversion runs in two steps: the position becomes a value on the axis as
            // axisValueType asks, and that value becomes base units of the X variable.
            return axis.DisplayValueToBaseValue(axis.DisplayPositionToDisplayValue(displayPosition, axisValueType), _xAxis.Variable);
        }

        public double YDisplayPositionToBaseValue(float displayPosition, AxisValueType axisValueType)
        {
            AxisDefinition axis = AxisOf(_yAxis);
            return axis.DisplayValueToBaseValue(axis.DisplayPositionToDisplayValue(displayPosition, axisValueType), _yAxis.Variable);
        }

        public double FindFirstVisiblePointAfter(double value, out int pointIndex)
        {
            return FindVisiblePoint(value, true, out pointIndex);
        }

        public double FindLastVisiblePointBefore(double value, out int pointIndex)
        {
            return FindVisiblePoint(value, false, out pointIndex);
        }

        /// <summary>
        /// The statistics of the Y values of the selected points: the point range, mean, standard
        /// deviation, relative standard deviation and variance, one per line.
        /// </summary>
        public string GetStatistics(IGraphCurveSelection selection, CalroVex.CommonComponents.General.FontSettings font)
        {
            // first and last are the first and last indices in the selection's order and count
            // even when their Y value is NaN; only non-NaN values go into the statistics.
            var values = new List<double>();
            int first = -1;
            int last = -1;
            foreach (int pointIndex in selection.SelectedPoints)
            {
                if (first < 0)
                {
                    first = pointIndex;
                }
                last = pointIndex;
                double value = _graphResultsMatrix.GetValue(pointIndex, _yAxis, _yAxis.AxisIndex);
                if (!double.IsNaN(value))
                {
                    values.Add(value);
                }
            }
            // With no usable value there is nothing to report, which also keeps the mean from
            // dividing by zero.
            if (values.Count == 0)
            {
                return string.Empty;
            }

            double mean = 0.0;
            foreach (double value in values)
            {
                mean += value;
            }
            mean /= values.Count;
            double variance = 0.0;
            foreach (double value in values)
            {
                variance += (value - mean) * (value - mean);
            }
            // This is the sample variance, dividing by n - 1; a single value gives 0. For Y values
            // 2, 4 and 6 the mean is 4, the squared deviations sum to 8, the variance is 4 and the
            // standard deviation 2.
            variance = values.Count > 1 ? variance / (values.Count - 1) : 0.0;
            double standardDeviation = Math.Sqrt(variance);

            var text = new StringBuilder();
            text.AppendLine(Resources.StatisticsPointRange + " " + FormatXValue(first) + " - " + FormatXValue(last));
            text.AppendLine(Resources.StatisticsMean + " " + FormatBaseValue(_yAxis, mean));
            text.AppendLine(Resources.StatisticsStandardDeviation + " " + FormatBaseValue(_yAxis, standardDeviation));
            // The relative standard deviation is the standard deviation as a percentage of the
            // mean's magnitude, left blank when the mean is 0; for the values above it is 100 * 2
            // / 4 = 50 %.
            text.AppendLine(Resources.StatisticsRelativeStandardDeviation + " " +
                (mean != 0.0 ? (100.0 * standardDeviation / Math.Abs(mean)).ToString("0.###", CultureInfo.CurrentCulture) + " %" : string.Empty));
            // The variance is printed in G6 format without the variable's formatting or units.
            text.Append(Resources.StatisticsVariance + " " + variance.ToString("G6", CultureInfo.CurrentCulture));
            return text.ToString();
        }

        /// <summary>
        /// Nothing to refresh: the curve caches no variable data, its curve axes look their
        /// variables up on each use.
        /// </summary>
        public void OnVariablesChanged()
        {
        }

        public static bool operator ==(GraphCurve left, GraphCurve right)
        {
            // Reference equality also covers both sides being null; after that a single null side
            // means not equal, and otherwise the matrix and both curve axes are compared with ==.
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }
            return left._graphResultsMatrix == right._graphResultsMatrix && left._xAxis == right._xAxis && left._yAxis == right._yAxis;
        }

        public static bool operator !=(GraphCurve left, GraphCurve right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            // A null obj or one that is not a GraphCurve becomes null here, which the operator
            // treats as not equal.
            return this == (obj as GraphCurve);
        }

        public override int GetHashCode()
        {
            // The hash is built from the same three fields that == compares, with 0 standing in
            // for a null matrix.
            int hash = _graphResultsMatrix != null ? _graphResultsMatrix.GetHashCode() : 0;
            hash = (hash * 397) ^ _xAxis.GetHashCode();
            return (hash * 397) ^ _yAxis.GetHashCode();
        }

        private static AxisDefinition AxisOf(CurveAxis curveAxis)
        {
            AxisDefinition axis = curveAxis.Axis as AxisDefinition;
            if (axis == null)
            {
                throw new InvalidOperationException("The curve has no axis to convert with.");
            }
            return axis;
        }

        private string FormatValue(CurveAxis curveAxis, int pointIndex)
        {
            // An index outside 0..NumberOfPoints - 1 gives an empty string; in a matrix of 10
            // points, index 10 is outside.
            if (!IsDefined || pointIndex < 0 || pointIndex >= _graphResultsMatrix.NumberOfPoints)
            {
                return string.Empty;
            }
            return FormatBaseValue(curveAxis, _graphResultsMatrix.GetValue(pointIndex, curveAxis, _yAxis.AxisIndex));
        }

        private static string FormatBaseValue(CurveAxis curveAxis, double baseValue)
        {
            // Without a display variable the base value is printed as a plain number; otherwise
            // the variable formats it with the axis's preferences and its current units are
            // appended when there are any.
            IVariableDisplay variable = curveAxis.VariableForDisplay;
            if (variable == null)
            {
                return baseValue.ToString(CultureInfo.CurrentCulture);
            }
            IVariablePreferences preferences = curveAxis.Axis.Preferences;
            string formatted = variable.Format(baseValue, preferences, null);
            string units = variable.GetCurrentUnits(preferences, null);
            return string.IsNullOrEmpty(units) ? formatted : formatted + " " + units;
        }

        /// <summary>
        /// The X value of the first displayed point at or after value (after is true), or of the
        /// last one at or before it; NaN and index -1 when there is none.
        /// </summary>
        private double FindVisiblePoint(double value, bool after, out int pointIndex)
        {
            // Every displayed point is scanned, so the X values need not be sorted. For X values
            // 1, 3 and 5 and a value of 2, the search after gives 3 and the search before gives 1.
            // A NaN X fails both comparisons and is never taken, and on equal X values the first
            // one scanned is kept.
            pointIndex = -1;
            double found = double.NaN;
            GraphResultsMatrix graphResultsMatrix = _graphResultsMatrix as GraphResultsMatrix;
            if (!IsDefined || graphResultsMatrix == null)
            {
                return found;
            }
            int count = graphResultsMatrix.GetCachedPointCount(_xAxis, _yAxis);
            for (int displayIndex = 0; displayIndex < count; displayIndex++)
            {
                // A displayed index without a results-matrix point is skipped.
                int originalIndex = GetOriginalPointIndex(displayIndex);
                if (originalIndex < 0)
                {
                    continue;
                }
                double x = _graphResultsMatrix.GetValue(originalIndex, _xAxis, _yAxis.AxisIndex);
                if (after ? x >= value && (pointIndex < 0 || x < found) : x <= value && (pointIndex < 0 || x > found))
                {
                    found = x;
                    pointIndex = originalIndex;
                }
            }
            return found;
        }
    }
}
