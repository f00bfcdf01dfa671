/*
 * Builds GraphicsPath outlines of rectangles whose corners can each be rounded or square. It can
 * trace the whole outline or only one half. The halves meet at the midpoints of the top-right and
 * bottom-left corners, so the top-left half runs up the left side and across the top. The
 * bottom-right half continues down the right side and back along the bottom. The full Create
 * method does all the geometry. The Rectangle overloads unpack the rectangle and default to all
 * corners and both halves.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CalroVex.CommonComponents.TartUI.G3 {
    public abstract class RoundedRectangle {
        /// <summary>
        /// Flags let corners combine, e.g. TopLeft | TopRight = 3 rounds only the top for a tab
        /// shape.
        /// </summary>
        [Flags]
        public enum RectangleCorners {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = TopLeft | TopRight | BottomLeft | BottomRight
        }

        public enum WhichHalf { TopLeft, BottomRight, Both }

        private static void Corner(GraphicsPath path, int x1, int y1, int x2, int y2, int x3, int y3) {
            path.AddLine(x1, y1, x2, y2);
            path.AddLine(x2, y2, x3, y3);
        }

        //Creates various versions of a RoundedRectangle
        //It can also create it with some or all of the corners not rounded - as desired for a tabbed container control
        //By default, it will create the whole RoundedRectangle but could create just one half
        public static GraphicsPath Create(int x, int y, int width, int height, int radius,
            RectangleCorners corners, WhichHalf half) {
            // A zero or negative radius gives a plain rectangle, and the corner and half choices
            // are ignored.
            if (radius <= 0) {
                var rectPath = new GraphicsPath();
                rectPath.AddRectangle(new Rectangle(x, y, width, height));
                return rectPath;
            }
            // Arc boxes are one pixel in from the right and bottom edges. E.g. with x=0, y=0,
            // width=100, height=40 and radius=5, diameter is 10, topRight starts at x=89 and
            // bottomRight at (89, 29).
            int diameter = radius * 2;
            var topLeft = new Rectangle(x, y, diameter, diameter);
            var topRight = new Rectangle(x + width - diameter - 1, y, diameter, diameter);
            var bottomRight = new Rectangle(x + width - diameter - 1, y + height - diameter - 1, diameter, diameter);
            var bottomLeft = new Rectangle(x, y + height - diameter - 1, diameter, diameter);

            // Radius-sized squares at each corner, without the one-pixel offset, supply the
            // endpoints for square corners. E.g. with width 100 and radius 5, topRightS starts at
            // x=95.
            var topLeftS = new Rectangle(x, y, radius, radius);
            var topRightS = new Rectangle(x + width - radius, y, radius, radius);
            var bottomRightS = new Rectangle(x + width - radius, y + height - radius, radius, radius);
            var bottomLeftS = new Rectangle(x, y + height - radius, radius, radius);
            var path = new GraphicsPath();
            path.StartFigure();
            if (half == WhichHalf.Both || half == WhichHalf.TopLeft) {
                if (corners.HasFlag(RectangleCorners.BottomLeft)) {
                    // Angles are degrees clockwise from the positive x-axis with y pointing down.
                    // So 135 to 180 is the half of the bottom-left arc that ends on the left edge.
                    path.AddArc(bottomLeft, 135, 45);
                } else {
                    path.AddLine(bottomLeftS.Left, bottomLeftS.Bottom, bottomLeftS.Left, bottomLeftS.Top);
                }
                path.AddLine(bottomLeftS.Left, bottomLeftS.Top - 1, topLeftS.Left, topLeftS.Bottom + 1);
                if (corners.HasFlag(RectangleCorners.TopLeft)) {
                    path.AddArc(topLeft, 180, 90);
                } else {
                    // A square corner is two lines: from the bottom of the small square to the
                    // corner point, then across to its right side.
                    Corner(path, topLeftS.Left, topLeftS.Bottom, topLeftS.Left, topLeftS.Top, topLeftS.Right, topLeftS.Top);
                }
                path.AddLine(topLeftS.Right + 1, topLeftS.Top, topRightS.Left - 1, topRightS.Top);
                if (corners.HasFlag(RectangleCorners.TopRight)) {
                    // -90 to -45 covers only the first half of the top-right arc; the bottom-right
                    // half draws -45 to 0.
                    path.AddArc(topRight, -90, 45);
                } else {
                    path.AddLine(topRightS.Left, topRightS.Top, topRightS.Right, topRightS.Top);
                }
            }
            if (half == WhichHalf.Both || half == WhichHalf.BottomRight) {
                if (corners.HasFlag(RectangleCorners.TopRight)) {
                    path.AddArc(topRight, -45, 45);
                } else {
                    path.AddLine(topRightS.Right, topRightS.Top, topRightS.Right, topRightS.Bottom);
                }
                path.AddLine(topRightS.Right, topRightS.Bottom + 1, bottomRightS.Right, bottomRightS.Top - 1);
                if (corners.HasFlag(RectangleCorners.BottomRight)) {
                    path.AddArc(bottomRight, 0, 90);
                } else {
                    Corner(path, bottomRightS.Right, bottomRightS.Top, bottomRightS.Right, bottomRightS.Bottom, bottomRightS.Left, bottomRightS.Bottom);
                }
                path.AddLine(bottomRightS.Left - 1, bottomRightS.Bottom, bottomLeftS.Right + 1, bottomLeftS.Bottom);
                if (corners.HasFlag(RectangleCorners.BottomLeft)) {
                    // 90 to 135 is the half of the bottom-left arc that the top-left half starts
                    // from, which closes the outline when both halves are drawn.
                    path.AddArc(bottomLeft, 90, 45);
                } else {
                    path.AddLine(bottomLeftS.Right, bottomLeftS.Bottom, bottomLeftS.Left, bottomLeftS.Bottom);
                }
            }
            return path;
        }

        /// <summary>
        /// Convenience overloads pass the rectangle's fields straight through. The shorter forms
        /// default to rounding all corners and drawing both halves.
        /// </summary>
        public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c, WhichHalf which_half) {
            return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c, which_half);
        }

        public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c) {
            return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c, WhichHalf.Both);
        }

        public static GraphicsPath Create(Rectangle rect, int radius) {
            return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, RectangleCorners.All, WhichHalf.Both);
        }
    }
}
