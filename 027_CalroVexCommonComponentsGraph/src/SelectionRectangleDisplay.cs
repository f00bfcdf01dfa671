/*
 * Draws a selection box as a dotted black outline at its Location and picks the cursor shown over
 * it. FinishInitialize copies Bounds from the linked SelectionRectangle definition into Location,
 * which Draw then uses for the outline.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    internal class SelectionRectangleDisplay : GraphDisplayObject
    {
        protected SelectionRectangleDisplay()
        {
        }

        public SelectionRectangleDisplay(MainGraph parent, SelectionRectangle selectionRectangle)
            : base(parent, selectionRectangle)
        {
        }

        public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect,
                                    IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            if (whatToDraw.Enabled(DrawingPart.SelectionRectangle))
            {
                // The pen is disposed by the using block, so nothing is kept between draws.
                using (Pen pen = GetSelectionRectanglePen())
                {
                    graphics.DrawRectangle(pen, Location.Left, Location.Top, Location.Width, Location.Height);
                }
            }
            // Returns true whether or not the part was drawn.
            return true;
        }

        /// <summary>
        /// Builds a new pen on each call, and the caller must dispose it, as Draw does.
        /// </summary>
        public static Pen GetSelectionRectanglePen()
        {
            // GDI+ scales dash lengths by pen width, so the pattern 1,2 at width 2 gives 2-unit
            // dashes with 4-unit gaps.
            Pen pen = new Pen(Color.Black, 2)
            {
                DashCap = DashCap.Round,
                DashPattern = new[] {1F,2F, 1F, 2F}
            };

            return pen;
        }

        public void FinishInitialize()
        {
            SelectionRectangle selectionRectangle = Definition as SelectionRectangle;
            // If Definition is not a SelectionRectangle, Location keeps its current value.
            if (selectionRectangle != null)
            {
                Location = selectionRectangle.Bounds;
            }
        }

        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // Reports zero size whatever Location holds.
            return SizeF.Empty;
        }
        public override System.Windows.Forms.Cursor GetCursor(int currentAction)
        {
            // Shows a hand only when the box can move and no sizing action is in progress.
            if (CanMove && currentAction == (int)SizingAction.None)
            {
                return Cursors.Hand;
            }

            return Cursors.Default;
        }
    }
}
