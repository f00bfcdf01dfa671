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

        /// <summary>
        /// Two positions are the same when both the exact and the rounded points match.
        /// </summary>
        public static bool operator ==(PositionWrapper left, PositionWrapper right)
        {
            return left.PointF == right.PointF && left.Point == right.Point;
        }

        public static bool operator !=(PositionWrapper left, PositionWrapper right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is PositionWrapper other && this == other;
        }

        public override int GetHashCode()
        {
            return PointF.GetHashCode() ^ (Point.GetHashCode() * 397);
        }
    }
}
