/*
 * Table list block bound to a table collection adapter, with a settable flag marking that its
 * contents need changing.
 */
using System;
using CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    public interface ITableListBlock<TEnum> : ITableListBlockDefinition<TEnum> where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        ITableCollectionAdapter<TEnum> Source { get; set; }
        bool ContentNeedsChanging { get; set; }
    }
}
