using System.Drawing;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// On which side of a rectangle a point lies, in X and in Y: before (left of / above) it,
    /// within it (edges included) or after (right of / below) it.
    /// </summary>
    public static class WhichSide
    {
        public static PointRelativePosition Test2(double left, double right, double top, double bottom, double x, double y)
        {
            PointRelativePosition position = x < left ? PointRelativePosition.XBefore :
                x > right ? PointRelativePosition.XAfter : PointRelativePosition.XWithin;
            position |= y < top ? PointRelativePosition.YBefore :
                y > bottom ? PointRelativePosition.YAfter : PointRelativePosition.YWithin;
            return position;
        }

        /// <summary>
        /// The rectangle is widened by the half symbol size on every side, so a point whose symbol
        /// still shows counts as within.
        /// </summary>
        public static PointRelativePosition Test2(RectangleF rect, PointF point, Size halfSymbolSize)
        {
            return Test2(rect.Left - halfSymbolSize.Width, rect.Right + halfSymbolSize.Width,
                rect.Top - halfSymbolSize.Height, rect.Bottom + halfSymbolSize.Height, point.X, point.Y);
        }

        public static PointRelativePosition Test2(RectangleF rect, Point point, Size halfSymbolSize)
        {
            return Test2(rect, new PointF(point.X, point.Y), halfSymbolSize);
        }
    }
}
