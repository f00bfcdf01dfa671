/*
 * Serialized report split into text-control bytes and two block-definition sets.
 */
using System;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.LegacySerialize
{
    public interface ISerializedContent<TEnum, S> where TEnum : struct, IConvertible, IComparable, IFormattable
                                                  where S : struct, IConvertible, IComparable, IFormattable
    {
        /// <summary>
        /// contains serialization from rtb
        /// </summary>
        byte[] SerializedTextControlContent { get; set; }
        /// <summary>
        /// Blocks keyed by the application's TEnum element types.
        /// </summary>
        IBlockDefinitions<TEnum> AppBlocks { get; }
        /// <summary>
        /// Blocks keyed by the separate S enum, kept apart from application blocks.
        /// </summary>
        IBlockDefinitions<S> SpecialBlocks { get; }
    }
}
