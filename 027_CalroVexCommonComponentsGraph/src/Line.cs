using System;
using System.Drawing;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// A straight line through two points, (X1, Y1) and (X2, Y2): the segment between them for
    /// DistanceToLine and IsPointBetween, the unbounded line for YatX, GetPerpendicularLine and
    /// Intersection.
    /// </summary>
    public class Line
    {
        public Line(double x1, double y1, double x2, double y2)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
        }

        public Line(PointF start, PointF end)
            : this(start.X, start.Y, end.X, end.Y)
        {
        }

        public double X1 { get; private set; }

        public double Y1 { get; private set; }

        public double X2 { get; private set; }

        public double Y2 { get; private set; }

        /// <summary>
        /// The Y of the line at x; NaN for a vertical line.
        /// </summary>
        public double YatX(double x)
        {
            double dx = X2 - X1;
            if (dx == 0.0)
            {
                return double.NaN;
            }
            return Y1 + ((x - X1) * (Y2 - Y1) / dx);
        }

        /// <summary>
        /// The distance from the point to the nearest point of the segment.
        /// </summary>
        public double DistanceToLine(PointF point)
        {
            double dx = X2 - X1;
            double dy = Y2 - Y1;
            double lengthSquared = (dx * dx) + (dy * dy);
            double t = lengthSquared == 0.0 ? 0.0 : (((point.X - X1) * dx) + ((point.Y - Y1) * dy)) / lengthSquared;
            t = Math.Max(0.0, Math.Min(1.0, t));
            double nearestX = X1 + (t * dx);
            double nearestY = Y1 + (t * dy);
            return Math.Sqrt(((point.X - nearestX) * (point.X - nearestX)) + ((point.Y - nearestY) * (point.Y - nearestY)));
        }

        /// <summary>
        /// The line through the point at right angles to this one.
        /// </summary>
        public Line GetPerpendicularLine(PointF point)
        {
            double dx = X2 - X1;
            double dy = Y2 - Y1;
            return new Line(point.X, point.Y, point.X - dy, point.Y + dx);
        }

        /// <summary>
        /// Where the two (unbounded) lines cross; false when they are parallel.
        /// </summary>
        public bool Intersection(Line other, out PointF intersection)
        {
            double dx1 = X2 - X1;
            double dy1 = Y2 - Y1;
            double dx2 = other.X2 - other.X1;
            double dy2 = other.Y2 - other.Y1;
            double denominator = (dx1 * dy2) - (dy1 * dx2);
            if (denominator == 0.0)
            {
                intersection = PointF.Empty;
                return false;
            }
            double t = (((other.X1 - X1) * dy2) - ((other.Y1 - Y1) * dx2)) / denominator;
            intersection = new PointF((float)(X1 + (t * dx1)), (float)(Y1 + (t * dy1)));
            return true;
        }

        /// <summary>
        /// Whether the point, lying on the line through (x1, y1) and (x2, y2), is within the segment
        /// between them (ends included).
        /// </summary>
        public static bool IsPointBetween(double x1, double y1, double x2, double y2, double x, double y)
        {
            return x >= Math.Min(x1, x2) && x <= Math.Max(x1, x2) && y >= Math.Min(y1, y2) && y <= Math.Max(y1, y2);
        }
    }
}
