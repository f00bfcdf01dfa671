using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CalroVex.CommonComponents.Graph.Curves
{
    #region GraphCurvePointDrawFloat class

    /// <summary>
    /// Class to draw points using renderer and floating point coordinates.
    /// </summary>
    internal class GraphCurvePointDrawFloat : GraphCurvePointDraw
    {
        #region Public methods

        /// <summary>
        /// Renders the Points.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="positions"></param>
        /// <param name="numberOfPointsToDraw"></param>
        /// <param name="clipRectangle">The clip rectangle.</param>
        public override void DrawPoints(Graphics graphics, VariableDisplayPosition positions, int numberOfPointsToDraw, RectangleF clipRectangle)
        {
            // The skip test compares against the last point that passed the duplicate test, so a
            // point outside the clip still counts as displayed.
            PositionWrapper lastDisplayedPosition = new PositionWrapper();
            Boolean first = true;

            // Duplicates are found by exact float equality; points that differ by a fraction of a
            // pixel are all drawn even though they land on the same pixel.
            for (Int32 i = 0; i < numberOfPointsToDraw; ++i)
            {
                PositionWrapper position = positions[i];

                //if the data is y vs time, then there will be many values with identical
                //coordinates.  Its very expensive to draw points at identical coordinates
                //so we eliminate drawing with a test here.
                if (first || lastDisplayedPosition.PointF != position.PointF)
                {
                    // Points outside the clip are skipped but still update the last position
                    // below, so a repeat of a clipped point is also skipped.
                    if (clipRectangle.Contains(position.PointF))
                        graphics.DrawImageUnscaled(this.Bitmap, (Int32)position.PointF.X, (Int32)position.PointF.Y);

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
            using (Pen selectionPen = new Pen(Color.FromArgb(128, DisplaySettings.Color)))
            {
                selectionPen.Width = 3;
                selectionPen.Alignment = PenAlignment.Inset;

                SelectedPointRangeCollection selectedRanges = this.GraphCurvesDisplay.GraphResultsMatrixSelection.SelectedPointRangesInternal;

                // Converted once before the loops so the float point can be tested without
                // rounding it to integers.
                RectangleF boundsF = new RectangleF(bounds.Left, bounds.Top, bounds.Width, bounds.Height);

                foreach (PointSelection selSeq in selectedRanges)
                {
                    // The loop is inclusive, so a range with Start equal to End still rings one
                    // point.
                    for (Int32 i = selSeq.Start; i <= selSeq.End; ++i)
                    {
                        if (i >= positions.DisplayPointCount) //skip index values beyond the end of positions.
                            continue;

                        // Gives a 21 unit ring centred on the point; for (50.5, 40) it spans
                        // 40.5..61.5 by 30..51.
                        Single maxWidth = 10;

                        PointF pt = positions[i].PointF;

                        // Checked against the plot bounds, not the clip, so points outside the
                        // plot area are never ringed.
                        if (boundsF.Contains(pt))
                        {
                            //don't draw if it wouldn't be visible within the figure
                            if (DisplaySettings.DrawLines == false || 
                                i == selSeq.Start || i == selSeq.End)
                            {
                                // With Inset alignment the 3 unit stroke stays inside this
                                // rectangle, which is why only this rectangle is tested against
                                // the clip.
                                RectangleF pointRect = new RectangleF(pt.X - maxWidth, pt.Y - maxWidth, 2 * maxWidth + 1, 2 * maxWidth + 1);

                                if (clipRectangle.IntersectsWith(pointRect))
                                    graphics.DrawEllipse(selectionPen, pointRect);
                            }
                        }
                    }
                }
            }
        }

        #endregion Public methods
    }

    #endregion GraphCurvePointDrawFloat class
}
