/*
 * Counts visible points from floating-point display positions, testing X against bounds
 * inclusively at both edges.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    using System.Drawing;

    internal class VisiblePointCounterFloat : VisiblePointCounter
    {
        public VisiblePointCounterFloat(GraphResultsMatrix graphResultsMatrix, CurveAxis xAxis, CurveAxis yAxis)
            : base(graphResultsMatrix, xAxis, yAxis)
        {
        }

        /// <summary>
        /// The count sums the original indices behind each display point with X in [Left, Right];
        /// for example, points covering 0 to 2 and 3 give 4. first and last are the range ends of
        /// the first and last such points. A null matrix or no match returns 0 with last at -1.
        /// </summary>
        public override int CountVisiblePointsInX(Rectangle bounds, out int firstVisiblePoint, out int lastVisiblePoint)
        {
            lastVisiblePoint = -1;
            firstVisiblePoint = -1;
            int count = 0;
            if (GraphResultsMatrix != null)
            {
                VariableDisplayPosition displayPositions = GraphResultsMatrix.Cache.GetVariableDisplayPosition(XAxis, YAxis);

                for (int index = 0; index < displayPositions.DisplayPointCount; index++)
                {
                    PointF point = displayPositions[index].PointF;
                    if (point.X >= bounds.Left && point.X <= bounds.Right)
                    {
                        if (firstVisiblePoint < 0)
                        {
                            firstVisiblePoint = displayPositions.GetFirstOriginalPointIndex(index);
                        }

                        lastVisiblePoint = displayPositions.GetLastOriginalPointIndex(index);
                        count += lastVisiblePoint - displayPositions.GetFirstOriginalPointIndex(index) + 1;
                    }
                }
            }

            // Callers get 0 as the start index when nothing is visible.
            if (firstVisiblePoint < 0)
                firstVisiblePoint = 0;

            return count;
        }
    }
}
