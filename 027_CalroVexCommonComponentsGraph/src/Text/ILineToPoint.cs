using System.Linq;

namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// Settings for the line drawn from a text object to a point on its curve.
    /// </summary>
    public interface ILineToPoint
    {
        /// <summary>
        /// Gets or sets whether to draw an arrow from the annotation to its curve.
        /// </summary>
        DrawArrowLine DoDrawArrow { get; set; }

        /// <summary>
        /// Gets or sets the arrowhead style to use when drawing an arrow from the annotation to its curve.
        /// </summary>
        ArrowheadStyle Arrowhead { get; set; }
        /// <summary>
        /// LineWidth and LineStyle set the pen used to draw the line to the point.
        /// </summary>
        int LineWidth { get; set; }
        GraphLineStyle LineStyle { get; set; }
    }
}
