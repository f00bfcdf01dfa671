namespace CalroVex.CommonComponents.Graph.Other
{
    /// <summary>
    /// The straight line through two points, in value space.
    /// </summary>
    internal class Line
    {
        private readonly double _x1;
        private readonly double _y1;
        private readonly double _x2;
        private readonly double _y2;

        public Line(double x1, double y1, double x2, double y2)
        {
            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _y2 = y2;
        }

        /// <summary>
        /// Where this line crosses the other, both taken as unbounded lines; false when they are
        /// parallel (or either is a single point), and the outputs are then NaN.
        /// </summary>
        public bool Intersection(Line other, out double x, out double y)
        {
            double dx1 = _x2 - _x1;
            double dy1 = _y2 - _y1;
            double dx2 = other._x2 - other._x1;
            double dy2 = other._y2 - other._y1;
            double denominator = dx1 * dy2 - dy1 * dx2;
            if (denominator == 0.0 || double.IsNaN(denominator))
            {
                x = double.NaN;
                y = double.NaN;
                return false;
            }
            double t = ((other._x1 - _x1) * dy2 - (other._y1 - _y1) * dx2) / denominator;
            x = _x1 + t * dx1;
            y = _y1 + t * dy1;
            return true;
        }
    }
}
