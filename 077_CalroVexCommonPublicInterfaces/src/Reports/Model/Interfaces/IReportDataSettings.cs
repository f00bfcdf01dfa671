using System;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

#pragma warning disable 618

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces {
    /// <summary>
    /// interface to define the LoadBlocks event args
    /// </summary>
    [Obsolete("DEPRECATED: USE BlocksLoadDelegate instead!")]
    public interface IReportDataSettings<TEnum> where TEnum : struct, IConvertible, IComparable, IFormattable {
        /// <summary>
        /// IBlockDefinitions object to be used to provide the definition of the blocks to be provided.
        /// </summary>
        IBlockDefinitions<TEnum> Blocks { get; set; }
    }
}

#pragma warning restore 618
