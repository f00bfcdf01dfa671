/*
 * Offers four tick label overlap styles as Keyword values, each interned from the shared Namespace
 * and a name equal to its field name.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Tick label overlap style
    /// </summary>
    public static class TickLabelOverlapStyle
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.TickLabelOverlapStyle";

        public static readonly Keyword Hide = Keyword.Intern(Namespace, "Hide");
        public static readonly Keyword AlternateAboveBelow = Keyword.Intern(Namespace, "AlternateAboveBelow");
        /// <summary>
        /// ShadingEdgeLineType also has Vertical, interned under another namespace string.
        /// </summary>
        public static readonly Keyword Vertical = Keyword.Intern(Namespace, "Vertical");
        public static readonly Keyword Angle45 = Keyword.Intern(Namespace, "Angle45");
    }
}
