using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks {
    /// <summary>
    /// ordered list of block definitions of one report, which writes and reads itself
    /// as one object together with its blocks.
    /// </summary>
    public interface IBlockDefinitions<TEnum> : IList<IBlockDefinition<TEnum>>, IWritable, ILegacyFormatReadable where TEnum : struct, IConvertible, IComparable, IFormattable {
    }
}
