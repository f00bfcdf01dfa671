using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters {
    /// <summary>
    /// This interface defines the adapter generically
    /// </summary>
    public interface ITableAdapter<TEnum> : INotifyPropertyChanged, IReportAdapter
    where TEnum : struct, IConvertible, IComparable, IFormattable {
        /// <summary>
        /// a unique data id for a block within a view.
        /// this constrains the application to only one table
        /// for each id within a view. You can have the same id
        /// in different views, but not within the same view.
        /// </summary>
        Guid AdditionalId { get; }

        /// <summary>
        /// Optional index to be used in the event of different
        /// data types having the same id. (Which will exist for sure)
        /// </summary>
        int OptionalIndex { get; }

        /// <summary>
        /// define the client type associated with this adapter
        /// </summary>
        TEnum ElementType { get; }

        /// <summary>
        /// element type of the owner of the table.
        /// </summary>
        TEnum ParentElementType { get; }

        /// <summary>
        /// table name, this name might be localized, in an application with various
        /// languages the method of determining the element type may be chosen for
        /// best user interface. (i.e. the calibration table for analyte a versus
        /// the calibration table for analyte b.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// number of rows in the table.
        /// </summary>
        int NumRows { get; }

        /// <summary>
        /// number of columns in the table.
        /// </summary>
        int NumColumns { get; }

        /// <summary>
        /// list of column names the adapter might provide them for easier
        /// assignment of columns by the client.
        /// this collection is read-only, because the client doesn't
        /// define the column names.
        /// </summary>
        IList<string> ColumnNames { get; }

        /// <summary>
        /// return the actual cell value for a particular row and column
        /// </summary>
        string Cell(int row, int column);

        /// <summary>
        /// does the table have a table header
        /// </summary>
        bool IncludeTableHeader { get; }

        /// <summary>
        /// does the table have a table title.
        /// </summary>
        bool IncludeTitle { get; }

        /// <summary>
        /// start row
        /// </summary>
        int StartRow { get; set; }

        /// <summary>
        /// end row, if -1 show all rows.
        /// </summary>
        int EndRow { get; set; }

        /// <summary>
        /// view settings object, bridge to the app for table settings specific
        /// to the view.
        /// </summary>
        object ViewSettings { get; set; }

        /// <summary>
        /// flag that is returned to the report letting it know if the table
        /// requires autosizing or not. The client is responsible for defining
        /// this state. If this is not appropriate for the client, then the client
        /// must always return true.
        /// </summary>
        bool RequiresAutoSize { get; set; }
    }
}
