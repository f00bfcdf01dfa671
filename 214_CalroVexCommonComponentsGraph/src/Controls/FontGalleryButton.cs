using System;
using System.Drawing;
using Divelements.SandRibbon;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Controls
{
    /// <summary>
    /// Represents a font item in the fonts gallery, namely font name and a way to select
    /// it in the gallery.
    /// </summary>
    public class FontGalleryButton : GalleryButton
    {
        /// <summary>
        /// Creates a gallery item with the given font.
        /// </summary>
        /// <param name="fontFamily">The font family in question.</param>
        /// <param name="fontSize">The font size to use.</param>
        /// <exception cref="ArgumentNullException">Thrown if the font is null.</exception>
        public FontGalleryButton(FontFamily fontFamily, int fontSize)
        {
            CheckParameter.ForNull(fontFamily, null);
            _fontFamily = fontFamily;
            DetermineFont(fontSize);
        }

        /// <summary>
        /// Gets the font name this represents.
        /// </summary>
        public string FontName
        {
            get { return _fontFamily.Name; }
        }

        /// <summary>
        /// Gets the font family this represents.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return _fontFamily; }
        }


        /// <summary>
        /// Determines whether the font name <c>fontName</c> is a symbol font, or not.
        /// </summary>
        /// <param name="fontName">Name of the font to check.</param>
        /// <returns>True if <c>fontName</c> is a symbol font, otherwise False.</returns>
        public static bool GetIsSymbolFont(string fontName)
        {
            // A name counts as symbolic when any list entry occurs anywhere in it, ignoring case,
            // so "Wingdings 2" matches "wingdings".
            bool result = false;
            for (int i = 0; i < SymbolFonts.Length; ++i)
            {
                // A null fontName throws here; DetermineFont passes the family name.
                if (fontName.IndexOf(SymbolFonts[i], StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        private void DetermineFont(int fontSize)
        {
            // Symbol fonts keep the button's default Font, so the gallery item's name stays
            // readable instead of turning into glyphs.
            if (GetIsSymbolFont(_fontFamily.Name))
            {
                // Symbol font, do NOT create a font that in the entire window
                // will be the symbol font!
            }
            else
            {
                Font = FontHandler.CreateFont(_fontFamily, fontSize);
            }
        }

        #region Private methods

        /// <summary>
        /// We need the fonts just for displaying their name. Symbol fonts most definitely ARE NOT
        /// displayable.
        /// Somehow .Net CF does not set classic/symbol flags properly (see FontProxy constructor) so we
        /// need our own list.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        private static readonly String[] SymbolFonts = { "symbol", "marlett", "tafont", "rheoplotsym", "wingdings", "webdings", 
            				 "andale mono ipa", "estrangelo edessa", "gautami", "latha", "mangal", "ms outlook", "ms reference specialty", "mt extra", 
            				 "mv boli", "raavi", "shruti", "tunga" };

        #endregion

        #region Overrides
        /// <summary>
        /// Gets or sets the text displayed on the button. Overrides <see cref="Control.Text"/>.
        /// It can also contain things decorations such as access keys as well as "?" in place
        /// of null text.
        /// </summary>
        public override string Text
        {
            // The getter always returns the family name and ignores any value set, so the label
            // cannot drift from the font it represents.
            get
            {
                return _fontFamily.Name;
            }
            set
            {
                // Stored only on the base; reads through this property never return it.
                base.Text = value;
            }
        }
        #endregion

        #region Private data
        
        private readonly FontFamily _fontFamily;
        
        #endregion
    }
}
