/*
 * Keeps a colour on a ribbon gallery button and redraws its 16-pixel swatch image each time the
 * colour is set, including from the constructor.
 */
using System.Drawing;
using Divelements.SandRibbon;

namespace CalroVex.RibbonSupport.SandRibbon
{
    /// <summary>
    /// A gallery button that stands for a colour; it shows a swatch of the colour.
    /// </summary>
    public class ColorPickerGalleryButton : GalleryButton
    {
        private const int SwatchSize = 16;

        private Color _color;

        public ColorPickerGalleryButton(Color color)
        {
            Color = color;
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                var swatch = new Bitmap(SwatchSize, SwatchSize);
                using (Graphics graphics = Graphics.FromImage(swatch))
                using (var brush = new SolidBrush(value))
                {
                    graphics.FillRectangle(brush, 0, 0, SwatchSize, SwatchSize);
                    // A rectangle with width and height of SwatchSize - 1 = 15 runs from pixel 0
                    // to pixel 15, so the border sits on the swatch's last row and column instead
                    // of past its edge.
                    graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, SwatchSize - 1, SwatchSize - 1);
                }
                Image oldImage = Image;
                Image = swatch;
                // The old swatch is disposed only after the new one is assigned, so the button
                // never holds a disposed image.
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }
            }
        }
    }
}
