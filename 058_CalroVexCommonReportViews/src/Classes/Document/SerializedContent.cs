/*
 * Holds serialized Text Control document bytes together with two block definition sets, one typed
 * by TEnum and one by S. The byte array is publicly settable, while both block sets can only be
 * set from inside the assembly.
 */
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.LegacySerialize;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using System;


namespace CalroVex.Common.ReportViews.Classes.Document
{
    internal class SerializedContent<TEnum, S> : ISerializedContent<TEnum, S>
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where S : struct, IComparable, IFormattable, IConvertible
    {
        public Byte[] SerializedTextControlContent { get; set; }
        public IBlockDefinitions<TEnum> AppBlocks { get; internal set; }
        public IBlockDefinitions<S> SpecialBlocks { get; internal set; }

        // Constructors

        public SerializedContent() {}
    }
}
