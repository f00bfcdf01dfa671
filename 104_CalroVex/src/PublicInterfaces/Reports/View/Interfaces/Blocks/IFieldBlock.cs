/*
 * Binds a field block definition to the field adapter it is sourced from, settable as Source.
 */
using System;
using CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    public interface IFieldBlock<TEnum> : IFieldBlockDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        IFieldAdapter<TEnum> Source { get; set; }
    }
}
