using System;
using System.Collections.Generic;
using System.Drawing;

using CalroVex.CommonComponents.General.RichText;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Contains methods that help to use fonts in various RTF scenarios.
	/// </summary>
	public static class VariablesFontHelper
	{
		/// <summary>
		/// Specifies the font name to be used when using the symbol font.
		/// </summary>
		public const string SymbolFontName= "symbol";
		/// <summary>
		/// Specifies the font name to be used when using the symbol font.
		/// </summary>
		public const string TriosSymbolFontName = "calibri";

		/// <summary>
		/// Gets TriOS font table taking into account availability of various fonts.
		/// </summary>
		public static string GetVariableFontTable(Font font)
		{
			CheckParameter.ForNull(font, null);

			return GetVariableFontTable(font.FontFamily.Name);
		}

		/// <summary>
		/// Gets TriOS font table taking into account availability of various fonts.
		/// </summary>
		public static string GetVariableFontTable(FontSettings fontSettings)
		{
			CheckParameter.ForNull(fontSettings, null);

			return GetVariableFontTable(fontSettings.FontName);
		}

		/// <summary>
		/// Gets TriOS font table taking into account availability of various fonts.
		/// </summary>
		public static string GetVariableFontTable(string fontName)
		{
			CheckParameter.ForNull(fontName, null);

			// This family name is mapped to "SimSun" before the font table is built.
			if (fontName == "宋体")
			{
				fontName = "SimSun";
			}

			var fontIndices = GetVariableFontIndices();
			// The requested font is always first in the table. The symbol fonts follow only if
			// they are installed, so the index of "calibri" depends on whether "symbol" was found.
			var fontNames = new List<string> { fontName };
			if (fontIndices[1] > 0)
			{
				fontNames.Add(SymbolFontName);
			}
			if (fontIndices[2] > 0)
			{
				fontNames.Add(TriosSymbolFontName);
			}

			return RichTextHandler.MakeFontTable(fontNames.ToArray());
		}

		/// <summary>
		/// Gets the indices of the two symbol fonts used by RTF. Does not include the main font. This method is a performance hit
		/// - avoid calling it in "real time"
		/// </summary>
		public static int[] GetVariableFontIndices()
		{
			// FontFamily.Families enumerates every installed family, which makes this call slow.
			FontFamily[] families = FontFamily.Families;
			int[] fontIndex = new int[3]; //0 unused, 1 for symbol, 2 for triosSymbol;
			// Every entry of the installed-families array is checked, including index 0.
			for (int i = families.Length-1; i >= 0; i--) //index 0 is checked too because it may be one of the symbol fonts.
			{
				FontFamily family = families[i];
				// Names are lower-cased so that the comparison with the lower-case constants
				// ignores case.
				string lowFamilyName = family.Name.ToLower();
				if (lowFamilyName == TriosSymbolFontName)
				{
					fontIndex[2]=2;
				}
				else if (lowFamilyName == SymbolFontName)
				{
					fontIndex[1] = 1;
				}
				if (fontIndex[1] != 0 && fontIndex[2] != 0) //don't need to check any more if we've found both
					break;
			}
			// If only "calibri" is installed, it moves to slot 1 because it follows the main font
			// directly. Example: the result is {0,0,1} instead of {0,0,2}.
			if (fontIndex[1] == 0 && fontIndex[2] != 0)
				fontIndex[2] = 1;
			return fontIndex;
		}

		/// <summary>
		/// All symbol font names, the first is the primary one to use.
		/// </summary>
		public static string[] SymbolFontNames = { TriosSymbolFontName, SymbolFontName };
	}
}
