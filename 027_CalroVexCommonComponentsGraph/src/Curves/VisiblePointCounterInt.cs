/*
 * Counts visible points from rounded integer display positions, testing X against bounds
 * inclusively at both edges.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    using System.Drawing;

    internal class VisiblePointCounterInt : VisiblePointCounter
    {
        public VisiblePointCounterInt(GraphResultsMatrix graphResultsMatrix, CurveAxis xAxis, CurveAxis yAxis)
            :base(graphResultsMatrix, xAxis, yAxis)
        {
        }

        /// <summary>
        /// Sums the original indices behind each display point whose rounded X lies in [Left,
        /// Right], and reports the first and last such original indices. Rounding decides edge
        /// cases: with Right at 100, an X of 99.6 rounds to 100 and counts. A null matrix or no
        /// match gives 0 with last at -1.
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
                    Point point = displayPositions[index].Point;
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

            // With nothing visible, the start index falls back to 0.
            if (firstVisiblePoint < 0)
                firstVisiblePoint = 0;

            return count;
        }
    }
}
