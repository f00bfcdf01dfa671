using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General.RichText;

namespace CalroVex.CommonComponents.General
{
    public static class VariablesFontHelper
    {
        public static string[] SymbolFontNames = new[] { "calibri", "symbol" };

        public const string SymbolFontName = "symbol";
        public const string TriosSymbolFontName = "calibri";

        /// <summary>
        /// Get font table string with possible Symbol and Calibri
        /// </summary>
        /// <param name="font">Regular font to use</param>
        /// <returns>font table with fonts included</returns>
        public static string GetVariableFontTable(Font font)
        {
            CheckParameter.ForNull(font, "font");
            return GetVariableFontTable(font.FontFamily.Name);
        }

        /// <summary>
        /// Get font table string with possible Symbol and Calibri
        /// </summary>
        /// <param name="fontSettings">Regular font settings to use</param>
        /// <returns>font table with fonts included</returns>
        public static string GetVariableFontTable(FontSettings fontSettings)
        {
            CheckParameter.ForNull(fontSettings, "fontSettings");
            return GetVariableFontTable(fontSettings.FontName);
        }

        /// <summary>
        /// Get font table string with possible Symbol and Calibri
        /// </summary>
        /// <param name="fontName">Regular font to use</param>
        /// <returns>font table with fonts included</returns>
        public static string GetVariableFontTable(string fontName)
        {
            CheckParameter.ForNull(fontName, "fontName");
            // Maps the Chinese localized family name to its Latin name for the font table.
            if (fontName == "宋体")
            {
                fontName = "SimSun";
            }
            var indices = GetVariableFontIndices();
            // The regular font is always entry 0, then symbol and calibri in that order when
            // installed.
            var fonts = new List<string>(new[] { fontName});
            if (indices[1] > 0)
            {
                fonts.Add(SymbolFontName);
            }
            if (indices[2] > 0)
            {
                fonts.Add(TriosSymbolFontName);
            }
            return RichTextHandler.MakeFontTable(fonts.ToArray());
        }
        /// <summary>
        /// indices[1] non zero for symbol
        /// indices[2] non zero for calibri
        /// </summary>
        /// <returns></returns>
        public static int[] GetVariableFontIndices()
        {
            var families = FontFamily.Families;
            var indices = new int[3];
            // Every installed family is tested, including index 0.
            for (int i = families.Length - 1; i >= 0; i--)
            {
                FontFamily f = families[i];
                // Family names are compared lower-cased against the lower-case constants.
                var lCaseName = f.Name.ToLower();
                if (lCaseName == TriosSymbolFontName)
                {
                    indices[2] = 2;
                }
                else if (lCaseName == SymbolFontName)
                {
                    indices[1] = 1;
                }
                if (indices[1] != 0 && indices[2] != 0)
                {
                    break;
                }
            }
            if (indices[1] == 0 && indices[2] != 0)
            {
                // Without Symbol, Calibri moves to table slot 1 because it is then the second
                // font.
                indices[2] = 1; //no Symbol = x font is the Other font
            }
            return indices;
        }
    }
}
