/*
 * Turns a report into bytes and rebuilds it from them; on load the caller's delegate is handed
 * block definitions to add to.
 */
using System;
using CalroVex.Common.PublicInterfaces.Reports.Model.Delegates;

#pragma warning disable 618

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces {
    public interface ISerialize<TEnum> where TEnum : struct, IConvertible, IComparable, IFormattable {
        byte[] Serialize();

        void Deserialize(byte[] data, BlockLoadDelegate<TEnum> blockLoadDelegate);

        [Obsolete("DEPRECATED: USE BlockLoadDelegate instead!")]
        void Deserialize(byte[] data, LoadBlocksDelegate<TEnum> loadBlocksDelegate);
    }
}

#pragma warning restore 618
