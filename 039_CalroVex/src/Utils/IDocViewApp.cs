/*
 * Contract for the application object that holds loaded documents and their views. It adds and
 * removes documents, tracks the active, online and running ones, loads and saves files, and raises
 * events as documents change. Loading comes in one form that returns nothing and synchronous forms
 * that return the loaded IAppDoc objects.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.Utils
{
    /// <summary>
    /// Defines the document/view application that manages the loaded documents and their views.
    /// </summary>
    public interface IDocViewApp
    {
        void Add(IAppDoc appDocument);
        void Remove(IAppDoc appDocument);
        IAppDoc ActiveDoc { get; set; }
        IAppView ActiveView { get; }
        IAppDoc OnlineDoc { get; set; }
        IAppDoc RunningDoc { get; set; }
        bool IgnoreDocChange { get; }
        object AppNavigationBar { get; }
        event EventHandler<DocumentEventArgs> ActiveDocumentChanged;
        event EventHandler<ClosedViewEventArgs> DocumentViewClosed;
        event EventHandler<DocumentEventArgs> DocumentAdded;
        event EventHandler<DocumentEventArgs> DocumentAboutToBeRemoved;
        bool IsDocumentDisplayed(IAppDoc document);
        /// <summary>
        /// CloseDocumentWindow and FindDocumentWindow both return the IAppDocWindow that pairs the
        /// document with its window.
        /// </summary>
        IAppDocWindow CloseDocumentWindow(IAppDoc document);
        IApplicationPropertiesEdit Settings { get; }
        bool DumpWorkingSetOnNextIdle { get; set; }
        void AddGraphView(IAppDoc document, List<Guid> zoneIds, IGraphAxisDefaultsCollection axisSettings);
        IDocumentManager DocumentManager { get; }
        IDocumentsManager DocsManager { get; }
        /// <summary>
        /// Returns whether a document of the given type and file name is loaded, and passes it back
        /// through the out parameter.
        /// </summary>
        bool IsDocumentLoaded(DocumentType type, string fileName, out IAppDoc loadedDocument);
        /// <summary>
        /// seconds defaults to 60, a default fixed into each caller at compile time.
        /// </summary>
        void ScheduleAutoSave(int seconds = 60);
        IAppDocWindow FindDocumentWindow(IAppDoc docToFind);
        void LoadFiles(DocumentType type, string[] fileNames);
        List<IAppDoc> LoadFilesSynchronous(DocumentType type, string[] fileNames);
        IAppDoc LoadFileSynchronous(DocumentType type, string fileName);
        void LoadAndCloseThermalFiles(DocumentType type, string fileName);
        bool SaveThermalFile(IAppDoc document);
        bool SaveFile(IAppDoc document, bool raiseNotification);
        List<IAppDoc> GetSelectedDocuments();
        string CurrentContext { get; set; }
        void SetContextTitle(string context, string title);
        void TransformEx(string[] selectedFiles, string transformation);
        object Create(object resultsFile, object instrument);
        bool Loading { get; }
        event EventHandler<EventArgs> FinishedLoading;
        bool IsUnderDefaultFolder(string Directory);
        string DataDirectory { get; }
        bool ShowAndAllowNewSpreadsheetIfNotIdle { get; set; }
    }
}
