/*
 * Lets a font menu read the font name, change the font family and size, and flag when the font
 * combo box is being filled.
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
