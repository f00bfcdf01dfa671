/*
 * Wraps a LineToPoint in a graph display object whose drawing and sizing overrides do no rendering
 * work and claim no space.
 */
using System.Drawing;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Text;

namespace CalroVex.CommonComponents.Graph.Text
{
    class LineToPointDisplay : GraphDisplayObject
    {
        #region Constructors

        protected LineToPointDisplay() { }

        public LineToPointDisplay(MainGraph parent, LineToPoint lineToPoint) : base(parent, lineToPoint) { }

        #endregion

        #region Method Overrides

        /// <summary>
        /// Draws nothing and returns true whatever the clip, bounds or enabled objects are.
        /// </summary>
        public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            return true;
        }

        /// <summary>
        /// Returns zero width and height whatever is enabled.
        /// </summary>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            return SizeF.Empty;
        }

        #endregion
    }
}
