using System;
using System.Drawing;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General.RichText
{
    /// <summary>
    /// One piece of parsed rich text, a run of text in one style or a picture, with its position
    /// relative to the start of the text.
    /// </summary>
    public abstract class RichTextRecord
    {
        private StringAlignment _horizontalAlignment;

        protected RichTextRecord(PointF position, SizeF size, Color color, int lineNumber, int riseY, StringAlignment horizontalAlignment)
        {
            Position = position;
            Size = size;
            Color = color;
            LineNumber = lineNumber;
            RiseY = riseY;
            HorizontalAlignment = horizontalAlignment;
        }

        /// <summary>
        /// The top left corner, relative to the start of the text.
        /// </summary>
        public PointF Position { get; set; }

        public SizeF Size { get; protected set; }

        public Color Color { get; set; }

        /// <summary>
        /// The line, counted from 0, the record stands on.
        /// </summary>
        public int LineNumber { get; private set; }

        /// <summary>
        /// How far the record is moved down from the base line (negative moves it up, as for a
        /// superscript).
        /// </summary>
        public int RiseY { get; private set; }

        /// <summary>
        /// The alignment of the line the record starts; only Near, Center and Far are valid.
        /// </summary>
        public StringAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set
            {
                if (value != StringAlignment.Near && value != StringAlignment.Center && value != StringAlignment.Far)
                {
                    throw new ArgumentOutOfRangeException("value", value, ExceptionResources.RichTextRecord_HorizontalAlignment_Invalid_alignment_);
                }

                _horizontalAlignment = value;
            }
        }

        public abstract bool IsPicture { get; }

        /// <summary>
        /// The distance from the top of the record to its base line.
        /// </summary>
        public abstract float GetBaseLine(Graphics graphics);

        /// <summary>
        /// Places the record vertically so that its base line lies lineBase below lineTop, moved by
        /// its rise.
        /// </summary>
        public void AlignToBase(Graphics graphics, float lineTop, float lineBase)
        {
            Position = new PointF(Position.X, lineTop + lineBase - GetBaseLine(graphics) + RiseY);
        }

        /// <summary>
        /// Draws the record at its position, relative to the start position.
        /// </summary>
        public abstract void Draw(Graphics graphics, PointF startPosition, RectangleF bounds);
    }
}
