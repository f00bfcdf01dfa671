/*
 * Abstract base for counting the points of a results matrix whose display X falls within a
 * rectangle. It holds the matrix and the two axes that select which cached display positions a
 * subclass reads.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    using System.Drawing;

    internal abstract class VisiblePointCounter
    {
        protected VisiblePointCounter(GraphResultsMatrix graphResultsMatrix, CurveAxis xAxis, CurveAxis yAxis)
        {
            GraphResultsMatrix = graphResultsMatrix;
            XAxis = xAxis;
            YAxis = yAxis;
        }

        protected GraphResultsMatrix GraphResultsMatrix { get; set; }

        protected CurveAxis XAxis { get; set; }

        protected CurveAxis YAxis { get; set; }

        public abstract int CountVisiblePointsInX(Rectangle bounds, out int firstVisiblePoint, out int lastVisiblePoint);
    }
}
