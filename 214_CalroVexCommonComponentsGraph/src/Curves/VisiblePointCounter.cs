using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Base class for getting a count of the points of a curve that are visible on the graph
    /// </summary>
    internal abstract class VisiblePointCounter
    {
        /// <summary>
        /// Returns how many points fall inside bounds along X and gives the first and last of them
        /// through the out parameters.
        /// </summary>
        public abstract int CountVisiblePointsInX(Rectangle bounds, out int firstVisiblePoint, out int lastVisiblePoint);

        /// <summary>
        /// GraphResultsMatrix the numbers will be calculated from
        /// </summary>
        protected GraphResultsMatrix GraphResultsMatrix { get; set; }

        /// <summary>
        /// Axis of the variable on X axis
        /// </summary>
        protected CurveAxis XAxis { get; set; }


        /// <summary>
        /// Axis of the variable on Y axis
        /// </summary>
        protected CurveAxis YAxis { get; set; }

        /// <summary>
        /// Stores the matrix and axes that derived counters use to find visible points.
        /// </summary>
        protected VisiblePointCounter(GraphResultsMatrix graphResultsMatrix, CurveAxis xAxis, CurveAxis yAxis)
        {
            GraphResultsMatrix = graphResultsMatrix;
            XAxis = xAxis;
            YAxis = yAxis;
        }
    }
}
