namespace CalroVex.CommonComponents.Graph.Other
{
    using System.Collections.Generic;
    using System.Drawing;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Graph.Axis;
    using CalroVex.CommonComponents.Graph.Curves;
    using CalroVex.CommonComponents.Graph.Interfaces;

    /// <summary>
    /// A wrapper for a edge of a region which takes care of combining data sources
    /// or any other problems that tighten the coupling of the positions on the 
    /// different edges
    /// 
    /// Needed as a ShadingEdge gets it data from a Results
    /// </summary>
    internal class EdgeWrapper
    {
        /// <summary>
        /// The shared counter is not locked, so ThisCount is unique only while wrappers are made on
        /// one thread.
        /// </summary>
        private static int _objectCount = 0;

        /// <summary>
        /// Main constructor of a edge wrapper
        /// </summary>
        /// <param name="edge">The edge to wrap</param>
        public EdgeWrapper(ShadingEdge edge)
        {
            // A null edge is checked here before any member is read.
            CheckParameter.ForNull(edge, null);
            ThisCount = _objectCount++;
            Edge = edge;
            DisplayPosition = Edge.DisplayPosition;
            // Searching from -1 and from PointCount makes the first and last points themselves
            // candidates; either result is -1 when no point is valid.
            FirstValidIndex = FindNextValidPoint(-1);
            LastValidIndex = FindPreviousValidPoint(PointCount);
        }

        /// <summary>
        /// Gets the edge being wrapped
        /// </summary>
        public ShadingEdge Edge { get; private set; }

        /// <summary>
        /// Gets the display position of the data being wrapped
        /// </summary>
        public VariableDisplayPosition DisplayPosition { get; private set; }

        /// <summary>
        /// How many points on this wrapper
        /// </summary>
        public int PointCount
        {
            get { return Edge.PointCount; }
        }

        /// <summary>
        /// Gets the display point for the given point index, or an off-screen point
        /// if the point has no display position
        /// </summary>
        /// <param name="index">The point index of the point to be retrieved</param>
        /// <returns>The display point at the given index</returns>
        public Point this[int index]
        {
            get
            {
                int displayPointIndex = Edge.DisplayPosition.GetDisplayPointIndex(index);
                // An index with no display point gives a point at int.MinValue, which is
                // off-screen rather than at the origin.
                if ((displayPointIndex >= 0) && (displayPointIndex < Edge.DisplayPosition.DisplayPointCount))
                {
                    return Edge.DisplayPosition[displayPointIndex].Point;
                }
                else
                {
                    return new Point(int.MinValue, int.MinValue);
                }
            }
        }

        /// <summary>
        /// The first valid index in this wrapper
        /// </summary>
        public int FirstValidIndex { get; private set; }

        /// <summary>
        /// The last valid index in this wrapper
        /// </summary>
        public int LastValidIndex { get; private set; }

        private double[] CachedXValues { get; set; }
        private double[] CachedYValues { get; set; }

        /// <summary>
        /// A count so that we know how many exist
        /// </summary>
        public int ThisCount { get; private set; }

        /// <summary>
        /// Find the next valid point starting at the given index
        /// </summary>
        /// <param name="startPointIndex">The index to start searching</param>
        /// <returns>-1 if not found else the index of the point</returns>
        public int FindNextValidPoint(int startPointIndex)
        {
            return Edge.FindNextValidPoint(startPointIndex);
        }

        /// <summary>
        /// Find the previous valid point starting at the given index
        /// </summary>
        /// <param name="startPointIndex">The index to start searching</param>
        /// <returns>-1 if not found else the index of the point</returns>
        public int FindPreviousValidPoint(int startPointIndex)
        {
            return Edge.FindPreviousValidPoint(startPointIndex);
        }

        /// <summary>
        /// Count the valid points within the range of the points
        /// </summary>
        /// <param name="startPointIndex">The first point to count</param>
        /// <param name="endPointIndex">The last point to count</param>
        /// <returns>The number of valid points</returns>
        public int CountValidPoints(int startPointIndex, int endPointIndex)
        {
            return Edge.CountValidPoints(startPointIndex, endPointIndex);
        }

        /// <summary>
        /// Test to see if the given point is valid
        /// </summary>
        /// <param name="index">The point of the index to be tested</param>
        /// <returns>True if the point is valid, False otherwise</returns>
        public bool IsValidPoint(int index)
        {
            return Edge.IsValidPoint(index);
        }

        /// <summary>
        /// Gets the unique display positions of the points in this wrapper from one point to another
        /// </summary>
        /// <param name="fromPoint1">The first point</param>
        /// <param name="toPoint1">The last point</param>
        /// <returns>The list containing the points</returns>
        public List<PositionWrapper> GetUniquePoints(int fromPoint1, int toPoint1)
        {
            return Edge.GetUniquePoints(fromPoint1, toPoint1);
        }

        /// <summary>
        /// Gets the value of the X point
        /// </summary>
        /// <param name="pointIndex">The point index</param>
        /// <param name="xAxis">The X axis</param>
        /// <returns>The value</returns>
        public double GetXValue(int pointIndex, IAxis xAxis)
        {
            // Indices beyond the cached array fall back to the edge, so a short cache never throws
            // here.
            if ((this.CachedXValues != null) && (pointIndex < this.CachedXValues.Length))
            {
                return this.CachedXValues[pointIndex];
            }
            else
            {
                return this.Edge.GetXValue(pointIndex, xAxis);
            }
        }

        /// <summary>
        /// Gets the value of the Y point
        /// </summary>
        /// <param name="pointIndex">The point index</param>
        /// <param name="yAxis">The Y axis</param>
        /// <returns>The value</returns>
        public double GetYValue(int pointIndex, IAxis yAxis)
        {
            if ((this.CachedYValues != null) && (pointIndex < this.CachedYValues.Length))
            {
                return this.CachedYValues[pointIndex];
            }
            else
            {
                return this.Edge.GetYValue(pointIndex, yAxis);
            }
        }

        /// <summary>
        /// Cache the values of the point referenced
        /// </summary>
        /// <param name="xAxis">The X axis</param>
        /// <param name="yAxis">The y axis</param>
        public void CachePointValues(IAxis xAxis, IAxis yAxis)
        {
            // Only curve edges with points get cached values; other edges always read values from
            // the edge.
            if ((this.Edge.IsCurve) && (this.Edge.PointCount > 0))
            {
                this.CachedXValues = this.Edge.GetXValues(xAxis);
                this.CachedYValues = this.Edge.GetYValues(yAxis);
                // Invalid points are worked out again from the cached values, so the first and
                // last valid indices must be found again after this.
                this.Edge.CacheInvalidPoints(this.CachedXValues, this.CachedYValues);
                this.FirstValidIndex = this.FindNextValidPoint(-1);
                this.LastValidIndex = this.FindPreviousValidPoint(this.PointCount);
            }
        }
    }
}
