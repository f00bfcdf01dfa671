using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    /// <summary>
    /// The geometry manager's list, selection, most-recently-used list and active-geometry
    /// operations, together with events raised when they change.
    /// </summary>
    public interface IGeometryManagerExtended : IGeometryManager, ICmdConsumer
    {
        event EventHandler CalibratingChanged;
        event EventHandler SelectionCleared;
        event EventHandler Reloaded;

        /// <summary>
        /// Gets or sets lastGeometryFileName.
        /// </summary>
        string LastGeometryFileName { get; set; }

        /// <summary>
        /// Method to determine whether the selected geometry can be viewed in the view
        /// </summary>
        /// <param name="isActiveGeometrySelected"></param>
        /// <returns></returns>
        bool GetCanViewSelectedGeometry(bool isActiveGeometrySelected);

        /// <summary>
        /// Method to determine whether new geometry can be created
        /// </summary>
        /// <returns></returns>
        bool GetCanCreateNewGeometry();

        /// <summary>
        /// Removes the given document from the RSI-Rheology geometry list.
        /// </summary>
        /// <param name="document">geometry, including geom file name</param>
        void DeleteGeometry(IGeometryDoc document);

        /// <summary>
        /// Gets the geom factory (internally uses SingletonCreator&lt;T&gt;.Instance)
        /// </summary>
        IGeometryFactory GeometryFactory { get; }

        /// <summary>
        /// Gets the mru list of geometry names
        /// </summary>
        MRUListNameOnly RecentList { get; }

        /// <summary>
        /// Return the index of the specified geom in the geom list.
        /// </summary>
        /// <param name="document">geometry</param>
        /// <returns>-1 if not found, else the index</returns>
        int FindGeometryDocIndex(IGeometryDoc document);

        /// <summary>
        /// Works like FindGeometryDocIndex but takes a geometry instead of its document.
        /// </summary>
        int FindGeometryIndex(IGeometry geometry);

        /// <summary>
        /// Uses the container of saved geometry document to find the document given the filename.
        /// </summary>
        /// <param name="fileName">The filename.</param>
        /// <returns>If a matching document is found then it is returned else null</returns>
        IGeometryDoc FindGeometryDoc(string fileName);

        /// <summary>
        /// Returns if the active geometry is calibrating or not
        /// </summary>
        bool IsActiveGeometryCalibrating { get; }

        /// <summary>
        /// Determines if the manager selection can be changed.
        /// </summary>
        bool CanSelectGeometry { get; }

        /// <summary>
        /// Sets given geometry as the selected geometry.
        /// </summary>
        /// <param name="geometry">IGeometry.</param>
        void SelectGeometry(IGeometry geometry);

        /// <summary>
        /// Sets given geometry as the selected geometry.
        /// </summary>
        /// <param name="fileName">Name & path of the geometry file</param>
        void SelectGeometry(string fileName);

        /// <summary>
        /// Makes geometry at specified index the active geometry.
        /// </summary>
        /// <param name="index">Index in the mru list of the selected geometry.</param>
        void MakeActiveGeometry(int index);

        /// <summary>
        /// The passive view used to create and select geometries.
        /// </summary>
        IGeometryManagerView GeometryManagerView { get; set; }
    }
}
