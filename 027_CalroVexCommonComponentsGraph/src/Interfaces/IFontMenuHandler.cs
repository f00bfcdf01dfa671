/*
 * Describes what a font menu needs: the current font name and size, a way to change the font
 * family, and a flag for while the combo box is being filled.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IFontMenuHandler
    {
        string FontName { get; }
        int FontSize { get; set; }
        void ChangeFontName(FontFamily fontFamily, bool keepSymbolFonts);
        bool InitializingFontComboBox { get; set; }
    }
}
