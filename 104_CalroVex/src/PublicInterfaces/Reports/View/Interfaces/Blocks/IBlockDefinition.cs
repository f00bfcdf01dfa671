/*
 * Defines the stored description of a report block: ids linking it to a view and element, a text
 * sub-range, an integer id, a read-only object type id and view settings. IBlock builds on the
 * table block definition, adding a table adapter source, defined columns and a flag for changed
 * columns.
 */
using System;
using System.Collections.Generic;
using CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks
{
    public interface IBlockDefinition<TEnum> where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        int TextPartIndex {get;set;}

        Guid ViewId { get; set; }
        Guid AdditionalId { get; set; }
        int OptionalIndex { get; set; }
        TEnum ElementType { get; set; }

        TEnum ParentElementType { get; set; }

        int SubTextStart { get; set; }
        int SubTextLength { get; set; }

        int Id { get; set; }

        short ObjectTypeId { get; }

        object ViewSettings { get; set; }

    }

    public interface IBlock<TEnum> : ITableBlockDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        ITableAdapter<TEnum> Source { get; set; }

        IList<string> DefinedColumns { get; set; }

        bool ColumnsNeedChanging { get; set; }
    }
}
