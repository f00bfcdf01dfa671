/*
 * Provides an abstract document that owns an ordered list of view settings, a list of hidden views
 * and an active view, and ties them to a transaction manager. Most members lock on `key`, and the
 * TransactionManager setter replaces `key` with the manager's own key, so the document and the
 * manager share one lock. Saving and loading go through the WriteFile and ReadFile overrides. Fast
 * serialization writes the document id, the views it keeps and the active view's index; Read
 * rebuilds the view list from the same layout. View changes flow back through ConnectToView into
 * OnViewChanged, and transaction start and end are forwarded into the TransactedEventsManager.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Immutable2;
using System.Windows.Forms;
using System.Drawing;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using utilResources = CalroVex.Utils.Properties.Resources;
using legacyFormatFields = CalroVex.Common.LegacyTriFileFormat.Fields;
using ioFunctions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.Utils
{
    /// <summary>
    /// Derived classes supply the type, images, undo/redo and the view factory; this base keeps
    /// view membership, dirty and valid flags, file names and transaction wiring.
    /// </summary>
    public abstract class AppDocBase : IAppDoc, IAppDocMain, ITransactionable, ILegacyFormatReadable, IWritable, IAppDocEx, IViewableDoc, ICmdConsumer, IUndoableDoc, IDirty, IAppViewFactory, IDisposable
    {
        #region private/protected member variables

        /// <summary>
        /// Receives every Changed notification this class raises; its transaction state follows the
        /// transaction manager through OnStartTransaction and OnEndTransaction. Set to null by
        /// Dispose.
        /// </summary>
        protected TransactedEventsManager events;
        protected ITransactionManager transactionManager;
        protected bool alreadyDisposed = false;
        /// <summary>
        /// Starts as a private object but is replaced by the transaction manager's Key whenever the
        /// TransactionManager setter runs, which the constructor already does.
        /// </summary>
        protected object key = new object();
        public abstract event EventHandler<ProgressChangeEventArgs> LoadProgressChanged;

        /// <summary>
        /// Used as ObjectTypeId, the type id written in and checked against the fast-serialization
        /// header of this document.
        /// </summary>
        public const short AppObjectIdsAppDocBase = 9478;

        private Guid _id;
        private string _filename;
        private string _displayname;
        private bool _valid;
        private bool _dirty;
        private bool _mustSaveAs;
        /// <summary>
        /// Visible views in tab order; indices into this list are what GetIndexOfView returns and
        /// what the active view index is written against.
        /// </summary>
        private readonly List<IAppViewSettings> _views = new List<IAppViewSettings>();
        /// <summary>
        /// Views moved here by HideView; they are not serialized by FastWriteContent and do not
        /// receive a new transaction manager in SetTransactionManagerSubObjects.
        /// </summary>
        private readonly List<IAppViewSettings> _hiddenViews = new List<IAppViewSettings>();
        /// <summary>
        /// The ActiveView setter only accepts members of _views, but RemoveView and InsertView
        /// clear this directly when they drop the view it refers to or empty the list.
        /// </summary>
        private IAppViewSettings _activeView;

        #endregion


        #region protected abstract interface

        public abstract int Type { get; }

        public abstract string Context { get; }

        public abstract Image Image16 { get; }

        public abstract string UndoDescription { get; }

        public abstract string RedoDescription { get; }

        protected abstract IAppViewFactory GetOrCreateAppViewFactory();

        public abstract bool Do(IUndoRedoCommand cmd);

        public abstract bool Undo();

        public abstract bool Redo();

        public abstract bool CanUndo();

        public abstract bool CanRedo();
        #endregion


        #region public abstract interface
        public abstract void Flush();

        public abstract void Flush(List<object> toRemove);

        #endregion


        #region ctors/dtors/factories

        protected AppDocBase()
            : this(Guid.Empty)
        {
        }

        /// <summary>
        /// MustSaveAs starts true so a new document needs a name first; it becomes false after a
        /// successful Save or any Load. `events` must exist before TransactionManager is assigned,
        /// because the setter reads events.TransactionActive.
        /// </summary>
        protected AppDocBase(Guid documentId)
        {
            _id = documentId;
            _mustSaveAs = true;
            events = new TransactedEventsManager(this);

            TransactionManager = new TransactionManager();
        }

        #endregion



        #region public properties

        private bool _deferDispose = false;
        public bool DeferDispose
        {
            get => _deferDispose;
            set => _deferDispose = value;
        }

        public bool IsDisposed
        {
            get
            {
                return (alreadyDisposed);
            }
        }

        /// <summary>
        /// True only when the application implements IDocViewApp and its RunningDoc is this very
        /// instance, compared by reference.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                var docViewApp = MainApp.App as IDocViewApp;
                if (docViewApp != null)
                    return ((object)docViewApp.RunningDoc != null && (object)docViewApp.RunningDoc == (object)this);
                return false;
            }
            set
            {
                var docViewApp = MainApp.App as IDocViewApp;
                if (docViewApp != null)
                {
                    if (value)
                    {
                        docViewApp.RunningDoc = this;
                    }
                    else
                    {
                        // Clearing is guarded so setting false on a document that is not running
                        // leaves another document's running state untouched.
                        if (IsRunning)
                        {
                            docViewApp.RunningDoc = null;
                        }
                    }
                }
            }
        }

        public TransactedEventsManager Events
        {
            get
            {
                return events;
            }
        }

        public ITransactionManager TransactionManager
        {
            get
            {
                lock (key)
                {
                    return (transactionManager);
                }
            }

            // Passing null installs a fresh TransactionManager, so the field is not left null
            // after the setter runs. The `transactionManager == null` test makes the very first
            // assignment run the wiring even when the value passed is null.
            set
            {
                lock (key)
                {
                    if ((transactionManager != value) || (transactionManager == null))
                    {
                        if (transactionManager != null)
                        {
                            // Unsubscribes from the previous manager so its transactions no longer
                            // drive this document's events.
                            transactionManager.OnStartTransaction -= OnStartTransaction;
                            transactionManager.OnEndTransaction -= OnEndTransaction;
                        }

                        transactionManager = (value == null) ? new TransactionManager() : value;
                        // From here on every lock(key) in this class uses the manager's lock
                        // object.
                        key = transactionManager.Key;

                        // Brings `events` into the same transaction state as the new manager, for
                        // example starting an events transaction when the manager already has one
                        // open.
                        if (transactionManager.TransactionActive && !events.TransactionActive)
                        {
                            events.StartTransaction();
                        }
                        else if (!transactionManager.TransactionActive && events.TransactionActive)
                        {
                            events.EndTransaction();
                        }

                        transactionManager.OnStartTransaction += OnStartTransaction;
                        transactionManager.OnEndTransaction += OnEndTransaction;
                    }

                    // Runs even when the same manager is set again, so visible views are
                    // re-pointed at it each time.
                    SetTransactionManagerSubObjects(transactionManager);
                }
            }
        }

        public bool MustSaveAs
        {
            get
            {
                lock (key)
                {
                    return (_mustSaveAs);
                }
            }
            set
            {
                lock (key)
                {
                    _mustSaveAs = value;
                }
            }
        }

        public virtual string SaveAsFileName
        {
            get
            {
                lock (key)
                {
                    // Falls back to the short display name when no file name is set, for example
                    // DisplayName "Report" with no FileName gives "Report".
                    return String.IsNullOrEmpty(FileName) ? DisplayFileName() : FileName;
                }
            }
        }

        public virtual Guid Id
        {
            get
            {
                lock (key)
                {
                    return (_id);
                }
            }
            protected set
            {
                lock (key)
                {
                    _id = value;
                }
            }
        }

        public bool Valid
        {
            get
            {
                lock (key)
                {
                    return (_valid);
                }
            }
            set
            {
                lock (key)
                {
                    _valid = value;
                }
            }
        }

        /// <summary>
        /// The getter reads without the lock; the setter marks the document dirty, including when
        /// Load assigns a name.
        /// </summary>
        public virtual string FileName
        {
            get
            {
                return (_filename);
            }
            set
            {
                lock (key)
                {
                    _filename = value;
                    Dirty = true;
                }
            }
        }

        public virtual string DisplayName
        {
            get
            {
                return (_displayname);
            }
            set
            {
                lock (key)
                {
                    _displayname = value;
                    Dirty = true;
                }
            }
        }

        public virtual string DefaultFileExtension
        {
            get
            {
                return (string.Empty);
            }
        }

        public bool HideSingleTab { get; set; }

        /// <summary>
        /// Setting this only stores the flag; no dirty-state event is raised here.
        /// </summary>
        public virtual bool Dirty
        {
            get
            {
                return (_dirty);
            }
            set
            {
                _dirty = value;
            }
        }

        /// <summary>
        /// Returns a copy, so callers can iterate or modify it without touching the document's
        /// list.
        /// </summary>
        public List<IAppViewSettings> Views
        {
            get
            {
                lock (key)
                {
                    return (new List<IAppViewSettings>(_views));
                }
            }
        }

        public List<IAppViewSettings> HiddenViews
        {
            get
            {
                lock (key)
                {
                    return (new List<IAppViewSettings>(_hiddenViews));
                }
            }
        }

        // All the physical view we currently have
        public List<IAppView> PhysicalViews
        {
            get
            {
                lock (key)
                {
                    // Only visible views that currently have a physical view contribute; hidden
                    // views are never included.
                    return (_views.Where(view => view.HasPhysicalView).Select(view => view.PhysicalView).ToList());
                }
            }
        }

        public IAppViewSettings ActiveView
        {
            get
            {
                lock (key)
                {
                    return (_activeView);
                }
            }
            set
            {
                lock (key)
                {
                    // Values not in the visible list, including null and hidden views, and the
                    // current active view are ignored, so no event is raised for them.
                    if (_views.Contains(value) && value != _activeView)
                    {
                        IAppViewSettings from = _activeView;
                        _activeView = value;

                        // The event arguments take the new view first and the previous one second.
                        Events.Changed(new AppDocActiveViewChangedEventArgs(_activeView, from));
                    }
                }
            }
        }

        public IAppView ActivePhysicalView
        {
            get
            {
                // Reads the field without the lock and gives null when there is no active view or
                // it has no physical view.
                return _activeView?.PhysicalView;
            }
        }

        private short ObjectTypeId => AppObjectIdsAppDocBase;

        private byte Version => 1;

        #endregion


        #region public methods

        public virtual string DisplayFileName()
        {
            return (DisplayFileName(DisplayFileNameType.Short));
        }

        /// <summary>
        /// DisplayName wins over FileName; a name containing '&lt;' or '&gt;' or an empty one
        /// yields the resource default. Long returns the name as is, Short strips folder and
        /// extension: FileName "C:\docs\plan.cvx" with no DisplayName gives "plan" for Short and
        /// the full path for Long.
        /// </summary>
        public virtual string DisplayFileName(DisplayFileNameType type)
        {
            string shortname = DisplayName;
            if (string.IsNullOrEmpty(shortname))
                shortname = FileName;

            if (!string.IsNullOrEmpty(shortname) && !shortname.Contains("<") && !shortname.Contains(">"))
                return (type == DisplayFileNameType.Long) ? shortname : Path.GetFileNameWithoutExtension(shortname);

            return (utilResources.DefaultDocumentName);
        }


        /// <summary>
        /// Return a new name for this file.
        /// </summary>
        /// <param name="directoryName">Directory part of a full path.</param>
        /// <param name="fileExtension">File extension with a "." prefix, if known.</param>
        public virtual string NewFileName(string directoryName, string fileExtension)
        {
            return (string.Empty);
        }

        public virtual string NewFileName(string directoryName)
        {
            return (string.Empty);
        }

        /// <summary>
        /// WriteFile returns true in this base, so a plain save clears Dirty and MustSaveAs and
        /// calls OnSaveSuccessful. The result is read back from Dirty, so if a Dirty override or
        /// OnSaveSuccessful sets it again, the call returns false; when WriteFile fails, the result
        /// follows whatever Dirty already was.
        /// </summary>
        public virtual bool Save(object o = null)
        {
            lock (key)
            {
                bool success = WriteFile(o);
                if (success)
                {
                    Dirty = false;
                    MustSaveAs = false;
                    OnSaveSuccessful();
                }

                return (!Dirty);
            }
        }

        public virtual bool SaveAs(string saveAsFilename, object o = null)
        {
            lock (key)
            {
                // BeforeSaveAs runs before the new file name and id are applied, so overrides
                // still see the old ones.
                BeforeSaveAs(o);

                // Note that we want to generate a new Guid because
                // now that there is a new save you could also end up
                // generating a new document.
                FileName = saveAsFilename;
                Id = Guid.NewGuid();

                // Save re-enters lock(key) on the same thread, which Monitor-based locks allow.
                return (Save(o));
            }
        }

        /// <summary>
        /// Call the function optionally defined in derived implementation of this base class
        /// </summary>
        /// <param name="o">callback object</param>
        protected virtual void BeforeSaveAs(object o = null) { }

        /// <summary>
        /// Returns the optional text to be used in a message to prompt the user.
        /// </summary>
        public virtual string GetPromptBeforeSave()
        {
            return (null);
        }

        /// <summary>
        /// MustSaveAs is cleared before reading whatever the outcome. ReadFile returns false in
        /// this base, so a document that does not override it loads as not valid. Dirty is cleared
        /// only on success; on failure it keeps its value.
        /// </summary>
        public bool Load(IFastSerializationLog log)
        {
            lock (key)
            {
                MustSaveAs = false;
                if (ReadFile(log))
                {
                    Valid = true;
                    Dirty = false;
                }
                else
                {
                    Valid = false;
                }

                return (Valid);
            }
        }

        public bool Load(string loadFilename, IFastSerializationLog log)
        {
            lock (key)
            {
                // Assigned before reading so ReadFile can use it; the Dirty flag this sets is
                // cleared again when the read succeeds.
                FileName = loadFilename;
                return (Load(log));
            }
        }

        /// <summary>
        /// Only marks the document not valid; views, file name and transaction manager are kept.
        /// </summary>
        public bool Close()
        {
            lock (key)
            {
                Valid = false;
                return (true);
            }
        }

        public virtual void NotifyViewsSelectionChange(ArrayList selection)
        {
        }


        /// <summary>
        /// Called when this appview.doc is the active document and someone accessed with DragEnter form the
        /// containing IDocTab.
        /// </summary>
        public virtual void OnDragEnter(IAppView view, object sender, DragEventArgs e)
        {
        }


        /// <summary>
        /// Called when this appview.doc is the active document and someone accessed with DragDrop form the
        /// containing IDocTab.
        /// </summary>
        public virtual void OnDragDrop(IAppView view, object sender, DragEventArgs e)
        {
        }


        public virtual bool TweakMenuItem(MenuItemWrapper mi)
        {
            return (false);
        }

        // Returns true if the command was handled
        public virtual bool HandleCmd(MenuItemWrapper mi)
        {
            lock (key)
            {
                Trace.WriteLine("BaseDoc: " + mi.MenuCmd);
                return (false);
            }
        }

		/// <summary>
		/// Base implementation only traces the command and reports it as not handled.
		/// </summary>
		public virtual  bool HandleCmd (string command, string options)
		{
			lock (key) {
				Trace.WriteLine ("BaseDoc: " + command);
				return (false);
			}
		}

        /// <summary>
        /// Add the default set of views.
        /// Could be a dynamic set, for example, in Calculator/Comparison Analysis
        /// </summary>
        public virtual void CreateDefaultViews()
        {
        }

        /// <summary>
        /// Returns a list of AppViewType values for views that the doc is willing to create.
        /// </summary>
        /// <returns></returns>
        public virtual List<int> AllowedNewViewTypes()
        {
            lock (key)
            {
                return new List<int>();
            }
        }

        // A check to see if we can remove a specific view
        public virtual bool CanRemoveView(IAppViewSettings view)
        {
            lock (key)
            {
                return (true);
            }
        }

        // A check to see if we can remove a specific view
        public virtual bool CanRemoveAllViewsButOne(IAppViewSettings view)
        {
            lock (key)
            {
                return (true);
            }
        }

        // A check to see if we can remove all views
        public virtual bool CanRemoveAllViews()
        {
            lock (key)
            {
                return (true);
            }
        }
        /// <summary>
        /// Walks from the end so removing an item does not shift indices still to be visited. Views
        /// that CanRemoveView rejects stay; hidden views are untouched, and the result is true even
        /// when nothing was removed.
        /// </summary>
        public bool RemoveAllViews()
        {
            lock (key)
            {
                if (_views.Count > 0)
                {
                    int i = _views.Count;
                    for (int v = i - 1; v >= 0; --v)
                    {
                        if (CanRemoveView(_views[v]))
                        {
                            RemoveView(_views[v]);
                        }
                    }
                }

                return (true);
            }
        }

        /// <summary>
        /// A visible view is disconnected, removed, announced and marks the document dirty; a
        /// hidden view is disconnected and announced but does not set Dirty. Returns false when the
        /// view is in neither list.
        /// </summary>
        public virtual bool RemoveView(IAppViewSettings view)
        {
            lock (key)
            {
                bool removed = false;
                if (_views.Contains(view))
                {
                    DisconnectFromView(view);
                    _views.Remove(view);

                    // If we need to move the focus to another view, there's an event for that elsewhere
                    if (_views.Count == 0)
                        _activeView = null;

                    Events.Changed(new AppDocViewRemovedEventArgs(view));
                    Dirty = true;
                    removed = true;
                }
                else
                {
                    if (_hiddenViews.Contains(view))
                    {
                        DisconnectFromView(view);
                        _hiddenViews.Remove(view);
                        Events.Changed(new AppDocViewRemovedEventArgs(view));
                        removed = true;
                    }
                }

                return (removed);
            }
        }

        /// <summary>
        /// Keeps the given view by reference and removes others from the end backwards, subject to
        /// CanRemoveView; if the view is not in the list, every removable view goes.
        /// </summary>
        public bool RemoveAllViewsButOne(IAppViewSettings view)
        {
            lock (key)
            {
                if (_views.Count > 0)
                {
                    int i = _views.Count;
                    for (int v = i - 1; v >= 0; --v)
                    {
                        if (_views[v] != view)
                        {
                            if (CanRemoveView(_views[v]))
                            {
                                RemoveView(_views[v]);
                            }
                        }
                    }
                }

                return (true);
            }
        }

        public void AddView(IAppViewSettings view)
        {
            InsertView(view, -1);
        }

        /// <summary>
        /// A view already in the visible list is ignored without an event. -1 appends; any other
        /// index goes to List.Insert, which throws ArgumentOutOfRangeException outside 0..Count.
        /// The view is connected before it joins the list.
        /// </summary>
        public void InsertView(IAppViewSettings view, int viewIndex)
        {
            lock (key)
            {
                CheckParameter.ForNull(view, null);

                if (!_views.Contains(view))
                {
                    ConnectToView(view);
                    if (viewIndex == -1)
                    {
                        _views.Add(view);
                    }
                    else
                    {
                        _views.Insert(viewIndex, view);
                    }

                    OnViewAdded(view);
                    Events.Changed(new AppDocViewAddedEventArgs(view));
                    Dirty = true;

                    // Counts visible views with the same Type as the new one and finds the
                    // lowest-indexed of them.
                    int cnt = 0;
                    IAppViewSettings firstViewOfType = null;
                    for (int i = 0; i < _views.Count; ++i)
                    {
                        if (_views[i].Type == view.Type)
                        {
                            ++cnt;
                            if (firstViewOfType == null)
                            {
                                firstViewOfType = _views[i];
                            }
                        }
                    }

                    // If we have too many views of one type, we remove the first instance
                    if (cnt > 30)
                    {
                        DisconnectFromView(firstViewOfType);
                        _views.Remove(firstViewOfType);
                        if (_activeView == firstViewOfType)
                            _activeView = null;

                        Events.Changed(new AppDocViewRemovedEventArgs(firstViewOfType));
                    }
                }
            }
        }

        /// <summary>
        /// Moves a visible view into the hidden list; it stays connected, no event is raised, Dirty
        /// is not set and it is not cleared as active view. A view not in the visible list is
        /// ignored.
        /// </summary>
        public void HideView(IAppViewSettings view)
        {
            lock (key)
            {
                CheckParameter.ForNull(view, null);

                if (_views.Contains(view))
                {
                    _hiddenViews.Add(view);
                    _views.Remove(view);
                }
            }
        }

        public IAppViewSettings FindFirstView(int type)
        {
            lock (key)
            {
                IAppViewSettings viewFound = null;
                // The loop condition stops at the first match; null is returned when no view has
                // the type.
                for (int viewIndex = 0; viewIndex < _views.Count && viewFound == null; ++viewIndex)
                {
                    if (_views[viewIndex].Type == type)
                    {
                        viewFound = _views[viewIndex];
                    }
                }

                return (viewFound);
            }
        }

        public List<IAppViewSettings> GetViewsOfType(int type)
        {
            lock (key)
            {
                return (_views.Where(t => t.Type == type).ToList());
            }
        }

        public int GetIndexOfView(IAppViewSettings viewToFind)
        {
            lock (key)
            {
                return (_views.IndexOf(viewToFind));
            }
        }

        /// <summary>
        /// Matches on view Id and returns -1 when no visible view has it.
        /// </summary>
        public int GetIndexOfView(Guid viewId)
        {
            lock (key)
            {
                int rIndex = -1;
                // Need to find the view that corresponds to the event Id.
                for (int viewIndex = 0; viewIndex < _views.Count; ++viewIndex)
                {
                    IAppViewSettings view = _views[viewIndex];
                    if (view.Id == viewId)
                    {
                        rIndex = viewIndex;
                        break;
                    }
                }

                return (rIndex);
            }
        }

        public virtual bool ShouldAddView(object o)
        {
            lock (key)
            {
                return (false);
            }
        }

        /// <summary>
        /// Hands ObjectTypeId, Version and FastWriteContent to the shared writer; the optional
        /// `context` reaches FastWriteContent, where an AppDocSave selects which views are written.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                return (ioFunctions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent));
            }
        }

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            lock (key)
            {
                // FastReadContent runs only when PreRead returns true, and PostRead is called only
                // after the content has been read; the read version and length are not used here.
                FastSerializationReadHelper2 fsrh = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                bool toReturn = fsrh.PreRead(out byte readVersion, out int readLength);

                if (toReturn)
                {
                    FastReadContent(reader, log, context);
                    fsrh.PostRead();
                }

                return (toReturn);
            }
        }

        /// <summary>
        /// These delegate straight to the manager, so they need a document that has not been
        /// disposed, since Dispose sets the manager to null.
        /// </summary>
        public int StartTransaction()
        {
            return (transactionManager.StartTransaction());
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return (transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds));
        }

        public int EndTransaction()
        {
            return (transactionManager.EndTransaction());
        }

        /// <summary>
        /// Returns null when GetOrCreateAppViewFactory gives no factory; the same fallback applies
        /// to both CreateViewSettings overloads.
        /// </summary>
        public virtual IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            IDocTab toReturn = null;
            IAppViewFactory appViewFactory = GetOrCreateAppViewFactory();
            if (appViewFactory != null)
            {
                toReturn = appViewFactory.CreateView(document, settings);
            }

            return (toReturn);
        }

        public virtual IAppViewSettings CreateViewSettings(AppViewType type)
        {
            IAppViewSettings toReturn = null;
            IAppViewFactory appViewFactory = GetOrCreateAppViewFactory();
            if (appViewFactory != null)
            {
                toReturn = appViewFactory.CreateViewSettings(type);
            }

            return (toReturn);
        }

        /// <summary>
        /// FastReadContent uses this overload to rebuild each view from the type id peeked in the
        /// stream.
        /// </summary>
        public virtual IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            IAppViewSettings toReturn = null;
            IAppViewFactory appViewFactory = GetOrCreateAppViewFactory();
            if (appViewFactory != null)
            {
                toReturn = appViewFactory.CreateViewSettings(objectTypeId);
            }

            return (toReturn);
        }

        /// <summary>
        /// Passed as the context to Write: FastWriteContent skips ExcludedViews and hands
        /// IdsToIgnore to each view's save settings. The parameterless constructor uses empty
        /// lists, so nothing is excluded.
        /// </summary>
        public class AppDocSave
        {
            public AppDocSave(List<IAppViewSettings> viewsWithForeignZones, List<Guid> idsToIgnore)
            {
                ExcludedViews = viewsWithForeignZones;
                IdsToIgnore = idsToIgnore;
            }

            public AppDocSave()
            {
                ExcludedViews = new List<IAppViewSettings>();
                IdsToIgnore = new List<Guid>();
            }

            public List<IAppViewSettings> ExcludedViews { get; set; } = null;

            public List<Guid> IdsToIgnore { get; set; } = null;

            public object AdditionalSettings { get; set; } = null;
        }

        #endregion



        #region public IDisposable methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion


        #region protected and private methods

        protected virtual bool WriteFile(object o = null)
        {
            return (true);
        }

        protected virtual bool ReadFile(IFastSerializationLog log)
        {
            return (false);
        }

        /// <summary>
        /// Returns whether the view is in the visible list; hidden views give false.
        /// </summary>
        protected bool CheckViewParameter(IAppViewSettings view)
        {
            lock (key)
            {
                CheckParameter.ForNull(view, null);
                bool result = true;
                if (!_views.Contains(view))
                {
                    result = false;
                }

                return (result);
            }
        }

        // For subclasses to over-ride
        protected virtual void SetTransactionManagerSubObjects(ITransactionManager manager)
        {
            // Only visible views are updated; hidden views keep whatever manager they had.
            foreach (var view in _views)
            {
                view.TransactionManager = manager;
            }
        }

        protected virtual void OnSaveSuccessful()
        {
        }

        protected virtual void OnViewAdded(IAppViewSettings viewAdded)
        {
        }

        protected virtual void OnViewChanged(SingleEventArgs e)
        {
        }

        /// <summary>
        /// Repeated calls return early. Visible views are disconnected and disposed, then hidden
        /// ones, after which the events manager and transaction manager are dropped, so Events and
        /// the transaction methods give null afterwards. The disposed flag is set even when
        /// isDisposing is false.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                DisconnectFromViews();
                foreach (var view in _views)
                {
                    view.Dispose();
                }
                _views.Clear();
                foreach (var hiddenView in _hiddenViews)
                {
                    DisconnectFromView(hiddenView);
                    hiddenView.Dispose();
                }
                _hiddenViews.Clear();
                _activeView = null;

                // After this, Events returns null.
                events = null;

                if (transactionManager != null)
                {
                    transactionManager.OnStartTransaction -= OnStartTransaction;
                    transactionManager.OnEndTransaction -= OnEndTransaction;
                }

                transactionManager = null;
            }

            alreadyDisposed = true;
        }

        /// <summary>
        /// Writes the field directly, so unlike the FileName setter it neither takes the lock nor
        /// marks the document dirty.
        /// </summary>
        protected void SetInitialFileName(string initialFileName)
        {
            _filename = initialFileName;
        }

        protected void SetId(Guid value)
        {
            lock (key)
            {
                _id = value;
            }
        }

        /// <summary>
        /// View changes reach OnViewChanged through the untransacted event, and the view shares
        /// this document's transaction manager.
        /// </summary>
        private void ConnectToView(IAppViewSettings view)
        {
            view.Events.OnChangedUntransacted += ViewChangedUntransacted;
            view.TransactionManager = transactionManager;
        }

        /// <summary>
        /// Clears the view's manager so it no longer shares the document's transactions.
        /// </summary>
        private void DisconnectFromView(IAppViewSettings view)
        {
            view.Events.OnChangedUntransacted -= ViewChangedUntransacted;
            view.TransactionManager = null;
        }

        private void DisconnectFromViews()
        {
            foreach (var view in _views)
            {
                DisconnectFromView(view);
            }
        }

        private void ConnectToViews()
        {
            foreach (var view in _views)
            {
                ConnectToView(view);
            }
        }

        private void ViewChangedUntransacted(object sender, SingleEventArgs e)
        {
            OnViewChanged(e);
        }

        /// <summary>
        /// Keeps the events manager's transaction state in step with the transaction manager's
        /// start and end notifications.
        /// </summary>
        private void OnStartTransaction(object sender, EventArgs args)
        {
            Events.StartTransaction();
        }

        private void OnEndTransaction(object sender, EventArgs args)
        {
            Events.EndTransaction();
        }

        /// <summary>
        /// Reads the layout FastWriteContent produces: a 16-byte document id, an Int32 view count,
        /// the views, then an Int32 active index. An empty id is replaced by a new Guid. Existing
        /// visible views are disconnected and disposed first; hidden views are left as they are.
        /// </summary>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            _id = new Guid(reader.ReadBytes(16));
            if ((Guid.Empty == _id))
            {
                _id = Guid.NewGuid();
            }
            DisconnectFromViews();
            foreach (var oldView in _views)
            {
                oldView.Dispose();
            }
            _views.Clear();
            _activeView = null;

            int viewCount = reader.ReadInt32();
            for (int viewIndex = 0; viewIndex < viewCount; ++viewIndex)
            {
                FastSerializationHelper helper = new FastSerializationHelper();
                short typeId = helper.PeekObjectTypeId(reader);
                // A type id the factory cannot create is skipped with SkipObject so later views
                // can still be read; views whose Read returns false are left out of the list.
                IAppViewSettings view = CreateViewSettings(typeId);
                if (view == null)
                {
                    helper.SkipObject(reader);
                }
                else
                {
                    if (view.Read(reader, log, o))
                        _views.Add(view);
                }
            }

            // Views are connected only once the whole list is rebuilt.
            ConnectToViews();

            int activeViewIndex = reader.ReadInt32();
            if (_views.Count == 0)
            {
                _activeView = null;
            }
            else
            {
                // Any out-of-range index falls back to the first view: with 3 views, a stored 5 or
                // -1 both select index 0; with no views the active view is null.
                if (!((activeViewIndex >= 0) && (activeViewIndex < _views.Count)))
                {
                    activeViewIndex = 0;
                }
                _activeView = _views[activeViewIndex];
            }
        }

        /// <summary>
        /// Writes the document id, the view count, each view with its position, then the active
        /// view index, with each field tagged for the formats it belongs to.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {
            writer.WriteField(entityId, legacyFormatFields.DocumentId, _id, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);

            List<IAppViewSettings> excludedViews = null;
            var save = o as AppDocSave;

            int viewsCnt;

            // If we're saving, just write necessary views in Archives
            if (save == null)
            {
                viewsCnt = _views.Count;
            }
            else
            {
                excludedViews = save.ExcludedViews;
                // When saving with an AppDocSave, only views outside ExcludedViews are counted.
                viewsCnt = _views.Count(view => !excludedViews.Contains(view));
            }

            // Unversioned format relies on this to always write the views count
            writer.WriteLegacyFormatOnly(viewsCnt);

            var viewSave = (save != null) ? new AppViewSettingsBase.AppViewSave(AppViewSettingsSave.Full, save.IdsToIgnore) : new AppViewSettingsBase.AppViewSave(AppViewSettingsSave.Full);

            int viewIndex = 0;
            int writtenActiveViewIndex = -1;
            foreach (var view in _views)
            {
                if (excludedViews == null || !excludedViews.Contains(view))
                {
                    // Positions count only views whose Write returned an id, so with views A, B
                    // and C where B is excluded and C is active, C is written at position 1 and
                    // ActiveViewIndex is 1.
                    var id = view.Write(writer, viewSave);
                    if (id != null)
                    {
                        writer.WriteField(id.Value, legacyFormatFields.PositionInParent, viewIndex, TargetFormatFlags.NonLegacyOnly);
                        writer.WriteField(entityId, legacyFormatFields.View, id);
                        if (view == _activeView)
                            writtenActiveViewIndex = viewIndex;
                        ++viewIndex;
                    }
                }
            }

            // -1 is written when there is no written active view. On reading, that falls back to the first
            // view if any views exist.
            int activeViewIndex = -1;
            if (_views.Contains(_activeView))
            {
                activeViewIndex = writtenActiveViewIndex;
            }
            writer.WriteField(entityId, legacyFormatFields.ActiveViewIndex, activeViewIndex, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
        }
#endregion
    }
}
