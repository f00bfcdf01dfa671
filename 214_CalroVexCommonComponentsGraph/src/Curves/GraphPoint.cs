/*
 * Holds a point together with the axis it moves along, so that a single coordinate can be replaced
 * while the other stays fixed.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Curves
{
    internal struct GraphPoint {
        private PointF _point;
        private readonly AxisOrientation _axisOrientation;

        public GraphPoint(PointF point, AxisOrientation axisOrientation)
        {
            _axisOrientation = axisOrientation;
            _point = point;
        }

        public PointF Point => _point;

        /// <summary>
        /// Replaces X on a horizontal axis and Y otherwise, then returns the changed point. Because
        /// this is a mutable struct, the change sticks only when the call is made on a variable,
        /// not on a copy.
        /// </summary>
        public PointF UpdatePoint(float newPosition)
        {
            if (_axisOrientation == AxisOrientation.Horizontal)
            {
                _point.X = newPosition;
            }
            else
            {
                _point.Y = newPosition;
            }

            return _point;
        }

        public override string ToString()
        {
            return Point.ToString();
        }
    }
}
