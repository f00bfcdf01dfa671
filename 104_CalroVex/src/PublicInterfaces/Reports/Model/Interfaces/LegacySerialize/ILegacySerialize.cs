/*
 * Defines legacy-format saving and loading of report content. Serialize returns content bytes with
 * two block definition lists. Deserialize takes bytes with a block definition list and a block
 * load delegate, and isTemplate defaults to false.
 */
using System;
using System.Collections.Generic;
using CalroVex.PublicInterfaces.Reports.Model.Delegates;
using CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.LegacySerialize
{
    public interface ILegacySerialize<TEnum, S>
        where TEnum: struct, IComparable, IFormattable, IConvertible
        where S: struct, IComparable, IFormattable, IConvertible
    {
        ISerializedContent<TEnum, S> Serialize();

        void Deserialize(byte[] data, IList<IBlockDefinition<TEnum>> blocks, 
            BlockLoadDelegate<TEnum> blockLoadDelegate, bool isTemplate = false);
    }
}
