/*
 * Holds the font and axis command names as compile-time string constants, which callers can use in
 * switch cases; their values are copied into the calling code when it is compiled.
 */
namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// The command names of the graph's menu and ribbon items (MenuItemWrapper.MenuCmd), each the
    /// same as its constant's name.
    /// </summary>
    public static class GraphMenuCommands
    {
        /// <summary>
        /// A switch on strings compares ordinally and case-sensitively, so each value must match an
        /// item's MenuCmd exactly.
        /// </summary>
        public const string FontBold = "FontBold";
        public const string FontFamily = "FontFamily";
        public const string FontFamilyItem = "FontFamilyItem";
        public const string FontFamilyItems = "FontFamilyItems";
        public const string FontItalic = "FontItalic";
        public const string FontLarger = "FontLarger";
        public const string FontSize = "FontSize";
        public const string FontSmaller = "FontSmaller";
        public const string FontUnderline = "FontUnderline";
        public const string GraphAxisAbsolute = "GraphAxisAbsolute";
        public const string GraphAxisGrid = "GraphAxisGrid";
        public const string GraphAxisInvert = "GraphAxisInvert";
        public const string GraphAxisLog = "GraphAxisLog";
        public const string GraphAxisNormalize = "GraphAxisNormalize";
        public const string GraphAxisTickMarkSettingsToAllAxes = "GraphAxisTickMarkSettingsToAllAxes";
    }
}
