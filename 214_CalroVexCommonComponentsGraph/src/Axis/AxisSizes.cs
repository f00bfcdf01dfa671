/*
 * Bundles an axis's measured size with the bounds of its first and last ticks; values come from
 * the three-argument constructor or the settable properties.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Axis
{
    internal class AxisSizes
    {
        public AxisSizes()
        {
        }

        public AxisSizes(SizeF axisSize, RectangleF firstTickBounds, RectangleF lastTickBounds)
        {
            AxisSize = axisSize;
            FirstTickBounds = firstTickBounds;
            LastTickBounds = lastTickBounds;
        }

        public SizeF AxisSize { get; set; }

        public RectangleF FirstTickBounds { get; set; }

        public RectangleF LastTickBounds { get; set; }

        /// <summary>
        /// Returns fixed text, not the stored sizes or bounds.
        /// </summary>
        public override string ToString()
        {
            return "Axis sizes";
        }
    }
}
