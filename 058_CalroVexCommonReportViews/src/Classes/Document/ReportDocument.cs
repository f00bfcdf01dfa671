/*
 * Assembles a report document from services resolved out of the Unity container and exposes them
 * through IReportDocument2. The class holds no document logic of its own: IsDirty comes from the
 * shared report context and Path reads and writes through a string accessor. Because every service
 * is resolved in the constructor, any failure to resolve a registration surfaces from construction
 * rather than on first use.
 */
using System;
using Unity;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;

namespace CalroVex.Common.ReportViews.Classes.Document {
   internal class ReportDocument<TEnum,S> : IReportDocument2<TEnum> where TEnum: struct, IComparable, IFormattable, IConvertible where S: struct, IComparable, IFormattable, IConvertible {
      #region Private Properties
      private IUnityContainer Container { get; }
      private IAccessor<string> PathAccessor { get; }
      private IReportContext<TEnum,S> ReportContext { get; }
      #endregion
      #region Constructor

      public ReportDocument(IUnityContainer container) {
         // A null container throws before any service is resolved.
         Container = container ?? throw new ArgumentNullException();

         Creator = Container.Resolve<ICreator<TEnum>>();
         Remover = Container.Resolve<IRemovable<Guid>>();
         Serializer = Container.Resolve<ISerialize<TEnum>>();
         PrinterEx = Container.Resolve<IPrintableEx>();
         Exporter = Container.Resolve<IExportable<ExportType>>();
         PathAccessor = Container.Resolve<IAccessor<string>>();
         UndoStack = Container.Resolve<IClearable>();
         IdleHandler = Container.Resolve<IOperator>();
         DragDropEvents = Container.Resolve<IGenericDragDrop<object>>();
         GraphEvents = Container.Resolve<IGraphEvents<TEnum>>();
         ContextMenuEvents = Container.Resolve<IContextMenuEvents>();
         ReportContext = Container.Resolve<IReportContext<TEnum,S>>();
      }
      #endregion
      #region Interface Implementations
      /// <summary>
      /// Exposes the report context's accessor rather than a copy, so subscribers observe the same
      /// dirty state the context changes.
      /// </summary>
      public INotifyingAccessor<bool> IsDirty => ReportContext.IsDirty;
      /// <summary>
      /// No local storage: the value lives entirely in the resolved accessor.
      /// </summary>
      public string Path {
         get => PathAccessor.Value;
         set => PathAccessor.Value = value;
      }
      public ISerialize<TEnum> Serializer { get; }
      public IExportable<ExportType> Exporter { get; }
      public IPrintableEx PrinterEx { get; }
      public ICreator<TEnum> Creator { get; }
      public IRemovable<Guid> Remover { get; }
      public IClearable UndoStack { get; }
      public IOperator IdleHandler { get; }
      public IGenericDragDrop<object> DragDropEvents { get; }
      public IGraphEvents<TEnum> GraphEvents { get; }
      public IContextMenuEvents ContextMenuEvents { get; }
      #endregion

   }
}
