/*
 * Ribbon gallery button standing for one font family: its text is always the family name, and
 * unless the family counts as a symbol font it renders in that family at the size given. The
 * constructor passes the family to CheckParameter.ForNull, stores it, then calls DetermineFont,
 * which uses GetIsSymbolFont to decide whether to set Font.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using Divelements.SandRibbon;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Controls
{
    public class FontGalleryButton : GalleryButton
    {
        #region SymbolFonts
        /// <summary>
        /// Entries are lowercase and matched as case-insensitive substrings, so a family named
        /// "Wingdings 2" matches "wingdings".
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        private static readonly string[] SymbolFonts = new string[] {
            "symbol","marlett","tafont","rheoplotsym","wingdings","webdings",
            "andale mono ipa","estrangelo edessa","gautami",
            "latha","mangal","ms outlook","ms reference specialty","mt extra",
            "mv boli","raavi","shruti","tunga"
        };
        #endregion


        private readonly FontFamily _fontFamily;

        public FontGalleryButton(FontFamily fontFamily, int fontSize)
        {
            CheckParameter.ForNull(fontFamily);

            _fontFamily = fontFamily;

            DetermineFont(fontSize);
        }

        public string FontName
        {
            get
            {
                return _fontFamily.Name;
            }
        }
        public FontFamily FontFamily
        {
            get { return _fontFamily; }
        }

        public static bool GetIsSymbolFont(string fontName)
        {
            bool isSymbolFont = false;
            for (int i = 0; i < SymbolFonts.Length; i++)
            {
                // fontName must not be null, since calling IndexOf on a null string throws
                // NullReferenceException.
                if (fontName.IndexOf(SymbolFonts[i], StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    isSymbolFont = true;
                    break;
                }
            }
            return isSymbolFont;
        }


        private void DetermineFont(int fontSize)
        {
            // For symbol fonts Font is never assigned, so the button keeps the font it inherits
            // from the base.
            if (GetIsSymbolFont(FontName))
            {
                // Selection of symbol fonts is deprecated
            }
            else
            {
                Font = FontHandler.CreateFont(_fontFamily, fontSize);
            }
        }

        /// <summary>
        /// Values set go to the base, but the getter ignores them and returns the family name.
        /// </summary>
        public override string Text
        {
            get
            {
                return _fontFamily.Name;
            }
            set
            {
                base.Text = value;
            }
        }
    }
}
