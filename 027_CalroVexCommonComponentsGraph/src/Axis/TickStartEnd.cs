using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// The two ends of a tick mark drawn at a position on an axis line: away from the plot
    /// (outside: below a bottom axis, above a top one, left of a left axis, right of a right one),
    /// into it (inside) or across the line (through), the length of the tick size (its Height on a
    /// horizontal axis, its Width on a vertical one). No style gives a tick of no length.
    /// </summary>
    public struct TickStartEnd
    {
        public TickStartEnd(TickMarkStyle style, AxisDefinition axis, PointF tickPosition, Size tickSize)
            : this()
        {
            float length = axis.Horizontal ? tickSize.Height : tickSize.Width;
            // Outside is down on a bottom axis and left on a left axis.
            float outward = axis.LinePosition == AxisLinePosition.BottomOrLeft ? 1f : -1f;
            if (!axis.Horizontal)
            {
                outward = -outward;
            }
            float startOffset;
            float endOffset;
            switch (style)
            {
                case TickMarkStyle.Outside:
                    startOffset = 0f;
                    endOffset = outward * length;
                    break;
                case TickMarkStyle.Inside:
                    startOffset = 0f;
                    endOffset = -outward * length;
                    break;
                case TickMarkStyle.Through:
                    startOffset = -outward * length;
                    endOffset = outward * length;
                    break;
                default:
                    startOffset = 0f;
                    endOffset = 0f;
                    break;
            }
            Start = axis.Horizontal ? new PointF(tickPosition.X, tickPosition.Y + startOffset) : new PointF(tickPosition.X + startOffset, tickPosition.Y);
            End = axis.Horizontal ? new PointF(tickPosition.X, tickPosition.Y + endOffset) : new PointF(tickPosition.X + endOffset, tickPosition.Y);
        }

        public PointF Start { get; private set; }

        public PointF End { get; private set; }
    }
}
