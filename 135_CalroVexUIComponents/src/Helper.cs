/*
 * Measures how large a string will render in a given control's font, returning whole pixels,
 * through a single static helper.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.UIComponents
{
    public class Helper
    {
        /// <summary>
        /// Measures with a new font built from only the control's family and size, so bold or
        /// italic styles are not counted. Each dimension is rounded to the nearest pixel, so 12.5
        /// becomes 12 and 13.5 becomes 14 under banker's rounding.
        /// </summary>
        public static Size GetTextStringSize(Control Ctrl, string text)
        {
            using (Graphics g = Ctrl.CreateGraphics())
            {
                // This font is disposed after measuring.
                using (Font font = new Font(Ctrl.Font.FontFamily, Ctrl.Font.Size))
                {
                    SizeF stringSize = g.MeasureString(text, font);
                    return new Size((int)Math.Round(stringSize.Width), (int)Math.Round(stringSize.Height));
                }
            }
        }
    }
}
