using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Base method for methods that draw points of a curve
    /// </summary>
    internal abstract class GraphCurvePointDraw
    {
        /// <summary>
        /// Size in pixels of one drawn point.
        /// </summary>
        protected const int PointDimension = 1;

        /// <summary>
        /// numberOfPointsToDraw limits how many stored positions are drawn.
        /// </summary>
        public abstract void DrawPoints(Graphics graphics, VariableDisplayPosition positions, int numberOfPointsToDraw, RectangleF clipRectangle);
        public abstract void DrawSelectedPoints(Graphics graphics, VariableDisplayPosition positions, RectangleF clipRectangle, 
            Rectangle bounds, GraphCurveDisplaySettings displaySettings);


        /// <summary>
        /// Bitmap the points will be drawn on
        /// </summary>
        public Bitmap Bitmap { get; set; }

        /// <summary>
        /// Display this point series belongs to
        /// </summary>
        public GraphCurvesDisplay GraphCurvesDisplay { get; set; }
    }
}
