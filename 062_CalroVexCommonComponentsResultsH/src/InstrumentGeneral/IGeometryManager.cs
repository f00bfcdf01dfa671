using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// The indexer takes a position from 0 to Count - 1. SelectedGeometry follows
    /// SelectedGeometryDoc.
    /// </summary>
    public interface IGeometryManager : ICmdConsumer
    {
        /// <summary>
        /// Listeners to these events are told when the geometry list or the selected geometry
        /// changes.
        /// </summary>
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

        /// <summary>
        /// One overload adds a document already in memory; the other loads a document from a file
        /// name.
        /// </summary>
        void AddGeometry(IGeometryDoc document);
        void AddGeometry(string fileName);
        IGeometryDoc[] GetGeometries();
        /// <summary>
        /// FindGeometry looks up one document by Guid. FindGeometries returns an array, because
        /// several documents can share a serial number.
        /// </summary>
        IGeometryDoc FindGeometry(Guid id);
        IGeometryDoc[] FindGeometries(long serialNumber);
        /// <summary>
        /// The caller supplies the Guid, so it decides the new document's identity.
        /// </summary>
        IGeometryDoc CreateNewDocument(IGeometry geometry, Guid id);
        IGeometryDoc NewGeometry();
        IGeometryDoc NewGeometry(IWin32Window parentForm);
        /// <summary>
        /// The serial-number overload lets the new geometry start from a coded serial number; see
        /// DecodeGeomSerialNumber.
        /// </summary>
        IGeometryDoc NewGeometry(long serialNumber, IWin32Window parentForm, string title);
        /// <summary>
        /// flags is a plain int, and its bits are not defined here.
        /// </summary>
        void SelectGeometryDoc(IGeometryDoc document, int flags);
        void Reload();
        string PromptSelectOrCreateGeometry { get; }
        /// <summary>
        /// An external geometry is loaded from a file. ClearExternalGeometry reports with a bool
        /// whether one was cleared.
        /// </summary>
        IGeometryDoc LoadExternalGeometry(string fileName);
        bool ClearExternalGeometry();

        /// <summary>
        /// Decodes a serial number into a coding entry. The entry can feed
        /// IGeometryPageAutoFill.AutoFill.
        /// </summary>
        GeometryCodingEntry DecodeGeomSerialNumber(long serialNumber);

        /// <summary>
        /// Gets the geometry list information given the INSTRUMENT ACCESS and whether to get All geometries or just the currently AVAILABLE geometries
        /// </summary>
        /// <param name="allOrAvailable">All or just the available geometries</param>
        /// <returns></returns>
        IReadOnlyCollection<AvailableGeometry> GetAvailableGeometries(GeometryListType allOrAvailable);

        /// <summary>
        /// Provides information about what geometry parameters are currently valid for the current INSTRUMENT ACCESS.
        /// </summary>
        /// <param name="type">The geometry type to get parameters for.</param>
        /// <param name="exportModes">Parameter information for export or scalars or both</param>
        /// <param name="dataExportFieldByScalarIdByBucketIdContainer">Data export specific parameter names that take into account the varying 
        /// available geometry dims for each geometry type. It being provided follows the use of the mergerScalars bool of the base method.</param>
        IParameterInformationList GetAvailableGeometryParameters(
            GeometryType type,
            ParameterInformationExportMode exportModes,
            CalroVex.Common.General.DataExport.IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer);

        /// <summary>
        /// Returns the list of numeric geometry dimension parameters available for the current instrument access
        /// </summary>
        /// <param name="type">The geometry type to get parameters for.</param>
        /// <param name="exportModes">Parameter information for export or scalars or both</param>
        /// <returns></returns>
        IParameterInformationList GetAvailableNumericGeometryDimensionParameters(GeometryType type, ParameterInformationExportMode exportModes);

        /// <summary>
        /// Get value as text for speicifc geometry and parameter, using the exact displayed text, and the instrument
        /// default preferences.
        /// </summary>
        string GetGeometryParameterValueText(IGeometry geometry, Guid parameterId);

        /// <summary>
        /// Sets the value of a geometry dimension for the specified geometry and parameter id. The parameter id determines whether the
        /// parameter is a dimension or a factor.
        /// </summary>
        void SetGeometryParameterValue(IGeometry geometry, Guid parameterId, double value);
    }
}
