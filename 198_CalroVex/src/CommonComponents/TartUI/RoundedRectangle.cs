/*
 * Builds GDI+ outlines of rectangles whose corners are each rounded or square, as chosen by a flag
 * set. The coordinate Create does the tracing, and the Rectangle overloads forward to it with
 * defaults of all corners rounded and the whole outline. The outline is one clockwise figure that
 * starts at the bottom-left corner. A half selector returns only the upper-left or only the
 * lower-right part, split at the bottom-left and top-right corners.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public abstract class RoundedRectangle
        {

        /// <summary>
        /// Each value is a power of two, so values combine with bitwise OR, and All is 1+2+4+8;
        /// Create tests each bit with HasFlag and draws a square corner where it is unset.
        /// </summary>
        [Flags]
        public enum RectangleCorners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = 15
        }

        //-------------------------------------------------------------------------

        // Builds a rounded rectangle path

        public static GraphicsPath Create(int x, int y, int width, int height,
          int radius, RectangleCorners corners,
          WhichHalf half)
        {
            // A zero or negative radius skips all corner logic and returns a plain rectangle,
            // ignoring both the corner flags and the half selector.
            if (radius <= 0)
            {
                GraphicsPath mPath = new GraphicsPath();
                mPath.AddRectangle(new Rectangle(x, y, width, height));
                return mPath;
            }
            // Arc boxes are one diameter wide and pulled in one pixel on the right and bottom:
            // with x=0, y=0, width 100, height 50 and radius 10, the top-right box is
            // (79,0,20,20). The radius-sized squares mark where square corners meet the straight
            // edges; for example, the top-right one is (90,0,10,10).
            int diameter = radius * 2;

            // define a corner 
            Rectangle Corner = new Rectangle(x, y, diameter, diameter);

            // define a corner 
            Rectangle TopRight = new Rectangle(x + width - diameter - 1, y, diameter, diameter);

            // define a corner 
            Rectangle BottomRight = new Rectangle(x + width - diameter - 1, y + height - diameter - 1, diameter, diameter);

            //define a corner 
            Rectangle BottomLeft = new Rectangle(x, y + height - diameter - 1, diameter, diameter);

            // define a small corner 
            Rectangle Corner_S = new Rectangle(x, y, radius, radius);

            // define a small topright corner 
            Rectangle TopRight_S = new Rectangle(x + width - radius, y, radius, radius);

            // define a small bottomright corner 
            Rectangle BottomRight_S = new Rectangle(x + width - radius, y + height - radius, radius, radius);

            //define a small bottomleft corner 
            Rectangle BottomLeft_S = new Rectangle(x, y + height - radius, radius, radius);

            // begin path
            GraphicsPath path = new GraphicsPath();
            // All segments go into one figure, so GDI+ joins each segment to the previous end
            // point and bridges the one-pixel gaps that the offsets leave.
            path.StartFigure();

            // The upper-left half runs from the bottom-left corner, which is the arc's 135° point
            // when that corner is rounded, up the left side and across the top to the top-right
            // corner, which is the -45° point when rounded. Angles run clockwise from the positive
            // x axis.
            if (half == WhichHalf.Both || half == WhichHalf.TopLeft)
            {

                // BOTTOM LEFT
                if (corners.HasFlag(RectangleCorners.BottomLeft))
                    path.AddArc(BottomLeft, 135, 45);
                else
                    path.AddLine(BottomLeft_S.Left, BottomLeft_S.Bottom,
                          BottomLeft_S.Left, BottomLeft_S.Top);
                // right across the left hand side
                path.AddLine(BottomLeft_S.Left, BottomLeft_S.Top - 1,
                  Corner_S.Left, Corner_S.Bottom + 1);

                // TOP LEFT
                if (corners.HasFlag(RectangleCorners.TopLeft))
                    path.AddArc(Corner, 180, 90);
                else
                    RoundedRectangle.Corner(path, Corner_S.Left, Corner_S.Bottom,
                          Corner_S.Left, Corner_S.Top,
                          Corner_S.Right, Corner_S.Top);

                //along the top to the right
                path.AddLine(Corner_S.Right + 1, Corner_S.Top,
                  TopRight_S.Left - 1, TopRight_S.Top);
                // TOP RIGHT
                if (corners.HasFlag(RectangleCorners.TopRight))
                    path.AddArc(TopRight, -90, 45);
                else
                    path.AddLine(TopRight_S.Left, TopRight_S.Top,
                      TopRight_S.Right, TopRight_S.Top);
            }

            // The lower-right half picks up at that top-right point, goes down the right side and
            // back along the bottom to the bottom-left point, so with Both the two halves form one
            // continuous outline.
            if (half == WhichHalf.Both || half == WhichHalf.BottomRight)
            {

                // TOP RIGHT
                if (corners.HasFlag(RectangleCorners.TopRight))
                    path.AddArc(TopRight, -45, 45);
                else
                    path.AddLine(TopRight_S.Right, TopRight_S.Top,
                      TopRight_S.Right, TopRight_S.Bottom);

                // down the right hand side
                path.AddLine(TopRight_S.Right, TopRight_S.Bottom + 1,
                  BottomRight_S.Right, BottomRight_S.Top - 1);

                // BOTTOM RIGHT
                if (corners.HasFlag(RectangleCorners.BottomRight))
                    path.AddArc(BottomRight, 0, 90);
                else
                    RoundedRectangle.Corner(path, BottomRight_S.Right, BottomRight_S.Top,
                          BottomRight_S.Right, BottomRight_S.Bottom,
                          BottomRight_S.Left, BottomRight_S.Bottom);

                // and across the bottom
                path.AddLine(BottomRight_S.Left - 1, BottomRight_S.Bottom,
                  BottomLeft_S.Right + 1, BottomLeft_S.Bottom);

                // BOTTOM LEFT
                if (corners.HasFlag(RectangleCorners.BottomLeft))
                    path.AddArc(BottomLeft, 90, 45);
                else
                    path.AddLine(BottomLeft_S.Right, BottomLeft_S.Bottom,
                      BottomLeft_S.Left, BottomLeft_S.Bottom);
            }

            return path;
        }

        //-------------------------------------------------------------------------

        // Supplies drawing routine with a rounded rectangle

        public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c, WhichHalf which_half)
        {
            return RoundedRectangle.Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c, which_half);
        }

        //-------------------------------------------------------------------------

        // Supplies drawing routine with a rounded rectangle

        public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c)
        {
            return RoundedRectangle.Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c, WhichHalf.Both);
        }

        //-------------------------------------------------------------------------

        // Supplies drawing routine with a rounded rectangle

        public static GraphicsPath Create(Rectangle rect, int radius)
        {
            // Common case: every corner is rounded and the whole outline is built.
            return RoundedRectangle.Create(rect.X, rect.Y, rect.Width, rect.Height, radius, RectangleCorners.All, WhichHalf.Both);
        }

        //-------------------------------------------------------------------------

        private static void Corner(GraphicsPath path,
          int x1, int y1, int x2, int y2,
          int x3, int y3)
        {
            // Draws a square corner as two segments that meet at (x2,y2). Callers pass the
            // incoming edge point, the corner point and the outgoing edge point in tracing order.
            path.AddLine(x1, y1, x2, y2);
            path.AddLine(x2, y2, x3, y3);
        }

        public enum WhichHalf
        {
            /// <summary>
            /// These are plain values rather than flags, so Create tests Both explicitly alongside
            /// each half.
            /// </summary>
            TopLeft = 0, BottomRight = 1, Both = 2
        }
    }
}
