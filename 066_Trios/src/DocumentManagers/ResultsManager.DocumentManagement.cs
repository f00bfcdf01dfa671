namespace Trios.DocumentManagers
{
	using System;
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;
    using ActiproSoftware.UIStudio;
    using ActiproSoftware.UIStudio.Dock;
    using ActiproSoftware.UIStudio.NavigationBar;
    using Aga.Controls.Tree;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
    using CalroVex.RibbonSupport;
    using CalroVex.Utils;
    using Trios.Properties;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using Trios.Dialogs;
	using RequestCenter;
    #region ResultsManager
    /// <summary>
    /// ResultsManager class.
    /// </summary>
	public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, IRequestHandler
        {
        #region Events
		/// <summary>
		/// Invoke the Idle event.
		/// </summary>
		private void application_idle(object sender, EventArgs e)
		{
			if (toolStripData.Visible)
            {
				EuphylliaAppWrap.Instance.CheckAllVisibleButtons(toolStripData.Items);
			}
			else if (toolStripExperiments != null && toolStripExperiments.Visible)
            {
				if (!(EuphylliaAppWrap.Instance.Instrument is IOwnerDrawInstrument))
					EuphylliaAppWrap.Instance.CheckAllVisibleButtons(toolStripExperiments.Items);
			}
            else if (toolStripScript.Visible)
			{
				EuphylliaAppWrap.Instance.CheckAllVisibleButtons(toolStripScript.Items);
			}
			if (CurrentContext == "Script")
                ScriptManagerPane.OnIdle();
			else if (CurrentContext == "BqrMethod")
            {
				EuphylliaAppWrap.Instance.CheckAllVisibleButtons(toolStripBqrMethod.Items);
            }

			// Promotes the first model-experiment document that is no longer an experiment
			// document into the data tree, one per idle pass, because the loop breaks right after
			// Remove alters _modelExperiments.
			foreach (ResultsDoc doc in _modelExperiments)
            {
                if (!doc.IsExperimentDoc)
                {
					IAppDoc previousActiveDoc = EuphylliaAppWrap.Instance.RunningDoc;
					// Remove clears RunningDoc when it is this document, so the previous running
					// document is captured first and restored only while the run is still RUNNING.
					Remove(doc);
					Add(doc);
					if (null != previousActiveDoc && previousActiveDoc == doc)
                    {
						if(doc is IResultsDocEx && (doc as IResultsDocEx)?.RunningState == RunningState.Running)
                        {
							EuphylliaAppWrap.Instance.RunningDoc = previousActiveDoc;
						}
						else
                        {
							EuphylliaAppWrap.Instance.RunningDoc = null;
                        }
                    }
					// Makes the promoted document the last selected one for this manager's Key, so
					// switching context shows it.
					SetLastSelectedDocument(Key, doc);
					AppDocWindow windowDoc = EuphylliaAppWrap.Instance.WindowManager.FindDocumentWindow(doc) as AppDocWindow;

					if (windowDoc != null)
					{
						windowDoc.SetImage();
						// Once the document leaves the experiment list its window is given an
						// explicit close permission.
						windowDoc.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
					}
					CurrentContext = Key;
					break;
				}
			}
			// The data tree is repainted on every idle pass, not only when a document was moved.
			treeData.Refresh();
		}
        /// <summary>
        /// Document closed event.
        /// </summary>
        public event EventHandler<DocumentNameEventArgs> DocumentClosed;

        protected void OnDocumentClosed(DocumentNameEventArgs args)
        {
            // Copies the delegate first so a handler removed on another thread cannot make the
            // null check pass and the call fail.
            EventHandler<DocumentNameEventArgs> temp = DocumentClosed;

            if (temp != null)
            {
                temp(this, args);
            }
        }

        /// <summary>
        /// Called when the view is about to close
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void DocumentViewClosing(object sender, ClosedViewEventArgs e)
        {
            if (CurrentContext == "Script")
            {
                // While a view closes in the Script context, UpdateActiveDocView ignores
                // active-document changes until DocumentViewClosed clears the flag.
                _ignoreDocChange = true;
            }
        }

        /// <summary>
        /// Called when the view closed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void DocumentViewClosed(object sender, ClosedViewEventArgs e)
        {
            _ignoreDocChange = false;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Find the document with a specified zone id 
        /// </summary>
        /// <returns>Document if found</returns>
        public ResultsDoc Find(Guid zoneId, out IResultsZone zone)
        {
            zone = null;
            ResultsDoc document = null;

            // Does not stop at the first match, so if several documents contain the zone, the last
            // one in _modelData is returned.
            foreach (ResultsDoc doc in _modelData)
            {
                if (doc.ContainsZone(zoneId))
                {
                    document = doc;
                    zone = doc.GetZone(zoneId);
                }
            }

            return document;
        }

        /// <summary>
        /// Find all the documents of specified types.
        /// </summary>
        /// <param name="type">Document types.</param>
        /// <returns>List of results docs.</returns>
        public List<ResultsDoc> FindAll(ResultsDocType type)
        {
            List<ResultsDoc> linList = _modelData.Cast<ResultsDoc>().
                Where(document => document.DocType == type).ToList();
            return linList;
        }

        /// <summary>
        /// Returns bool denoting that any document other than the specified one is using the given variable
        /// </summary>
        /// <param name="variableId">variable to check for</param>
        /// <param name="documentToIgnore">document to ignore in the check</param>
        /// <returns></returns>
        public bool AnyDocumentUsingVariable(Guid variableId, ResultsDoc documentToIgnore)
        {
            bool usingVariable = false;

            foreach (ResultsDoc document in _modelData)
            {
                if (document == documentToIgnore)
                {
                    continue;
                }

                if (document.UsingVariable(variableId))
                {
                    usingVariable = true;
                    break;
                }
            }

            return usingVariable;
        }

        /// <summary>
        /// Returns a unique file name
        /// </summary>
        /// <param name="fileName">file name</param>
        public string GetUniqueDisplayFileName(string fileName)
        {
            string aDefaultFileName = fileName;

            // The first duplicate gets the suffix 2, not 1. For example, if "Overlay" is taken,
            // the name tried next is "Overlay 2", then "Overlay 3".
            if (ContainsDisplayFileName(aDefaultFileName))
            {
                int idx = 1;

                do
                {
                    idx++;
                    aDefaultFileName = string.Format("{0} {1}", fileName, idx);
                }
                while (ContainsDisplayFileName(aDefaultFileName));
            }

            return aDefaultFileName;
        }

        private bool ContainsDisplayFileName(string fileName)
        {
            bool contains = false;

            foreach (ResultsDoc document in _modelData)
            {
                if (fileName == document.DisplayFileName())
                {
                    contains = true;
                }
            }
            return contains;
        }

        public void UpdateActiveDocView(IAppDoc docActive)
        {            
            if (!_ignoreDocChange && docActive != null)
            {
                // Suppresses navigation bar change handling while the context is switched to the
                // active document.
                _ignoreNavBarChange = true;
                NavigationPane paneDocument = null;
                foreach (NavigationPane pane in navigationBar.Panes)
                    {
                    // Matches a navigation pane by the text of its Tag against the document type
                    // name; a pane with a null Tag would throw here.
                    if (pane.Tag.ToString() == ((DocumentType)(docActive as IAppDocEx).Type).ToString() )
                    {
                        paneDocument = pane;
                    }
                }
                // Experiment documents always use the experiments pane, whatever their type.
                if (docActive is ResultsDoc && (docActive as ResultsDoc).IsExperimentDoc)
                    paneDocument = experimentsNavigationPane;

                CurrentContext = (docActive as IAppDocEx).Context;
                _ignoreNavBarChange = false;
            }
        }

        public void ForceSaveActiveFileList()
        {
            if (_activeResultsListDoc != null)
            {
                _activeResultsListDoc.ForceSaveActiveFileList();
            }
        }

        private bool Initialized
        {
            get;
            set;
        }

        private bool InRemoveNotRunExperiments
        { get; set; }

        public void BeginSuppressExperimentAutoCreate()
        {
            InRemoveNotRunExperiments = true;
        }

        public void EndSuppressExperimentAutoCreate()
        {
            InRemoveNotRunExperiments = false;
        }
        #endregion

        #region Interface IResultsManager

        /// <summary>
        /// Find the document with the specified file name.
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>Document if found</returns>
        public IAppDoc Find(string fileName)
        {
            ResultsDoc document = null;

            if (!string.IsNullOrEmpty(fileName))
            {
                // Both paths are made full and compared without case, so relative and differently
                // cased forms of the same path match. GetFullPath throws on a malformed path.
                string searchFileName = Path.GetFullPath(fileName);

                foreach (ResultsDoc doc in _modelData)
                {
                    // Report documents match only on FileName. Other documents match on the
                    // results file path, then on FileName, which can still hold the previous name
                    // of a newly named file. Documents with no results path are skipped.
                    if (doc.IsReportDoc)
                    {
                        string altFileName = Path.GetFullPath(doc.FileName);

                        if (string.Equals(searchFileName, altFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            document = doc;
                            break;
                        }
                    }
                    else
                    {
                        if (doc.Results == null || string.IsNullOrEmpty(doc.Results.FullFileName))
                        {
                            continue;
                        }

                        string altFileName = Path.GetFullPath(doc.Results.FullFileName);

                        if (string.Equals(searchFileName, altFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            document = doc;
                            break;
                        }

                        // Also check the previous name in case it is new.
                        altFileName = Path.GetFullPath(doc.FileName);

                        if (string.Equals(searchFileName, altFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            document = doc;
                            break;
                        }
                    }
                }
            }

            return document;
        }

        /// <summary>
        /// Add a document.
        /// </summary>
        /// <param name="appDocument">App document</param>
        /// <remarks>
        /// NOTE Do not use this method directly.
        /// It is for external components to use.
        /// Use the Add method with 2 parameters instead.
        /// </remarks>
        public void Add(IAppDoc appDocument)
        {
            Add(appDocument, false);
        }

        /// <summary>
        /// Remove the document.
        /// </summary>
        /// <param name="appDocument">App document</param>
        public void Remove(IAppDoc appDocument)
        {
            CheckParameter.ForNull(appDocument, null);

            ResultsDoc resultsDoc = appDocument as ResultsDoc;
            CheckParameter.ForAsFailure(resultsDoc, null);

            // The running document is cleared before removal so it never points at a document that
            // is no longer managed.
            if (resultsDoc == EuphylliaAppWrap.Instance.RunningDoc)
            {
                EuphylliaAppWrap.Instance.RunningDoc = null;
            }

            if (_modelData.Contains(resultsDoc))
            {
                EuphylliaAppWrap.Instance.OnDocumentAboutToBeRemoved(resultsDoc);
                // Unsubscribes before removing from each list the document is in, so no change
                // notifications are handled after removal.
                resultsDoc.Events.OnChanged -= document_DocumentChanged;
                _modelData.Remove(resultsDoc);
            }

            if (_modelExperiments.Contains(resultsDoc))
            {
                resultsDoc.Events.OnChanged -= document_DocumentChanged;
                _modelExperiments.Remove(resultsDoc);
            }

            RemoveFromLastSeenList(resultsDoc.Id);
            RemoveDocumentFromLastSelectedList(appDocument);
        }

        /// <summary>
        /// Get selected documents.
        /// </summary>
        /// <returns>A list of selected documents</returns>
        public List<IAppDoc> GetSelectedDocuments()
        {
            List<IAppDoc> documents = new List<IAppDoc>();

			// The selection comes from the experiments list only in the Experiments context; every
			// other context uses the data selection.
			foreach (SelectedItem item in ((CurrentContext == "Experiments") ? _selectedItemsExperiments : _selectedItemsData))
			{
				ResultsDoc document = item.Document;

				if (!documents.Contains(document))
				{
					documents.Add(document);
				}
			}

            return documents;
        }

        protected List<IResultsFile> GetSelectedResults()
        {
            List<IResultsFile> results = new List<IResultsFile>();

			foreach (SelectedItem item in ((CurrentContext == "Experiments") ? _selectedItemsExperiments : _selectedItemsData))
			{
                ResultsDoc document = item.Document;

                // Documents without results are skipped, and a results file shared by several
                // selected documents is listed once.
                if (document.HasResults)
                {
                    if (!results.Contains(document.Results))
                    {
                        results.Add(document.Results);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Get documents, used for validating open file.
        /// </summary>
        /// <returns>A list of open documents</returns>
        public List<IAppDoc> GetDocuments()
        {
            List<ResultsDoc> docList = _modelData.GetDocuments();
            return docList.ToList<IAppDoc>();
        }

        /// <summary>
        /// Check whether a drag drop is initiated.
        /// </summary>
        /// <param name="e">Drag event args</param>
        /// <returns>True if successful</returns>
        public bool InitiatedDragDrop(DragEventArgs e)
        {
            return e.Data.GetDataPresent(typeof(TreeNodeAdv[]));
        }

        /// <summary>
        /// Process the drag drop.
        /// </summary>
        /// <param name="e">Drag event args</param>
        public void DoDragDrop(DragEventArgs e)
        {
            TreeNodeAdv[] nodes = e.Data.GetData(typeof(TreeNodeAdv[])) as TreeNodeAdv[];
            CheckParameter.ForNull(nodes, null);

            // Get documents for selected nodes.
            bool firstTime = true;
            bool isZone = false;
            ArrayList list = new ArrayList();

            foreach (TreeNodeAdv node in nodes)
            {
                IResultsZone zone;
                ResultsDoc document = _modelData.GetDocument(treeData.GetPath(node), out zone);

                // Whether the drop is a set of zones is decided by the first node alone. Documents
                // are opened only when that first node is not a zone.
                if (firstTime)
                {
                    isZone = zone != null;
                    firstTime = false;
                }

                if (!isZone)
                {
                    list.Add(document);
                }
            }

            for (int idx = 0; idx < list.Count; idx++)
            {
                EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow((IAppDoc)list[idx]);
            }
        }

        /// <summary>
        /// Get a settings object that implements IPropertiesEdit.
        /// </summary>
        public IPropertiesEdit Settings
        {
            get { return _settings; }
        }

        /// <summary>
        /// The setting for when a file is opened.
        /// </summary>
        private OnFileOpen OnFileOpen
        {
            get { return _settings.OnFileOpen; }
        }

        /// <summary>
        /// Whether the result type uses the MRU (Most Recently Used)
        /// and thus should be added to the MRU file list.
        /// </summary>
        public bool UsesMRU
        {
            get { return true; }
        }

        public void AdjustFileCounter(bool reset)
        {
            // Resetting sets the counter to 2; otherwise the stored RunNumber is increased by one.
            // The cast assumes the preference holds an int.
            int runNumber = reset ? 2 : ((int)((IApplicationPropertiesEdit)Settings).GetPreferenceValue("RunNumber") + 1);

            ((IApplicationPropertiesEdit)Settings).SetPreferenceValue("RunNumber", runNumber);
        }
		#endregion

		#region Interface IDocumentManager
		/// <summary>
		/// Find or load a results file synchronously by filename.
		/// </summary>
		/// <param name="file">File path</param>
		/// <returns></returns>
		public IAppDoc FindOrLoadSynchronous(string file)
        {
            IAppDoc document = Find(file);

            if (document == null)
            {
                // A newly loaded file goes through the single-argument Add, so its window is
                // displayed.
                document = EuphylliaAppWrap.Instance.DocumentsManager.LoadFileSynchronous(CalroVex.Utils.DocumentType.Results, file);
                Add(document);
            }

            return document;
        }

        /// <summary>
        /// Find or load the procedure results file synchronously by filename.
        /// </summary>
        /// <param name="file">File path</param>
        /// <returns></returns>
        public IAppDoc FindOrLoadSynchronousProcedure(string file)
        {
            IAppDoc document = Find(file);

            if (document == null)
            {
                // Unlike FindOrLoadSynchronous, the loaded script document is not added to this
                // manager.
                document = EuphylliaAppWrap.Instance.DocumentsManager.LoadFileSynchronous(CalroVex.Utils.DocumentType.TaScript, file);
            }

            return document;
        }

        /// <summary>
        /// Save the document.
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="cancel">Whether it is canceled</param>
        /// <param name="suppressSaveAsDialog">SuppressSaveAs enum</param>
        /// <returns>True if successful</returns>
        public bool Save(IAppDoc document, out bool cancel, SuppressSaveAs suppressSaveAsDialog = SuppressSaveAs.No)
        {
            CheckParameter.ForNull(document, null);
            bool internalCancel = false;

            bool result = EuphylliaAppWrap.Instance.DocumentsManager.Save(document, ref internalCancel, suppressSaveAsDialog);
            cancel = internalCancel;
            return result;
        }

        /// <summary>
        /// Transform documents.
        /// </summary>
        /// <param name="documents">Document list</param>
        /// <param name="transformation">Name of transformation</param>
        /// <returns>List of transformed documents</returns>
        public List<IAppDoc> Transform(List<IAppDoc> documents, string transformation)
        {
            // Takes the context from the first document before selecting, so Select and Transform
            // work on the matching selection list.
            if (documents.Count > 0)
                CurrentContext = (documents[0] as IAppDocEx).Context;
            Select(documents);
            return Transform(transformation);
        }

        /// <summary>
        /// Transform results objects.
        /// </summary>
        /// <param name="resultsObjects">Results list</param>
        /// <param name="transformation">Name of transformation</param>
        /// <returns>List of transformed documents</returns>
        public List<IAppDoc> Transform(List<object> resultsObjects, string transformation)
        {
            List<IResultsFile> results = new List<IResultsFile>();

            foreach (object obj in resultsObjects)
            {
                // Items that are not IResultsFile are added as null.
                results.Add(obj as IResultsFile);
            }

            return TransformResults(results, transformation);
        }

        /// <summary>
        /// Create a new document
        /// </summary>
        /// <param name="type">Document type</param>
        /// <param name="creationType">Creation type</param>
        /// <returns></returns>
        public IAppDoc Create(ResultsDocType type, ResultsDocCreationType creationType)
        {
            ResultsDoc document = new ResultsDoc(type);

            if (type == ResultsDocType.Overlay)
            {
                document.FileName = GetUniqueDisplayFileName(Resources.NewOverlayFilename);
            }
            else if (type == ResultsDocType.Thdb)
            {
                document.FileName = GetUniqueDisplayFileName(Resources.NewAnalysisDatabaseFilename);
            }
            else if (type == ResultsDocType.Report)
            {
                document.FileName = GetUniqueDisplayFileName(Resources.NewReportFilename);
            }

            // Every newly created document needs Save As before it can be saved under a name.
            document.MustSaveAs = true;

            if (creationType == ResultsDocCreationType.BatchingExperiment ||
                creationType == ResultsDocCreationType.ContinuousExperiment ||
                creationType == ResultsDocCreationType.Report)
            {
                document.CreateDefaultViews();
            }

            if (creationType == ResultsDocCreationType.External ||
                creationType == ResultsDocCreationType.Internal ||
                creationType == ResultsDocCreationType.ContinuousExperiment ||
                creationType == ResultsDocCreationType.Report)
            {
                // Batching experiments are created but never added here. Continuous experiments
                // and external creations are added without displaying a window.
                Add(document, creationType == ResultsDocCreationType.ContinuousExperiment || creationType == ResultsDocCreationType.External);
            }

            return document;
        }

        /// <summary>
        /// Create a new document and restore the active document after creation.
        /// Used for batching experiments.
        /// </summary>
        /// <param name="type">Document type</param>
        /// <param name="creationType">Creation type</param>
        /// <returns>Document for the experiment</returns>
        public IAppDoc CreateDocAndRestoreActive(ResultsDocType type, ResultsDocCreationType creationType)
        {
            IAppDoc currentActiveDoc = EuphylliaAppWrap.Instance.ActiveDoc;

            IAppDoc experimentDoc = Create(type, creationType);

            // Create may change the active document by adding and displaying the new one, so the
            // earlier active document is put back.
            if (null != currentActiveDoc)
            {
                EuphylliaAppWrap.Instance.ActiveDoc = currentActiveDoc;
            }

            return experimentDoc;
        }

        /// <summary>
        /// Determines whether this manager contains the document.
        /// </summary>
        /// <param name="appDocument">App document</param>
        /// <returns>True if successful</returns>
        public bool Contains(IAppDoc appDocument)
        {
            CheckParameter.ForNull(appDocument, null);

            ResultsDoc resultsDoc = appDocument as ResultsDoc;
            CheckParameter.ForAsFailure(resultsDoc, null);

            bool contains = _modelData.Contains(resultsDoc);

            return contains;
        }

        /// <summary>
        /// Determines whether the manager has an open document
        /// using the specified file name.
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>True if successful</returns>
        public bool Contains(string fileName)
        {
            CheckParameter.ForNull(fileName, null);

            bool contains = false;
            // Compares the stored file names without case, with no path normalization. Unlike
            // Find(string), relative and full forms of a path do not match.
            string FilePath = fileName.ToLower();

            foreach (ResultsDoc document in _modelData)
            {
                if (document.FileName.ToLower() == FilePath)
                {
                    contains = true;
                }
            }

            return contains;
        }

        /// <summary>
        /// Determines whether the manager has an open document
        /// with the specified id.
        /// </summary>
        /// <param name="id">File id</param>
        /// <returns>True if successful</returns>
        public bool Contains(Guid id)
        {
            bool contains = false;

            foreach (ResultsDoc document in _modelData)
            {
                if (document.Id == id)
                {
                    contains = true;
                }
            }

            return contains;
        }

        /// <summary>
        /// Find a document by id
        /// </summary>
        /// <param name="id">File id</param>
        /// <returns></returns>
        public IAppDoc Find(Guid id)
        {
            IAppDoc document = null;

            foreach (ResultsDoc doc in _modelData)
            {
                if (doc.Id == id)
                {
                    document = doc;
                }
            }
            return document;
        }

		/// <summary>
		/// Returns a document that references the supplied results file
		/// </summary>
		/// <param name="resultsFile"></param>
		/// <returns></returns>
		public IAppDoc Find(IResultsFile resultsFile)
		{
			IAppDoc foundDoc = null;
			foreach (ResultsDoc doc in _modelData)
			{
				if (doc.Results == resultsFile)
				{
					foundDoc = doc;
					break;
				}
			}

			// Experiment documents are searched only when no data document references the file.
			if (foundDoc == null)
			{
				foreach (ResultsDoc doc in _modelExperiments)
				{
					if (doc.Results == resultsFile)
					{
						foundDoc = doc;
						break;
					}
				}
			}
			return foundDoc;
		}

		/// <summary>
		/// Add a document public version
		/// </summary>
		/// <param name="appDocument">App document to add</param>
		/// <param name="suppressDisplay">Suppress if the results doc opens or not</param>
		public void Add(IAppDoc appDocument, bool suppressDisplay)
        {
            CheckParameter.ForNull(appDocument, null);

            ResultsDoc resultsDoc = appDocument as ResultsDoc;
            CheckParameter.ForAsFailure(resultsDoc, null);            

            // Experiment documents go to the experiments list, and their window opens only when
            // OnFileOpen is AlwaysOpen. Adding a document that is already present does nothing.
            if (resultsDoc.IsExperimentDoc)
            {
                if (!_modelExperiments.Contains(resultsDoc))
                {
                    _modelExperiments.Add(resultsDoc);
                    resultsDoc.Events.OnChanged += document_DocumentChanged;
                    if (OnFileOpen == OnFileOpen.AlwaysOpen)
                    {
                        EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(resultsDoc);
                    }
                }   
            }
            else
            {
                if (!_modelData.Contains(resultsDoc))
                {
                    _modelData.Add(resultsDoc);
                    resultsDoc.Events.OnChanged += document_DocumentChanged;
                    if (!suppressDisplay && null != EuphylliaAppWrap.Instance.WindowManager)
                    {
                        EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(resultsDoc);
                    }

                    // If it is running, make sure it has a designated display.
                    if (resultsDoc.RunningState == RunningState.Running)
                    {
                        IAppViewSettings runningView = resultsDoc.GetRunningView(AppViewType.Sheet);

                        // A running document with no spreadsheet running view gets the first spreadsheet and
                        // unitary views of each type, where such views exist.
                        if (null == runningView)
                        {
                            SetRunningView(AppViewType.Sheet, resultsDoc);
                           SetRunningView(AppViewType.Unitary, resultsDoc);

                        }
                    }
                    EuphylliaAppWrap.Instance.OnDocumentAdded(resultsDoc);
                }
            }
		}

        private void SetRunningView(AppViewType viewType, ResultsDoc document)
        {
            IAppViewSettings view = document.GetRunningView(viewType);

            if (null == view)
            {
                // The first view of the type becomes the running view; nothing happens if the
                // document has no view of that type.
                List<IAppViewSettings> viewList = document.GetViewsOfType((int)viewType);

                if (viewList.Count > 0)
                {
                    document.SetRunningView(viewType, viewList[0]);
                }
            }
        }

		#endregion

		/// <summary>
		/// Called when the document changes.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arguments</param>
		private void document_DocumentChanged(object sender, MultipleEventArgs e)
        {
			// Change events can arrive off the UI thread; processing is marshalled asynchronously
			// to the UI thread because it touches the tree and views.
			if (EuphylliaAppWrap.Instance.InvokeRequiredForUI)
			{
				EuphylliaAppWrap.Instance.BeginInvokeForUI(new ProcessDocumentChangedCallback(ProcessDocumentChanged), sender, e);
			}
			else
			{
				ProcessDocumentChanged(sender, e);
			}
		}

		private void ProcessDocumentChanged(object sender, MultipleEventArgs e)
		{
			CheckParameter.ForNull(sender, null);

			ResultsDoc document = sender as ResultsDoc;
			CheckParameter.ForAsFailure(document, null);

			// needsRefresh starts true and is never cleared, so Refresh always runs at the end,
			// whichever path is taken.
			bool needsRefresh = true;
			int numberAdded = 0;
			bool fromExperiment = false;
			bool allDataDisplayed = true;
			int lastZoneIndex = -1;

			int otherNotificationsCount = 0;

			foreach (SingleEventArgs arg in e)
			{
				if (arg is ZoneAddedEventArgs)
				{
					if (arg is ZoneInsertedEventArgs)
					{
						_modelData.Add(document, document.Results[((ZoneAddedEventArgs)arg).Index]);
					}
					else
					{
						ZoneAddedEventArgs zoneAddedArg = (ZoneAddedEventArgs)arg;

						numberAdded++;

						if (zoneAddedArg.FromExperiment == FromExperiment.True)
						{
							fromExperiment = true;
						}

						if (zoneAddedArg.SkipAggregation || zoneAddedArg.SkipDataDisplay)
						{
							allDataDisplayed = false;
						}
						if (zoneAddedArg.Index > lastZoneIndex)
						{
							lastZoneIndex = zoneAddedArg.Index;
						}
					}
				}
				else if (arg.Type == 8193 || arg.Type == 12291)
				{
					otherNotificationsCount++;
				}
				else if (arg is SelectedZoneChangedEventArgs)
				{
					otherNotificationsCount++;
				}
				else if (arg is ResultsDocOnlineStateChangedEventArgs)
				{
					// Only a transition to offline counts; going online does not block the fast
					// path.
					if ((arg as ResultsDocOnlineStateChangedEventArgs)?.IsOnline == false)
                    {
						otherNotificationsCount++;
					}
				}
			}

			// Fast path for a batch of zones appended by an experiment: several additions, no
			// other notification kinds in the batch, and every zone is aggregated and displayed.
			// Any other mix falls through to per-event handling.
			if (numberAdded > 1 && otherNotificationsCount == 0 && fromExperiment && allDataDisplayed)
			{
				using (var txn = Transaction.On(document))
				{
					// The child count read before the update is the first index that
					// OnMultipleZonesAdded treats as new. For example, 3 existing children and a
					// lastZoneIndex of 6 cover zones 3 to 6.
					int prevCount = _modelData.GetCountChildren(document);
					OnMultipleZonesAdded(prevCount, lastZoneIndex, document);
				}
			}
			else
			{
				foreach (SingleEventArgs arg in e)
				{
					bool process = true;

					ZoneAddedEventArgs zoneAddedArg = arg as ZoneAddedEventArgs;
					if (zoneAddedArg != null)
					{
                        using (var txn = Transaction.On(document))
                        {
                            int prevCount = _modelData.GetCountChildren(document);

                            // Adds every zone from the current child count up to the event index,
                            // so zones missed by earlier events are filled in. If the tree already
                            // has more children than Index, nothing is added.
                            for (int idx = prevCount;
                                idx <= zoneAddedArg.Index;
                                idx++)
                            {
                                // This was getting fired when cursor data is returned to the doc prior to it being set as a zone in the doc
                                if (!(document.Results.Count > idx))
                                {
                                    // Skips indexes beyond the zones the results currently hold,
                                    // so a notification that arrives ahead of its zone adds
                                    // nothing.
                                    continue;
                                }
                                OnZoneAdded(idx, document, zoneAddedArg.FromExperiment, zoneAddedArg.SuppressActiveViewSwitch,
                                    zoneAddedArg.IncludeScalarsInSpreadsheet, zoneAddedArg.SkipDataDisplay);
                            }
                        }                        
					}
					else if (arg is ZoneRemovedEventArgs)
					{
						using (var txn = Transaction.On(document))
						{
							// Update display
							IResultsZone removeZone = (arg as ZoneRemovedEventArgs).Zone;
							_modelData.Remove(document, removeZone);

							int viewNum = document.Views.Count;

							// Walks the views backwards because RemoveView can shrink
							// document.Views during the loop.
							for (int viewIndex = viewNum - 1; viewIndex >= 0; viewIndex--)
							{
								IAppViewZoneSettings zoneSettings = document.Views[viewIndex].DataSettings as IAppViewZoneSettings;
								if (zoneSettings != null && zoneSettings.ContainsZone(removeZone.Id))
								{
									List<Guid> zoneIds = zoneSettings.ZoneIds;
									int realZones = 0;
									// Counts only zones that still resolve in the document and are
									// not ForAnalysis. Zones that no longer resolve and analysis
									// zones do not keep a view alive.
									for (int zoneIndex = 0; zoneIndex < zoneIds.Count; zoneIndex++)
									{
										IResultsZone zone = document.GetZone(zoneIds[zoneIndex]);
										if (zone != null && !zone.ForAnalysis)
										{
											realZones++;
										}
									}

									// A view left with one or no real zones is removed entirely
									// instead of being emptied. With two or more, only the removed
									// zone's id is dropped from it.
									if (realZones == 1 || realZones == 0)
									{
										document.RemoveView(document.Views[viewIndex]);
									}
									else
									{
										zoneSettings.RemoveZone(removeZone.Id);
									}
								}
							}
						}
					}
					else if (arg is SelectedZoneChangedEventArgs)
					{
						SelectedZoneChangedEventArgs selectedZoneArg = arg as SelectedZoneChangedEventArgs;
						SelectZone(selectedZoneArg.Zone);
					}
					else if (arg is AppViewSettingsEventArgs)
					{
                    }
					else if (arg is ResultsDocOnlineStateChangedEventArgs)
					{
						var e2 = arg as ResultsDocOnlineStateChangedEventArgs;

						if (e2?.IsOnline == false)
						{
							OnDocumentOffline(document);
						}
					}
					else
					{
						process = false;
					}

					if (process)
					{
						needsRefresh = true;
					}
				}
			}

            if (needsRefresh)
			{
				Refresh(sender as IAppDoc);
			}
		}

		/// <summary>
		/// The results file has gone offline. Save and close it as configured.
		/// </summary>
		/// <param name="document"></param>
		private void OnDocumentOffline(ResultsDoc document)
		{
			Trace.WriteLine(string.Format("File {0} has gone offline", document.FileName));

			EuphylliaAppWrap.Instance.NotifyNoDialog(
				CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info,
				(int)Notification.NotificationID.BqrExperimentOfflineButInactive,
				string.Format(Resources.NotifyExperimentCreated,
				Path.GetFileNameWithoutExtension(document.FileName)),
				null,
				false
			);

			// Only documents that already have a file name, meaning MustSaveAs is false, and that
			// have results are saved or closed automatically.
			if (document.MustSaveAs == false && document.Results != null)
			{
				// *some sort of results may have some samples with AutoSave and other samples aren't AutoSaved.
				// *This is due to a user changing the auto save setting partway through a "multiple experiment" experiment"
				if ((document.Results.Sample != null && document.Results.Sample.SampleAutoSave)
					|| EuphylliaAppWrap.Instance.DocumentsManager.DoCloseFileAtEndOfRun)
				{
					bool cancel = false;

					// *Backburner experiments are not saved here when file versioning is enforced from the guardian.
					bool enableFileVersion = MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.EnforceFileVersioningGuid);
					// A backburner instrument is any type within the inclusive range between the
					// two backburner type constants.
					bool isBackBurner = document.Instrument.InstrumentType >= TAOfficeInstrumentType.TA_BACKBURNER_INSTRUMENT_TYPE &&
											document.Instrument.InstrumentType <= TAOfficeInstrumentType.TA_END_BACKBURNER_INSTRUMENT;
					bool hasBatchSamples = ProcedureBatchHelper.hasBatchScalars(document.Results);

					// *an exception to this rule is catching the case where an experiment contains batch samples.  To get the batch scalars to 
					// *populate they must run first and complete before the samples can be added to the next procedure run.  In this case, we must save off the file
					if (!enableFileVersion || !isBackBurner || hasBatchSamples)
					{
						EuphylliaAppWrap.Instance.DocumentsManager.Save(document, ref cancel, SuppressSaveAs.No);
					}
				}

				if (EuphylliaAppWrap.Instance.DocumentsManager.DoCloseFileAtEndOfRun)
				{
					var allowClose = EuphylliaAppWrap.Instance.AllowDocumentClose(document);

					if (allowClose)
					{
						DialogResult dialogResult = DialogResult.Cancel;
						// Flags the close as internal before CloseDocument is called. Passing
						// false with a Cancel result is how this close is requested.
						InternalFileClose = true;
						EuphylliaAppWrap.Instance.ResultsManager.CloseDocument(document, false, ref dialogResult);
					}
				}
			}
		}
    }
    #endregion
}
