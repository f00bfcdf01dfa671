/*
 * Defines a tabular report source with named columns, row and column counts, and cell text by row
 * and column. It also carries flags for the header and the title. The settable StartRow, EndRow
 * and ViewSettings correspond to members of ITableBlockDefinition and IBlockDefinition, alongside
 * a settable auto-size flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.PublicInterfaces.Reports.Model.Enums;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters
{
    public interface ITableAdapter<TEnum> : IReportAdapter, INotifyPropertyChanged where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        Guid AdditionalId { get; }
        int OptionalIndex { get; }

        TEnum ElementType { get; }

        TEnum ParentElementType { get; }

        string Name { get; }
        int NumRows { get; }
        int NumColumns { get; }

        IList<string> ColumnNames { get; }

        string Cell(int row, int column);

        bool IncludeTableHeader { get; }
        bool IncludeTitle { get; }


        int StartRow { get; set; }
        int EndRow { get; set; }

        object ViewSettings { get; set; }
        bool RequiresAutoSize { get; set; }

    }
}
