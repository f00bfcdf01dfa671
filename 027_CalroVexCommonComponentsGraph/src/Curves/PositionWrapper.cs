using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// A curve point's screen position, exact (PointF) and rounded to whole pixels (Point).
    /// </summary>
    public struct PositionWrapper
    {
        public PointF PointF { get; set; }

        public Point Point { get; set; }
    }
}
