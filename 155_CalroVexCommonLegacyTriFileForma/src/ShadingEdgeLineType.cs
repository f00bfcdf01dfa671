/*
 * Supplies three Keyword values for shading edge lines, None, Horizontal and Vertical, interned
 * from the shared Namespace and names matching their fields.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Shading edge line type.
    /// </summary>
    public static class ShadingEdgeLineType
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ShadingEdgeLineType";

        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        public static readonly Keyword Horizontal = Keyword.Intern(Namespace, "Horizontal");
        /// <summary>
        /// TickLabelOverlapStyle also has Vertical, but under another namespace string.
        /// </summary>
        public static readonly Keyword Vertical = Keyword.Intern(Namespace, "Vertical");
    }
}
