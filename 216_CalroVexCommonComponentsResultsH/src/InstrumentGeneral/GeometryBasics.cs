/*
 * Declares the contracts through which an instrument creates, describes, exports, checks and
 * manages geometries. A factory builds IGeometry objects from either a GeometryType or a short
 * object type id. Optional companion interfaces add XML export, type names for auto-fill, support
 * checks and a stored factory key. IGeometryDoc wraps one geometry and its limits as a document.
 * IGeometryManager keeps the collection of such documents and raises events when one is added,
 * removed, changed or selected.
 */
using System;
using PublicInterfaces;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using System.Windows.Forms;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using System.Security.Permissions;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Interface to provide a class for making geometry.
    /// </summary>
    public interface IGeometryFactory
    {
        bool CanShowSelectiveGeometryList { get; }

        string TypeSelectionTitle { get; }
        string TypeSelectionDescription { get; }
        
        /// <summary>
        /// The listType argument picks between GeometryListType.CurrentAvailability and
        /// GeometryListType.All, so one call serves both the filtered list and the full list.
        /// </summary>
        AvailableGeometry[] GetAvailableGeometries(GeometryListType listType);
        IGeometry Create(GeometryType type);
        IGeometry Create(short objectTypeId); // Used when there is only geometry that matches a given classID
        /// <summary>
        /// Each SupportsType overload matches a Create overload, keyed either by GeometryType or by
        /// short object type id.
        /// </summary>
        bool SupportsType(GeometryType type);
        bool SupportsType(short objectTypeId); 
    }
    /// <summary>
    /// Interface to provide a class for extending procedure behavior.
    /// </summary>
    public interface IGeometryFactoryXml
    {
        //Reutrns geometry information stuffed into a serialized class.
        object         GetEquipmentSubItem(IGeometry geometry, string schema, ProcedureType procedureType, int rampType); 
        object         GetGeometryXmlExportItem(IGeometry geometry, string schema);
        RheoML_DatasetEquipmentDMA_RVMDeformationType GetDeformationType(IGeometry geometry, ProcedureType procedureType, int rampType); // Added for DMA deformation mode
    }

    public interface IGeometryFactoryAutoFill
    {
        string GetGeometryTypeString(GeometryType geometryType);
    }

    public interface IGeometryFactoryCheck
    {
        bool CheckGeometrySupported(IGeometry geometry);
    }

    public interface IGeometryFactorySettings
    {
        string GeometryFactoryKey { get; set; }
    }

    public interface IHasGeometry
    {
        IGeometry Geometry { get; }
    }

    public interface IGeometryChangeAfterRun
    {
        void GeometryChanged(MultipleEventArgs e, IGeometry backupGeometry);
    }

    public interface IGeometryWizard
    {
        void OnStartNewGeometryWizard();
        void OnFinishNewGeometryWizard();
        void OnNextPage(IGeometryPage page);
        void OnPreviousPage(IGeometryPage page);
    }

    /// <summary>
    /// Combines the document, serialization, transaction, undo, dirty-tracking and view-factory
    /// contracts, so a geometry document can be saved, edited, undone and shown like any other
    /// application document.
    /// </summary>
    public interface IGeometryDoc : IAppDoc, IAppDocMain, ITransactionable, IVeryFastSerializable, IAppDocEx, IViewableDoc, ICmdConsumer, IUndoableDoc, IDirty, IAppViewFactory
    {
        IGeometry Geometry { get; }
        IGeneralLimits Limits { get; }
        bool IsCalibrating { get; set; }
    }

    public interface IGeometryManager : ICmdConsumer
    {
        event EventHandler<AppDocEventArgs> GeometryAdded;
        event EventHandler<AppDocEventArgs> GeometryRemoved;
        event EventHandler<AppDocEventArgs> GeometryChanged;
        event EventHandler<AppDocEventArgs> SelectedGeometryChanged;

        string UserGeometryDirectory { get; }
        IGeometryDoc SelectedGeometryDoc { get; set; }
        IGeometry SelectedGeometry { get; }
        int Count { get; }
        Panel FileListPanel { get; }
        ToolStrip ToolStrip { get; }
        bool AllowCreateNewGeometry { get; }
        IGeometryDoc this[int index] { get; }

        void AddGeometry(IGeometryDoc document);
        void AddGeometry(string fileName);
        IGeometryDoc[] GetGeometries();
        IGeometryDoc FindGeometry(Guid id);
        /// <summary>
        /// Lookup by Guid yields a single document, while lookup by serial number returns an array,
        /// which allows for more than one match.
        /// </summary>
        IGeometryDoc[] FindGeometries(long serialNumber);
        IGeometryDoc CreateNewDocument(IGeometry geometry, Guid id);
        IGeometryDoc NewGeometry();
        IGeometryDoc NewGeometry(IWin32Window parentForm);
        IGeometryDoc NewGeometry(long serialNumber, IWin32Window parentForm, string title);
        void SelectGeometryDoc(IGeometryDoc document, int flags);
        void Reload();
        string PromptSelectOrCreateGeometry { get; }
        IGeometryDoc LoadExternalGeometry(string fileName);
        bool ClearExternalGeometry();
        /// <summary>
        /// Returns a GeometryCodingEntry, the same type that IGeometryPageAutoFill.AutoFill takes,
        /// which links a decoded serial number to filling in wizard pages.
        /// </summary>
        GeometryCodingEntry DecodeGeomSerialNumber(long serialNumber);
    }
}
