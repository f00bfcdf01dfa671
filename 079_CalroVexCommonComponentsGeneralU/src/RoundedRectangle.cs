/*
 * Builds a closed GraphicsPath outlining a rectangle with any chosen set of rounded corners. The
 * path runs clockwise from the top-left corner, and each corner draws either a quarter arc or two
 * straight segments through the square corner.
 */
using System;
using System.Drawing.Drawing2D;

namespace CalroVex.CommonComponents.GeneralUI
{
    public class RoundedRectangle
    {
        [Flags]
        public enum RectangleCorners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            /// <summary>
            /// All is the union of the four corner bits (1 | 2 | 4 | 8).
            /// </summary>
            All = 15
        }

        public static GraphicsPath CreateRoundedRectangle(int x, int y, int width, int height, int radius, RectangleCorners corners)
        {
            int xw = x + width;
            int yh = y + height;
            int xwr = xw - radius;
            int yhr = yh - radius;
            int xr = x + radius;
            int yr = y + radius;
            // Each arc is drawn in an r2-square box. For example, with x = 0, width = 100 and
            // radius = 10, the top-right box starts at xwr2 = 80 and its arc meets the top edge at
            // xwr = 90.
            int r2 = radius * 2;
            int xwr2 = xw - (r2);
            int yhr2 = yh - (r2);

            GraphicsPath p = new GraphicsPath();
            p.StartFigure();

            //Top Left
            if (((int)corners & 1) == 1)
                p.AddArc(x, y, r2, r2, 180, 90);
            else
            {
                // The arc's endpoints are kept so the straight edges join the same points
                // whichever corner style is used.
                p.AddLine(x, yr, x, y);
                p.AddLine(x, y, xr, y);
            }
            p.AddLine(xr, y, xwr, y);

            //Top right
            if (((int)corners & 2) == 2)
                p.AddArc(xwr2, y, r2, r2, 270, 90);
            else
            {
                p.AddLine(xwr, y, xw, y);
                p.AddLine(xw, y, xw, yr);
            }
            p.AddLine(xw, yr, xw, yhr);

            //Bottom right
            if (((int)corners & 8) == 8)
                p.AddArc(xwr2, yhr2, r2, r2, 0, 90);
            else
            {
                p.AddLine(xw, yhr, xw, yh);
                p.AddLine(xw, yh, xwr, yh);
            }
            p.AddLine(xwr, yh, xr, yh);

            //Bottom left
            if (((int)corners & 4) == 4)
                p.AddArc(x, yhr2, r2, r2, 90, 90);
            else
            {
                p.AddLine(xr, yh, x, yh);
                p.AddLine(x, yh, x, yhr);
            }
            p.AddLine(x, yhr, x, yr);

            // Joins the left edge back to the start; the caller owns and must dispose the path.
            p.CloseFigure();
            return p;
        }
    }
}
