using System;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.Utils
{
    /// <summary>
    /// Kinds of change a document reports. The values follow declaration order, so append new
    /// members at the end.
    /// </summary>
    public enum AppDocEventType
    {
        DisplayFileNameChanged, DirtyStateChanged, ImageChanged, ViewAdded, ViewRemoved, AllViewsRemoved, AllViewsButOneRemoved, ActiveViewChanged,
        GraphDataChanged, GraphVariablesChanged
    }

    /// <summary>
    /// Full document contract, made by joining the main part and the extended part.
    /// </summary>
    public interface IAppDoc : IAppDocMain, IAppDocEx
    {
    }

    /// <summary>
    /// This interface is a copy/paste replacement for the SGDocHD C++ interface that currently exists.  This will hopefully be tightened down and cleaned out
    /// but is maintained in this state to avoid breaking other Applications
    /// C# Doc object from which Trios docs are derived.
    /// </summary>
    public interface IAppDocEx : IViewableDoc, ICmdConsumer, IUndoableDoc, IDirty, ITransactionable, IAppViewFactory
    {
        /// <summary>
        /// Type is an int, not DocumentType, so compare it with care.
        /// </summary>
        int Type { get; }
        /// <summary>
        /// Must not contain colons, as the trailing comment requires. Compare it with the
        /// DocumentContext constants.
        /// </summary>
        string Context { get; }                                 // No colons
        bool Valid { get; set; }
        /// <summary>
        /// The overload below picks a short or a long form.
        /// </summary>
        string DisplayFileName();

        /// <summary>
        /// Will return just the filename without the path if "Short"
        /// and the full path and file name if "Long".
        /// </summary>
        /// <returns>A string representing the file name for display.</returns>
        string DisplayFileName( DisplayFileNameType type );

        /// <summary>
        /// When true, a plain Save cannot reuse the current name, and a name has to be supplied,
        /// for example through SaveAsFileName.
        /// </summary>
        bool MustSaveAs { get; set; }                          // Set to true for unsaved and logged files
        string SaveAsFileName { get; }
        /// <summary>
        /// Builds a name for a new file in the given folder. The one-argument overload leaves out
        /// the extension.
        /// </summary>
        string NewFileName(string directoryName, string fileExtension);
        string NewFileName(string directoryName);
        Image Image16 { get; }

        // --- virtual command methods and properties ---
        bool Save(object o = null);

        // SaveAs() deprecated - replaced by SaveAs(string filename)
        bool SaveAs(string filename, object o = null);
        /// <summary>
        /// Text to show before saving.
        /// </summary>
        string GetPromptBeforeSave();
        /// <summary>
        /// Loads from the document's current name. The overload with a file name loads from the
        /// given file. Both write problems to the log.
        /// </summary>
        bool Load(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log); // --- Load without the filename
        bool Load(string filename, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log);    // --- Load with the filename 
        bool Close();
        /// <summary>
        /// Passes a selection change on to the document's views.
        /// </summary>
        void NotifyViewsSelectionChange(System.Collections.ArrayList selection);

        string DefaultFileExtension { get; }
        /// <summary>
        /// Raised while a load is in progress so the UI can show progress.
        /// </summary>
        event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        /// <summary>
        /// Gets the events container associated with this object.  Component based
        /// events should be managed via this object.  Event handlers of a class can
        /// no longer be managed directly.
        /// This will always be non-null.
        /// </summary>
        TransactedEventsManager Events { get; }

        /// <summary>
        /// Drag and drop is routed through the document along with the view that received it.
        /// </summary>
        void OnDragEnter(IAppView view, object sender, System.Windows.Forms.DragEventArgs e);
        void OnDragDrop(IAppView view, object sender, System.Windows.Forms.DragEventArgs e);

        /// <summary>
        /// Also present on IDocTabHost. Controls whether a single tab hides its tab strip.
        /// </summary>
        bool HideSingleTab { get; set; }
        /// <summary>
        /// Settable. Also present on IAppViewSettings.
        /// </summary>
        bool IsRunning { get; set; }



    }

    /// <summary>
    /// Will return just the filename without the path if "Short"
    /// and the full path and file name if "Long".
    /// </summary>
    public enum DisplayFileNameType
    {
        /// <summary>
        /// Short is the file name alone. Long is the full path with the file name.
        /// </summary>
        Short,
        Long,
        DocsTab,
        // Members the main program's callers use.
        FileName = Short,
        FullNameWithSessionModifiedIndicator = 1001,
        FullPath = Long,
    }
}
