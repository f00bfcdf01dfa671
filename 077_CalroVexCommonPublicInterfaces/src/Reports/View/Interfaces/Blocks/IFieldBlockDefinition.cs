using System;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks {
    /// <summary>
    /// interface for a field block definition, knows about the value associated with it.
    /// </summary>
    public interface IFieldBlockDefinition<TEnum> : IBlockBaseDefinition<TEnum> where TEnum : struct, IConvertible, IComparable, IFormattable {
        /// <summary>
        /// optional index and used to distinguish between multiple values of the same type
        /// </summary>
        long ValueIndex { get; set; }

        /// <summary>
        /// Optional identifier to distinguish between multiple values of the same type
        /// </summary>
        Guid ValueId { get; set; }
    }
}
