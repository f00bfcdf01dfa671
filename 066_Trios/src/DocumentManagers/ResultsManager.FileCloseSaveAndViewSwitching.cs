/*
 * Implements the results manager's file commands (view, open location, save, save as, save all,
 * close, close all) and its commands for switching views and sending zones to graphs or
 * spreadsheets, with each Can* method deciding whether its matching action is enabled. The checks
 * look at the selection, the current context, the kind of active document and the current user's
 * permissions. Results documents are closed through the CloseDocument overloads or
 * CloseEmptyReportDoc: the window is closed, and the document is removed and announced only when
 * its own Close returns true. Saves go through the documents manager and may then export the saved
 * document to JSON. During multi-document closes, one dialog result is passed by ref from call to
 * call so that a "to all" answer covers the documents still to come.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.JsonExport;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Graph;
using Trios.Properties;
using Trios.Reports.Classes.Settings;
using Trios.Spreadsheet;
using ResultsLog = CalroVex.CommonComponents.ResultsHandler.ResultsLog;

namespace Trios.DocumentManagers
{
    public partial class ResultsManager
        : DockCntrlBase
        , IDocumentManager
    {
        #region Privates
        /// <summary>
        /// Enabled only when something is selected and the selection is not zones.
        /// </summary>
        private bool CanFileView()
        {
            bool result = _selectedItemsData.Count > 0 && !_zonesSelected;
            return result;
        }

        /// <summary>
        /// Displays a window for each selected document; because the loop runs backwards, the
        /// document at index 0 is displayed last.
        /// </summary>
        private void FileView()
        {
            var docs = GetSelectedDocuments();
            for (int i = docs.Count-1; i >=0 ; i--)
            {
                EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(docs[i]);
            }
        }

        /// <summary>
        /// Save and Save As share one rule: the common close/save check, no empty report in the
        /// selection, and the user's FileSaveAs permission.
        /// </summary>
        private bool CanFileSaveSaveAs()
        {
            bool result = CanFileOrReportSaveSaveAsOrClose();
            return result;
        }

        /// <summary>
        /// Base rule for save, save as and close. It needs a non-empty selection that is not zones,
        /// and the current context must be this manager's Key or "Script".
        /// </summary>
        private bool CanFileSaveSaveAsOrClose()
        {
            bool result = _selectedItemsData.Count > 0 && !_zonesSelected &&
                (CurrentContext == Key || CurrentContext == "Script");
            return result;
        }

        /// <summary>
        /// Stricter than CanFileSaveSaveAsOrClose. A report document with no results anywhere in
        /// the selection disables it, as does a user without the FileSaveAs setting enabled.
        /// </summary>
        private bool CanFileOrReportSaveSaveAsOrClose()
        {
            bool result = CanFileSaveSaveAsOrClose() && !_selectedItemsData.Any(item => item.Document.IsReportDoc && !item.Document.HasResults) && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.FileSaveAsSetting);
            return result;
        }

        /// <summary>
        /// Enabled only for exactly one selected results document that has a file location, meaning
        /// it is not flagged MustSaveAs.
        /// </summary>
        private bool CanFileOpenLocation()
        {
            bool result = false;

            var docs = GetSelectedDocuments();
            if (docs.Count == 1)
            {
                var doc = docs[0] as ResultsDoc;
                result = doc != null && !doc.MustSaveAs;
            }
            return result;
        }

        /// <summary>
        /// Repeats the CanFileOpenLocation checks and then starts Windows Explorer with /e and
        /// /select, which opens the folder with the document's full path selected.
        /// </summary>
        private void FileOpenLocation()
        {
            var docs = GetSelectedDocuments();
            if (docs.Count == 1)
            {
                var doc = docs[0] as ResultsDoc;
                if (doc != null && !doc.MustSaveAs)
                {
                    string path = string.Format("/e, /select, \"{0}\"", Path.GetFullPath(doc.FileName));
                    ProcessStartInfo info = new ProcessStartInfo() { FileName = "explorer", Arguments = path };
                    Process.Start(info);
                }
            }
        }

        /// <summary>
        /// Close uses the same rule as save and save as, without the report or permission checks.
        /// </summary>
        private bool CanFileClose()
        {
            return CanFileSaveSaveAsOrClose();
        }

        /// <summary>
        /// The "Jelly" variant works on the active document rather than the selection, and never on
        /// experiment documents.
        /// </summary>
        private bool CanFileCloseJelly()
        {
            var doc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;
            return doc != null && !doc.IsExperimentDoc;
        }

        /// <summary>
        /// Close All depends only on whether this manager holds any documents, not on the
        /// selection.
        /// </summary>
        private bool CanFileCloseAll()
        {
            return _modelData.DocumentCount > 0;
        }

        /// <summary>
        /// Closes the selected documents from last to first. Empty report documents take their own
        /// path. Other documents go through CloseDocument, which returns true on cancel; that ends
        /// the loop and leaves the remaining documents open.
        /// </summary>
        private void FileClose()
        {
            bool cancelInProgress = false;
            var docs = GetSelectedDocuments();
            // A single dialog result is shared by every iteration, so a "to all" answer given for
            // one document is applied to the ones that follow.
            DialogResult toAllAction = DialogResult.OK;
            for (int i = docs.Count-1; i >= 0 && !cancelInProgress; i--)
            {
                var doc = docs[i] as ResultsDoc;

                bool isEmptyReportDoc = doc.IsReportDoc && !doc.HasResults;

                if (isEmptyReportDoc)
                {
                    CloseEmptyReportDoc(doc);
                }
                else
                {
                    // The "to all" buttons are offered only when more than one document is
                    // selected.
                    cancelInProgress = CloseDocument(doc, docs.Count > 1, ref toAllAction);
                }
            }

            // The working-set trim is requested whether or not the close was cancelled.
            EuphylliaAppWrap.Instance.DumpWorkingSetOnNextIdle = true;
        }

        /// <summary>
        /// Closes a report document that has no results. If it is dirty, the user is asked whether
        /// to save: Yes saves it as a report view, No closes without saving, and any other answer
        /// leaves it open. Failures are logged as notifications without a dialog.
        /// </summary>
        public void CloseEmptyReportDoc(ResultsDoc document)
        {
            try
            {
                if(document.Dirty)
                {
                    // The lambda supplies the dialog's default result from the modal dialog
                    // provider, so the prompt can be answered without user input.
                    var result = TAMessageBox.Show(MainApp.App.MainForm, Resources.CheckSavedTitle, string.Format(Resources.CheckSavedMessage, document.DisplayFileName()), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocumentManagers_ResultsManager_PromptReportDocSave());
                    switch(result)
                    {
                        case DialogResult.Yes:
                            var grls = new AppPrintingHelper(EuphylliaAppWrap.Instance, new ModalFormCounter());
                            // SaveResult is the negation of the report save's return value. If
                            // SaveAsReportView returns false, the method returns and the document
                            // stays open.
                            var SaveResult = !grls.SaveAsReportView(document);
                            if(SaveResult)
                                return;
                            break;
                        case DialogResult.No:
                            break;
                        default:
                            return;
                    }
                }
                // The document window is closed first, and the view it returns is disposed if it
                // is disposable.
                var dispose = EuphylliaAppWrap.Instance.WindowManager.CloseDocumentWindow(document) as IDisposable;

                if (dispose != null)
                    dispose.Dispose();

                // Only when Close returns true is the document removed from the manager, the
                // closed event raised and the document disposed. If Close returns false, the
                // document stays registered.
                if (document.Close())
                {
                    Remove(document);
                    OnDocumentClosed(new DocumentNameEventArgs(document));
                    document.Dispose();
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, NotificationNumber.NotifyFailedCloseDocument,
                    string.Format(Resources.NotifyFailedCloseDocument, document.FileName), ex, false);
            }
        }

        /// <summary>
        /// Closes the active document, as long as it is not an experiment. No "to all" buttons are
        /// offered, and the result of CloseDocument is ignored.
        /// </summary>
        private void FileCloseJelly()
        {
            var doc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;
            if (doc != null && !doc.IsExperimentDoc)
            {
                bool isEmptyReportDoc = doc.IsReportDoc && !doc.HasResults;

                if (isEmptyReportDoc)
                {
                    CloseEmptyReportDoc(doc);
                }
                else
                {
                    DialogResult toAll = DialogResult.OK;
                    CloseDocument(doc, false, ref toAll);
                }
            }
        }

        /// <summary>
        /// Closes every document in this manager and returns true if the user cancelled partway.
        /// Before closing, a dirty online document may be saved without asking.
        /// </summary>
        public bool FileCloseAll()
        {
            bool cancelInProgress = false;

            var docs = _modelData.GetDocuments();

            foreach (var doc in docs)
                if (doc == this.OnlineDoc && doc.Dirty)
                {
                    if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioningGuid))
                        doc.Save();
                    else if (InstrumentHelper.IsTartInstrument(doc.Instrument.InstrumentType))
                        doc.Save();
                }

            DialogResult toAllAction = DialogResult.OK;
            // If Remove shrinks the same list during the loop, iterating backwards keeps the
            // indices still to be visited valid. A cancel stops the loop.
            for (int i = docs.Count - 1; i >= 0 && !cancelInProgress; i--)
            {
                var doc = docs[i] as ResultsDoc;

                bool isEmptyReportDoc = doc.IsReportDoc && !doc.HasResults;

                if (isEmptyReportDoc)
                {
                    CloseEmptyReportDoc(doc);
                }
                else
                {
                    cancelInProgress = CloseDocument(doc, docs.Count > 1, ref toAllAction);
                }
            }

            EuphylliaAppWrap.Instance.DumpWorkingSetOnNextIdle = true;
            return cancelInProgress;
        }
        /// <summary>
        /// Called by manager on close document request for result document
        /// </summary>
        public bool CloseDocument(IAppDoc appDocument, bool includeToAllButtons, ref DialogResult toAllAction)
        {
            // Anything that is not a ResultsDoc is skipped, and the method returns false (not
            // cancelled).
            ResultsDoc document = appDocument as ResultsDoc;
            bool cancelCloseInProgress = false;
            if (document != null)
            {
                string documentName = string.Empty;
                try
                {
                    documentName = document.FileName;
                    bool closeRefused = false;
                    // The instrument gets the first chance to refuse the close. If it refuses, the
                    // save check is skipped and the document stays open, but no cancel is
                    // reported, so a loop in the caller moves on to the next document.
                    if (EuphylliaAppWrap.Instance.Instrument is IInstrumentDocumentSupport)
                    {
                        //If a overlay (analysis) document is open, this is the opportunity for resolution
                        closeRefused = !(EuphylliaAppWrap.Instance.Instrument as IInstrumentDocumentSupport).BeforeCloseDocument(document);
                    }

                    if (!closeRefused)
                    {
                        // CheckSaved may prompt the user and may change toAllAction. A false
                        // result means the user cancelled, and that cancellation is passed back to
                        // the caller.
                        cancelCloseInProgress = !EuphylliaAppWrap.Instance.DocumentsManager.CheckSaved(document, includeToAllButtons, ref toAllAction);
                    }

                    if (!cancelCloseInProgress && !closeRefused)
                    {
                        // Checked again here because this public overload can be called directly
                        // with an empty report document.
                        bool isEmptyReportDoc = document.IsReportDoc && !document.HasResults;

                        if (isEmptyReportDoc)
                        {
                            CloseEmptyReportDoc(document);
                        }
                        else
                        {
                            CloseDocument(document);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, NotificationNumber.NotifyFailedCloseDocument,
                        string.Format(Resources.NotifyFailedCloseDocument, documentName), ex, false);
                }
            }
            return cancelCloseInProgress;
        }

        /// <summary>
        /// Closes a results document without any save prompt. A document that is not a ResultsDoc
        /// causes an ArgumentException, which is thrown before the try block and so reaches the
        /// caller.
        /// </summary>
        public void CloseDocument(IAppDoc document)
        {
            ResultsDoc doc = document as ResultsDoc;
            if (doc == null)
            {
                throw new ArgumentException("Expected a results document");
            }
            string documentName = doc.FileName;
            try
            {
                // Before the document goes away, its zone ids are collected so they can be taken
                // off graphs in other documents. A document with no results skips this step.
                if (doc.HasResults)
                {
                    List<Guid> resultsZoneIds = new List<Guid>();
                    for (int i = 0; i < doc.Results.Count; i++)
                    {
                        resultsZoneIds.Add(doc.Results[i].Id);
                    }

                    // Both the results documents and the experiment documents are scanned, and the
                    // closing document itself is skipped in each.
                    foreach (ResultsDoc documentWithGraphViews in _modelData.GetDocuments())
                    {
                        if (documentWithGraphViews != doc)
                        {
                            RemoveZonesFromGraphs(resultsZoneIds, documentWithGraphViews);
                        }
                    }

                    foreach (ResultsDoc documentWithGraphViews in _modelExperiments.GetDocuments())
                    {
                        if (documentWithGraphViews != doc)
                        {
                            RemoveZonesFromGraphs(resultsZoneIds, documentWithGraphViews);
                        }
                    }
                }

                var dispose = EuphylliaAppWrap.Instance.WindowManager.CloseDocumentWindow(doc) as IDisposable;

                if (dispose != null)
                    dispose.Dispose();

                // The same close sequence as in CloseEmptyReportDoc: close the window, dispose the
                // view, and then remove, announce and dispose only if Close returns true.
                if (doc.Close())
                {
                    Remove(doc);
                    OnDocumentClosed(new DocumentNameEventArgs(doc));
                    doc.Dispose();
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, NotificationNumber.NotifyFailedCloseDocument,
                    string.Format(Resources.NotifyFailedCloseDocument, documentName), ex, false);
            }
        }

        /// <summary>
        /// Script documents get no save prompt and are not removed from this manager here. The
        /// method returns true whatever Close returns.
        /// </summary>
        public bool CloseScriptDocument(IAppDoc doc)
        {
            var dispose = EuphylliaAppWrap.Instance.WindowManager.CloseDocumentWindow(doc) as IDisposable;

            if (dispose != null)
                dispose.Dispose();

            doc.Close();
            return true;
        }
        /// <summary>
        /// For each graph view of the given document, removes only the zones that the graph
        /// actually contains, with one RemoveZones call per view. For example, if the closing
        /// document has zones A, B and C and a graph holds B and C, the call receives B and C.
        /// </summary>
        private static void RemoveZonesFromGraphs(List<Guid> resultsZoneIds, ResultsDoc documentWithGraphViews)
        {
            List<IAppViewSettings> graphViews = documentWithGraphViews.GetViewsOfType((int)AppViewType.Graph);

            foreach (GraphViewSettings viewSettings in graphViews)
            {
                GraphDataSettings graphDataSettings = viewSettings.DataSettings as GraphDataSettings;

                List<Guid> removeIds = new List<Guid>(resultsZoneIds.Count);
                foreach (Guid id in resultsZoneIds)
                {
                    if (graphDataSettings.ContainsZone(id))
                    {
                        removeIds.Add(id);
                    }
                }
                graphDataSettings.RemoveZones(removeIds);
            }
        }

        /// <summary>
        /// Returns true if any zone of the document appears on a graph view of another document
        /// held in _modelData. Experiment documents are not checked. A document with no results
        /// returns false.
        /// </summary>
        private bool IsDocDisplayedOnFileOverlay(ResultsDoc document)
        {
            bool result = false;

            if (document.HasResults)
            {
                // Gather data to check against.
                List<Guid> ids = new List<Guid>();
                for (int i = 0; i < document.Results.Count; i++)
                {
                    ids.Add(document.Results[i].Id);
                }

                // Check to see if the supplied doc is displayed on any "Overlay" docs
                foreach (ResultsDoc doc in _modelData.GetDocuments())
                {
                    if (doc != document)
                    {
                        List<IAppViewSettings> graphSettings = doc.GetViewsOfType((int)AppViewType.Graph);

                        foreach (GraphViewSettings item in graphSettings)
                        {
                            GraphDataSettings data = item.DataSettings as GraphDataSettings;

                            foreach (Guid id in ids)
                            {
                                if (data.ContainsZone(id))
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Like CanFileSaveSaveAs but without the FileSaveAs permission; only empty report
        /// documents in the selection disable it.
        /// </summary>
        private bool CanFileSave()
        {
            bool result = CanFileSaveSaveAsOrClose() && !_selectedItemsData.Any(item => item.Document.IsReportDoc && !item.Document.HasResults);
            return result;
        }

        /// <summary>
        /// Saves the selected documents one by one. Documents that save are exported to JSON if the
        /// setting asks for it. The loop stops as soon as the documents manager reports a cancel.
        /// </summary>
        private void FileSave()
        {
            bool cancelInProgress = false;
            var docs = GetSelectedDocuments();
            var settings = (ResultsManagerSettings)Settings;

            foreach (var doc in docs)
            {
                if (EuphylliaAppWrap.Instance.DocumentsManager.Save(doc, ref cancelInProgress))
                {
                    ExportResultsDocumentToJsonAfterManualSaveIfNecessary(settings, doc);
                }

                if (cancelInProgress)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// True when the active results document is running, is an overlay, or is an analysis
        /// document. Also true for any results document whose active view is a report view.
        /// </summary>
        private bool CanFileSaveJelly()
        {
            IAppDoc activeDoc = EuphylliaAppWrap.Instance.ActiveDoc;

            var doc = activeDoc as ResultsDoc;

            return !((doc == null) || (doc.RunningState != RunningState.Running) && !doc.IsOverlayDoc && !doc.IsAnalysisDoc)
                || ((doc != null) && ((doc.ActiveView as ReportViewSettings) != null));
        }

        /// <summary>
        /// Saves whatever document is active, with no ResultsDoc check here. The export step itself
        /// only acts on IResultsDoc documents.
        /// </summary>
        private void FileSaveJelly()
        {
            bool cancelInProgress = false;
            IAppDoc activeDoc = EuphylliaAppWrap.Instance.ActiveDoc;
            if (activeDoc != null)
            {
                if (EuphylliaAppWrap.Instance.DocumentsManager.Save(activeDoc, ref cancelInProgress))
                {
                    ExportResultsDocumentToJsonAfterManualSaveIfNecessary((ResultsManagerSettings)Settings, activeDoc);
                }
            }
        }

        private bool CanFileSaveAs()
        {
            return CanFileSaveSaveAs();
        }

        /// <summary>
        /// The modal-form notifications bracket the whole Save As loop, and the finally block
        /// ensures the closing one runs even if a save throws.
        /// </summary>
        private void FileSaveAs()
        {
            bool cancelInProgress = false;
            try
            {
                EuphylliaAppWrap.Instance.OnModalFormShown();

                var docs = GetSelectedDocuments();
                var settings = (ResultsManagerSettings)Settings;
                foreach (var doc in docs)
                {
                    // The id is captured before SaveAs because saving under a new name can change
                    // it.
                    var id = doc.Id;
                    if (EuphylliaAppWrap.Instance.DocumentsManager.SaveAs(doc, ref cancelInProgress))
                    {
                        ExportResultsDocumentToJsonAfterManualSaveIfNecessary(settings, doc);

                        // When the id changes, the old id is taken out of the last-seen list and
                        // the new id is added, so the list follows the document.
                        if (id != doc.Id)
                        {
                            RemoveFromLastSeenList(id);
                            UpdateLastSeenList(doc.Id);
                        }
                    }

                    if (cancelInProgress)
                    {
                        break;
                    }
                }
            }
            finally
            {
                EuphylliaAppWrap.Instance.OnModalFormClosed();
            }
        }

        /// <summary>
        /// Runs only when DoSaveFileAsJsonAfterManualSave is set and the document is an
        /// IResultsDoc. The writer runs as a long-running task inside a progress view. UI actions
        /// are marshalled through InvokeForUI, and gzip compression follows
        /// DoCompressJsonExportAsGzip.
        /// </summary>
        private static void ExportResultsDocumentToJsonAfterManualSaveIfNecessary(ResultsManagerSettings settings, IAppDoc appDoc)
        {
            if (settings.DoSaveFileAsJsonAfterManualSave && appDoc is IResultsDoc resultsDoc)
            {
                new PerformTaskProgressView(
                    () => JsonWriter.TryWrite(resultsDoc, VariablesManager.Instance, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences, action => MainApp.App.InvokeForUI(action), settings.DoCompressJsonExportAsGzip),
                    true, true, TaskCreationOptions.LongRunning, JsonWriter.ReportProgress, 1000);
            }
        }

        /// <summary>
        /// True for a results document that is neither an experiment nor a report, and also for any
        /// results document whose active view is a report view.
        /// </summary>
        private bool CanFileSaveAsJelly()
        {
            var doc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;

            return ((doc != null) && (!doc.IsExperimentDoc && !doc.IsReportDoc))
                || ((doc != null) && ((doc.ActiveView as ReportViewSettings) != null));
        }

        /// <summary>
        /// Requires a results document that is not a report and the FileSaveAs permission. An
        /// experiment document qualifies only when its active view is a report view.
        /// </summary>
        private bool CanFileSaveAsJellyTrios()
        {
            var doc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;

            return ((doc != null) && !doc.IsReportDoc && ((doc == null) || (!doc.IsExperimentDoc) || ((doc.ActiveView as ReportViewSettings) != null))
                && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.FileSaveAsSetting));
        }

        /// <summary>
        /// Save As for the active document, with the same modal-form bracketing and optional JSON
        /// export as FileSaveAs.
        /// </summary>
        private void FileSaveAsJelly()
        {
            try
            {
                EuphylliaAppWrap.Instance.OnModalFormShown();

                bool cancelInProgress = false;
                var doc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;
                if (doc != null)
                {
                    if (EuphylliaAppWrap.Instance.DocumentsManager.SaveAs(doc, ref cancelInProgress))
                    {
                        ExportResultsDocumentToJsonAfterManualSaveIfNecessary((ResultsManagerSettings)Settings, doc);
                    }
                }
            }
            finally
            {
                EuphylliaAppWrap.Instance.OnModalFormClosed();
            }
        }

        /// <summary>
        /// Needs at least one document and this manager's own context. Unlike save and close, the
        /// "Script" context does not qualify.
        /// </summary>
        private bool CanFileSaveAll()
        {
            return GetDocuments().Count > 0 && CurrentContext == Key;
        }

        /// <summary>
        /// Saves every document except report documents. Documents that are not IResultsDoc keep
        /// the default and are saved. A cancel stops the loop.
        /// </summary>
        private void FileSaveAll()
        {
            bool cancelInProgress = false;
            var docs = GetDocuments();
            var settings = (ResultsManagerSettings)Settings;

            foreach (var doc in docs)
            {
                bool saveAllNot = true;
                {
                    if (doc is IResultsDoc)
                        saveAllNot = !(doc as IResultsDoc).IsReportDoc;
                }

                if (saveAllNot)
                {
                    if (EuphylliaAppWrap.Instance.DocumentsManager.Save(doc, ref cancelInProgress))
                    {
                        ExportResultsDocumentToJsonAfterManualSaveIfNecessary(settings, doc);
                    }
                }

                if (cancelInProgress)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// The view-switch commands are enabled when the active document has at least one view of
        /// the requested type.
        /// </summary>
        private bool CanViewNextGraph()
        {
            bool result = CanSwitchToViewOfType(AppViewType.Graph);

            return result;
        }

        private void ViewNextGraph()
        {
            SwitchToViewOfType(AppViewType.Graph);
        }

        private bool CanViewNextSpreadsheet()
        {
            bool result = CanSwitchToViewOfType(AppViewType.Sheet);

            return result;
        }

        private void ViewNextSpreadsheet()
        {
            SwitchToViewOfType(AppViewType.Sheet);
        }

        private bool CanViewExperimentDetails()
        {
            bool result = CanSwitchToViewOfType(AppViewType.ExperimentDetails);
            return result;
        }

        private void ViewExperimentDetails()
        {
            SwitchToViewOfType(AppViewType.ExperimentDetails);
        }

        /// <summary>
        /// Cycles through the active document's views of one type. If the current view is of that
        /// type, the next one becomes active, wrapping at the end. For example, with three graph
        /// views and the third active, the index is 2 and equals Count-1, so the first becomes
        /// active. If the current view is of another type, the first view of the type is chosen.
        /// </summary>
        private void SwitchToViewOfType(AppViewType type)
        {
            IAppDoc doc = EuphylliaAppWrap.Instance.ActiveDoc;
            if (doc != null)
            {
                List<IAppViewSettings> viewSettings = doc.GetViewsOfType((int)type);
                if (viewSettings.Count > 0)
                {
                    IAppViewSettings activeSettings = doc.ActiveView;
                    IAppViewSettings newActiveView = viewSettings[0];
                    if (activeSettings != null && viewSettings.Contains(activeSettings))
                    {
                        int index = viewSettings.IndexOf(activeSettings);
                        newActiveView = viewSettings[index == viewSettings.Count - 1 ? 0 : index + 1];
                    }
                    doc.ActiveView = newActiveView;
                }
            }
        }

        private bool CanSwitchToViewOfType(AppViewType type)
        {
            bool result = false;

            IAppDoc doc = EuphylliaAppWrap.Instance.ActiveDoc;
            if (doc != null && doc.GetViewsOfType((int)type).Count > 0)
            {
                result = true;
            }
            return result;
        }
        #endregion Privates

        /// <summary>
        /// Adds the zones of the expanded selection to the active graph view, leaving out
        /// system-check data procedures. A log record is written only for zones that were actually
        /// added and that belong to the active view's own document.
        /// </summary>
        private void ToGraph()
        {
            if (CanToGraph())
            {
                var graphData = (EuphylliaAppWrap.Instance.ActiveView.Settings as GraphViewSettings).DataSettings as GraphDataSettings;
                List<SelectedItem> addItems = new List<SelectedItem>(_expandedSelectedItemsData);

                List<Guid> zoneIds = new List<Guid>();
                foreach (SelectedItem addItem in addItems)
                {
                    IResultsZone zone = addItem.Zone;
                    if (zone.ProcedureType != ProcedureType.SystemCheckDataProcedure)
                    {
                        zoneIds.Add(zone.Id);
                    }
                }
                // AddZones returns just the ids it added, so zones already on the graph produce no
                // log entry.
                List<Guid> zonesAdded = graphData.AddZones(zoneIds);

                IResultsDocEx doc = EuphylliaAppWrap.Instance.ActiveView.Doc as IResultsDocEx;
                if (doc != null)
                {
                    foreach (Guid id in zonesAdded)
                    {
                        if (doc.ContainsZone(id))
                        {
                            doc.AddResultsLogRecord(ResultsLog.ResultsLogItemType.Informational, 12105, Resources.ResultsLogAddStepToGraph, doc.GetZone(id).Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the selected zones from the active graph tab, provided the tab allows removing
        /// zones. Only zones from documents shown on the graph, and actually present in it, are
        /// candidates.
        /// </summary>
        private void OffGraph()
        {
            if (CanOffGraph())
            {
                var graphData = (EuphylliaAppWrap.Instance.ActiveView.Settings as GraphViewSettings).DataSettings as GraphDataSettings;
                GraphTab tab = EuphylliaAppWrap.Instance.ActiveView as GraphTab;

                if (tab != null && tab.CanRemoveZones)
                {
                    List<ResultsDoc> docsOnGraph = GetFilesOnGraph(tab, null);
                    List<Guid> removeZoneIds = new List<Guid>();
                    List<SelectedItem> removeItems = new List<SelectedItem>(_expandedSelectedItemsData);

                    foreach (SelectedItem removeItem in removeItems)
                    {
                        var document = removeItem.Document;
                        if (docsOnGraph.Contains(document))
                        {
                            // A zone from the tab's own document is removed only when that
                            // document is the only one on the graph. Zones from any other document
                            // on the graph are removed whenever they are present.
                            if (!(document != tab.Doc || docsOnGraph.Count != 1) || document != tab.Doc)
                            {
                                var results = removeItem.Zone;
                                if (graphData.ContainsZone(results.Id))
                                {
                                    removeZoneIds.Add(results.Id);
                                }
                            }
                        }
                    }

                    List<Guid> zonesRemoved = graphData.RemoveZones(removeZoneIds);

                    IResultsDocEx doc = EuphylliaAppWrap.Instance.ActiveView.Doc as IResultsDocEx;
                    if (doc != null)
                    {
                        foreach (Guid id in zonesRemoved)
                        {
                            if (doc.ContainsZone(id))
                            {
                                doc.AddResultsLogRecord(ResultsLog.ResultsLogItemType.Informational, 12104, Resources.ResultsLogDeleteStepFromGraph, doc.GetZone(id).Name);
                            }
                        }
                    }
                }
            }
        }

        #region Jelly APIs
        /// <summary>
        /// Adds a graph view and makes it active, then puts the given zones on it. Nothing happens
        /// when the document is null or the axis settings are not a GraphAxisDefaultsCollection.
        /// The view is added before it is made active, and the zones are added last.
        /// </summary>
        public void AddGraphView(IAppDoc document, List<Guid> zoneIds, IGraphAxisDefaultsCollection axisSettings)
        {
            GraphAxisDefaultsCollection settings = axisSettings as GraphAxisDefaultsCollection;
            if (document != null && settings != null)
            {
                GraphViewSettings viewSettings = document.CreateViewSettings(AppViewType.Graph) as GraphViewSettings;

                if (viewSettings != null)
                {
                    viewSettings.AxisSettings = settings;
                    document.AddView(viewSettings);
                    document.ActiveView = viewSettings;
                    GraphDataSettings graphData = viewSettings.DataSettings as GraphDataSettings;
                    graphData.AddZones(zoneIds);
                }
            }
        }
        #endregion Jelly APIs

        /// <summary>
        /// Creates a new graph view on the active document, makes it active, and fills it with the
        /// selected zones, leaving out system-check data procedures. This method does no Can check
        /// of its own.
        /// </summary>
        private void ToNewGraph()
        {
            IAppDoc activeDoc = EuphylliaAppWrap.Instance.ActiveDoc;
            IAppViewSettings viewSettings = activeDoc.CreateViewSettings(AppViewType.Graph);
            activeDoc.AddView(viewSettings);
            activeDoc.ActiveView = viewSettings;
            GraphDataSettings graphData = viewSettings.DataSettings as GraphDataSettings;
            List<SelectedItem> addItems = new List<SelectedItem>(_expandedSelectedItemsData);
            List<Guid> zoneIds = new List<Guid>();
            foreach (SelectedItem addItem in addItems)
            {
                IResultsZone zone = addItem.Zone;
                if (zone.ProcedureType != ProcedureType.SystemCheckDataProcedure)
                {
                    zoneIds.Add(zone.Id);
                }
            }
            graphData.AddZones(zoneIds);
        }

        /// <summary>
        /// Only the first item of the expanded selection is added to the active spreadsheet view;
        /// any further items are ignored.
        /// </summary>
        private void ToSpreadsheet()
        {
            if (CanToSpreadsheet())
            {
                SpreadsheetDataSettings data = (EuphylliaAppWrap.Instance.ActiveView.Settings as SpreadsheetViewSettings).DataSettings as SpreadsheetDataSettings;
                if (_expandedSelectedItemsData.Count > 0)
                {
                    SelectedItem item = _expandedSelectedItemsData[0];
                    IResultsZone results = item.Zone;
                    data.AddZone(results.Id);
                }
            }
        }
    }
}
