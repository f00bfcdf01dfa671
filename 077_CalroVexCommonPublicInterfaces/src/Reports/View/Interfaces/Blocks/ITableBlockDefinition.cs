namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    using System;
    using System.Collections.Generic;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

    /// <summary>
    /// A block definition that contains information to print a single table.
    /// </summary>
    /// <typeparam name="TEnum">The type of the enumerator.</typeparam>
    public interface ITableBlockDefinition<TEnum> : IBlockBaseDefinition<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Gets or sets the list of columns to be printed.
        /// </summary>
        /// <value>The columns.</value>
        IList<string> Columns { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to include table header.
        /// </summary>
        /// <value><c>true</c> if include table header; otherwise, <c>false</c>.</value>
        bool IncludeTableHeader { get; set; }

        /// <summary>
        /// Gets or sets the start row of the source table for the printing block.
        /// </summary>
        /// <value>The start row.</value>
        int StartRow { get; set; }

        /// <summary>
        /// Gets or sets the last row of the source table for the printing block.
        /// </summary>
        /// <value>The end row.</value>
        int EndRow { get; set; }
    }
}
