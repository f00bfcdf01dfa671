using System.Drawing;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.Graph.Interfaces;



namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// This class implements the footer display object that is used
    /// to display a footer in our graph.
    /// </summary>
    internal class FooterDisplay : BorderedDisplayObject
    {
        private readonly Footer _footer = null;

        /// <summary>
        /// Default Constructor
        /// </summary> 

        protected FooterDisplay()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="footer">The source footer for this display object</param>

        public FooterDisplay(MainGraph parent, Footer footer)
            : base(parent, footer)
        {
            // Keeps the typed footer so Draw can ask it whether it is enabled for the current
            // output.
            _footer = footer;
        }
        #region Draw

        /// <summary>
        /// Draws the footer display object.  At this point we are in paint mode - all
        /// minimum and maximum values on the axes are locked.
        /// </summary>
        /// <param name="graphics">The graphics hanlde to draw on</param>
        /// <param name="clipRectangle">The rectangle describing the portion to clip to</param>
        /// <param name="boundingRect">The bounding rectangle</param>
        /// <param name="whatToDraw">Indicates whether to draw this object in print</param>
        /// <returns>False if this should not be drawn</returns>

        public override bool Draw(Graphics graphics, RectangleF clipRectangle,
            RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            // Returns true whenever the footer is enabled, even if nothing is painted because it
            // lies outside the clip region.
            if(_footer.ShouldDraw(whatToDraw))
            {
                // Painting is skipped when the clip region misses the footer's redraw bounds,
                // avoiding work on partial repaints.
                if (clipRectangle.IntersectsWith(RedrawBounds))
                {
                    //draw the border
                    DrawBorder(graphics, clipRectangle, boundingRect, whatToDraw);

                    //draw the selection handles
                    DrawSelectionHandles(graphics, whatToDraw);
                }

                return true;
            }

            return false;
        }

        #endregion

        #region Size

        /// <summary>
        /// Not used since Footer is where we set the rects directly.
        /// </summary>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // Empty size keeps this display object from claiming layout space; the footer's
            // rectangles are set directly.
            return SizeF.Empty;
        }
        #endregion
    }
}
