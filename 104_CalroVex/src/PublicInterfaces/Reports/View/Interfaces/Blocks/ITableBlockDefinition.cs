/*
 * Table block definition storing the chosen column names, whether to include the header, and the
 * start and end rows.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    public interface ITableBlockDefinition<TEnum> : IBlockBaseDefinition<TEnum> where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        IList<string> Columns { get; set; }

        bool IncludeTableHeader { get; set; }
        int StartRow { get; set; }
        int EndRow { get; set; }
    }
}
