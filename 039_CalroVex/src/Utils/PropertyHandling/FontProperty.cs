using System.ComponentModel;
using System.Drawing;
using CalroVex.CommonComponents.General;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// A font as shown and edited in a property grid: font settings whose name, size and style
    /// the grid shows as sub-properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FontProperty : FontSettings
    {
        /// <summary>
        /// The font sizes offered in font size lists, smallest first.
        /// </summary>
        public static readonly int[] FontSizes = { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

        public FontProperty(FontSettings source)
            : base(source)
        {
        }

        public FontProperty(Font font)
            : base(font)
        {
        }

        public FontProperty([Localizable(false)] string fontName, float size)
            : base(fontName, size)
        {
        }

        public FontProperty([Localizable(false)] string fontName, float size, FontStyle style)
            : base(fontName, size, style)
        {
        }
    }
}
