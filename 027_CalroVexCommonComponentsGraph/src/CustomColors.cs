using System.Collections.Generic;
using System.Drawing;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Colours the graph controls paint with, and the colours offered for selection.
    /// </summary>
    internal static class CustomColors
    {
        /// <summary>Dim grey for the dashed focus rectangle.</summary>
        public static Color FocusDashedBorder => Color.DimGray;

        /// <summary>Background of a docked colour/symbol picker.</summary>
        public static Color ColorPickerBackgroundDocked => SystemColors.Control;

        /// <summary>Fill of a button under the mouse.</summary>
        public static Color ButtonHoverLight => Color.FromArgb(255, 252, 244, 204);

        /// <summary>Fill of a selected button.</summary>
        public static Color ButtonHoverDark => Color.FromArgb(255, 255, 213, 140);

        /// <summary>Fill of a selected button under the mouse.</summary>
        public static Color SelectedAndHover => Color.FromArgb(255, 255, 189, 105);

        /// <summary>Border of a selected or hovered button.</summary>
        public static Color SelectedBorder => Color.FromArgb(255, 229, 195, 101);

        /// <summary>The colours offered for selection, in order.</summary>
        public static IEnumerable<Color> SelectableColors => new[]
        {
            Color.Black, Color.Red, Color.Blue, Color.Green, Color.Magenta, Color.DarkCyan, Color.Orange,
            Color.Purple, Color.Brown, Color.Olive, Color.Navy, Color.Maroon, Color.Teal, Color.Gray,
            Color.DarkGreen, Color.DeepPink, Color.Goldenrod, Color.SteelBlue, Color.Chocolate, Color.White
        };

        /// <summary>
        /// Compares two colours by their ARGB value, so a named colour equals the same unnamed one.
        /// </summary>
        public static bool ColorEquals(Color a, Color b)
        {
            return a.ToArgb() == b.ToArgb();
        }
    }
}
