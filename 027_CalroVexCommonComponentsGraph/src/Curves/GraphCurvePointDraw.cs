/*
 * Abstract base for drawing a curve's points. It carries a target Bitmap and the owning
 * GraphCurvesDisplay. Subclasses implement DrawPoints, which draws a given number of display
 * positions inside a clip rectangle, and DrawSelectedPoints, which also receives bounds and
 * display settings.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    using System.Drawing;

    internal abstract class GraphCurvePointDraw
    {
        protected const int PointDimension = 1;

        #region Public Properties

        public Bitmap Bitmap { get; set; }

        public GraphCurvesDisplay GraphCurvesDisplay { get; set; }

        #endregion Public Properties

        #region Public Methods and Operators

        public abstract void DrawPoints(Graphics graphics, VariableDisplayPosition positions, int numberOfPointsToDraw, RectangleF clipRectangle);

        public abstract void DrawSelectedPoints(Graphics graphics, VariableDisplayPosition positions, RectangleF clipRectangle, Rectangle bounds, GraphCurveDisplaySettings displaySettings);

        #endregion Public Methods and Operators
    }
}
