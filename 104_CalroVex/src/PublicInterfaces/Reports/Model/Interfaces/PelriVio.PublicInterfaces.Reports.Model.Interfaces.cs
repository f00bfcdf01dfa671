using System;
using System.IO;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Reports.Model.Delegates;
using CalroVex.PublicInterfaces.Reports.Model.Enums;
using CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.PublicInterfaces.Reports.Model.Interfaces.Graph;
using CalroVex.PublicInterfaces.Utils.Interfaces;
using CalroVex.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces
{
    /// <summary>
    /// Supports events relating to context menu operations
    /// </summary>
    public interface IContextMenuEvents
    {
        /// <summary>
        /// Raised before the Context Menu is shown so that state such as Enabled and Visible may be set. 
        /// Use the Request value as the Tag to determine the context. As of this writing RTF and Document are the only possible values.
        /// </summary>
        event EventHandler<IRequest<string>> Request;

        /// <summary>
        /// Raised when a command subtag is executed. Use the data value to identify the subtag e.g. Report.ContextMenu.Document.Copy.Command in the View application config file
        /// corresponds to a data value of "Report.ContextMenu.Document.Copy".
        /// </summary>
        event EventHandler<string> Command;
    }

    /// <summary>
    /// An interface that defines the create function.
    /// </summary>
    /// <typeparam name="TEnum">Enumeration Ids</typeparam>
    public interface ICreator<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Creates a table.
        /// </summary>
        /// <param name="adapter">The table context.</param>
        /// <param name="doPrompt">TRUE indicates the UI shall prompt for the creation parameters, FALSE indicates it will create the table and populate all rows with no prompting.</param>
        void Create(ITableAdapter<TEnum> adapter, bool doPrompt = false);

        /// <summary>
        /// Create a field.
        /// </summary>
        /// <param name="adapter">The field context.</param>
        void Create(IFieldAdapter<TEnum> adapter);

        /// <summary>
        /// Create a graph as an image.
        /// </summary>
        /// <param name="adapter">The image context.</param>
        void Create(IGraphAdapter<TEnum> adapter);

        /// <summary>
        /// Creates a table collection.
        /// </summary>
        /// <param name="adapter">The newtable context.</param>
        void Create(ITableCollectionAdapter<TEnum> adapter);

        /// <summary>
        /// Block-based overloads that match the adapter-based ones above.
        /// </summary>
        void Create(IBlock<TEnum> block);
        void Create(IFieldBlock<TEnum> block);
        void Create(IGraphBlock<TEnum> block);
        void Create(ITableListBlock<TEnum> block);
    }

    /// <summary>
    /// An interface that defines the type inserted//created into the report.
    /// </summary>
    [Obsolete("DEPRECATED: USE BlocksLoadDelegate instead!")]
    public interface IReportDataSettings<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Gets or sets the blocks.
        /// </summary>
        /// <value>The blocks.</value>
        System.Collections.Generic.IList<IBlockDefinition<TEnum>> Blocks { get; set; }
    }

    /// <summary>
    /// An interface that defines the interface used by the view to operate on the Document.
    /// </summary>
    /// <typeparam name="TEnum">Enumeration Ids</typeparam>
    public interface IReportDocument2<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Gets the is dirty.
        /// </summary>
        /// <value>The is dirty.</value>
        INotifyingAccessor<bool> IsDirty { get; }

        /// <summary>
        /// Gets or sets the path of the document.
        /// </summary>
        /// <value>The path.</value>
        string Path { get; set; }

        /// <summary>
        /// Gets the creator.
        /// </summary>
        /// <value>The creator.</value>
        ICreator<TEnum> Creator { get; }

        /// <summary>
        /// Gets the remover.
        /// </summary>
        /// <value>The remover.</value>
        IRemovable<Guid> Remover { get; }

        /// <summary>
        /// Gets the exporter.
        /// </summary>
        /// <value>The exporter.</value>
        IExportable<ExportType> Exporter { get; }

        /// <summary>
        /// Gets the serializer.
        /// </summary>
        ISerialize<TEnum> Serializer { get; }

        /// <summary>
        /// Prefer PrinterEx.GetPrintDocument, and cast the result to a PrintDocument.
        /// </summary>
        IPrintableEx PrinterEx { get; }
        /// <summary>
        /// Gets the undo stack.
        /// </summary>
        IClearable UndoStack { get; }

        /// <summary>
        /// Gets the idle handler.
        /// </summary>
        IOperator IdleHandler { get; }
        
        /// <summary>
        /// Gets the drag drop events.
        /// </summary>
        IGenericDragDrop<object> DragDropEvents { get; }

        /// <summary>
        /// Gets the graph events.
        /// </summary>
        IGraphEvents<TEnum> GraphEvents { get; }

        /// <summary>
        /// Gets the provider for context menu operations.
        /// </summary>
        IContextMenuEvents ContextMenuEvents { get; }
    }

    /// <summary>
    /// Differs from IReportDocument2 in IsDirty, which here is a plain bool with no change
    /// notification, and in the obsolete Printer.
    /// </summary>
    [Obsolete("IReportDocument is deprecated, please use IReportDocument2 instead.")]
    public interface IReportDocument<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        [Obsolete("IsDirty property is deprecated, please use IReportDocument2.IsDirty instead.")]
        bool IsDirty { get; set; }

        /// <summary>
        /// Gets or sets the path of the document.
        /// </summary>
        /// <value>The path.</value>
        string Path { get; set; }

        /// <summary>
        /// Gets the creator.
        /// </summary>
        /// <value>The creator.</value>
        ICreator<TEnum> Creator { get; }

        /// <summary>
        /// Gets the remover.
        /// </summary>
        /// <value>The remover.</value>
        IRemovable<Guid> Remover { get; }

        /// <summary>
        /// Gets the exporter.
        /// </summary>
        /// <value>The exporter.</value>
        IExportable<ExportType> Exporter { get; }

        /// <summary>
        /// Gets the serializer.
        /// </summary>
        ISerialize<TEnum> Serializer { get; }

        /// <summary>
        /// Gets the printer.
        /// </summary>
        [Obsolete("Printer property is deprecated, please use PrinterEx instead.")]
        IPrintable Printer { get; }

        /// <summary>
        /// Prefer this over the obsolete Printer property.
        /// </summary>
        IPrintableEx PrinterEx { get; }
        /// <summary>
        /// Gets the undo stack.
        /// </summary>
        IClearable UndoStack { get; }

        /// <summary>
        /// Gets the idle handler.
        /// </summary>
        IOperator IdleHandler { get; }
        
        /// <summary>
        /// Gets the drag drop events.
        /// </summary>
        IGenericDragDrop<object> DragDropEvents { get; }

        /// <summary>
        /// Gets the graph events.
        /// </summary>
        IGraphEvents<TEnum> GraphEvents { get; }

        /// <summary>
        /// Gets the provider for context menu operations.
        /// </summary>
        IContextMenuEvents ContextMenuEvents { get; }
    }

    /// <summary>
    /// An interface that defines the serialization and deserialization of a report document.
    /// </summary>
    /// <typeparam name="TEnum">Enumeration Ids</typeparam>
    public interface ISerialize<TEnum>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Serializes the object as an array of bytes.
        /// </summary>
        /// <returns>A byte array.</returns>
        byte[] Serialize();

        /// <summary>
        /// Deserializes byte data into an object.
        /// </summary>
        /// <param name="data">The byte data.</param>
        /// <param name="blockLoadDelegate">Delegate invoked to fill blocks data.</param>
        void Deserialize(byte[] data, BlockLoadDelegate<TEnum> blockLoadDelegate);

        /// <summary>
        /// Deserializes byte data into an object.
        /// </summary>
        /// <param name="data">The byte data.</param>
        /// <param name="loadBlocksDelegate">Delegate invoked to fill blocks data.</param>
        [Obsolete("DEPRECATED: USE BlockLoadDelegate instead!")]
        void Deserialize(byte[] data, LoadBlocksDelegate<TEnum> loadBlocksDelegate);
    }

    /// <summary>
    /// An interface that provides object view settings.
    /// </summary>
    public interface IViewSettingsProvider
    {
        /// <summary>
        /// Requests the view settings based on an object type id.
        /// </summary>
        /// <param name="objectTypeId">The object type id.</param>
        /// <returns>the settings object</returns>
        object RequestViewSettings(short objectTypeId);
    }
}
