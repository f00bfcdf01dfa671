using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks {
    /// <summary>
    /// interface for a block that is only a graph.
    /// </summary>
    public interface IGraphBlock<TEnum> : IGraphBlockDefinition<TEnum> where TEnum : struct, System.IConvertible, System.IComparable, System.IFormattable {
        /// <summary>
        /// update block - references the adapter to use to update the block.
        /// </summary>
        IGraphAdapter<TEnum> Source { get; set; }

        /// <summary>
        /// flag to indicate all twins need to be synced
        /// </summary>
        bool SyncRequired { get; }
    }
}
