/*
 * Serializer over two enum types: TEnum for application blocks and S for special blocks.
 */
using System;
using CalroVex.Common.PublicInterfaces.Reports.Model.Delegates;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.LegacySerialize
{
    public interface ILegacySerialize<TEnum, S> where TEnum : struct, IConvertible, IComparable, IFormattable
                                                where S : struct, IConvertible, IComparable, IFormattable
    {
        /// <summary>
        /// Returns the content split into text-control bytes plus both block sets, not a single
        /// byte array.
        /// </summary>
        ISerializedContent<TEnum, S> Serialize();
        /// <summary>
        /// isTemplate defaults to false, so ordinary documents need not pass it.
        /// </summary>
        void Deserialize(byte[] data,
                         IBlockDefinitions<TEnum> blocks,
                         BlockLoadDelegate<TEnum> blockLoadDelegate,
                         bool isTemplate = false);
    }
}
