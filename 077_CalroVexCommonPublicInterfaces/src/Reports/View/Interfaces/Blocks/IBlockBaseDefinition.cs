using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks {
    /// <summary>
    /// interface to define a block, a rectangle of text in the report... may be
    /// a table, RichTextBox, or other
    /// </summary>
    public interface IBlockBaseDefinition<TEnum> : IBlockDefinition<TEnum> where TEnum : struct, System.IConvertible, System.IComparable, System.IFormattable {
        /// <summary>
        /// returns true if the report needs updating
        /// </summary>
        bool NeedsUpdating { get; }

        /// <summary>
        /// returns true if the block is currently in the update process.
        /// </summary>
        bool InUpdate { get; set; }

        /// <summary>
        /// Indicates the report has completed to the update process.
        /// </summary>
        void UpdateComplete();
    }
}
