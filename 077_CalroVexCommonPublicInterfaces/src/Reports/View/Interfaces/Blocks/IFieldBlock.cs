using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks {
    /// <summary>
    /// interface for a block, which is always a field.
    /// </summary>
    public interface IFieldBlock<TEnum> : IFieldBlockDefinition<TEnum> where TEnum : struct, System.IConvertible, System.IComparable, System.IFormattable {
        /// <summary>
        /// data source for updates. This cast is not type specific, so the implementer
        /// must be properly configured as is the case with all blocks, the block creator 
        /// must match the provider.
        /// </summary>
        IFieldAdapter<TEnum> Source { get; set; }
    }
}
