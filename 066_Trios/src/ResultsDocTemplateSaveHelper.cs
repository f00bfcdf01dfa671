/*
 * Writes the views of a results document to a template file. The list, active-document and
 * results-manager entry points feed the single-document overload, which checks CanSaveTemplate,
 * asks for a file name and then calls the file-name overload. That overload gathers library model
 * IDs, possibly asking the user, and builds a ResultsDocViewsWrapper holding the views, data table
 * definitions, analysis models and zone IDs. It writes the wrapper through a binary legacy-format
 * writer. On success the file joins the shared MRU list and an info notification is posted; any
 * exception becomes a critical notification instead. The abstract base leaves the extension,
 * texts, notification numbers, remembered directory and save rules to the concrete
 * ResultsDocTemplateSaveHelper.
 */
namespace Trios
{
    internal abstract class ResultsDocTemplateSaveHelperBase
    {
        #region Abstracts
        protected abstract string FileExtension { get; }
        protected abstract string FileSaveTitle { get; }
        protected abstract string FileSaveFilter { get; }
        protected abstract ushort FileSaveFailNotification { get; }
        protected abstract string FileSaveFailMessage { get; }
        protected abstract ushort FileSaveSuccessNotification { get; }
        protected abstract string FileSaveSuccessMessage { get; }
        protected abstract string LastSaveDirectory { get; set; }

        /// <summary>
        /// When false, CreateDocViewsWrapper calls RemovePresentationSettings on the wrapper before
        /// it is written.
        /// </summary>
        protected abstract bool DoIncludePresentationSettings { get; }

        protected abstract bool CanSaveTemplate(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document);
        protected abstract bool CanSaveTemplate(System.Collections.Generic.List<CalroVex.Utils.IAppDoc> documents);

        /// <summary>
        /// This value is wrapped in an AppViewSave and passed to the wrapper's Write call; a
        /// derived class may override it to choose what is saved.
        /// </summary>
        protected virtual CalroVex.Utils.AppViewSettingsSave WhatToSave
        {
            get { return (0); } // quiet compiler
        }
        #endregion Abstracts

        /// <summary>
        /// Shared with the UI helper that created this object. It may be null, in which case
        /// successful saves are simply not recorded.
        /// </summary>
        private readonly CalroVex.Utils.MRUListNameOnly _templatesMruList;
        protected ResultsDocTemplateSaveHelperBase(CalroVex.Utils.MRUListNameOnly mruList)
        {
            _templatesMruList = mruList;
        }

        // -------------------------------------------------------------- Save
        public void SaveDocumentTemplate(System.Collections.Generic.List<CalroVex.Utils.IAppDoc> documents)
        {
            // The list check runs once up front. Each IResultsDoc then goes through the prompting
            // overload, which repeats its own per-document check and opens one save dialog per
            // document. Under the concrete rule the list must hold exactly one document, so at
            // most one dialog appears.
            if (CanSaveTemplate(documents))
            {
                foreach (CalroVex.Utils.IAppDoc doc in documents)
                {
                    if (doc is CalroVex.CommonComponents.ResultsHandler.IResultsDoc)
                    {
                        SaveDocumentTemplate(doc as CalroVex.CommonComponents.ResultsHandler.IResultsDoc);
                    }
                }
            }
        }

        public void SaveDocumentTemplateActive()
        {
            CalroVex.Utils.IAppDoc document = EuphylliaAppWrap.Instance.ActiveDoc;
            if (document != null)
            {
                SaveDocumentTemplate(document as CalroVex.CommonComponents.ResultsHandler.IResultsDoc);
            }
        }

        // -------------------------------------------------------------- Save
        public bool SaveDocumentTemplate(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document,
                                         System.Collections.Generic.List<CalroVex.Utils.IAppViewSettings> views = null)
        {
            bool result = false;
            if (CanSaveTemplate(document))
            {
                // A null or empty name means nothing is written, result stays false and the
                // remembered directory is left as it was.
                string saveFileName = PromptFileNameForSave(document);
                if (!string.IsNullOrEmpty(saveFileName))
                {
                    result = SaveDocumentTemplate(document, saveFileName, views);
                    // The directory is remembered whether or not the write succeeded, so the next
                    // dialog opens where the user last pointed.
                    string saveDirectory = System.IO.Path.GetDirectoryName(saveFileName);
                    LastSaveDirectory = saveDirectory;
                }
            }
            return (result);
        }

        public bool SaveDocumentTemplate(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document,
                                         string saveFileName,
                                         System.Collections.Generic.List<CalroVex.Utils.IAppViewSettings> views = null)
        {
            bool result = false;
            if (CanSaveTemplate(document))
            {
                if (!string.IsNullOrEmpty(saveFileName))
                {
                    System.Collections.Generic.List<System.Collections.Generic.List<System.Guid>> libraryModelIds;
                    // A false here means the user cancelled the library-analysis question. The
                    // method returns before any file is created or truncated.
                    if (!GetLibraryModelIds(document, out libraryModelIds))
                        return false;
                    ResultsDocViewsWrapper templateDocWriter = CreateDocViewsWrapper(document,
                                                                                                     views,
                                                                                                     libraryModelIds);
                    try
                    {
                        // FileMode.Create replaces an existing file of the same name, truncating
                        // it to zero length before writing.
                        using (System.IO.FileStream file =
                            new System.IO.FileStream(saveFileName, System.IO.FileMode.Create,
                                                     System.IO.FileAccess.Write))
                        {
                            // The BinaryWriter is told to leave the file stream open, so the outer
                            // using closes it. The inner usings dispose first the format writer,
                            // then the binary writer, then the file.
                            using (
                                System.IO.BinaryWriter writer = new System.IO.BinaryWriter(file, new System.Text.UTF8Encoding(), true))
                            using (
                                CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter formatWriter =
                                    new CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter
                                        (writer, true))
                            {
                                templateDocWriter.Write(formatWriter,
                                                        new CalroVex.Utils.AppViewSettingsBase.AppViewSave(WhatToSave), null, null);
                            }
                        }
                        // The MRU update and the success notice run only after every stream is
                        // disposed. A failure while writing or flushing therefore skips both and
                        // lands in the catch.
                        if (_templatesMruList != null)
                        {
                            _templatesMruList.Add(saveFileName);
                        }
                        CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                            CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info,
                            FileSaveSuccessNotification,
                            string.Format(FileSaveSuccessMessage, saveFileName));
                        result = true;
                    }
                    catch (System.Exception e)
                    {
                        // Every exception type is caught. The file name and the exception message
                        // are formatted into the failure resource text, the exception is attached,
                        // and result stays false.
                        CalroVex.Utils.MainAppNotify.NotifyDialog(
                            CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                            FileSaveFailNotification,
                            string.Format(FileSaveFailMessage, saveFileName, e.Message), e);
                    }
                }
            }
            return (result);
        }

        public void SaveDocumentTemplate(Trios.DocumentManagers.ResultsManager resultsManager)
        {
            // Same flow as the list overload, but only entries of the concrete ResultsDoc type are
            // saved, whereas the list overload accepts any IResultsDoc.
            System.Collections.Generic.List<CalroVex.Utils.IAppDoc> documents = resultsManager.GetSelectedDocuments();
            if (CanSaveTemplate(documents))
            {
                foreach (CalroVex.Utils.IAppDoc doc in documents)
                {
                    if (doc is ResultsDoc)
                    {
                        SaveDocumentTemplate(doc as ResultsDoc);
                    }
                }
            }
        }

        // -------------------------------------------------------------- Support

        private string PromptFileNameForSave(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document)
        {
            // The suggestion is the document's file name with its extension swapped; for example
            // "sample.abc" becomes "sample.tadoctempl" with the concrete helper.
            string suggestedName = System.IO.Path.GetFileName(document.FileName);
            suggestedName = System.IO.Path.ChangeExtension(suggestedName, FileExtension);
            // On the first save of the session the all-instruments settings directory is used, and
            // it is created if it does not exist.
            string initialDirectory = string.IsNullOrEmpty(LastSaveDirectory) ? GetSettingsDirectoryAllInstruments() : LastSaveDirectory;

            using (var dialogWrapper = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(new System.Windows.Forms.SaveFileDialog()
            {
                FileName = suggestedName,
                InitialDirectory = initialDirectory,
                Title = FileSaveTitle,
                Filter = FileSaveFilter,
                FilterIndex = 0,
                RestoreDirectory = false
            }))
            {
                // The first lambda reads the chosen name from the dialog. The second asks the
                // registered ITriosModalDialogDefaultResultProvider for a result, given the same
                // initial directory.
                var (dialogResult, fileName) = dialogWrapper.ShowDialog(
                    (res, dlg) => dlg.FileName,
                    () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().ResultsDocTemplateSaveHelperBase_PromptSaveFile(initialDirectory));
                if (dialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    string ext = System.IO.Path.GetExtension(fileName);
                    // The comparison ignores case, so "x.TADOCTEMPL" is kept as typed. "x.txt"
                    // becomes "x.txt.tadoctempl" and "x" becomes "x.tadoctempl"; an existing wrong
                    // extension is appended to, not replaced.
                    if (ext.ToLowerInvariant() != FileExtension.ToLowerInvariant())
                    {
                        fileName += FileExtension;
                    }
                }

                return fileName;
            }
        }

        private ResultsDocViewsWrapper CreateDocViewsWrapper(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document,
                                                             System.Collections.Generic.List<CalroVex.Utils.IAppViewSettings> views,
                                                             System.Collections.Generic.List<System.Collections.Generic.List<System.Guid>> viewLibraryModelIds)
        {
            // Passing null for views writes every view of the document; a supplied list writes
            // only those views.
            ResultsDocViewsWrapper templateDocWriter = new ResultsDocViewsWrapper
            {
                Views = views ?? document.Views,
                ViewLibraryModelIds = viewLibraryModelIds,
            };
            // Computed before the views are replaced by the cloned list below, while the list
            // still holds the document's own view objects, which ActiveView can be matched
            // against.
            templateDocWriter.ActiveView = templateDocWriter.Views.IndexOf(document.ActiveView);
            if (document.Instrument != null)
            {
                templateDocWriter.InstrumentType = document.Instrument.InstrumentType;
                templateDocWriter.InstrumentViewFactory = document.Instrument.AppViewFactory;
            }
            else
            {
                // A document with no instrument is written as generic, and no instrument view
                // factory is set on the wrapper.
                templateDocWriter.InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.InstrumentGeneric;
            }
            // Make sure data views are in sync with the current settings.
            foreach (CalroVex.Utils.IAppViewSettings settings in templateDocWriter.Views)
            {
                if (settings is Trios.Graph.GraphViewSettings)
                {
                    Trios.Graph.GraphViewSettings graphViewSettings = settings as Trios.Graph.GraphViewSettings;
                    Trios.DocTabs.GraphTab tab = (graphViewSettings.PhysicalView as Trios.DocTabs.GraphTab);
                    // The open graph tab pushes its current text plot definitions and primary
                    // graph into the settings, so the list taken next reflects what is on screen.
                    // Graph views with no GraphTab are taken as they are.
                    if (tab != null)
                        tab.UpdateSettings(CalroVex.CommonComponents.Graph.GraphPartsToStore.TextPlotDefinitions
                                           | CalroVex.CommonComponents.Graph.GraphPartsToStore.PrimaryGraph);
                }
            }
            // The analysis pruning and presentation-setting removal below act on the list returned
            // here.
            templateDocWriter.Views = templateDocWriter.GetClonedViews();

            CalroVex.CommonComponents.ApplicationSupport.Results.IResultsDocDataTable resultsDocDataTable =
                document as CalroVex.CommonComponents.ApplicationSupport.Results.IResultsDocDataTable;
            // Documents without data table support get an empty list rather than null.
            templateDocWriter.DataTableDefinitions = (resultsDocDataTable != null)
                                                      ? resultsDocDataTable.GetValidDataTableDefinitions()
                                                      : new System.Collections.Generic.List<CalroVex.CommonComponents.ApplicationSupport.Results.DataTableDefinition>();
            CalroVex.CommonComponents.ApplicationSupport.IResultsAnalysisDoc resultsAnalysisDoc =
                document as CalroVex.CommonComponents.ApplicationSupport.IResultsAnalysisDoc;
            if (resultsAnalysisDoc != null)
            {
                // Only documents that expose analysis models contribute them; otherwise
                // AnalysisModels on the wrapper is not set.
                AddAnalysisModels(templateDocWriter, resultsAnalysisDoc);
            }

            if (!DoIncludePresentationSettings)
            {
                templateDocWriter.RemovePresentationSettings();
            }

            // One zone ID per result, in the document's result order.
            System.Collections.Generic.List<System.Guid> zoneIds = new System.Collections.Generic.List<System.Guid>();
            for (int i = 0; i < document.Results.Count; i++)
            {
                zoneIds.Add(document.Results[i].Id);
            }
            templateDocWriter.ZoneIds = zoneIds;
           

            return (templateDocWriter);
        }

        private static void AddAnalysisModels(ResultsDocViewsWrapper wrapper, CalroVex.CommonComponents.ApplicationSupport.IResultsAnalysisDoc resultsAnalysisDoc)
        {
            CalroVex.CommonComponents.ApplicationSupport.Results.ResultsDocAnalysisModels analysisModels = new CalroVex.CommonComponents.ApplicationSupport.Results.ResultsDocAnalysisModels();
            // Every graph view with analysis settings is visited. Each analysis ID it lists either
            // adds its model to the shared collection or is removed from the view.
            for (int viewIndex = 0; viewIndex < wrapper.Views.Count; viewIndex++)
            {
                Trios.Graph.GraphViewSettings view = wrapper.Views[viewIndex] as Trios.Graph.GraphViewSettings;
                if (view != null && view.HasAnalysisViewSettings)
                {
                    // Runs from the end, so that if RemoveAnalysis shrinks the list, the entries
                    // still to be visited keep their indices. For example, with [A, B, C] and B
                    // missing, i=2 keeps C, i=1 removes B and i=0 keeps A.
                    for (int i = view.AnalysisViewSettings.Analyses.Count - 1; i >= 0; i--)
                    {
                        System.Guid modelId = view.AnalysisViewSettings.Analyses[i];
                        CalroVex.CommonComponents.Analysis.AnalysisModel model = FindAnalysisModel(resultsAnalysisDoc, modelId);
                        // A model that is not found in the document, or is still queued, is
                        // dropped from the view's settings. A kept model is added to the
                        // collection written with the template.
                        if (model != null && !model.IsQueued)
                        {
                            analysisModels.Add(model);
                        }
                        else
                        {
                            view.AnalysisViewSettings.RemoveAnalysis(modelId);
                        }
                    }
                }
            }
            wrapper.AnalysisModels = analysisModels;
            
        }

        internal static CalroVex.CommonComponents.Analysis.AnalysisModel FindAnalysisModel(CalroVex.CommonComponents.ApplicationSupport.IResultsAnalysisDoc resultsAnalysisDoc,
                                                                                                System.Guid modelId)
        {
            CalroVex.CommonComponents.Analysis.AnalysisModel model = null;
            // Linear search by Id; the first match wins, and null is returned when no model has
            // that Id.
            foreach (CalroVex.CommonComponents.Analysis.AnalysisModel modelInDoc in resultsAnalysisDoc.AnalysisModels.AnalysisModels)
            {
                if (modelInDoc.Id == modelId)
                {
                    model = modelInDoc;
                    break;
                }
            }
            return model;

        }

        private static bool GetLibraryModelIds(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document,
                                               out System.Collections.Generic.List<System.Collections.Generic.List<System.Guid>> viewLibraryModelIds)
        {
            // A fresh outer list is always returned. It stays empty unless the document is an
            // IAnalysisDoc and the setting is "Yes". In that case it holds one inner list per
            // document view, in view order, and the inner list is empty for non-graph views.
            viewLibraryModelIds = new System.Collections.Generic.List<System.Collections.Generic.List<System.Guid>>();
            CalroVex.CommonComponents.Analysis.IAnalysisDoc analysisDoc = document as CalroVex.CommonComponents.Analysis.IAnalysisDoc;
            if (analysisDoc != null)
            {
                //This is a code block to enable/disable the templateing of Library Analysis Models for Graphs
                //If setting "Debug, GraphVariablesSetup" is set to "Yes", only include graph view variables setup in the template file when library model is used.
                //If no library model is used, the original graph variables are used.
                //If setting "Debug, GraphVariablesSetup" is not defined or set to "No", library models are included in the template file.
                string titleUdPropertiesDebug = (string)CalroVex.Utils.MainApp.App.Prefs.GetUserSetting("Debug", "GraphVariablesSetup", "No");
                if (titleUdPropertiesDebug == "Yes")
                {
                    bool isLibrary = false;
                    for (int viewIndex = 0; viewIndex < document.Views.Count; viewIndex++)
                    {
                        viewLibraryModelIds.Add(new System.Collections.Generic.List<System.Guid>());
                        CalroVex.Utils.IAppViewSettings view = document.Views[viewIndex];
                        if (view is Trios.Graph.GraphViewSettings)
                        {
                            System.Collections.Generic.List<System.Guid> viewModelIds = (view as Trios.Graph.GraphViewSettings).ModelIds;
                            foreach (System.Guid modelId in viewModelIds)
                            {
                                // For a library definition, the model's TypeId is recorded, not
                                // the model ID itself.
                                if (analysisDoc.GetAnalysis(modelId).IsLibraryDefinition)
                                {
                                    isLibrary = true;

                                    System.Guid libraryId = analysisDoc.GetAnalysis(modelId).TypeId;
                                    viewLibraryModelIds[viewIndex].Add(libraryId);
                                }
                            }

                        }
                    }
                    // The question is asked only when at least one library model was found across
                    // all views.
                    if (isLibrary)
                    {
                        System.Windows.Forms.DialogResult answer = CalroVex.Utils.TAMessageBox.Show(EuphylliaAppWrap.Instance.MainForm,
                                                        "Include Library Analyses?", "One or more graphs contains library analysis models. Do you want to include them in the template?",
                                                        System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question,
                                                        () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_OptionsDialog_ResultsDocTemplateSaveHelperBase_PromptIncludeLibraryAnalyses());
                        // Cancel aborts the whole save; the caller returns false without writing.
                        if (answer == System.Windows.Forms.DialogResult.Cancel)
                            return false;
                        // On "No" the inner lists are emptied but kept, so there is still one
                        // entry per view. "Yes" keeps the collected IDs.
                        if (answer == System.Windows.Forms.DialogResult.No)
                        {
                            foreach (System.Collections.Generic.List<System.Guid> ids in viewLibraryModelIds)
                                ids.Clear();
                        }
                    }
                }
            }
            // Also reached when the document is not an IAnalysisDoc or the setting is anything
            // other than "Yes"; those cases produce an empty list.
            return true; 
        }

        private static string GetSettingsDirectoryAllInstruments()
        {
            // Tweak the result to store in CalroVex\AllInstruments area
            string result = EuphylliaAppWrap.Instance.UserSettingsAllInstrumentsDirectory;
            // Creating the directory when missing means the save dialog is never handed an initial
            // directory that does not exist.
            if (!System.IO.Directory.Exists(result))
                System.IO.Directory.CreateDirectory(result);
            return (result);
        }
    }
    /// <summary>
    /// Concrete save helper. It allows saving only when exactly one selected document is a results
    /// document that is not an overlay, experiment or report. It takes its texts from resources and
    /// remembers the last save directory in a static property.
    /// </summary>
    internal class ResultsDocTemplateSaveHelper : ResultsDocTemplateSaveHelperBase
    {
        /// <summary>
        /// The load helper reads this same constant, so templates written here are the files it
        /// looks for.
        /// </summary>
        public const string ResultsDocTemplateExtension = ".tadoctempl";
        #region Overrides of ResultsDocTemplateSaveHelperBase
        protected override string FileExtension
        {
            get { return ResultsDocTemplateExtension; }
        }

        protected override string FileSaveTitle
        {
            get { return Trios.Properties.Resources.SaveDocTemplateTitle; }
        }

        protected override string FileSaveFilter
        {
            get { return Trios.Properties.Resources.ResultsDocTemplateFilter; }
        }

        protected override ushort FileSaveFailNotification
        {
            get { return 12648;  }
        }

        protected override string FileSaveFailMessage
        {
            get { return Trios.Properties.Resources.NotifySaveDocumentTemplateFailed; }
        }

        protected override ushort FileSaveSuccessNotification
        {
            get { return 12649; }
        }

        protected override string FileSaveSuccessMessage
        {
            get { return Trios.Properties.Resources.NotifySaveDocumentTemplate; }
        }

        protected override bool DoIncludePresentationSettings
        {
            get
            {
                // Presentation settings are included by default. Only when the results manager's
                // settings implement IApplicationPropertiesEdit is the
                // "includepresentationsettings" preference read and cast to bool.
                CalroVex.Utils.IApplicationPropertiesEdit resultsManagerPropsEdit = EuphylliaAppWrap.Instance.ResultsManager.Settings as CalroVex.Utils.IApplicationPropertiesEdit;
                bool includePresentation = true;
                if (resultsManagerPropsEdit != null)
                {
                    includePresentation = (bool)resultsManagerPropsEdit.GetPreferenceValue("includepresentationsettings");
                }
                return includePresentation;
                
            }
        }

        #endregion Overrides of ResultsDocTemplateSaveHelperBase

        /// <summary>
        /// Static, so the directory is shared by every instance, which matters because the UI
        /// helper creates a new one for each command.
        /// </summary>
        private static string LastTemplateSaveDirectory { get; set; }

        protected override string LastSaveDirectory
        {
            get 
            { 
                return LastTemplateSaveDirectory; 
            }
            set
            {
                LastTemplateSaveDirectory = value;
            }
        }

        public ResultsDocTemplateSaveHelper(CalroVex.Utils.MRUListNameOnly mruList) : base(mruList)
        {
        }

        #region State queries
        // ---------------------------------------------------------- State queries
        public static bool CanSaveDocumentTemplate(System.Collections.Generic.List<CalroVex.Utils.IAppDoc> documents)
        {
            // Requires exactly one document, and it must be a ResultsDoc that passes the
            // per-document check. [ok ResultsDoc] gives true. [overlay ResultsDoc] clears
            // singleDocumentSelected and gives false. [other document type] leaves
            // resultsDocSelected false. Two documents or none give false without any check.
            bool singleDocumentSelected = false;
            bool resultsDocSelected = false;
            if (documents.Count == 1)
            {
                singleDocumentSelected = true;
                foreach (CalroVex.Utils.IAppDoc doc in documents)
                {
                    if (doc is ResultsDoc)
                    {
                        resultsDocSelected = true;
                        if (!CanSaveDocumentTemplate(doc as ResultsDoc))
                        {
                            singleDocumentSelected = false;
                            break;
                        }
                    }
                }
            }
            return ((singleDocumentSelected) && (resultsDocSelected));
        }

        public static bool CanSaveDocumentTemplate(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document)
        {
            // Unlike the load rule, a running document may be saved as a template.
            return (
                       // cannot add views to overlay documents
                       (!document.IsOverlayDoc)
                       // cannot add views to experiment documents
                       && (!document.IsExperimentDoc)
                       // cannot add views to report documents
                       && (!document.IsReportDoc)
                   );
        }

        public static bool CanSaveDocumentTemplateActive()
        {
            CalroVex.Utils.IAppDoc document = EuphylliaAppWrap.Instance.ActiveDoc;
            // The active document is wrapped in a one-element list so the single-document rule
            // applies; no active document gives false.
            return ((document != null) && (CanSaveDocumentTemplate(new System.Collections.Generic.List<CalroVex.Utils.IAppDoc>
                                                                                                                  {
                                                                                                                      document
                                                                                                                  })));
        }

        public static bool CanSaveDocumentTemplate(Trios.DocumentManagers.ResultsManager resultsManager)
        {
            return (CanSaveDocumentTemplate(resultsManager.GetSelectedDocuments()));
        }

        protected override bool CanSaveTemplate(CalroVex.CommonComponents.ResultsHandler.IResultsDoc document)
        {
            return (CanSaveDocumentTemplate(document));
        }

        protected override bool CanSaveTemplate(System.Collections.Generic.List<CalroVex.Utils.IAppDoc> documents)
        {
            return (CanSaveDocumentTemplate(documents));
        }
        #endregion State queries
    }
}
