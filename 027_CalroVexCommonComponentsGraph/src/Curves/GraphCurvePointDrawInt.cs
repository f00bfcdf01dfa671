using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Class to draw points using renderer and int coordinates.
    /// </summary>
    internal class GraphCurvePointDrawInt : GraphCurvePointDraw
    {
        /// <summary>
        /// Renders the Points.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="positions"></param>
        /// <param name="numberOfPointsToDraw"></param>
        /// <param name="clipRectangle">The clip rectangle.</param>
        public override void DrawPoints(Graphics graphics, VariableDisplayPosition positions, int numberOfPointsToDraw, RectangleF clipRectangle)
        {
            // The skip test compares against the last point that passed the duplicate test, not
            // the last point drawn, so a point outside the clip still counts as displayed.
            PositionWrapper lastDisplayedPosition = new PositionWrapper();
            // The first point is always tested against the clip, since the default wrapper is
            // never compared for it.
            Boolean first = true;

            for (Int32 i = 0; i < numberOfPointsToDraw; ++i)
            {
                PositionWrapper position = positions[i];

                //if the data is y vs time, then there will be many values with identical
                //coordinates.  Its very expensive to draw points at identical coordinates
                //so we eliminate drawing with a test here.
                if (first || lastDisplayedPosition.Point != position.Point)
                {
                    // Points outside the clip are skipped but still update the last position
                    // below, so a repeat of a clipped point is also skipped.
                    if (clipRectangle.Contains(position.Point))
                        graphics.DrawImageUnscaled(this.Bitmap, position.Point.X, position.Point.Y);

                    // Only a change of position updates this, so a run of identical points costs
                    // one image draw.
                    lastDisplayedPosition = position;
                    first = false;
                }
            }
        }

        /// <summary>
        /// Draws the selected points.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="positions"></param>
        /// <param name="clipRectangle">The clip rectangle.  Should be larger by the Pen width.</param>
        /// <param name="bounds">The bounds of the plot area...e outside of this area the points are not drawn</param>
        /// <param name="DisplaySettings"></param>
        public override void DrawSelectedPoints(Graphics graphics, VariableDisplayPosition positions, RectangleF clipRectangle, Rectangle bounds, GraphCurveDisplaySettings DisplaySettings)
        {
            // Alpha 128 makes the ring half transparent so the point under it stays visible.
            using (Pen selectionPen = new Pen(Color.FromArgb(128, DisplaySettings.Color)))
            {
                selectionPen.Width = 3;
                // Inset keeps the 3 pixel stroke inside the ellipse rectangle, so the ring never
                // reaches past the rectangle tested against the clip.
                selectionPen.Alignment = PenAlignment.Inset;

                SelectedPointRangeCollection selectedRanges = this.GraphCurvesDisplay.GraphResultsMatrixSelection.SelectedPointRangesInternal;

                foreach (PointSelection selSeq in selectedRanges)
                {
                    // The loop is inclusive, so a range with Start equal to End still rings one
                    // point.
                    for (Int32 i = selSeq.Start; i <= selSeq.End; ++i) //add additional end point
                    {
                        // Selection indices can run past the points now displayed; those are
                        // passed over, not treated as an error.
                        if (i >= positions.DisplayPointCount) //skip index values beyond the end of positions.
                            continue;

                        Int32 maxWidth = 10;

                        Point pt = positions[i].Point;

                        // Checked against the plot bounds, not the clip, so points outside the
                        // plot area are never ringed even when the clip is larger.
                        if (bounds.Contains(pt))
                        {
                            //don't draw if it wouldn't be visible within the figure
                            if (DisplaySettings.DrawLines == false || 
                                i == selSeq.Start || i == selSeq.End)
                            {
                                // The ring is 21 pixels square centred on the point; for a point
                                // at (50, 40) it spans 40..60 by 30..50.
                                Rectangle pointRect = new Rectangle(pt.X - maxWidth, pt.Y - maxWidth, 2 * maxWidth + 1, 2 * maxWidth + 1);

                                if (clipRectangle.IntersectsWith(pointRect))
                                    graphics.DrawEllipse(selectionPen, pointRect);
                            }
                        }
                    }
                }
            }
        }
    }
}
