using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Delegates;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces {
    /// <summary>
    /// Defines a complete report document.
    /// a report generator doesn't have to understand the ID, it will be used
    /// as a token for the tree element, but we need something there
    /// </summary>
    public interface IReportDocument2<TEnum> where TEnum : struct, IConvertible, IComparable, IFormattable {
        /// <summary>
        /// indication that a report hasn't been saved since the last change.
        /// This property is an accessor and may be modified by any part of the
        /// code, though changes will, of course, be reflected in the report
        /// dirty indication the user has.
        /// </summary>
        INotifyingAccessor<bool> IsDirty { get; }

        /// <summary>
        /// path for load/save
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// methods for creating new blocks or tables
        /// </summary>
        ICreator<TEnum> Creator { get; }

        /// <summary>
        /// methods for removing named tables
        /// </summary>
        IRemovable<Guid> Remover { get; }

        /// <summary>
        /// method for exporting
        /// </summary>
        IExportable<ExportType> Exporter { get; }

        /// <summary>
        /// collection of serialize methods.
        /// </summary>
        ISerialize<TEnum> Serializer { get; }

        /// <summary>
        /// The only printing member here; the older Printer property was not carried over.
        /// </summary>
        IPrintableEx PrinterEx { get; }

        /// <summary>
        /// method for clearing the undo stack
        /// </summary>
        IClearable UndoStack { get; }

        /// <summary>
        /// object for performing idle operations
        /// </summary>
        IOperator IdleHandler { get; }

        /// <summary>
        /// provides generic drag drop events that don't lend themselves to transfer of data.
        /// </summary>
        IGenericDragDrop<object> DragDropEvents { get; }

        /// <summary>
        /// events specific to a graph object in the report
        /// </summary>
        IGraphEvents<TEnum> GraphEvents { get; }

        /// <summary>
        /// exposing events that allow other parts of the app to interact with the context menu before show, and add commands when clicked.
        /// </summary>
        IContextMenuEvents ContextMenuEvents { get; }
    }
}
