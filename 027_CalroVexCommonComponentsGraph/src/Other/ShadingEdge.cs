using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Other
{
    using CalroVex.CommonComponents.Graph.Curves;
    using CalroVex.CommonComponents.Graph.Axis;
    using CalroVex.CommonComponents.Graph.Cursor;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Variables;

    /// <summary>
    /// A shading edge line.
    /// </summary>
    public class ShadingEdge
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ShadingEdge(IGraphCurve curve)
        {
            this.Curve = curve;

            if (this.IsCurve)
            {
                this.GraphResultsMatrix = this.Curve.GraphResultsMatrix as GraphResultsMatrix;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShadingEdge(IGraphBaseObject graphObject)
        {
            this.GraphObject = graphObject;
        }

        /// <summary>
        /// Create a line parallel to an axis.
        /// </summary>
        public ShadingEdge(ShadingEdgeLineType lineType, int value, int id)
        {
            this.EdgeLineType = lineType;
            this.LineValue = value;
            this.Id = id;
        }

        /// <summary>
        /// True if the edge is the shading edge of a curve.
        /// </summary>
        public bool IsCurve
        {
            get
            {
                return this.Curve != null;
            }
        }

        /// <summary>
        /// The curve to which the shading belongs, or null if not a curve.
        /// </summary>
        public IGraphCurve Curve
        {
            get;
            private set;
        }

        /// <summary>
        /// The results matrix containing the curve.
        /// </summary>
        GraphResultsMatrix GraphResultsMatrix
        {
            get;
            set;
        }

        /// <summary>
        /// True if the edge is an IGraphBaseObject.
        /// </summary>
        public bool IsGraphObject
        {
            get
            {
                return this.GraphObject != null;
            }
        }

        /// <summary>
        /// True if the edge is a cursor.
        /// </summary>
        public bool IsCursor
        {
            get
            {
                return this.GraphObject is GraphCursor;
            }
        }

        /// <summary>
        /// The object to which this edge belongs, or null if not a graph object.
        /// </summary>
        public IGraphBaseObject GraphObject
        {
            get;
            private set;
        }

        /// <summary>
        /// The type of line, if the edge is not a curve or a graph object.
        /// </summary>
        public ShadingEdgeLineType EdgeLineType
        {
            get;
            private set;
        }

        /// <summary>
        /// True if the edge is a line through the graph parallel to an axis.
        /// </summary>
        public bool IsLocalLine
        {
            get
            {
                return this.EdgeLineType != ShadingEdgeLineType.None;
            }
        }

        /// <summary>
        /// The display location of the line, if the edge is not a curve or a graph object.
        /// </summary>
        public int LineValue
        {
            get;
            set;
        }

        /// <summary>
        /// An integer that can be used by the "owner" to identify the edge.
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// The display positions of the edge.
        /// </summary>
        public VariableDisplayPosition DisplayPosition
        {
            get
            {
                VariableDisplayPosition displayPosition = null;

                // The three constructors each set only one of Curve, GraphObject or EdgeLineType,
                // so the checks run curve first, then graph object, then fixed line. An edge with
                // none of them returns null.
                if (this.Curve != null)
                {
                    // Both axes are cast to CurveAxis, so a curve whose axes are not CurveAxis
                    // throws here. GraphResultsMatrix is set only when the constructor sees a
                    // curve, which is always the case on this branch.
                    displayPosition = GraphResultsMatrix.Cache.GetVariableDisplayPosition((CurveAxis)this.Curve.XAxis, (CurveAxis)this.Curve.YAxis);
                }
                else if (this.GraphObject != null)
                {
                    // Only Axis, Drawing and Cursor objects give positions. Any other object type
                    // leaves the result null.
                    switch (this.GraphObject.ObjectType)
                    {
                        case GraphObjectType.Axis:
                            displayPosition = this.GetDisplayPositionForAxis();
                            break;
                        case GraphObjectType.Drawing:
                            displayPosition = this.GetDisplayPositionForDrawingLine();
                            break;
                        case GraphObjectType.Cursor:
                            displayPosition = this.GetDisplayPositionForCursor();
                            break;
                    }
                }
                else
                {
                    if (this.EdgeLineType == ShadingEdgeLineType.Horizontal)
                    {
                        displayPosition = this.GetDisplayPositionForHorizontalLine(this.LineValue);
                    }
                    else if (this.EdgeLineType == ShadingEdgeLineType.Vertical)
                    {
                        displayPosition = this.GetDisplayPositionForVerticalLine(this.LineValue);
                    }
                }

                return displayPosition;
            }
        }

        /// <summary>
        /// The number of points in the edge.
        /// </summary>
        public int PointCount
        {
            get
            {
                int count;

                if (this.Curve != null)
                {
                    // For a curve the count is the whole matrix, including points that are
                    // invalid. Every other kind of edge is a line with exactly two end points,
                    // index 0 and index 1.
                    count = this.GraphResultsMatrix.NumberOfPoints;
                }
                else
                {
                    count = 2;
                }

                return count;
            }
        }

        /// <summary>
        /// A cache of invalid points for the line when it refers to a curve.
        /// Only valid when CacheInvalidPoints has been called.
        /// </summary>
        List<PointRange> InvalidPoints
        {
            get;
            set;
        }

        /// <summary>
        /// Find the next valid point index, starting from the point after the given index (does not include NAN points).
        /// </summary>
        public int FindNextValidPoint(int startPointIndex)
        {
            int nextIndex = -1;

            if (this.Curve != null)
            {
                // If CacheInvalidPoints has not run, InvalidPoints is null. In that case a curve
                // edge reports no next point (-1) rather than treating every point as valid.
                if (this.InvalidPoints != null)
                {
                    // An empty invalid list means every point is valid, so the scan is skipped.
                    // For example, with 5 points and start 4 the result is -1, and with start 2 it
                    // is 3.
                    if (this.InvalidPoints.Count == 0)
                    {
                        if (startPointIndex < this.PointCount - 1)
                        {
                            nextIndex = startPointIndex + 1;
                        }
                    }
                    else
                    {
                        // The scan starts after startPointIndex, so passing -1 finds the first
                        // valid point. If no valid point remains, the result stays -1.
                        for (int realIndex = startPointIndex + 1; realIndex < this.PointCount; realIndex++)
                        {
                            if (VariableDisplayPosition.IsValidPoint(realIndex, this.InvalidPoints))
                            {
                                nextIndex = realIndex;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                if (startPointIndex < this.PointCount - 1)
                {
                    nextIndex = startPointIndex + 1;
                }
            }

            return nextIndex;
        }

        /// <summary>
        /// Find the first valid point index, starting from the point before the given index (does not include NAN points).
        /// </summary>
        public int FindPreviousValidPoint(int startPointIndex)
        {
            int prevIndex = -1;

            if (this.Curve != null)
            {
                if (this.InvalidPoints != null)
                {
                    // There is no empty-list shortcut here, so the scan runs even when nothing is
                    // invalid. If CacheInvalidPoints has not run, the result is -1. Passing
                    // PointCount finds the last valid point.
                    for (int realIndex = startPointIndex - 1; realIndex >= 0; realIndex--)
                    {
                        if (VariableDisplayPosition.IsValidPoint(realIndex, this.InvalidPoints))
                        {
                            prevIndex = realIndex;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (startPointIndex > 0)
                {
                    prevIndex = startPointIndex - 1;
                }
            }

            return prevIndex;
        }

        /// <summary>
        /// Find the number of valid points between and including startPointIndex and endPointIndex.
        /// </summary>
        public int CountValidPoints(int startPointIndex, int endPointIndex)
        {
            int result = 0;

            if (this.Curve != null)
            {
                if (this.InvalidPoints != null)
                {
                    // The end index is capped at PointCount, so an endPointIndex past the data is
                    // allowed. An end below the start counts nothing.
                    for (int pt = startPointIndex; pt <= endPointIndex && pt < this.PointCount; pt++)
                    {
                        if (VariableDisplayPosition.IsValidPoint(pt, this.InvalidPoints))
                        {
                            result += 1;
                        }
                    }
                }
            }
            else
            {
                // A line always reports both its end points as valid, whatever range is asked for.
                result = 2;
            }

            return result;
        }

        /// <summary>
        /// True if the point at index is a valid result pair (non-NAN for curve, always true for non-curve).
        /// </summary>
        /// <param name="index">The index of the pair to check.</param>
        /// <returns>True if the index is non-NAN pair.</returns>
        public bool IsValidPoint(int index)
        {
            // For a curve this relies on InvalidPoints having been filled by CacheInvalidPoints
            // first.
            return (this.Curve == null ||
                    VariableDisplayPosition.IsValidPoint(index, this.InvalidPoints));
        }

        /// <summary>
        /// Cache a list of invalid points for a curve this line is shading.
        /// Must be called before IsValidPoint can be called.
        /// </summary>
        public void CacheInvalidPoints(double[] xValues, double[] yValues)
        {
            // The matrix is read again from the curve rather than from the cached property. An
            // edge that is not a curve has no Curve, so calling this on one throws.
            GraphResultsMatrix matrix = this.Curve.GraphResultsMatrix as GraphResultsMatrix;

            if (matrix != null)
            {
                this.InvalidPoints = matrix.GetInvalidPoints(this.Curve, xValues, yValues, this.Curve.XAxis.Axis.Preferences);
            }
        }

        /// <summary>
        /// Return a list of display positions with NaN (off scale) points removed.
        /// </summary>
        public List<PositionWrapper> GetUniquePoints(int fromPoint1, int toPoint1)
        {
            // DisplayPosition can be null, for example for an unsupported object type or a cursor
            // at NaN. In that case this call throws.
            return this.DisplayPosition.GetUniquePoints(fromPoint1, toPoint1);
        }

        /// <summary>
        /// Return a list of display positions with NaN (off scale) points removed.
        /// </summary>
        public static List<PositionWrapper> GetUniquePoints(int fromPoint1, int toPoint1, VariableDisplayPosition displayPositions)
        {
            return displayPositions.GetUniquePoints(fromPoint1, toPoint1);
        }

        /// <summary>
        /// Get the X location of the point at the given index in a collection of data points.
        /// </summary>
        /// <param name="index">The index of the point.</param>
        /// <param name="xAxis">The axis used to compute the data value from a position.</param>
        public double GetXValue(int index, IAxis xAxis)
        {
            double value = double.NaN;

            if (this.Curve != null)
            {
                value = this.GraphResultsMatrix.GetValue(index, this.Curve.XAxis, this.Curve.YAxis.AxisIndex);
            }
            else if (this.GraphObject != null)
            {
                switch (this.GraphObject.ObjectType)
                {
                    case GraphObjectType.Axis:
                        value = this.GetXValueForAxis(index, xAxis);
                        break;
                    case GraphObjectType.Drawing:
                        value = this.GetXValueForDrawingLine(index, xAxis);
                        break;
                    case GraphObjectType.Cursor:
                        value = this.GetXValueForCursor(index);
                        break;
                }
            }
            else
            {
                if (this.EdgeLineType == ShadingEdgeLineType.Horizontal)
                {
                    // A horizontal line runs across the full X range. Index 0 is the far left and
                    // any other index is the far right. Its Y value comes from LineValue.
                    value = this.GetValueAtEndOfLine(index);
                }
                else if (this.EdgeLineType == ShadingEdgeLineType.Vertical)
                {
                    AxisDefinition xAxisDef = xAxis as AxisDefinition;

                    if (xAxisDef != null)
                    {
                        // LineValue is a screen position. It is converted to a data value using
                        // the X axis the caller passes in.
                        value = xAxisDef.DisplayPositionToDisplayValue(this.LineValue, AxisValueType.ActualValue);
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Get the collection of X locations of the collection of data points.
        /// </summary>
        /// <param name="xAxis">The axis used to compute the data value from a position.</param>
        /// <returns>An array of X values.</returns>
        public double[] GetXValues(IAxis xAxis)
        {
            double[] xValues;

            if (this.Curve != null)
            {
                // Both the X and Y value lookups use the Y axis's AxisIndex. The X column is
                // therefore looked up against the Y axis of the curve.
                xValues = this.GraphResultsMatrix.GetValues(0, this.Curve.XAxis, this.Curve.YAxis.AxisIndex, this.PointCount, 0);
            }
            else
            {
                xValues = new double[this.PointCount];

                for (int index = 0; index < this.PointCount; index++)
                {
                    xValues[index] = this.GetXValue(index, xAxis);
                }
            }

            return xValues;
        }

        /// <summary>
        /// Get the Y location of the point at the given index in a collection of data points.
        /// </summary>
        /// <param name="index">The index of the point.</param>
        /// <param name="yAxis">The axis used to compute the data value from a position.</param>
        public double GetYValue(int index, IAxis yAxis)
        {
            double value = double.NaN;

            // A curve whose Y axis has a negative ColumnIndex has no Y data. It falls through to
            // the else branches, which find neither a graph object nor a line type, so the result
            // stays NaN.
            if (this.Curve != null && this.Curve.YAxis.ColumnIndex >= 0)
            {
                value = this.GraphResultsMatrix.GetValue(index, this.Curve.YAxis, this.Curve.YAxis.AxisIndex);
            }
            else if (this.GraphObject != null)
            {
                switch (this.GraphObject.ObjectType)
                {
                    case GraphObjectType.Axis:
                        value = this.GetYValueForAxis(index, yAxis);
                        break;
                    case GraphObjectType.Drawing:
                        value = this.GetYValueForDrawingLine(index, yAxis);
                        break;
                    case GraphObjectType.Cursor:
                        value = this.GetYValueForCursor(index);
                        break;
                }
            }
            else
            {
                if (this.EdgeLineType == ShadingEdgeLineType.Horizontal)
                {
                    AxisDefinition yAxisDef = yAxis as AxisDefinition;

                    if (yAxisDef != null)
                    {
                        value = yAxisDef.DisplayPositionToDisplayValue(this.LineValue, AxisValueType.ActualValue);
                    }
                }
                else if (this.EdgeLineType == ShadingEdgeLineType.Vertical)
                {
                    value = this.GetValueAtEndOfLine(index);
                }
            }

            return value;
        }

        /// <summary>
        /// Get the collection of Y locations of the collection of data points.
        /// </summary>
        /// <param name="yAxis">The axis used to compute the data value from a position.</param>
        /// <returns>An array of Y values.</returns>
        public double[] GetYValues(IAxis yAxis)
        {
            double[] yValues;

            // This uses the same ColumnIndex rule as GetYValue. Without Y data, each point goes
            // through GetYValue and comes back NaN.
            if (this.Curve != null && this.Curve.YAxis.ColumnIndex >= 0)
            {
                yValues = this.GraphResultsMatrix.GetValues(0, this.Curve.YAxis, this.Curve.YAxis.AxisIndex, this.PointCount, 0);
            }
            else
            {
                yValues = new double[this.PointCount];

                for (int index = 0; index < this.PointCount; index++)
                {
                    yValues[index] = this.GetYValue(index, yAxis);
                }
            }

            return yValues;
        }

        /// <summary>
        /// Get the ranges of invalid points of the curve, or an empty list if the edge is not a curve.
        /// </summary>
        public List<PointRange> GetInvalidPoints(double[] xValues, double[] yValues, IVariablePreferences preferences)
        {
            // The edge's own GraphResultsMatrix is used here, unlike CacheInvalidPoints, and
            // nothing is cached.
            return (this.Curve != null) ? this.GraphResultsMatrix.GetInvalidPoints(this.Curve, xValues, yValues, preferences) : new List<PointRange>();
        }

        /// <summary>
        /// Return the X axis.
        /// </summary>
        public AxisDefinition GetXAxis()
        {
            AxisDefinition axis = null;

            if (this.Curve != null)
            {
                axis = this.Curve.XAxis.Axis as AxisDefinition;
            }
            else if (this.GraphObject != null)
            {
                switch (this.GraphObject.ObjectType)
                {
                    case GraphObjectType.Axis:
                        AxisDefinition axisDef = this.GraphObject as AxisDefinition;
                        // A vertical axis has no X axis to return, so the result stays null.
                        // Drawing lines never return an axis.
                        if (axisDef != null && axisDef.Horizontal)
                        {
                            axis = axisDef;
                        }
                        break;
                    case GraphObjectType.Drawing:
                        break;
                    case GraphObjectType.Cursor:
                        GraphCursor cursor = this.GraphObject as GraphCursor;
                        if (cursor != null)
                        {
                            if (cursor.XAxis != null)
                            {
                                axis = cursor.XAxis;
                            }
                        }
                        break;
                }
            }

            return axis;
        }

        /// <summary>
        /// Return the Y axis.
        /// </summary>
        public AxisDefinition GetYAxis()
        {
            AxisDefinition axis = null;

            if (this.Curve != null)
            {
                axis = this.Curve.YAxis.Axis as AxisDefinition;
            }
            else if (this.GraphObject != null)
            {
                switch (this.GraphObject.ObjectType)
                {
                    case GraphObjectType.Axis:
                        AxisDefinition axisDef = this.GraphObject as AxisDefinition;
                        if (axisDef != null && axisDef.Vertical)
                        {
                            axis = axisDef;
                        }
                        break;
                    case GraphObjectType.Drawing:
                        break;
                    case GraphObjectType.Cursor:
                        GraphCursor cursor = this.GraphObject as GraphCursor;
                        if (cursor != null)
                        {
                            if (cursor.YAxis != null)
                            {
                                axis = cursor.YAxis;
                            }
                        }
                        break;
                }
            }

            return axis;
        }

        /// <summary>
        /// Get the locations in display pixels of the edge.
        /// </summary>
        VariableDisplayPosition GetDisplayPositionForAxis()
        {
            VariableDisplayPosition displayPosition = null;
            AxisDefinition axis = this.GraphObject as AxisDefinition;

            if (axis != null && axis.Parent != null)
            {
                RectangleF rectangle = axis.Parent.GraphRectangle;

                if (axis.Horizontal)
                {
                    // An axis edge is the border of the graph rectangle on the side where the axis
                    // sits. The float edge is truncated to an int.
                    if (axis.AtBottomOfGraph)
                    {
                        displayPosition = this.GetDisplayPositionForHorizontalLine((int)rectangle.Bottom);
                    }
                    else
                    {
                        displayPosition = this.GetDisplayPositionForHorizontalLine((int)rectangle.Top);
                    }
                }
                else
                {
                    if (axis.AtLeftOfGraph)
                    {
                        displayPosition = this.GetDisplayPositionForVerticalLine((int)rectangle.Left);
                    }
                    else
                    {
                        displayPosition = this.GetDisplayPositionForVerticalLine((int)rectangle.Right);
                    }
                }
            }

            return displayPosition;
        }

        VariableDisplayPosition GetDisplayPositionForHorizontalLine(int yPosition)
        {
            VariableDisplayPositionInt position = new VariableDisplayPositionInt(2);
            // The MinValue+1 and MaxValue-1 end points stretch the line past any plot area.
            // Stopping one short of the int limits keeps them away from the exact extreme values.
            position.Set(0, int.MinValue + 1, yPosition);
            position.Set(1, int.MaxValue - 1, yPosition);

            return position;
        }

        VariableDisplayPosition GetDisplayPositionForVerticalLine(int xPosition)
        {
            VariableDisplayPositionInt position = new VariableDisplayPositionInt(2);
            position.Set(0, xPosition, int.MinValue + 1);
            position.Set(1, xPosition, int.MaxValue - 1);

            return position;
        }

        VariableDisplayPositionInt GetDisplayPositionForDrawingLine()
        {
            VariableDisplayPositionInt position = null;
            DrawingObject drawingObject = this.GraphObject as DrawingObject;

            if (drawingObject != null && (drawingObject.DrawingType == DrawingObjectType.Line || drawingObject.DrawingType == DrawingObjectType.Arrow))
            {
                // Null axes and displays are passed because the points are already screen
                // positions. Only Line and Arrow drawings count as edges, and any other drawing
                // gives null.
                position = new VariableDisplayPositionInt((IAxis)null, (IVariableDisplay)null, (IAxis)null, (IVariableDisplay)null, new object(), 2);
                position.Set(0, (int)drawingObject.StartPosition.X, (int)drawingObject.StartPosition.Y);
                position.Set(1, (int)drawingObject.EndPosition.X, (int)drawingObject.EndPosition.Y);
            }
            return position;
        }

        VariableDisplayPosition GetDisplayPositionForCursor()
        {
            VariableDisplayPosition displayPosition = null;
            GraphCursor cursor = this.GraphObject as GraphCursor;

            if (cursor != null)
            {
                if (cursor.DoDrawHorizontalLine)
                {
                    double position = cursor.DisplayPositionY;
                    // A NaN cursor position gives no edge at all (null), rather than a line at 0.
                    if (!double.IsNaN(position))
                    {
                        // Rounding rather than truncating places the line on the nearest pixel.
                        // For example, 10.6 becomes 11.
                        int yPosition = (int)Math.Round(position);
                        displayPosition = this.GetDisplayPositionForHorizontalLine(yPosition);
                    }
                }
                else
                {
                    double position = cursor.DisplayPositionX;
                    if (!double.IsNaN(position))
                    {
                        int xPosition = (int)Math.Round(position);
                        displayPosition = this.GetDisplayPositionForVerticalLine(xPosition);
                    }
                }
            }

            return displayPosition;
        }

        /// <summary>
        /// Get the data value at the given point index.
        /// </summary>
        double GetXValueForAxis(int index, IAxis xAxis)
        {
            double value = double.NaN;

            AxisDefinition axis = this.GraphObject as AxisDefinition;

            if (axis != null && axis.Parent != null)
            {
                RectangleF rectangle = axis.Parent.GraphRectangle;

                if (axis.Horizontal)
                {
                    value = this.GetValueAtEndOfLine(index);
                }
                else
                {
                    AxisDefinition xAxisDef = xAxis as AxisDefinition;

                    if (xAxisDef != null)
                    {
                        // For a vertical axis the X value is that of the graph side the axis is
                        // on. Note that the side is read from this axis, not from the passed
                        // xAxis.
                        float displayPosition = axis.AtLeftOfGraph ? rectangle.Left : rectangle.Right;
                        value = xAxisDef.DisplayPositionToDisplayValue(displayPosition, AxisValueType.ActualValue);
                    }
                }
            }

            return value;
        }

        double GetValueAtEndOfLine(int index)
        {
            double value;

            if (index == 0)
            {
                // The end points are the extreme doubles rather than infinities. Index 0 is the
                // low end, and every other index is the high end.
                value = double.MinValue;
            }
            else
            {
                value = double.MaxValue;
            }

            return value;
        }

        double GetXValueForDrawingLine(int index, IAxis xAxis)
        {
            double value = double.NaN;

            DrawingObject drawingObject = this.GraphObject as DrawingObject;

            if (drawingObject != null && (drawingObject.DrawingType == DrawingObjectType.Line || drawingObject.DrawingType == DrawingObjectType.Arrow))
            {
                AxisDefinition xAxisDef = xAxis as AxisDefinition;

                if (xAxisDef != null)
                {
                    value = xAxisDef.DisplayPositionToDisplayValue((index == 0) ? drawingObject.StartPosition.X : drawingObject.EndPosition.X, AxisValueType.ActualValue);
                }
            }

            return value;
        }

        double GetXValueForCursor(int index)
        {
            double value = double.NaN;

            GraphCursor cursor = this.GraphObject as GraphCursor;

            if (cursor != null)
            {
                if (cursor.DoDrawHorizontalLine)
                {
                    value = this.GetValueAtEndOfLine(index);

                    // This overwrites the GetValueAtEndOfLine result with the same values, so both
                    // give MinValue at 0 and MaxValue otherwise.
                    if (index == 0)
                    {
                        value = double.MinValue;
                    }
                    else
                    {
                        value = double.MaxValue;
                    }
                }
                else
                {
                    // A cursor that draws a vertical line uses its data X position at both end
                    // points.
                    value = cursor.CursorXPosition;
                }
            }

            return value;
        }

        /// <summary>
        /// Get the data value at the given point index.
        /// </summary>
        double GetYValueForAxis(int index, IAxis yAxis)
        {
            double value = double.NaN;

            AxisDefinition axis = this.GraphObject as AxisDefinition;

            if (axis != null && axis.Parent != null)
            {
                RectangleF rectangle = axis.Parent.GraphRectangle;

                if (axis.Horizontal)
                {
                    AxisDefinition yAxisDef = yAxis as AxisDefinition;

                    if (yAxisDef != null)
                    {
                        // For a horizontal axis the Y value is that of the top or bottom edge of
                        // the graph, converted with the passed yAxis.
                        float displayPosition = axis.AtTopOfGraph ? rectangle.Top : rectangle.Bottom;
                        value = yAxisDef.DisplayPositionToDisplayValue(displayPosition, AxisValueType.ActualValue);
                    }
                }
                else
                {
                    value = this.GetValueAtEndOfLine(index);
                }
            }

            return value;
        }

        double GetYValueForDrawingLine(int index, IAxis yAxis)
        {
            double value = double.NaN;

            DrawingObject drawingObject = this.GraphObject as DrawingObject;

            if (drawingObject != null && (drawingObject.DrawingType == DrawingObjectType.Line || drawingObject.DrawingType == DrawingObjectType.Arrow))
            {
                AxisDefinition yAxisDef = yAxis as AxisDefinition;

                if (yAxisDef != null)
                {
                    value = yAxisDef.DisplayPositionToDisplayValue((index == 0) ? drawingObject.StartPosition.Y : drawingObject.EndPosition.Y, AxisValueType.ActualValue);
                }
            }

            return value;
        }

        double GetYValueForCursor(int index)
        {
            double value = double.NaN;

            GraphCursor cursor = this.GraphObject as GraphCursor;

            if (cursor != null)
            {
                // Which line the cursor draws is decided here by IsXCursor, while the X side uses
                // DoDrawHorizontalLine. The two flags must agree for the cursor's end points to
                // match its drawn line.
                if (cursor.IsXCursor)
                {
                    value = this.GetValueAtEndOfLine(index);
                }
                else
                {
                    value = cursor.CursorYPosition;
                }
            }

            return value;
        }

        /// <summary>
        /// Provide a description of the line as a string.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307")]
        [Localizable(false)]
        public override string ToString()
        {
            if (this.IsCurve)
            {
                return "Edge is curve";
            }
            else
            {
                if (this.GraphObject != null)
                {
                    return this.GraphObject.ToString();
                }
                else
                {
                    return string.Format("Edge type {0} at {1}", this.EdgeLineType, this.LineValue);
                }
            }
        }

        /// <summary>
        /// Determine if two ShadingEdges are equivalent.
        /// </summary>
        /// <param name="left">The first edge to test. Can be null.</param>
        /// <param name="right">The second edge to test. Can be null.</param>
        /// <returns>True if the two edges are equivalent.</returns>
        public static bool operator ==(ShadingEdge left, ShadingEdge right)
        {
            // The casts to object keep these null checks from calling this operator again, which
            // would recurse without end.
            return ((object)left == null) ? ((object)right == null) : left.Equals(right);
        }

        /// <summary>
        /// Determine if two ShadingEdges are different.
        /// </summary>
        /// <param name="left">The first edge to test. Can be null.</param>
        /// <param name="right">The second edge to test. Can be null.</param>
        /// <returns>True if the two edges are different.</returns>
        public static bool operator !=(ShadingEdge left, ShadingEdge right)
        {
            return ((object)left == null) ? ((object)right != null) : !left.Equals(right);
        }

        /// <summary>
        /// Determine if the object is a ShadingEdge and has the same settings as this one.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>True if the objects are equivalent shading edges.</returns>
        public override bool Equals(object obj)
        {
            if (obj is ShadingEdge edge)
            {
                if (edge.IsCurve)
                {
                    // Curves and graph objects are compared by reference.
                    return this.IsCurve && (edge.Curve == this.Curve);
                }
                if (edge.IsGraphObject)
                {
                    return this.IsGraphObject && (edge.GraphObject == this.GraphObject);
                }
                if (edge.IsLocalLine)
                {
                    // Fixed lines match on type and LineValue, so two horizontal lines at
                    // different Id count as equal. A curve or object edge on the left never
                    // matches a fixed line on the right.
                    return (edge.EdgeLineType == this.EdgeLineType) && (edge.LineValue == this.LineValue);
                }
            }

            return false;
        }

        /// <summary>
        /// Get the hash code for this object.
        /// </summary>
        /// <returns>A hash code.</returns>
        public override int GetHashCode()
        {
            // The hash follows Equals: curves and graph objects by reference, fixed lines by
            // type and LineValue.
            if (this.IsCurve)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this.Curve);
            }
            if (this.IsGraphObject)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this.GraphObject);
            }
            return (this.EdgeLineType.GetHashCode() * 397) ^ this.LineValue;
        }
    }
}
