/*
 * Holds one styled run of text and measures, aligns and draws it with GDI+. CalculateSize and Draw
 * share one typographic format, so a run is drawn in the width it was laid out with.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.General.RichText
{
    /// <summary>
    /// A run of text in one font and colour.
    /// </summary>
    public class RichTextRecordText : RichTextRecord
    {
        public RichTextRecordText(string text, PointF position, FontSettings fontSettings, Color color, SizeF size,
            int lineNumber, int riseY, StringAlignment horizontalAlignment)
            : base(position, size, color, lineNumber, riseY, horizontalAlignment)
        {
            Text = text ?? string.Empty;
            FontSettings = fontSettings;
        }

        public string Text { get; private set; }

        public FontSettings FontSettings { get; private set; }

        public override bool IsPicture
        {
            get { return false; }
        }

        /// <summary>
        /// Measures the text, trailing spaces included, in its font.
        /// </summary>
        public void CalculateSize(Graphics graphics)
        {
            using (Font font = FontSettings.GetFont())
            using (StringFormat format = CreateFormat())
            {
                SizeF size = graphics.MeasureString(Text, font, PointF.Empty, format);
                // The height is the font's line spacing, not the measured ink, so all runs in one
                // font are equally tall.
                Size = new SizeF(size.Width, font.GetHeight(graphics));
            }
        }

        /// <summary>
        /// The ascent of the font: the distance from the top of the text to its base line.
        /// </summary>
        public override float GetBaseLine(Graphics graphics)
        {
            using (Font font = FontSettings.GetFont())
            {
                FontFamily family = font.FontFamily;
                int lineSpacing = family.GetLineSpacing(font.Style);
                // A zero line spacing would divide by zero, so the full height is used instead,
                // which puts the run's bottom on the base line.
                if (lineSpacing == 0)
                {
                    return font.GetHeight(graphics);
                }

                return font.GetHeight(graphics) * family.GetCellAscent(font.Style) / lineSpacing;
            }
        }

        public override void Draw(Graphics graphics, PointF startPosition, RectangleF bounds)
        {
            using (Font font = FontSettings.GetFont())
            using (Brush brush = new SolidBrush(Color))
            using (StringFormat format = CreateFormat())
            {
                graphics.DrawString(Text, font, brush, startPosition.X + Position.X, startPosition.Y + Position.Y, format);
            }
        }

        public override string ToString()
        {
            return Text;
        }

        private static StringFormat CreateFormat()
        {
            // Cloning leaves the shared GenericTypographic instance unchanged when the flags are
            // added.
            StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
            // Trailing spaces count toward the width, so a run ending in a space pushes the next
            // run right.
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            return format;
        }
    }
}
