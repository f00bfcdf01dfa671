/*
 * Holds serialized report bytes with two block definition lists: AppBlocks typed by TEnum and
 * SpecialBlocks typed by S.
 */
using System;
using System.Collections.Generic;
using CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.LegacySerialize
{
    public interface ISerializedContent<TEnum, S> 
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where S : struct, IComparable, IFormattable, IConvertible
    {
        byte[] Content { get; set; }
        IList<IBlockDefinition<TEnum>> AppBlocks { get; }
        IList<IBlockDefinition<S>> SpecialBlocks { get; }
    }
}
