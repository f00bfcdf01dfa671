using System;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Delegates
{
    /// <summary>
    /// delegate for the LoadBlocksEvent
    /// </summary>
    /// <param name="blocks"> The IBlockDefinitions object will provide the set of blocks to be loaded (ADD ONLY).</param>
    public delegate void BlockLoadDelegate<TEnum>(IBlockDefinitions<TEnum> blocks) where TEnum : struct, IConvertible, IComparable, IFormattable;
}
