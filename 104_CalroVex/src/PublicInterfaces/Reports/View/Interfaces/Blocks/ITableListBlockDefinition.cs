/*
 * Block definition holding integer table ids that can be appended, read as a read-only list, or
 * swapped one id for another.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    public interface ITableListBlockDefinition<TEnum> : IBlockBaseDefinition<TEnum> where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        void Add(int tableId);
        IReadOnlyList<int> GetTableIds();
        void ReplaceTableId(int oldTableId, int newTableId);
    }
}
