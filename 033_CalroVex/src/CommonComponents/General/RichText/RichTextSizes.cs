using System;
using System.Drawing;

namespace CalroVex.CommonComponents.General.RichText
{
    /// <summary>
    /// The measured size of rich text, before and after rotation. The rotated bounds enclose the
    /// corners of the text turned about its start point, so their X and Y can be negative.
    /// </summary>
    public class RichTextSizes
    {
        public RichTextSizes()
            : this(0.0f, 0.0f)
        {
        }

        public RichTextSizes(float width, float height)
        {
            NonRotatedSize = new SizeF(width, height);
            RotatedBounds = new RectangleF(0.0f, 0.0f, width, height);
        }

        /// <summary>
        /// Sizes of text turned by the angle; rotatedCorners are the four corners of the unrotated
        /// text after the turn.
        /// </summary>
        public RichTextSizes(float width, float height, PointF[] rotatedCorners, int angle)
            : this(width, height)
        {
            Angle = angle;
            if (rotatedCorners != null && rotatedCorners.Length > 0)
            {
                float minX = rotatedCorners[0].X;
                float maxX = minX;
                float minY = rotatedCorners[0].Y;
                float maxY = minY;
                foreach (PointF corner in rotatedCorners)
                {
                    minX = Math.Min(minX, corner.X);
                    maxX = Math.Max(maxX, corner.X);
                    minY = Math.Min(minY, corner.Y);
                    maxY = Math.Max(maxY, corner.Y);
                }

                RotatedBounds = new RectangleF(minX, minY, maxX - minX, maxY - minY);
            }
        }

        /// <summary>
        /// The clockwise rotation in degrees.
        /// </summary>
        public int Angle { get; private set; }

        public SizeF NonRotatedSize { get; private set; }

        public RectangleF RotatedBounds { get; private set; }

        public SizeF RotatedSize
        {
            get { return RotatedBounds.Size; }
        }
    }
}
