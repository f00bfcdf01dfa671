namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    using System;
    using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;

    /// <summary>
    /// A block definition containing a list of tables.
    /// </summary>
    /// <typeparam name="TEnum">The type of table ID enumerator.</typeparam>
    public interface ITableListBlock<TEnum> : ITableListBlockDefinition<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Gets or sets the source table collection adapter.
        /// </summary>
        /// <value>The source.</value>
        ITableCollectionAdapter<TEnum> Source { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [content needs changing].
        /// </summary>
        /// <value><c>true</c> if [content needs changing]; otherwise, <c>false</c>.</value>
        bool ContentNeedsChanging { get; set; }
    }
}
