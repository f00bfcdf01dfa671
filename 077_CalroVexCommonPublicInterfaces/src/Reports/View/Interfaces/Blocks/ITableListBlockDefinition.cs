namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    using System;
    using System.Collections.Generic;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

    /// <summary>
    /// A definition of a block containing list of tables.
    /// </summary>
    /// <typeparam name="TEnum">The type of the enumeration.</typeparam>
    public interface ITableListBlockDefinition<TEnum> : IBlockBaseDefinition<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Adds the specified table identifier into list.
        /// </summary>
        /// <param name="tableId">The table identifier.</param>
        void Add(int tableId);

        /// <summary>
        /// Gets all table IDs contained in this list block.
        /// </summary>
        /// <returns>Collection of table IDs.</returns>
        IReadOnlyList<int> GetTableIds();

        /// <summary>
        /// Replaces one table ID for another.
        /// </summary>
        /// <param name="oldTableId">The old table identifier.</param>
        /// <param name="newTableId">The new table identifier.</param>
        void ReplaceTableId(int oldTableId, int newTableId);
    }
}
