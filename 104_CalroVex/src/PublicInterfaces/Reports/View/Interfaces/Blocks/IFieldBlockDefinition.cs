/*
 * Field block definition that adds a value index and value id, matching the same members on
 * IFieldAdapter.
 */
using System;
using CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    public interface IFieldBlockDefinition<TEnum> : IBlockBaseDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        long ValueIndex { get; set; }

        Guid ValueId { get; set; }
    }
}
