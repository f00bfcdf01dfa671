using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Legend
{
    /// <summary>
    /// Constants of the legend's serialization.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The formats the legend content fields are written to: every format.
        /// </summary>
        public const TargetFormatFlags PersistFields = TargetFormatFlags.All;
    }
}
