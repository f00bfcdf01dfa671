/*
 * Opens, loads and saves application documents for the UI. LoadFiles routes each chosen file by
 * kind and queues results and procedure files for one BackgroundWorker. LoadADocument loads a
 * queued file off the UI thread into a DocumentLoadResult. DocumentLoadCompleted checks that
 * result, adds or disposes the document, then restarts the worker for the next file or ends the
 * batch. _loading, _fileBeingLoaded and the status-bar label are shared across these steps. The
 * save methods pick a target folder from a fallback order, may ask for confirmation on the UI
 * thread, then update preferences, the most-recently-used list and DocumentSaved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Trios.Dialogs;
using Trios.DocTabs;
using Trios.DocumentManagers;
using Trios.Properties;

using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.UI;
using CalroVex.TextImport;
using CalroVex.Utils;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace Trios
{
    /// <summary>
    ///     A consumer of commands from the UI.
    /// </summary>
    public class Documents : CalroVex.Utils.ICmdConsumer, IDocumentsManager
    {
        /// <summary>
        /// Files waiting for the background worker, taken in FIFO order. Enqueue and dequeue are
        /// done under a lock on the queue itself, because the UI thread adds entries while the
        /// worker thread removes them.
        /// </summary>
        private readonly Queue<FileToLoad> _filesToLoad = new Queue<FileToLoad>();
        /// <summary>
        /// Most-recently-used list shared by loading and saving. Entries are added after successful
        /// opens (when the file entry and the manager allow it), report imports, results lists and
        /// successful saves.
        /// </summary>
        private readonly MRUListAppDoc _mruList = new MRUListAppDoc();
        /// <summary>
        /// The queue entry the worker is loading now. LoadADocument sets it on the worker thread,
        /// and AddDocument and ProcessLoadedDocument read it when the job completes.
        /// ProcessLoadedDocument's finally block clears it, so the next job starts from null.
        /// </summary>
        private FileToLoad _fileBeingLoaded;
        /// <summary>
        /// Status-bar label that shows which file is opening. It is created once and reused: each
        /// batch adds it to the bar, and FinishLoadingDocuments blanks and removes it.
        /// </summary>
        private IStatusBarLabel _fileLoadingStatusLabel;
        /// <summary>
        /// True from the moment a batch starts until FinishLoadingDocuments runs. CanFileOpen,
        /// CanFileNew and CanFileSave all report its negation, and LoadAndCloseThermalFiles reads
        /// it to tell whether a load actually started.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// One worker per batch. StartLoadingDocuments creates it, it is reused for each queued
        /// file, and it is set to null when the batch ends, so the next LoadFiles call builds a
        /// fresh one.
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        ///     Instantiation.
        /// </summary>
        public Documents()
        {
            // The instance subscribes to its own event first. Every raised DocumentLoaded
            // therefore adds the document to its manager and posts the opened-file notification
            // before any later subscriber runs.
            DocumentLoaded += documentsManager_DocumentLoaded;
        }
        /// <summary>
        /// Set by LoadAndCloseThermalFiles so that the next thermal-format results document passing
        /// through OnDocumentLoaded is closed right after opening. It is cleared after that close,
        /// at the end of a batch, or when no load started.
        /// </summary>
        private bool CloseThermalFileAfterOpen { get; set; }

        /// <summary>
        ///     Gets or sets the index of the active document.
        /// </summary>
        public int ActiveDocumentIndex { get; set; }

        /// <summary>
        ///     Gets a value indicating whether the application is loading one or more documents.
        /// </summary>
        public bool Loading => _loading;


        #region IDocumentsManager methods

        /// <summary>
        ///     Gets a value indicating whether a file can be opened.
        /// </summary>
        /// <returns>A value indicating whether a file can be opened.</returns>
        public bool CanFileOpen => !_loading;

        /// <summary>
        ///     Gets a value indicating whether new documents can be created.
        /// </summary>
        /// <returns>A value indicating whether new documents can be created.</returns>
        public bool CanFileNew => !_loading;

        /// <summary>
        ///     Gets a value indicating whether current documents can be saved.
        /// </summary>
        /// <returns>A value indicating whether current documents can be saved.</returns>
        public bool CanFileSave => !_loading;
        /// <summary>
        /// Forwards to the shared results-manager settings. A change made here, including
        /// PromptBeforeSave writing the form's answer back through this setter, changes the setting
        /// for everything that reads those settings.
        /// </summary>
        public bool DoPromptBeforeSave
        {
            get => ResultsManagerSettings.DoPromptBeforeSave;
            set => ResultsManagerSettings.DoPromptBeforeSave = value;
        }

        /// <summary>
        /// These are read-only views of export options held in the results-manager settings;
        /// nothing in this class writes them.
        /// </summary>
        public bool DoSaveFileAsJsonAtEndOfRun
        {
            get { return ResultsManagerSettings.DoSaveFileAsJsonAtEndOfRun; }
        }

        public bool DoSaveFileAsJsonAfterManualSave
        {
            get { return ResultsManagerSettings.DoSaveFileAsJsonAfterManualSave; }
        }

        public bool DoCompressJsonExportAsGzip
        {
            get { return ResultsManagerSettings.DoCompressJsonExportAsGzip; }
        }

        /// <summary>
        /// Read and written straight through the results-manager settings, like DoPromptBeforeSave.
        /// </summary>
        public bool DoCloseFileAtEndOfRun
        {
            get => ResultsManagerSettings.DoCloseFileAtEndOfRun;
            set => ResultsManagerSettings.DoCloseFileAtEndOfRun = value;
        }

        /// <summary>
        /// Casts the results manager's settings object to the concrete settings type with as. The
        /// properties above and the save paths below all read through this getter, and each access
        /// fetches it again.
        /// </summary>
        private ResultsManagerSettings ResultsManagerSettings
        {
            get
            {
                return EuphylliaAppWrap.Instance.ResultsManager.Settings
                           as ResultsManagerSettings;
            }
        }
        /// <summary>
        /// Static, so the folder of the last successful SaveAs, or of a confirmed SaveAsOther
        /// dialog, is shared by every instance and becomes the first choice for the next save
        /// dialog.
        /// </summary>
        private static string LastSaveAsDirectory { get; set; }
        #endregion

        #region Events

        /// <summary>
        /// Raised by OnDocumentLoaded only for entries loaded with AddToManager set. The
        /// constructor's own handler is always the first subscriber.
        /// </summary>
        public event EventHandler<DocumentLoadedEventArgs> DocumentLoaded;

        /// <summary>
        /// Raised after a successful Save or SaveAs, but only for documents whose manager uses the
        /// MRU list.
        /// </summary>
        public event EventHandler<DocumentNameEventArgs> DocumentSaved;

        /// <summary>
        /// This instance's own DocumentLoaded handler. It registers the document with the manager
        /// for its type (nothing happens for a type without a manager) and posts a notification
        /// naming the file, without a dialog.
        /// </summary>
        private void documentsManager_DocumentLoaded(object sender, DocumentLoadedEventArgs e)
        {
            Add(e.Document);

            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Medium, (ushort)10402, string.Format(Resources.NotifyFileOpened, e.Document.FileName));
        }

        #endregion Events

        #region Programmer Created File Load codes

        /// <summary>
        /// Runs when a worker job finishes. A cancelled job, meaning the instrument rejected the
        /// file, skips processing. If the worker still exists and files remain queued, the same
        /// worker is restarted; otherwise the batch is closed. Example: with three queued files
        /// this handler runs three times, continuing twice and finishing once.
        /// </summary>
        private void DocumentLoadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
                ProcessLoadedDocument(e);

            if (_worker != null && _filesToLoad.Count > 0)
            {
                ContinueLoadingDocuments();
            }
            else
            {
                FinishLoadingDocuments();
            }
        }

        private void ContinueLoadingDocuments()
        {
            _loading = true;
            // The worker may still be busy when picking up the next file load after this one completed.
            if (!_worker.IsBusy)
            {
                _worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Ends a batch. It removes the status label, clears the flags so open, new and save become
        /// available again, and drops the worker so the next LoadFiles builds a new one. It then
        /// signals the application that loading has finished.
        /// </summary>
        private void FinishLoadingDocuments()
        {
            ClearLoadingStatusLabel();

            _loading = false;
            CloseThermalFileAfterOpen = false;
            _worker = null;
            EuphylliaAppWrap.Instance.DumpWorkingSetOnNextIdle = true; // Allow the UI to do stuff, then trim
            EuphylliaAppWrap.Instance.OnFinishedLoading();
        }

        /// <summary>
        /// Blanks the text before removing the label, so the next Add of the same reused label
        /// starts empty.
        /// </summary>
        private void ClearLoadingStatusLabel()
        {
            _fileLoadingStatusLabel.Text = string.Empty;
            _fileLoadingStatusLabel.Remove();
        }

        /// <summary>
        /// Warnings do not stop a load. The whole serialization log is formatted into one dialog
        /// notification, shown before the document is added.
        /// </summary>
        private void ShowAnyLoadWarnings(DocumentLoadResult result, string fileName)
        {
            if (result.SerializationLog.HasWarnings)
            {
                var message = string.Format(Resources.NotifyWarningsDuringFileLoad, fileName, result.SerializationLog);
                EuphylliaAppWrap.Instance.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Medium,
                                                       10118,
                                                       message, null, true);

            }
        }


        /// <summary>
        /// Decides what happens to a finished load. The checks run in a fixed order: exception,
        /// serialization errors, cancellation in the log, warnings, missing document, then the
        /// one-not-run-experiment rule. Each failing check disposes the ResultsDoc in the result,
        /// and only the last branch hands the document on. If e.Result is not a DocumentLoadResult,
        /// nothing is done; this happens when the job returned early on an empty queue.
        /// </summary>
        private void ProcessLoadedDocument(RunWorkerCompletedEventArgs e)
        {
            // Resolved before the try so the catch can still name the file. It falls back to a
            // resource string when no entry was recorded.
            var fileName = _fileBeingLoaded == null ? Resources.UnknownFile : _fileBeingLoaded.FileName;
            try
            {
                if (e.Result is not DocumentLoadResult result)
                {
                    return;
                }

                if (result.Error != null)
                {
                    ShowErrorAndUnloadDocument(result, fileName, e);
                    return;
                }

                if (result.SerializationLog.HasErrorsOrFatalErrors)
                {
                    ShowFailureAndUnloadDocument(result, fileName, e);
                    return;
                }

                // A log marked as cancelled ends the load quietly; the document is only disposed.
                if (result.SerializationLog.Cancelled)
                {
                    DisposeLoadedDocument(e);
                    return;
                }

                ShowAnyLoadWarnings(result, fileName);

                // A load that produced neither a document nor an error is dropped without a
                // message.
                if (result.Document is null)
                {
                    return;
                }

                // The as-cast gives null for documents that are not results documents, and the
                // rule treats null as allowed.
                var isAllowed = AllowOnlyOneNotRunExperiment(result.Document as ResultsDoc);
                if (isAllowed)
                {
                    AddDocument(result.Document);
                }
                else
                {
                    DisposeLoadedDocument(e);
                }
                // Drops the result's reference once the document has been added or disposed. A
                // later DisposeLoadedDocument on the same event args then finds nothing to
                // dispose.
                result.Document = null;
            }
            catch (Exception ex)
            {
                var message = string.Format(Resources.NotifyFailedCompleteFileLoad, fileName);
                EuphylliaAppWrap.Instance.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_ReqAttn,
                                                       10314,
                                                       message, ex, true);
                // Disposes whatever the result still holds and empties the queue.
                // DocumentLoadCompleted then sees no remaining files and ends the batch instead of
                // loading the rest.
                DisposeLoadedDocument(e);
                _filesToLoad.Clear();
            }
            finally
            {
                // Cleared on every path, including the early returns, so no later job sees this
                // entry. AddDocument must run before this point because it reads the entry's
                // flags.
                _fileBeingLoaded = null;
            }
        }

        /// <summary>
        /// Raises DocumentLoaded with the entry's InternalFileLoad and AddToManager flags, using
        /// false when no entry is recorded. It then adds the document to the MRU list only when its
        /// manager uses one, the entry asked for it and the file name has an extension. Files
        /// loaded through a results list are queued with AddToMru false, so they stay out of the
        /// list.
        /// </summary>
        private void AddDocument(IAppDoc document)
        {
            OnDocumentLoaded(new DocumentLoadedEventArgs(document,
                                                         _fileBeingLoaded?.InternalFileLoad ?? false,
                                                         _fileBeingLoaded?.AddToManager ?? false));
            var manager = GetManagerFromDocument(document);
            if (manager is not null && manager.UsesMRU && _fileBeingLoaded is not null)
            {
                if (_fileBeingLoaded.AddToMru && document.FileName != null && Path.HasExtension(document.FileName))
                {
                    _mruList.Add(document);
                }
            }
        }

        /// <summary>
        /// Used when loading threw. It reports the exception with the notification flag set to
        /// false, then disposes the document the result holds.
        /// </summary>
        private void ShowErrorAndUnloadDocument(DocumentLoadResult result, string fileName, RunWorkerCompletedEventArgs e)
        {
            var message = string.Format(Resources.NotifyFailedFileOpen, fileName, Resources.CheckTheLoadFileName);
            const bool showNotification = false;
            EuphylliaAppWrap.Instance.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_ReqAttn,
                                                   10307,
                                                   message, result.Error, showNotification);
            DisposeLoadedDocument(e);
        }

        /// <summary>
        /// Used when the serialization log has errors. The log itself is formatted into the message
        /// in place of an exception, then the document is disposed.
        /// </summary>
        private void ShowFailureAndUnloadDocument(DocumentLoadResult result, string fileName, RunWorkerCompletedEventArgs e)
        {
            var message = string.Format(Resources.NotifyFailedFileOpen, fileName, result.SerializationLog);
            const bool showNotification = false;
            EuphylliaAppWrap.Instance.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_ReqAttn,
                                                   10307,
                                                   message, null, showNotification);
            DisposeLoadedDocument(e);
        }

        /// <summary>
        /// Disposes only when the args carry a DocumentLoadResult whose document is a ResultsDoc.
        /// Other document types, null args and results already cleared are left alone.
        /// </summary>
        private void DisposeLoadedDocument(RunWorkerCompletedEventArgs e)
        {
            if (e?.Result is DocumentLoadResult result && result.Document is ResultsDoc resultsDoc)
            {
                resultsDoc?.Dispose();
            }
        }

        /// <summary>
        /// Allows at most one not-run experiment. Returns true for null, for non-experiment
        /// documents and when no not-run experiment is open. Otherwise a different instrument type
        /// always gives false; if the new document's instrument is a rheometer, a notice is shown
        /// instead of the prompt. With matching types the user is asked to replace, unless
        /// noUserPrompt is true. Declining gives false, and accepting gives whatever
        /// RemoveNotRunExperiments returns. Example: same instrument, user answers Yes, removal
        /// succeeds, so the result is true.
        /// </summary>
        public static bool AllowOnlyOneNotRunExperiment(ResultsDoc resultsDoc, bool noUserPrompt = false)
        {
            var result = true;

            if(resultsDoc is not null)
            {
                if (resultsDoc.IsExperimentDoc)
                {
                    var notRunExperiment = EuphylliaAppWrap.Instance.ResultsManager.GetNotRunExperiment();
                    if (notRunExperiment is not null)
                    {
                        var promptToReplace = true;
                        var instrumentMismatch = notRunExperiment.Instrument.InstrumentType != resultsDoc.Instrument.InstrumentType;
                        if (instrumentMismatch)
                        {
                            if(resultsDoc.Instrument.InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.Rheometer)
                            {
                                MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_ReqAttn, (ushort)10503, Resources.Results_PromptReplaceInstrMismatch);
                                promptToReplace = false;
                            }
                        }

                        if (promptToReplace && !noUserPrompt)
                        {
                            var message = string.Format(Resources.Results_PromptReplaceNotRun, notRunExperiment.FileName);
                            var titleResult = TAMessageBox.Show(EuphylliaAppWrap.Instance.MainForm,
                                                      Resources.FileNotRunReplace, message,
                                                      MessageBoxButtons.YesNo,
                                                      MessageBoxIcon.Exclamation,
                                                      () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_Document_PromptReplaceNotRunExperiment());
                            if (titleResult != DialogResult.Yes)
                                promptToReplace = false;
                        }

                        // Short-circuit evaluation means the existing not-run experiments are
                        // removed only when the instruments match and replacing was accepted or
                        // not asked.
                        result = !instrumentMismatch && promptToReplace && EuphylliaAppWrap.Instance.ResultsManager.RemoveNotRunExperiments();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// DoWork handler on the worker thread; it loads exactly one queued file per job.
        /// Exceptions are not thrown out of the job. Any exception is packed into a
        /// DocumentLoadResult with whatever document and log exist, so the completion handler can
        /// report it and dispose the document.
        /// </summary>
        private void LoadADocument(object sender, DoWorkEventArgs e)
        {
            // Culture-sensitive formatting and parsing on this worker thread use the invariant
            // culture rather than the user's regional settings.
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            // A null entry means the queue was already emptied, for example by the Clear after a
            // failure. The job then ends with no result, and the completion handler ignores it.
            var file = GetFirstFileToLoad();
            if (file == null)
            {
                return;
            }

            // An instrument assessor that rejects the file cancels the job. DocumentLoadCompleted
            // then skips processing but still moves on to the next queued file.
            if (LoadCanContinue(file) == false)
            {
                e.Cancel = true;
                return;
            }
            IAppDoc document = null;
            IFastSerializationLog serializationLog = null;
            var eventsRegistered = false;
            try
            {
                // Recorded before loading, so completion and failure handling can name the file
                // and read its flags.
                _fileBeingLoaded = file;
                var progressMessage = string.Format(Resources.FileOpening, file.FileName);
                _fileLoadingStatusLabel.Text = progressMessage;

                document = Create(file.Type);
                // Load progress is forwarded to the worker while loading. The flag records the
                // subscription so the finally block unsubscribes only when it happened.
                document.LoadProgressChanged += document_LoadProgressChanged;
                eventsRegistered = true;

                serializationLog = new FastSerializationLog();
                // Set before Load runs, so the internal-open value is already in place during the
                // load.
                EuphylliaAppWrap.Instance.ResultsManager.InternalFileOpen = file.InternalFileLoad;
                document.Load(file.FileName, serializationLog);
                // The result is created as soon as Load returns. An exception in the steps below
                // therefore still leaves a result with the document and log, and the catch
                // replaces it with one that also holds the exception.
                e.Result = new DocumentLoadResult(document, serializationLog, null);
                // A freshly loaded document starts clean; the thermal check below may mark it
                // dirty again.
                document.Dirty = false;

                if (((ResultsDoc)document).Results != null)
                {
                    // The thermal results type is matched by its full type name and read through
                    // reflection. If its file-info object reports FileUpdated, the document is
                    // marked dirty so it counts as unsaved. Its sample events are connected in
                    // either case.
                    if (((ResultsDoc)document).Results.GetType().ToString() == "CalroVex.ThermalGeneral.ResultsFileThermalNG")
                    {
                        object obj = ((ResultsDoc)document).Results;
                        PropertyInfo pInfo = obj.GetType().GetProperty("DatafileInfo");
                        object datafileInfo = pInfo.GetValue(obj, null);
                        if (datafileInfo != null)
                        {
                            pInfo = datafileInfo.GetType().GetProperty("FileUpdated");
                            if ((bool)pInfo.GetValue(datafileInfo, null))
                                document.Dirty = true;
                        }
                        ((ResultsDoc)document).ConnectSampleEvents();
                    }
                }
            }
            catch (Exception ex)
            {
                e.Result = new DocumentLoadResult(document, serializationLog, ex);
            }
            finally
            {
                if (eventsRegistered) // If document is null then event wasn't registered
                {
                    document.LoadProgressChanged -= document_LoadProgressChanged;
                }
            }
        }

        /// <summary>
        /// Lets the current instrument veto a file. An instrument that does not implement the
        /// assessor accepts every file; otherwise only a Good assessment lets the load go on.
        /// </summary>
        private bool LoadCanContinue(FileToLoad file)
        {
            var instrument = EuphylliaAppWrap.Instance.Instrument as IInstrumentFileAssessor;
            return instrument is null || instrument.AssessFile(file.FileName) == FileAssessment.Good;
        }

        /// <summary>
        /// Does nothing unless the entry was queued with AddToManager and the event has a
        /// subscriber; the constructor's handler is always one. For the thermal results type it may
        /// then save the file, mark a running file as the online document, and close the document
        /// when CloseThermalFileAfterOpen is set. Every ResultsDoc then has its views reconciled.
        /// </summary>
        private void OnDocumentLoaded(DocumentLoadedEventArgs e)
        {
            var handler = DocumentLoaded;
            if (handler != null && e.AddToManager)
            {
                handler(this, e);

                if (e.Document is ResultsDoc && ((e.Document as ResultsDoc).Results.GetType().ToString() == "CalroVex.ThermalGeneral.ResultsFileThermalNG"))
                {
                    // A save is attempted when the save-as name contains a folder separator and
                    // the current file name does not end in the default extension, compared
                    // case-insensitively. SaveThermalFile then decides from the file info whether
                    // to write.
                    if (e.Document.SaveAsFileName.Contains(@"\") && !e.Document.FileName.ToLower().EndsWith(e.Document.DefaultFileExtension.ToLower()))
                        SaveThermalFile(e.Document);
                    if (IsRunningThermalFile(e.Document as ResultsDoc))
                    {
                        EuphylliaAppWrap.Instance.OnlineDoc = e.Document as ResultsDoc;
                        (e.Document as ResultsDoc).RunningState = RunningState.Running;
                    }

                    // Cleared before closing so it applies to one document only. The close is
                    // called with a DialogResult that starts as None and with false as its second
                    // argument.
                    if (CloseThermalFileAfterOpen)
                    {
                        CloseThermalFileAfterOpen = false;

                        DialogResult result = DialogResult.None;

                        EuphylliaAppWrap.Instance.ResultsManager.CloseDocument((e.Document as ResultsDoc), false, ref result);
                    }
                }

                if (e.Document is ResultsDoc)
                {
                    (e.Document as ResultsDoc).ReconsileViews();
                }
            }
        }

        /// <summary>
        /// Copies the event to a local before the null check, so an unsubscribe cannot null it
        /// between the check and the call.
        /// </summary>
        private void OnDocumentSaved(DocumentNameEventArgs e)
        {
            var handler = DocumentSaved;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Reads the results object's DatafileInfo by reflection and invokes its IsRunningFile
        /// method, passing the info object as the single argument. A null info object counts as not
        /// running.
        /// </summary>
        private bool IsRunningThermalFile(ResultsDoc doc)
        {
            PropertyInfo pInfo = doc.Results.GetType().GetProperty("DatafileInfo");
            object obj = pInfo.GetValue(doc.Results, null);
            if (obj == null)
                return false;

            MethodInfo mInfo = obj.GetType().GetMethod("IsRunningFile");
            return (bool)mInfo.Invoke(obj, [obj]);
        }

        /// <summary>
        /// Forwards a document's load progress to the worker, which raises ProgressChanged for any
        /// listeners. Progress is ignored once the worker reference is gone.
        /// </summary>
        private void document_LoadProgressChanged(object sender, ProgressChangeEventArgs e)
        {
            if (_worker == null)
            {
                return;
            }

            _worker.ReportProgress(e.Value);
        }

        /// <summary>
        /// Takes the next entry under the same lock used for Enqueue. It returns null on an empty
        /// queue, where Dequeue would throw.
        /// </summary>
        private FileToLoad GetFirstFileToLoad()
        {
            FileToLoad result = null;           // Assume not found.

            lock (_filesToLoad)
            {
                if (_filesToLoad.Count > 0)
                {
                    result = _filesToLoad.Dequeue();
                }
            }

            return result;
        }

        #endregion Programmer Created File Load codes

        #region ICmdConsumer methods

        /// <summary>
        ///     Since commands are generally fired asynchronously from the TabManager via the Menu, tweak our menus as appropriate.
        /// </summary>
        /// <param name="mi">The command that has an incoming message to be tweaked.</param>
        /// <returns>
        ///     <see langword="true" /> if consumed; <see langword="false" /> if not.
        /// </returns>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            // Leaves every menu item unchanged and reports it as not consumed.
            var result = false;
            return result;
        }

        /// <summary>
        ///     Handles a UI command.
        /// </summary>
        /// <param name="mi">Wrapper around the command.</param>
        /// <returns>
        ///     <see langword="true" /> once handled.
        /// </returns>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            // Handles no menu commands; the result is always false.
            var result = false;
            return result;
        }

        /// <summary>
        ///     <see cref="CalroVex.Utils.ICmdConsumer.HandleCmd" />
        /// </summary>
        /// <param name="command">
        ///     <see cref="CalroVex.Utils.ICmdConsumer.HandleCmd" />
        /// </param>
        /// <param name="options">
        ///     <see cref="CalroVex.Utils.ICmdConsumer.HandleCmd" />
        /// </param>
        public bool HandleCmd(string command, string options)
        {
            // Handles no text commands; the result is always false.
            var result = false;


            return result;
        }

        #endregion ICmdConsumer methods

        #region IDocumentManager

        /// <summary>
        ///     Adds a document to the managers collection.
        /// </summary>
        /// <param name="appDocument">The document to add.</param>
        public void Add(IAppDoc appDocument)
        {
            // Passes the document to the manager for its type. Documents with no manager, meaning
            // neither ResultsDoc nor ScriptDocument, are ignored without a message.
            var manager = GetManagerFromDocument(appDocument);
            if (manager != null)
            {
                manager.Add(appDocument);
            }
        }

        /// <summary>
        ///     Removes a document from the managers collection.
        /// </summary>
        /// <param name="appDocument">The document to remove.</param>
        public void Remove(IAppDoc appDocument)
        {
            // Same dispatch as Add; documents of unknown types are ignored.
            var manager = GetManagerFromDocument(appDocument);
            if (manager != null)
            {
                manager.Remove(appDocument);
            }
        }

        #endregion IDocumentManager

        #region IDocumentsManager Methods

        /// <summary>
        /// Template folder for the current instrument: a system-scope application-data path built
        /// from the instrument type name and a fixed subfolder. It returns empty when the app has
        /// no instrument, so OpenSynchronous falls back to its other folders.
        /// </summary>
        private string GetTemplatePath(CalroVex.Utils.IPreferences prefs)
        {
            if (CalroVex.Utils.MainApp.App is CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)
                return prefs.GetApplicationDataPath(CalroVex.Utils.ApplicationDataScope.System, (CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument).Instrument.InstrumentTypeName, "ProcedureTemplates");

            return string.Empty;
        }

        public List<CalroVex.Utils.IAppDoc> OpenSynchronous(CalroVex.Utils.DocumentType type, 
            Multiselect multiselect, bool useTemplate)
        {
            // Convenience overload that uses the application's own preferences.
            return OpenSynchronous(type, EuphylliaAppWrap.Instance.Prefs, multiselect, useTemplate);
        }

        /// <summary>
        /// Shows an open dialog and loads the chosen files on the calling thread, returning only
        /// the documents that loaded. The start folder is tried in order: the template folder when
        /// useTemplate is set, the Procedures user setting for the type's category, then the
        /// application's procedure directory. After OK, the chosen filter index and folder are
        /// written to preferences.
        /// </summary>
        public List<CalroVex.Utils.IAppDoc> OpenSynchronous(CalroVex.Utils.DocumentType type,
            CalroVex.Utils.IPreferences prefs, Multiselect multiselect, bool useTemplate)
        {
            var loaded = new List<CalroVex.Utils.IAppDoc>();

            var entry = GetPreferenceText(type, PreferenceTextEntry.Category);

            var filterIndex = (int)prefs.GetUserSetting(entry, CalroVex.Utils.PreferencesText.FilterIndex, GetDefaultFileOpenFilterIndex(type));

            var directory = string.Empty;
            if (useTemplate)
                directory = GetTemplatePath(prefs);
            if (string.IsNullOrEmpty(directory))
                directory = (string)prefs.GetUserSetting(GetPreferenceText(type, PreferenceTextEntry.Category),
                                                      CalroVex.Utils.PreferencesText.Procedures);

            if (string.IsNullOrEmpty(directory))
            {
                directory = EuphylliaAppWrap.Instance.ProcedureDirectory;
            }

            using (var m = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog<OpenFileDialog>(new OpenFileDialog()))
            {
                // The first delegate configures the dialog. The second maps the closed dialog to
                // the file names, file name and filter index deconstructed here. The third gets
                // the registered provider's default answer for this prompt.
                var (result, (fileNames, fileName, selectedFilterIndex)) = m.ShowDialog(dialog =>
                    {
                        dialog.InitialDirectory = directory;
                        dialog.Filter = GetFileOpenFilters(type, out var filters);
                        dialog.FilterIndex = filterIndex;
                        dialog.RestoreDirectory = true;
                        // Multiselect is on only for Multiselect.Yes. With No, FileNames holds
                        // just the one chosen file.
                        dialog.Multiselect = (multiselect == Multiselect.Yes);
                        dialog.Title = useTemplate ? Resources.OpenSynchronous_LoadTemplate : Resources.OpenSynchronous_LoadProc;
                    },
                (res, dlg) => (dlg.FileNames, dlg.FileName, dlg.FilterIndex),
                () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Documents_PromptOpenSynchronousFilesAndDialogResult(directory, filterIndex));

                if (result == DialogResult.OK)
                {
                    prefs.SetUserSetting(entry, CalroVex.Utils.PreferencesText.FilterIndex, selectedFilterIndex);
                    prefs.SetUserSetting(entry, CalroVex.Utils.PreferencesText.Directory, Path.GetDirectoryName(fileName));
                    var fileCount = fileNames.Length;
                    for (var i = 0; i < fileCount; i++)
                    {
                        // A file that fails to load is simply not added to the list.
                        fileName = fileNames[i];
                        LoadFileSynchronous(type, fileName, loaded);
                    }
                }
                return loaded;
            }
        }

        /// <summary>
        ///     Loads a document from the fileName specified.
        /// </summary>
        /// <param name="type">The general type of document to load.</param>
        /// <param name="fileName">Full path and filename of the file to load.</param>
        /// <param name="loaded">Adds the loaded document to this list.</param>
        private static void LoadFileSynchronous(CalroVex.Utils.DocumentType type, string fileName,
                                                List<CalroVex.Utils.IAppDoc> loaded)
        {
            // Loads one file in place. A Load that returns false with errors in the log shows a
            // fatal dialog; a Load that returns false without errors adds nothing and shows
            // nothing. Only IOException is caught here, and other exceptions reach the caller.
            try
            {
               var document = Create(type);
                var serializationLog = new FastSerializationLog();

                if (document.Load(fileName, serializationLog))
                {
                    loaded.Add(document);
                }

                else
                {
                    if (serializationLog.HasErrorsOrFatalErrors)   // Problems loading file.
                    {
                        var message = string.Format(Resources.FailLoadFileContents, fileName, serializationLog);
                        MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Fatal, (ushort)10320, message);
                    }
                }
            }
            catch (IOException iox)
            {
                var message = string.Format(Resources.FailLoadFile, fileName, iox.Message);
                MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Fatal, (ushort)10321, message, iox);
            }
        }

        /// <summary>
        ///     Loads a document from the file name specified.
        /// </summary>
        /// <remarks>
        ///     Documents loaded through this method are not associated with a document pane or window.
        /// </remarks>
        /// <param name="type">The general type of document to load.</param>
        /// <param name="fileName">Full path and filename of the file to load.</param>
        /// <returns>The loaded document.</returns>
        public CalroVex.Utils.IAppDoc LoadFileSynchronous(CalroVex.Utils.DocumentType type, string fileName)
        {


            // Public variant with no error handling or messages. It returns null when Load reports
            // false and lets exceptions propagate. The document is not attached to any manager or
            // window.
            var document = Create(type);
            var serializationLog = new FastSerializationLog();

            if (document.Load(fileName, serializationLog))
            {
                return document;
            }

            return null;
        }

        /// <summary>
        /// Adds one entry per input name, with null for each file whose Load returned false. The
        /// result therefore lines up index for index with fileNames.
        /// </summary>
        public List<CalroVex.Utils.IAppDoc> LoadFilesSynchronous(CalroVex.Utils.DocumentType type, string[] fileNames)
        {
            List<CalroVex.Utils.IAppDoc> loaded = new List<CalroVex.Utils.IAppDoc>();
            foreach (string fileName in fileNames)
            {
                loaded.Add(this.LoadFileSynchronous(type, fileName));
            }
            return loaded;
        }

        /// <summary>
        ///     Prompts the user to open a new document.
        /// </summary>
        /// <param name="type">The general type of document to open.</param>
        /// <param name="prefs">Application preferences.</param>
        public void Open(CalroVex.Utils.DocumentType type, CalroVex.Utils.IPreferences prefs)
        {
            // Filled by GetFileOpenFilters inside the configure delegate and later indexed with
            // the dialog's chosen filter. The dialog must have been set up before the OK branch
            // reads it.
            var filters = new List<string>();

            var category = GetPreferenceText(type, PreferenceTextEntry.Category);
            var filterIndex = (int)prefs.GetUserSetting(category, CalroVex.Utils.PreferencesText.FilterIndex, GetDefaultFileOpenFilterIndex(type));

            //  Handle Network Paths
            var defaultDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // On Windows 7 or later, the default start location becomes a Windows library file
            // under roaming application data instead of the Personal folder.
            if (iJeffHelper.IsWindow7OrGreater)
                defaultDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Microsoft\Windows\Libraries\TRIOS.library-ms";
            
            var directory = (string)prefs.GetUserSetting(category, CalroVex.Utils.PreferencesText.Directory,
                                                  defaultDir);
            // Only UNC paths, which start with two backslashes, are probed. PathExists uses a
            // timeout, so an unreachable network share falls back to the default folder instead of
            // holding up the dialog.
            if (directory.StartsWith(@"\\"))
            {
                if (!PathExists(directory))
                {
                    directory = defaultDir;
                }
            }

            using (var m = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog<OpenFileDialog>(new OpenFileDialog()))
            {
                var (result, (fileNames, fileName, selectedFilterIndex)) = m.ShowDialog(
                    dialog =>
                    {
                        dialog.InitialDirectory = directory;
                        dialog.Filter = GetFileOpenFilters(type, out filters);
                        dialog.FilterIndex = filterIndex;
                        dialog.RestoreDirectory = true;
                        dialog.Multiselect = true;
                    }, 
                    (res, dlg) => (dlg.FileNames, dlg.FileName, dlg.FilterIndex),
                    () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                       .Get<ITriosModalDialogDefaultResultProvider>().Documents_PromptOpenFilesAndDialogResult(directory, filterIndex));

                if (result == DialogResult.OK)
                {
                    prefs.SetUserSetting(category, CalroVex.Utils.PreferencesText.FilterIndex, selectedFilterIndex);
                    var path = Path.GetDirectoryName(fileName);
                    // The library helper may offer to add the chosen folder to the application
                    // library; when it returns true, the library location is stored as the folder
                    // instead. The helper's ref flag may change the ask-again setting, which is
                    // saved only when it actually changed.
                    bool tmpAsk = ResultsManagerSettings.AskToAddTRIOSDirectories;
                    if (iJeffHelper.AddPathToTRIOSLibrary(path, ref tmpAsk, EuphylliaAppWrap.Instance.MainForm, false))
                        path = defaultDir;
                    if (ResultsManagerSettings.AskToAddTRIOSDirectories != tmpAsk)
                    {
                        ResultsManagerSettings.AskToAddTRIOSDirectories = tmpAsk;
                        ResultsManagerSettings.Save(EuphylliaAppWrap.Instance.Prefs);
                    }
                    prefs.SetUserSetting(category, CalroVex.Utils.PreferencesText.Directory, path);

                    // The dialog's FilterIndex is 1-based, hence the minus one into the filters
                    // list. The chosen filter is passed on so SetFilesToLoad can route report
                    // files by filter as well as by extension.
                    LoadFiles(type, fileNames, filters[selectedFilterIndex - 1], false, true);
                }
            }
        } // Open

        /// <summary>
        /// Like Open, but for text imports. It uses a fixed filter with the first one preselected
        /// and the plain dialog owned by the main form. A null filter is passed on, so each file is
        /// routed by its name and otherwise queued as a results document.
        /// </summary>
        public void OpenImportTextFile(CalroVex.Utils.IPreferences prefs)
        {
            var category = GetPreferenceText(CalroVex.Utils.DocumentType.Results, PreferenceTextEntry.Category);
            var defaultDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (iJeffHelper.IsWindow7OrGreater)
                defaultDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Microsoft\Windows\Libraries\TRIOS.library-ms";

            var directory = (string)prefs.GetUserSetting(category, CalroVex.Utils.PreferencesText.Directory,
                                                  defaultDir);
            // Same UNC probe as Open: an unreachable share path is replaced with the default
            // folder.
            if (directory.StartsWith(@"\\") && !PathExists(directory)) 
                    directory = defaultDir;

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.InitialDirectory = directory;
                dialog.Filter = Resources.ImportTextFileDialogFilter;
                dialog.FilterIndex = 1;
                dialog.RestoreDirectory = true;
                dialog.Multiselect = true;
                if (dialog.ShowDialog(EuphylliaAppWrap.Instance.MainForm) == System.Windows.Forms.DialogResult.OK)
                {
                    var path = Path.GetDirectoryName(dialog.FileName);
                    prefs.SetUserSetting(category, CalroVex.Utils.PreferencesText.Directory, path);
                    LoadFiles(CalroVex.Utils.DocumentType.Results, dialog.FileNames, null, false, true);
                }
            }
        }


        /// <summary>
        ///     Loads a sytero format file and close it.
        /// </summary>
        /// <param name="type">The general type of document to load.</param>
        /// <param name="fileName">Full paths and filename of the file to load.</param>
        public void LoadAndCloseThermalFiles(CalroVex.Utils.DocumentType type, string fileName)
        {
            // The flag is set before loading so OnDocumentLoaded sees it for the opened document.
            // The file is loaded as internal and added to the MRU list. If nothing started
            // loading, because the file was already open, not loadable or handled without the
            // queue, the flag is cleared at once so it cannot affect a later load.
            CloseThermalFileAfterOpen = true;
            LoadFiles(type, [fileName], null, true, true);
            if (!_loading)
                CloseThermalFileAfterOpen = false;
        }


        /// <summary>
        ///     Loads multiple user selected files from the document file system.
        /// </summary>
        /// <param name="type">The general type of document to load.</param>
        /// <param name="fileNames">Full paths and filenames of the files to load.</param>
        public void LoadFiles(CalroVex.Utils.DocumentType type, string[] fileNames)
        {
            // Loads with no filter, as a user load (not internal), and adds the files to the MRU
            // list.
            LoadFiles(type, fileNames, null, false, true);
        }

        /// <summary>
        ///     Loads multiple user selected files from the document file system.
        /// </summary>
        /// <param name="type">The general type of document to load.</param>
        /// <param name="fileNames">Full paths and filenames of the files to load.</param>
        /// <param name="internalFileLoad">
        ///     true if the app knows about this file and will take responsibility of opening it in
        ///     the right  manner based on the app.
        /// </param>
        public void LoadFiles(CalroVex.Utils.DocumentType type, string[] fileNames, bool internalFileLoad, bool addToMru)
        {
            LoadFiles(type, fileNames, null, internalFileLoad, addToMru);
        }

        /// <summary>
        /// Entry point for all queued loading; addToManager defaults to true. It routes and queues
        /// the names, then shows the status label and starts the worker only if something is
        /// queued. If a batch is already running, StartLoadingDocuments does nothing, and
        /// DocumentLoadCompleted picks up the new entries before the batch ends.
        /// </summary>
        public void LoadFiles(CalroVex.Utils.DocumentType type, string[] fileNames, string filter, bool internalFileLoad, bool addToMru, bool addToManager = true)
        {
            MainAppNotify.NotifyNoDialogDebug("File(s) Load Requested");
            SetFilesToLoad(type, fileNames, filter, internalFileLoad, addToMru, addToManager);
            if (_filesToLoad.Count > 0)
            {
                EnsureFileLoadingStatusLabelCreated();
                StartLoadingDocuments();
            }
        }

        /// <summary>
        /// Routes each name in a fixed order. Results-list files expand into their member files.
        /// Script files are opened, or re-shown, at once on this thread. Files picked with the
        /// native filter or having the native extension are imported as report documents. All
        /// others go through CheckFileRequiresLoading and may be queued; only this route and the
        /// results-list route add to the queue.
        /// </summary>
        private void SetFilesToLoad(CalroVex.Utils.DocumentType type, string[] fileNames, string filter, bool internalFileLoad, bool addToMru, bool addToManager)
        {
            for (var i = 0; i < fileNames.Length; ++i)
            {
                var fileName = fileNames[i];
                if (ResultsListDoc.IsResultsListFileName(fileName))
                {
                    LoadResultsFileList(type, fileName, filter, internalFileLoad);
                }
                else if ( EuphylliaAppWrap.Instance.ScriptDocManager != null && EuphylliaAppWrap.Instance.ScriptDocManager.IsScriptFileName(fileName))
                {
                    // CanLoadFile returning false is treated as the script already being open. The
                    // script is then looked up, and its window is shown if it is found.
                    if(EuphylliaAppWrap.Instance.ScriptDocManager.CanLoadFile(fileName))
                    {
                        var doc = EuphylliaAppWrap.Instance.ScriptDocManager.LoadScriptFile(fileName);
                        EuphylliaAppWrap.Instance.ScriptDocManager.AddScriptDocument(doc);
                        EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(doc);
                    }
                    else //already open
                    {
                        var doc = EuphylliaAppWrap.Instance.ScriptDocManager.Find(fileName);
                        if(doc is not null)
                            EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(doc);
                    }
                }
                else if (filter == Resources.NativeFileDialogFilter || Path.GetExtension(fileName) == Resources.NativeFileExtension)
                {
                    LoadReportDocument(fileName);
                }
                else
                {
                    CheckFileRequiresLoading(type, fileName, filter, internalFileLoad, addToMru, addToManager);
                }
            }
        }

        /// <summary>
        /// Creates the label on first use only. It is added to the left of the status bar on every
        /// call, and the Remove in ClearLoadingStatusLabel undoes that.
        /// </summary>
        private void EnsureFileLoadingStatusLabelCreated()
        {
            if (_fileLoadingStatusLabel == null)
            {
                var temp = EuphylliaAppWrap.Instance.CreateNewStatusBarItem(StatusBarItem.Label);
                _fileLoadingStatusLabel = temp as IStatusBarLabel;
            }
            _fileLoadingStatusLabel.Add(StatusBarPosition.Left);
        }
        /// <summary>
        /// Starts a worker only when none exists; a running batch keeps its worker and drains the
        /// shared queue. Progress reporting is enabled because document progress is forwarded to
        /// ReportProgress, which throws when reporting is off.
        /// </summary>
        private void StartLoadingDocuments()
        {
            if (_worker is null)
            {
                _worker = new BackgroundWorker { WorkerReportsProgress = true };
                _worker.DoWork += LoadADocument;
                _worker.RunWorkerCompleted += DocumentLoadCompleted;
                _loading = true;
                _worker.RunWorkerAsync();
            }
        }

        /// <summary>
        ///     Loads the specified report document from the file system.
        /// </summary>
        /// <param name="fileName">Range (file name) of report document.</param>
        public IAppDoc LoadReportDocument(string fileName)
        {
            // An existing report is looked up under the Results type, since only that type has a
            // manager. If found, its window is shown and it is added to the MRU list again.
            if (!IsDocumentLoaded(CalroVex.Utils.DocumentType.Results, fileName, out var loadedDocument))
            {
                var reportDocument = EuphylliaAppWrap.Instance.ResultsManager.Create(CalroVex.Utils.ResultsDocType.Report, CalroVex.Utils.ResultsDocCreationType.FromFile);
                // Import, naming and the MRU entry happen only when the new document's active view
                // is a report tab. The document is returned either way.
                if (reportDocument.ActivePhysicalView is ReportTab)
                {
                    ((ReportTab)reportDocument.ActivePhysicalView).Import(fileName, true);
                    reportDocument.FileName = fileName;
                    _mruList.Add(reportDocument);
                }
                return reportDocument;
            }

            EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(loadedDocument);
            _mruList.Add(loadedDocument);
            return(loadedDocument);
        }

        /// <summary>
        ///     Checks if a file requires loading.
        /// </summary>
        /// <param name="type">The general type of document to load.</param>
        /// <param name="fileName">Full path and filename of the file being checked.</param>
        /// <param name="filter">Filter user selected to open this file.</param>
        /// <param name="internalFileLoad">
        ///     true if the app knows about this file and will take responsibility of opening it in
        ///     the right  manner based on the app.
        /// </param>
        private void CheckFileRequiresLoading(CalroVex.Utils.DocumentType type, string fileName, string filter,
                                              bool internalFileLoad, bool addToMru, bool addToManager)
        {
            // Files already open are not reloaded; their window is brought forward instead. Files
            // that fail CanLoad are dropped without a message. Accepted files are queued under the
            // same lock GetFirstFileToLoad uses.
            if (!IsDocumentLoaded(type, fileName, out var loadedDocument))
            {
                if (CanLoad(type, fileName, filter))
                {
                    lock (_filesToLoad)
                    {
                        _filesToLoad.Enqueue(new FileToLoad(type, fileName, internalFileLoad, addToMru, addToManager));
                    }
                }
            }
            else
            {
                EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(loadedDocument);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the document with the specified range(file name) is loaded or not.
        /// </summary>
        /// <param name="type">The general type of document to check if is loaded.</param>
        /// <param name="fileName">Range (file name).</param>
        /// <param name="loadedDocument">Document that was loaded using the range (file name) specified.</param>
        /// <returns>true if the document is loaded, false otherwise.</returns>
        public bool IsDocumentLoaded(CalroVex.Utils.DocumentType type, string fileName,
                                     out CalroVex.Utils.IAppDoc loadedDocument)
        {
            // Only the Results type has a manager here, so any other type always gives false with
            // a null document.
            loadedDocument = null;

            var manager = GetManagerFromDocumentType(type);
            if (manager != null)
            {
                loadedDocument = manager.Find(fileName);
            }

            return loadedDocument != null;
        }

        /// <summary>
        ///     Get the document manager from the specified document.
        /// </summary>
        /// <param name="document">Document associated with the specified manager.</param>
        /// <returns>Manager for the specified document.</returns>
        private CalroVex.Utils.IDocumentManager GetManagerFromDocument(CalroVex.Utils.IAppDoc document)
        {
            // Chooses by runtime type: a ResultsDoc goes to the results manager and a
            // ScriptDocument to the script manager singleton. Anything else, including null, gives
            // null, which callers treat as no manager.
            CalroVex.Utils.IDocumentManager result = null;

            if (document != null)
            {
                if (document is ResultsDoc)
                {
                    result = EuphylliaAppWrap.Instance.ResultsManager;
                }
                else if (document is ScriptDocument)
                {
                    result = (CalroVex.CommonComponents.UI.ScriptDocumentManager.Instance());
                }
            }

            return result;
        }

        /// <summary>
        ///     Gets the document manager from the specified document type.
        /// </summary>
        /// <param name="documentType">General type of document used to determine the manager.</param>
        /// <returns>Document manager for the specified document type.</returns>
        private CalroVex.Utils.IDocumentManager GetManagerFromDocumentType(CalroVex.Utils.DocumentType documentType)
        {
            CalroVex.Utils.IDocumentManager result = null;
            // Only the Results type maps to a manager; every other type gives null.
            if (documentType is CalroVex.Utils.DocumentType.Results)
            {
                result = EuphylliaAppWrap.Instance.ResultsManager;
            }

            return result;
        }

        /// <summary>
        ///     Loads a results file list.
        /// </summary>
        /// <param name="type">The general type of document to load.</param>
        /// <param name="resultsListFileName">Path and name of the results file list.</param>
        /// <param name="filter">Filter user selected to open this file.</param>
        /// <param name="internalFileLoad">
        ///     true if the app knows about this file and will take responsibility of opening it in
        ///     the right  manner based on the app.
        /// </param>
        private void LoadResultsFileList(CalroVex.Utils.DocumentType type, string resultsListFileName, string filter, bool internalFileLoad)
        {
            // The results list is disposed when this method ends; only its file names are used.
            using (var results = new ResultsListDoc())
            {

                if (results.Load(resultsListFileName))
                {
                    List<string> missingFiles = new List<string>();
                    for (var i = 0; i < results.FileNames.Count; i++)
                    {
                        if (System.IO.File.Exists(results.FileNames[i]))
                        {
                            // Members that exist on disk go through the normal duplicate and
                            // loadability checks and are queued with AddToMru false and
                            // AddToManager true. They open normally, but only the list itself
                            // enters the MRU list.
                            CheckFileRequiresLoading(type, results.FileNames[i], filter, internalFileLoad, false, true);
                        }
                        else
                        {
                            missingFiles.Add(results.FileNames[i]);
                        }
                    }
                    if (missingFiles.Count > 0)
                    {
                        // The caption depends on whether every member is missing. At most ten
                        // names are listed, one per line, followed by a marker line when more are
                        // missing. Example: 15 members with 12 missing gives the some-missing
                        // caption, the first ten names, then the marker.
                        string resultsCaption = (missingFiles.Count == results.FileNames.Count) ? Resources.ResultsListAllFilesMissing : Resources.ResultsListSomeFilesMissing;
                        System.Text.StringBuilder filesMissing = new System.Text.StringBuilder();
                        // i is set once to the smaller of ten and the missing count, and j counts
                        // from 0 up to i minus 1.
                        for (int i = (missingFiles.Count > 10) ? 10 : missingFiles.Count, j = 0; j < i; j++)
                        {
                            string fileName = missingFiles[j];
                            if (filesMissing.Length > 0)
                            {
                                filesMissing.Append("\n");
                            }
                            filesMissing.Append(fileName);
                        }
                        if (missingFiles.Count > 10)
                        {
                            filesMissing.Append("\n.....");
                        }
                        CalroVex.Utils.TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.OpenFileListTitle,
                             string.Format(resultsCaption, resultsListFileName, filesMissing), MessageBoxIcon.Information);
                    }
                    // The list is added to the MRU list even when some or all of its members were
                    // missing.
                    OnResultsListLoaded(results);
                }
                else
                {
                    // A failed list load is reported only when the list supplies an error message,
                    // as a message box plus a notification with the same text and no dialog.
                    // Otherwise the failure is silent.
                    if (!string.IsNullOrEmpty(results.ErrorMessage))
                    {
                        TAMessageBox.Show(EuphylliaAppWrap.Instance.MainForm, Resources.OpenFileListTitle,
                            results.ErrorMessage, MessageBoxIcon.Hand);
                        const bool showNotification = false;
                        EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Medium, 10404, results.ErrorMessage, null, showNotification);
                    }
                }
            }
        }

        /// <summary>
        ///     Gets a preference string for the corresponding document type and category of preference entry specified.
        /// </summary>
        /// <param name="document">Document used to determine the preference text to return.</param>
        /// <param name="entry">Category of preference to return the text for.</param>
        /// <returns>String representing the document type and preference category specified.</returns>
        private static string GetPreferenceText(CalroVex.Utils.IAppDoc document, PreferenceTextEntry entry)
        {
            // Maps a document to its category text through its Type value, cast to DocumentType.
            CheckParameter.ForNull(document);

            var docType = (CalroVex.Utils.DocumentType)document.Type;

            return GetPreferenceText(docType, entry);
        }

        /// <summary>
        ///     Gets a preference string for the corresponding document type and category of preference entry specified.
        /// </summary>
        /// <param name="type">Document type used to determine the preference text to return.</param>
        /// <param name="entry">Category of preference to return the text for.</param>
        /// <returns>String representing the document type and preference category specified.</returns>
        private static string GetPreferenceText(CalroVex.Utils.DocumentType type, PreferenceTextEntry entry)
        {
            // Category is the only entry kind. Results, Geometry, Procedure and Script map to
            // their preference category texts; any other type gives an empty string, which callers
            // still pass on as the category.
            var prefText = string.Empty;

            switch (entry)
            {
                case PreferenceTextEntry.Category:
                {
                    if (type is CalroVex.Utils.DocumentType.Results)
                    {
                        prefText = CalroVex.Utils.PreferencesText.ResultsDocuments;
                    }
                    else if (type is CalroVex.Utils.DocumentType.Geometry)
                    {
                        prefText = CalroVex.Utils.PreferencesText.Geometries;
                    }
                    else if (type is CalroVex.Utils.DocumentType.Procedure)
                    {
                        prefText = CalroVex.Utils.PreferencesText.Procedures;
                    }

                    else if (type is CalroVex.Utils.DocumentType.Script)
                        prefText = CalroVex.Utils.PreferencesText.Script;

                    break;
                }
            }

            return prefText;
        }

        /// <summary>
        ///     Gets the SaveAsFilter that corresponds to the document.
        /// </summary>
        /// <param name="document">Document to retrieve the filter from.</param>
        /// <returns>
        ///     Filter associated with the document.
        /// </returns>
        private static string GetSaveAsFilter(CalroVex.Utils.IAppDoc document)
        {
            // Results, Procedure and Script documents have a save filter; any other type gets an
            // empty filter string.
            CheckParameter.ForNull(document);

            var filter = string.Empty;

            var type = (CalroVex.Utils.DocumentType)document.Type;

            switch (type)
            {
                case CalroVex.Utils.DocumentType.Results:
                    filter = ResultsDocBase.FileDialogFilter;
                    break;

                case CalroVex.Utils.DocumentType.Procedure:
                    filter = ProcedureDocBase.NativeFilter;
                    break;

                case CalroVex.Utils.DocumentType.Script:
                    filter = ScriptDocument.FileDialogFilter;
                    break;
            }
            return filter;
        }

        /// <summary>
        ///     Gets the default index of the type of file being opened.
        /// </summary>
        /// <param name="type">General type of document.</param>
        /// <returns>The default index.</returns>
        private static int GetDefaultFileOpenFilterIndex(CalroVex.Utils.DocumentType type)
        {
            // Every type, listed or not, maps to 0. The value is used only as the default when no
            // filter index is stored in preferences.
            var index = 0;

            switch (type)
            {
                case CalroVex.Utils.DocumentType.Results:
                    index = 0;
                    break;
                case CalroVex.Utils.DocumentType.Procedure:
                    index = 0;
                    break;
            }

            return index;
        }
        

        /// <summary>
        ///     Gets the file open filter string and list of file open filters for the document type specified.
        /// </summary>
        /// <remarks>
        ///     The document type specified only returns the filters and filter strings the application handles.
        /// </remarks>
        /// <param name="type">General type of document used to determine the filters.</param>
        /// <param name="filters">List of filters used in open dialog.</param>
        /// <returns>Open dialog filter string.</returns>
        public string GetFileOpenFilters(CalroVex.Utils.DocumentType type, out List<string> filters)
        {
            // Builds both the dialog filter string and the list it came from. For results, the
            // list holds the native results filter, the report filter, each instrument's filters,
            // the results-list filter and, if custom text-import extensions exist, one combined
            // entry. Procedure and Script documents get a single filter; any other type gets an
            // empty string and an empty list.
            filters = new List<string>();

            var filter = string.Empty;

            switch (type)
            {
                case CalroVex.Utils.DocumentType.Results:

                    filters.Add(ResultsDocBase.FileDialogFilter);
                    filters.Add(Resources.NativeFileDialogFilter);

                    filters.AddRange(CalroVex.CommonComponents.ApplicationSupport.Instrument.InstrumentFactory.GetResultsOpenFilters());

                    //add results file list.
                    var resultsListFilter = Resources.ResultsFileListFilter;
                    // Widens the results-list pattern so it also matches extensions that start
                    // with the list extension and have more characters after it.
                    resultsListFilter = resultsListFilter.Replace(".trfl", ".trfl*");
                    filters.Add(resultsListFilter);

                    //filter for custom text imports
                    var customExtFilters = TextImportExtensionTemplates.GetCustomTextImportExtensionsForOpenFilter();
                    // Each custom extension becomes a wildcard pattern, and the patterns are
                    // joined with semicolons into one entry. Example: extensions .abc and .xyz
                    // give *.abc;*.xyz, placed after the formatted description and a bar.
                    if (customExtFilters.Count > 0)
                    {
                        var prettyExtensions = new List<string>();
                        foreach (var ext in customExtFilters)
                            prettyExtensions.Add("*" + ext);
                        string prettyExtensionsStr = String.Join(";", prettyExtensions);
                        string fmtStr = string.Format(Resources.CustomTextImportOpenFilterFormat, prettyExtensionsStr);
                        var openFilter = fmtStr + "|" + prettyExtensionsStr;
                        filters.Add(openFilter);
                    }

                    // Joins the filters with bars but skips any filter whose text already appears
                    // in the string built so far. The filters list itself keeps every entry.
                    System.Text.StringBuilder filterStr = new System.Text.StringBuilder();
                    bool first = true;
                    foreach (string f in filters)
                    {
                        if (!filterStr.ToString().Contains(f))
                        {
                            if (!first)
                            {
                                filterStr.Append('|');
                            }
                            first = false;
                            filterStr.Append(f);
                        }
                    }
                    filter = filterStr.ToString();
                    break;
                case CalroVex.Utils.DocumentType.Procedure:
                    filter = ProcedureDocBase.Filters;
                    filters.Add(filter);
                    break;

                case CalroVex.Utils.DocumentType.Script:
                    filter = ScriptDocument.FileDialogFilter;
                    filters.Add(filter);
                    break;
            }

            return filter;
        }


        /// <summary>
        ///     Check to see if the file can be loaded.
        /// </summary>
        /// <param name="type">The general type of document to check if can be loaded.</param>
        /// <param name="fileName">Path and file name of file to check if loadable.</param>
        /// <param name="filter">Filter user selected to open this file.</param>
        /// <returns>true if loadable, false otherwise.</returns>
        public static bool CanLoad(CalroVex.Utils.DocumentType type, string fileName, string filter)
        {
            // Only non-null names can load. A results file loads when its lowercased extension
            // contains the native results extension, or else when the instrument factory
            // recognises it. Procedure files ask ProcedureDocBase. Any other type is never
            // loadable here.
            var loadable = false;
            if (fileName is not null)
            {
                switch (type)
                {
                    case CalroVex.Utils.DocumentType.Results:
                        string extension;
                        try
                        {
                            extension = Path.GetExtension(fileName);
                            if (!(string.IsNullOrEmpty(extension)))
                            {
                                extension = extension.ToLower();
                            }
                        }
                        catch (System.ArgumentException aEx)
                        {
                            // Path.GetExtension can throw ArgumentException on illegal path
                            // characters. The name is then reported in a notification without a
                            // dialog and rejected.
                            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_ReqAttn, (ushort)10407, string.Format(Resources.NotifyBadCharactersInFileName, fileName), aEx);
                            return false;
                        }
                        // Uses Contains rather than equality, so an extension that merely includes
                        // the native extension also counts.
                        if (!string.IsNullOrEmpty(extension) && extension.Contains(ResultsDocBase.FileExtension))
                        {
                            loadable = true;
                        }
                        else
                        {
                            loadable = CalroVex.CommonComponents.ApplicationSupport.Instrument.InstrumentFactory.IsResultsFile(fileName);
                        }
                        break;
                    case CalroVex.Utils.DocumentType.Procedure:
                        loadable = ProcedureDocBase.CanLoad(fileName);
                        break;
                }
            }
            return loadable;
        }

        /// <summary>
        ///     Creates a document of the type specified.
        /// </summary>
        /// <param name="type">General type of document to create.</param>
        /// <returns>Instance of a class that supports the IDocument interface.</returns>
        private static CalroVex.Utils.IAppDoc Create(CalroVex.Utils.DocumentType type)
        {
            // Only Results and Procedure types are created; any other type returns null. A new
            // document starts not dirty.
            CalroVex.Utils.IAppDoc document = null;

            switch (type)
            {
                case CalroVex.Utils.DocumentType.Results:
                    document = new ResultsDoc();
                    break;

                case CalroVex.Utils.DocumentType.Procedure:
                    document = new ProcedureDoc();
                    break;
            }

            if (document != null)
                document.Dirty = false;          // New document should start out clean.

            return document;
        }

        /// <summary>
        /// Saves the procedure steps of the document to a file chosen by the user.
        /// </summary>
        public bool SaveProcedureSteps(CalroVex.Utils.IAppDoc document, CalroVex.Utils.IPreferences prefs, ref bool cancel)
        {
            // Saves a procedure's steps under a name the user picks. The default name is the
            // procedure name with every character invalid in file names or paths removed, unless
            // nothing but whitespace remains. Cancelling the dialog sets cancel and returns false.
            CheckParameter.ForNull(document);

            var result = false;

            // Default filename is assumed to be procedure name if possible.
            var fileName = Resources.UntitledStepFileName;
            if(document is ProcedureDoc proc)
            {
                if (proc.Procedure is not null && !string.IsNullOrEmpty(proc.Procedure.Name))
                {
                    //remove invalid characters from procedure name
                    var invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                    var illegalInFileName = new Regex(string.Format("[{0}]", Regex.Escape(invalidChars)));
                    var tempProcName = illegalInFileName.Replace(proc.Procedure.Name, "");
                    if (!string.IsNullOrWhiteSpace(tempProcName))
                        fileName = tempProcName;
                }
            }

            // The start folder comes from the Procedures setting of the document's category, or
            // else the application's procedure directory.
            var initialDirectory =  (string)prefs.GetUserSetting(GetPreferenceText(document, PreferenceTextEntry.Category),
                                                  CalroVex.Utils.PreferencesText.Procedures);
            if (string.IsNullOrEmpty(initialDirectory))
            {
                initialDirectory = EuphylliaAppWrap.Instance.ProcedureDirectory;
            }

            using (var m = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog<SaveFileDialog>(new SaveFileDialog()))
            {
                var (result1, proceduresFileName) = m.ShowDialog(dlg =>
                {
                    dlg.FileName = fileName;
                    dlg.InitialDirectory = initialDirectory;
                    dlg.Filter = ProcedureDocBase.NativeFilter;
                    dlg.FilterIndex = 0;
                    // RestoreDirectory is false here. The dialog's InitialDirectory is read back
                    // along with the file name, so the start folder can be compared with the
                    // folder the user saved to.
                    dlg.RestoreDirectory = false;
                }, (res, dlg) => (dlg.InitialDirectory, dlg.FileName), () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Documents_PromptSaveProcedureSteps(initialDirectory, fileName));
                var (tmpInitialDirectory, tmpFileName) = proceduresFileName;
                if (result1 == DialogResult.OK)
                {
                    // The Procedures setting is updated only when the user saved somewhere other
                    // than the start folder.
                    if (tmpInitialDirectory != Path.GetDirectoryName(tmpFileName))
                        prefs.SetUserSetting(GetPreferenceText(document, PreferenceTextEntry.Category),
                                         CalroVex.Utils.PreferencesText.Procedures, Path.GetDirectoryName(tmpFileName));

                    result = document.SaveAs(tmpFileName, null);
                    if (result)
                        EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Medium, 10001,
                                                                 string.Format(Resources.NotifySaveSucceededSteps, tmpFileName));
                    else
                        EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Fatal, 10002,
                                                                 string.Format(Resources.NotifySaveFailedSteps, tmpFileName));

                    // After the save attempt, a procedure whose name differs (ignoring case) from
                    // the saved file's base name is renamed to match it, whether or not the save
                    // succeeded.
                    if(document is ProcedureDoc procDoc)
                    {
                        if (procDoc.Procedure is not null && string.Compare(procDoc.Procedure.Name, Path.GetFileNameWithoutExtension(tmpFileName), StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            procDoc.Procedure.Name = Path.GetFileNameWithoutExtension(tmpFileName);
                        }
                    }
                }
                else
                {
                    cancel = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Saves the document under a file name chosen by the user.
        /// </summary>
        public bool SaveAs(CalroVex.Utils.IAppDoc document, CalroVex.Utils.IPreferences prefs, ref bool cancel)
        {
            // Asks for a file name and saves there. When PromptBeforeSave declines, nothing
            // happens and false is returned with cancel unchanged. The start folder is tried in
            // order: the last save-as folder, the folder of the document's save-as name, the
            // category's Directory setting, then the SavePath preference.
            CheckParameter.ForNull(document);

            var result = false;

            if (PromptBeforeSave(document))
            {
                using (var m = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog<SaveFileDialog>(new SaveFileDialog()))
                {
                    var fileName = document.SaveAsFileName;
                    string saveAsDirectory = null;
                    // The document's own folder is used only when no last save-as folder is set.
                    // The next check replaces it with that folder whenever one exists.
                    if (!string.IsNullOrEmpty(fileName) && string.IsNullOrEmpty(LastSaveAsDirectory))
                    {
                        saveAsDirectory = Path.GetDirectoryName(fileName);
                    }
                    if (!string.IsNullOrEmpty(LastSaveAsDirectory))
                    {
                        saveAsDirectory = LastSaveAsDirectory;
                    }

                    if (string.IsNullOrEmpty(saveAsDirectory))
                    {
                        saveAsDirectory = (string)prefs.GetUserSetting(GetPreferenceText(document, PreferenceTextEntry.Category),
                                                      CalroVex.Utils.PreferencesText.Directory);
                    }
                    if (string.IsNullOrEmpty(saveAsDirectory))
                    {
                        // Last resort: the SavePath value is read through the settings'
                        // preference-editing interface.
                        saveAsDirectory = (string)((CalroVex.Utils.IApplicationPropertiesEdit)ResultsManagerSettings).GetPreferenceValue("SavePath");
                    }

                    var initialFileName = Path.GetFileName(fileName);
                    var (result2, resultsFileName) = m.ShowDialog(dlg =>
                        {
                            dlg.FileName = initialFileName;
                            dlg.InitialDirectory = saveAsDirectory;
                            dlg.Filter = GetSaveAsFilter(document);
                            dlg.FilterIndex = 0;
                            dlg.RestoreDirectory = true;
                            AssurePathIsCreated(saveAsDirectory);
                            // While the overrides object is active, the dialog does not ask about
                            // overwriting. Instead, an existing file is refused with a message
                            // after the dialog closes.
                            if (((CalroVex.Common.PublicInterfaces.Guardian.IGuardianOverrides)EuphylliaAppWrap.Instance.Guardian).Active)
                            {
                                dlg.OverwritePrompt = false;
                            }
                            
                        }, (res, dlg) => dlg.FileName, () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Documents_PromptSaveAsSpecifiedDocument(saveAsDirectory, initialFileName, document));
                    if (result2 == DialogResult.OK)
                    {
                        if (((CalroVex.Common.PublicInterfaces.Guardian.IGuardianOverrides)EuphylliaAppWrap.Instance.Guardian).Active && File.Exists(resultsFileName))
                        {
                            CalroVex.Utils.TAMessageBox.Show(Resources.GuardianUnableToOverwriteExistingTRIFile, "CalroVex TRIOS", MessageBoxIcon.Information);
                        }
                        else
                        {
                            // The chosen folder is stored in preferences before the write, so it
                            // is kept even if the save fails.
                            prefs.SetUserSetting(GetPreferenceText(document, PreferenceTextEntry.Category),
                                             CalroVex.Utils.PreferencesText.Directory, Path.GetDirectoryName(resultsFileName));
                            result = document.SaveAs(resultsFileName, null);

                            if (result)
                            {
                                // On success, the shared last save-as folder and the results
                                // manager's file counter are updated and a notification is posted.
                                // For managers that use the MRU list, the document is added to it
                                // and DocumentSaved is raised.
                                LastSaveAsDirectory = Path.GetDirectoryName(resultsFileName);
                                EuphylliaAppWrap.Instance.ResultsManager.AdjustFileCounter(false);
                                EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Medium, 10010,
                                                                         string.Format(Resources.NotifySavedFileSuccessString, document.FileName));
                                var manager = GetManagerFromDocument(document);
                                if (manager is not null && manager.UsesMRU)
                                {
                                    _mruList.Add(document);
                                    OnDocumentSaved(new DocumentNameEventArgs(document));
                                }

                                // Same library offer as in Open; the ask-again flag is saved only
                                // if the helper changed it.
                                bool tmpAsk = ResultsManagerSettings.AskToAddTRIOSDirectories;
                                var path = Path.GetDirectoryName(document.FileName);
                                iJeffHelper.AddPathToTRIOSLibrary(path, ref tmpAsk, EuphylliaAppWrap.Instance.MainForm, false);
                                if (ResultsManagerSettings.AskToAddTRIOSDirectories != tmpAsk)
                                {
                                    ResultsManagerSettings.AskToAddTRIOSDirectories = tmpAsk;
                                    ResultsManagerSettings.Save(EuphylliaAppWrap.Instance.Prefs);
                                }
                            }
                            else
                            {
                                EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Fatal, 10302, Resources.NotifyFailedFileSave);
                            }
                        }
                    }
                    else
                    {
                        cancel = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Exports a results document through an instrument-specific saver. Documents that are not
        /// results documents return false at once. Any exception is caught, and its message goes
        /// into the failure notification. A cancelled dialog returns false without a notification.
        /// </summary>
        public bool SaveAsOther(CalroVex.Utils.IAppDoc doc, ref bool cancel)
        {
            var result = false;
            var errorMsg = "";

            if (doc is null || doc is not ResultsDoc) //only supported for results file now
                return false;

            var userCanceled = false;
            var fileName = "";
            try
            {
                var resultsDoc = doc as ResultsDoc;
                var fileNameNoExt = Path.GetFileNameWithoutExtension(resultsDoc.SaveAsFileName);

                string saveAsDirectory = null;
                try
                {
                    // Errors from reading the save-as name's folder are swallowed. The folder
                    // stays null, so the preference fallbacks apply.
                    saveAsDirectory = !string.IsNullOrEmpty(LastSaveAsDirectory) ? LastSaveAsDirectory : Path.GetDirectoryName(resultsDoc.SaveAsFileName);
                }catch(Exception)
                {}

                if (string.IsNullOrEmpty(saveAsDirectory))
                {
                    saveAsDirectory = (string)EuphylliaAppWrap.Instance.Prefs.GetUserSetting(GetPreferenceText(resultsDoc, PreferenceTextEntry.Category),
                                                  CalroVex.Utils.PreferencesText.Directory);
                }
                if (string.IsNullOrEmpty(saveAsDirectory))
                {
                    saveAsDirectory = (string)((CalroVex.Utils.IApplicationPropertiesEdit)ResultsManagerSettings).GetPreferenceValue("SavePath");
                }

                var sbFilters = new StringBuilder();
                // Filters are removed before joining when the results cannot be written in the
                // matching formats. Entries starting with UA or tga (case-sensitive) go when UA
                // saving is not supported, and entries starting with OMN in any case go when OMN
                // saving is not supported.
                var filters = CalroVex.CommonComponents.ApplicationSupport.Instrument.InstrumentFactory.GetResultsSaveAsFilters();

                if (!resultsDoc.Results.CanSaveAsUA)
                {
                    filters.RemoveAll(s => s.StartsWith("UA"));
                    filters.RemoveAll(s => s.StartsWith("tga"));
                }

                if (!resultsDoc.Results.CanSaveAsOMN)
                {
                    filters.RemoveAll(s => s.ToUpper().StartsWith("OMN"));
                }

                bool first = true;
                foreach (string s in filters)
                {
                    if (!first)
                    {
                        sbFilters.Append('|');
                    }
                    first = false;
                    sbFilters.Append(s);
                }

                var initialFileName = Path.GetFileName(fileNameNoExt);
                var initialFilter = sbFilters.ToString();
                using (var dlgWrapper = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog<SaveFileDialog>(new SaveFileDialog()))
                {
                    var (result2, (resultsFileName, selectedFilterIndex)) = dlgWrapper.ShowDialog(dlg =>
                        {
                            dlg.FileName = initialFileName;
                            dlg.InitialDirectory = saveAsDirectory;
                            dlg.Filter = initialFilter;
                            dlg.FilterIndex = 0;
                        }, (res, dlg) => (dlg.FileName, dlg.FilterIndex), () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Documents_PromptSaveAsOtherSpecifiedDocumentWithFilter(saveAsDirectory, initialFileName, initialFilter));
                    if (result2 == DialogResult.OK)
                    {
                        // The last save-as folder is updated as soon as the dialog is confirmed,
                        // before the export is attempted.
                        LastSaveAsDirectory = Path.GetDirectoryName(resultsFileName);
                        fileName = resultsFileName;
                        // FilterIndex is 1-based, hence the minus one when picking the saver's
                        // filter from the same list that built the dialog string.
                        var saver = CalroVex.CommonComponents.ApplicationSupport.Instrument.InstrumentFactory.GetResultsFileSaver(filters[selectedFilterIndex - 1]);
                        // A missing saver counts as a failure without throwing. A fresh
                        // serialization log is passed and is not inspected here.
                        var jobDone = saver is not null && saver.SaveResultsFile(resultsDoc, resultsFileName, new FastSerializationLog());
                        result = jobDone;
                    }
                    else
                    {
                        userCanceled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }

            // The notification depends on the outcome: success names the file, failure shows the
            // caught exception's message (empty if there was none), and a user cancel stays
            // silent.
            if (result)
                EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Medium, 10104,
                                                         string.Format(Resources.NotifySuccessDocSaved, fileName));
            else if(!userCanceled)
                EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Fatal, 10900,
                                                         string.Format(Resources.NotifyFailedDocSavedOther, errorMsg));

            return result;
        }

        /// <summary>
        /// Writes a thermal results document through Save when reflection shows it is not in native
        /// format or was updated, or when the results type exposes ForceSaveFile set to true. A
        /// missing property anywhere along the first chain leaves save false and moves on to the
        /// ForceSaveFile check. The save raises notifications and does not suppress Save As.
        /// Returns false on every path.
        /// </summary>
        public bool SaveThermalFile(CalroVex.Utils.IAppDoc document)
        {
            bool save = false;
            if (document is ResultsDoc)
            {
                Type t = (document as ResultsDoc).Results.GetType();
                var pInfo = t.GetProperty("DatafileInfo");
                if (pInfo != null)
                {
                    object datafileInfo = pInfo.GetValue((document as ResultsDoc).Results, null);
                    if (datafileInfo != null)
                    {
                        pInfo = datafileInfo.GetType().GetProperty("IsTriosFormat");
                        if (pInfo != null)
                        {
                            var isTriosFormat = (bool)pInfo.GetValue(datafileInfo, null);
                            pInfo = datafileInfo.GetType().GetProperty("FileUpdated");
                            if (pInfo != null)
                            {
                                var fileUpdated = (bool)pInfo.GetValue(datafileInfo, null);

                                if (!isTriosFormat || fileUpdated)
                                {
                                    save = true;
                                }
                            }
                        }
                    }
                }

                if (!save)
                {
                    pInfo = t.GetProperty("ForceSaveFile");
                    if (pInfo != null)
                    {
                        var forceSaveFile = (bool)pInfo.GetValue((document as ResultsDoc).Results, null);
                        save = forceSaveFile;
                    }
                }

                if (save)
                {
                    bool cancel = false;
                    Save(document, EuphylliaAppWrap.Instance.Prefs, ref cancel, true, SuppressSaveAs.No);
                }
            }

            return false;
        }

        /// <summary>
        /// Saves with the application's preferences. raiseNotification controls both the
        /// confirmation prompt and the success message.
        /// </summary>
        public bool SaveFile(CalroVex.Utils.IAppDoc document, bool raiseNotification)
        {
            var cancel = false;
            return Save(document, EuphylliaAppWrap.Instance.Prefs, ref cancel, raiseNotification);
        }


        /// <summary>
        /// Saves the specified document.
        /// </summary>
        /// <param name="document">Document to save.</param>
        /// <param name="cancel">true if the operation has been canceled, false otherwise.</param>
        /// <param name="suppressSaveAsDialog"> true if no save as dialog is to be shown, false otherwise.</param>
        /// <returns>true if the document saved successfully, false otherwise.</returns>
        public bool Save(CalroVex.Utils.IAppDoc document, ref bool cancel, SuppressSaveAs suppressSaveAsDialog = SuppressSaveAs.No)
        {
            // Always raises notifications; the caller only chooses suppressSaveAsDialog.
            return Save(document, EuphylliaAppWrap.Instance.Prefs, ref cancel, true, suppressSaveAsDialog);
        }

        public bool Save(CalroVex.Utils.IAppDoc document, ref bool cancel, bool raiseNotification)
        {
            return Save(document, EuphylliaAppWrap.Instance.Prefs, ref cancel, raiseNotification);
        }

        public bool SaveAs(CalroVex.Utils.IAppDoc document, ref bool cancel)
        {
            return SaveAs(document, EuphylliaAppWrap.Instance.Prefs, ref cancel);
        }

        /// <summary>
        /// If path does not exist.
        ///     Create It.
        /// returns false if failed to create the path or no permissions
        /// </summary>
        /// <param name="documentFullPath"></param>
        public bool AssurePathIsCreated(string documentFullPath)
        {
            // Returns true when the file's folder exists or was created. A bare file name has an
            // empty folder and returns false. An ArgumentException returns false silently; this
            // includes ArgumentNullException for a null folder, which is what
            // Path.GetDirectoryName gives for a root path. Other errors are reported and return
            // false. Example: a missing folder is created, announced, and true is returned.
            bool isCreated = false;
            try
            {
                string dirPath = Path.GetDirectoryName(documentFullPath);

                string completeDirPath = dirPath;

                if (completeDirPath == "") //current path, no need to create path
                    return false;

                if (!Directory.Exists(completeDirPath))
                {
                    Directory.CreateDirectory(completeDirPath);
                    isCreated = true;
                    var packedInfo = string.Format(Resources.NotifySavedDirectoryCreatedString, completeDirPath);
                    EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Medium,
                                                             10012,
                                                             packedInfo);
                }
                else
                {
                    isCreated = true;
                }
            }
            catch (ArgumentException)
            {
                //Do not create the directory, may contain characters that are not valid for directory name
            }
            catch (Exception e)
            {
                var packedInfo = string.Format(Resources.NotifySavedDirectoryFailedCreateString, documentFullPath);
                EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Fatal,
                                                         10103,
                                                         packedInfo, e);
            }
            return isCreated;
        }

        /// <summary>
        /// Same as the other overload but without the empty-folder check. For a bare file name the
        /// folder is empty, so CreateDirectory throws ArgumentException and false comes back with
        /// errorMessage still empty. Only unexpected errors fill errorMessage.
        /// </summary>
        public bool AssurePathIsCreated(string documentFullPath, out string errorMessage)
        {
            errorMessage = string.Empty;
            bool isCreated = false;
            try
            {
                string dirPath = Path.GetDirectoryName(documentFullPath);

                string completeDirPath = dirPath;

                if (!Directory.Exists(completeDirPath))
                {
                    Directory.CreateDirectory(completeDirPath);
                    isCreated = true;
                    var packedInfo = string.Format(Resources.NotifySavedDirectoryCreatedString, completeDirPath);
                    EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Medium,
                                                             10012,
                                                             packedInfo);
                }
                else
                {
                    isCreated = true;
                }
            }
            catch (ArgumentException)
            {
                //Do not create the directory, may contain characters that are not valid for directory name
            }
            catch (Exception e)
            {
                errorMessage = string.Format(Resources.NotifySavedDirectoryFailedCreateString, documentFullPath);
                var packedInfo = errorMessage;
                EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Fatal,
                                                         10103,
                                                         packedInfo, e);
            }
            return isCreated;
        }

        /// <summary>
        /// Save the document.
        /// </summary>
        /// <param name="document">Document to save.</param>
        /// <param name="prefs">Application preferences.</param>
        /// <param name="cancel">true if the operation has been canceled, false otherwise.</param>
        /// <returns>true if the document saved successfully, false otherwise.</returns>
        private bool Save(CalroVex.Utils.IAppDoc document, CalroVex.Utils.IPreferences prefs, 
            ref bool cancel, bool raiseNotification, SuppressSaveAs suppressSaveAsDialog = SuppressSaveAs.No)
        {
            // Core save. With MustSaveAs set and Save As suppressed, the flag is cleared, the
            // default extension is appended to the file name (Sample1 becomes Sample1 plus that
            // extension), and a normal save follows. Otherwise a MustSaveAs document goes to the
            // dialog. A normal save first makes sure the folder exists.
            var result = false;

            if (document.MustSaveAs && suppressSaveAsDialog == SuppressSaveAs.Yes)
            {
                document.MustSaveAs = false;
                document.FileName += document.DefaultFileExtension;
            }

            if (document.MustSaveAs)
            {
                result = SaveAs(document, prefs, ref cancel);
            }
            else
            {
                var dirFailNotificationMessage = string.Empty;
                // Starts true, so a save without notifications skips the prompt. It becomes false
                // only when the user declines, and then both the write and the failure message are
                // skipped.
                var alreadyNotified = true;
                try
                {
                    // If the save-as folder neither exists nor can be created, the file name is
                    // cut down to its bare name before saving.
                    if (!AssurePathIsCreated(document.SaveAsFileName))
                    {
                        document.FileName = Path.GetFileName(document.SaveAsFileName);
                    }

                    if (raiseNotification)
                    {
                        alreadyNotified = PromptBeforeSave(document);
                    }
                    if (alreadyNotified)
                    {
                        result = document.Save(null);
                        // On success, documents whose manager uses the MRU list are added to it
                        // and DocumentSaved is raised. The success message also needs
                        // raiseNotification.
                        if (result)
                        {
                            var manager = GetManagerFromDocument(document);
                            if (manager is not null && manager.UsesMRU)
                            {
                                _mruList.Add(document);
                                OnDocumentSaved(new DocumentNameEventArgs(document)); 
                            }
                            if (raiseNotification)
                            {
                                var message = string.Format(Resources.NotifySavedFileSuccessString, document.FileName);
                                EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Medium, 10010, message);
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    dirFailNotificationMessage = e.Message;
                }
                // Any failure other than a declined prompt posts a fatal notification, including
                // the exception message when one was caught, and marks the document dirty so it
                // still counts as unsaved.
                if (!result && alreadyNotified)
                {
                    var fileNameFormat = string.IsNullOrEmpty(dirFailNotificationMessage) ? Resources.NotifyFailedFileFormatString : Resources.NotifyFailedFileFormatStringWithMessage;
                    var message = string.Format(fileNameFormat, document.FileName, dirFailNotificationMessage);
                    EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.NotificationLevel_Fatal, 10304, message);
                    document.Dirty = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true unless the prompt setting is on, the document supplies prompt text, and the
        /// user does not answer Yes. The form is shown on the UI thread, through InvokeForUI when
        /// called from another thread. DoSave is read from the settings object after that call
        /// returns.
        /// </summary>
        private bool PromptBeforeSave(CalroVex.Utils.IAppDoc document)
        {
            var doSave = true;

            if (DoPromptBeforeSave)
            {
                var promptBeforeSaveMessage = document.GetPromptBeforeSave();
                if (!string.IsNullOrEmpty(promptBeforeSaveMessage))
                {
                    var promptSettings = new PromptBeforeSaveSettings(promptBeforeSaveMessage);
                    if (EuphylliaAppWrap.Instance.InvokeRequiredForUI)
                    {
                        EuphylliaAppWrap.Instance.InvokeForUI(new PromptBeforeSaveDelegate(PromptBeforeSave), promptSettings);
                    }
                    else
                    {
                        PromptBeforeSave(promptSettings);
                    }
                    doSave = promptSettings.DoSave;
                }
            }

            return doSave;
        }

        /// <summary>
        /// Shows the prompt form; only Yes allows the save. The form's DoPromptBeforeSave value is
        /// written back to the setting whatever the answer.
        /// </summary>
        private void PromptBeforeSave(PromptBeforeSaveSettings settings)
        {
            var doSave = true;

            var message = settings.Message;

            using (var m = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm<PromptBeforeSaveForm>(new PromptBeforeSaveForm(message)))
            {
                var (dialogResult, dialogPromptBeforeSave) = m.ShowDialog(EuphylliaAppWrap.Instance.MainForm, (res, dlg) => dlg.DoPromptBeforeSave, () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocumentManager_Documents_PromptBeforeSave(message));
                if (dialogResult != DialogResult.Yes)
                {
                    doSave = false;
                }

                DoPromptBeforeSave = dialogPromptBeforeSave;
            }

            settings.DoSave = doSave;
        }

        /// <summary>
        /// Same pattern for a plain message box. The settings object carries the message, title and
        /// buttons in and the answer out; the answer stays None if the box never set it.
        /// </summary>
        private DialogResult PromptUserFromWorker(string message, string title, MessageBoxButtons buttons)
        {
            var promptSettings = new PromptUserSettings(message, title, buttons);
            if (EuphylliaAppWrap.Instance.InvokeRequiredForUI)
            {
                EuphylliaAppWrap.Instance.InvokeForUI(new PromptUserDelegate(PromptUser), promptSettings);
            }
            else
            {
                PromptUser(promptSettings);
            }
            return promptSettings.Result;
        }

        private void PromptUser(PromptUserSettings promptSettings)
        {
            promptSettings.Result= TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, promptSettings.Title,
                                                     promptSettings.Message, promptSettings.Buttons, MessageBoxIcon.Asterisk,
                                                     () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_Document_PromptUserSettings(promptSettings.Buttons));
        }

        /// <summary>
        /// Checks to see if the document is saved by checking done/dirty status.
        /// Will prompt the save status of dialog.
        /// </summary>
        /// <param name="document">The document to check the save status of.</param>
        /// <param name="includeToAllButtons">Indicates if the toAll buttons should appear in the save status dialog.</param>
        /// <param name="toAllAction">If includeToAllButtons is true, indicates the start toAll action, otherwise ignored.</param>
        /// <returns>True if the document is saved (or not dirty) false otherwise.</returns>
        public bool CheckSaved(CalroVex.Utils.IAppDoc document, bool includeToAllButtons, ref DialogResult toAllAction)
        {
            // Returns true when the document is clean or may be closed. A toAllAction of OK means
            // no to-all answer has been given yet, so the user is asked; any other value is used
            // as the answer for this document. Yes saves and returns the save's result, Cancel
            // returns false, and any other answer allows closing without saving.
            var okToClose = true;

            if (document.Dirty)
            {
                var result = toAllAction;
                if (result == DialogResult.OK)
                {
                    if (!includeToAllButtons)
                    {
                        result = TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.CheckSavedTitle,
                                                   string.Format(Resources.CheckSavedMessage, document.DisplayFileName()),
                                                   MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
                                                   () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_Document_PromptSaveToIncludeAllButtons());
                    }
                    else
                    {
                        var fileName = document.DisplayFileName();
                        // With to-all buttons, a custom form is shown. Its result answers for this
                        // document and its ToAllAction is written back, so a caller looping over
                        // documents can reuse it for the rest.
                        using (var m = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm(new CheckSavedForm(fileName)))
                        {
                            var (dialogResult, dlgToAllAction) = m.ShowDialog(EuphylliaAppWrap.Instance.MainForm,
                                (res, dlg) => dlg.ToAllAction, () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocumentManager_Documents_PromptCheckSavedForm(fileName));
                            result = dialogResult;
                            toAllAction = dlgToAllAction;
                        }
                    }
                }

                if (result == DialogResult.Yes)
                {
                    // This document will be saved with the original name and path.
                    var cancel = false;
                    okToClose = Save(document, ref cancel, SuppressSaveAs.No);
                }
                else if (result == DialogResult.Cancel)
                {
                    okToClose = false;
                }
            }
            return okToClose;
        }


        #endregion IDocumentsManager methods
        #region IMRUControls

        /// <summary>
        /// Results lists, whether loaded or saved, go into the MRU list like documents.
        /// </summary>
        public void OnResultsListLoaded(ResultsListDoc document)
        {
            _mruList.Add(document);
        }

        public void OnResultsListSaved(ResultsListDoc document)
        {
            _mruList.Add(document);
        }

        public void OnResultsFileLoadedOrSaved(IResultsDoc document)
        {
            // The results document is added through its IAppDoc interface using a direct cast.
            _mruList.Add((CalroVex.Utils.IAppDoc)document);
        }

        /// <summary>
        /// Checks the directory on a thread-pool task, so a slow network path cannot block the
        /// caller for long. A check that has not finished in time counts as missing.
        /// </summary>
        public bool PathExists(string path)
        {

            Task<bool> worker = new Task<bool>(() =>
              {
                  DirectoryInfo di = new DirectoryInfo(path);
                  return di.Exists;
              });
            worker.Start();

            return (worker.Wait(5000) && worker.Result); //wait for a max of 5 seconds for network to respond
        }

        #endregion
        /// <summary>
        /// Returns the text after the first dot: .dat gives dat, a.b.c gives b.c, a string ending
        /// in its only dot gives empty, and a string with no dot comes back unchanged.
        /// </summary>
        private static string GetExtensionOnly(string extension)
        {
            var index = extension.IndexOf('.');
            if (index >= 0)
            {
                return index < extension.Length - 1 ? extension.Substring(index + 1) : string.Empty;
            }

            return extension;
        }
        /// <summary>
        /// Find the file filter (*.extension) that supports the extension specified.
        /// </summary>
        /// <param name="extensionToFind">Extension to find filter for.</param>
        /// <returns>String containing the file filter, otherwise null.</returns>
        public static string FindFileFilter(string extensionToFind)
        {
            // Takes the second bar-separated part of each save-as filter and the text after its
            // first dot, then compares that with extensionToFind ignoring case. Example: Data
            // (*.dat)|*.dat matches DAT. A pattern listing several extensions, such as *.a;*.b,
            // yields a;*.b and matches neither one alone. No match returns null.
            string filter = null;
            var filterList = GetSaveAsFilters();
            foreach (var s in filterList)
            {
                var filterExts = s.Split(new[] { '|' });
                if (filterExts.Length > 1)
                {
                    var endIndex = filterExts[1].IndexOf('.');
                    if (endIndex >= 0 && endIndex < filterExts[1].Length - 1)
                    {
                        var foundExt = filterExts[1].Substring(endIndex + 1);
                        if (string.Compare(extensionToFind, foundExt, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            filter = s;
                            break;
                        }
                    }
                }
            }
            return filter;
        }

        private static IEnumerable<string> GetSaveAsFilters()
        {
            // The native results filter comes first, followed by the instrument factory's save-as
            // filters.
            var sbFilters = new List<string>
            {
                ResultsDocBase.FileDialogFilter
            };
            sbFilters.AddRange(CalroVex.CommonComponents.ApplicationSupport.Instrument.InstrumentFactory.GetResultsSaveAsFilters());
            return sbFilters;
        }

        /// <summary>
        ///     Enumerates the available multi-select options.
        /// </summary>
        public enum Multiselect
        {
            /// <summary>
            /// Chooses single or multiple selection for OpenSynchronous's dialog.
            /// </summary>
            No = 0,
            Yes
        }

        #region Nested type: DocumentLoadResult

        /// <summary>
        /// Result structure returned by job complete event. Communicates the document loaded and any loading error that occurred.
        /// </summary>
        private class DocumentLoadResult
        {
            /// <summary>
            /// Carries a worker job's outcome to the completion handler: the document (cleared once
            /// it is handed on), the serialization log, and any exception caught during the load.
            /// </summary>
            private readonly IFastSerializationLog _serializationLog;

            public DocumentLoadResult(IAppDoc document, IFastSerializationLog serializationLog, Exception ex)
            {
                Document = document;
                _serializationLog = serializationLog;
                Error = ex;
            }

            public IAppDoc Document { get; set; }

            public IFastSerializationLog SerializationLog => _serializationLog;

            /// <summary>
            /// Set only through the constructor; null means Load did not throw.
            /// </summary>
            public Exception Error { get; protected set; }
        }

        #endregion

        #region Nested type: FileToLoad

        /// <summary>
        ///     Work structure used to load documents.
        /// </summary>
        private class FileToLoad
        {
            /// <summary>
            /// Immutable queue entry. All its values are fixed by the constructor and read by the
            /// worker and the completion handler.
            /// </summary>
            private readonly string _fileName;
            private readonly CalroVex.Utils.DocumentType _type;

            /// <summary>
            ///     Construct document thread work item.
            /// </summary>
            /// <param name="type">The general type of document to load.</param>
            /// <param name="fileName">Full path and filename of the file to load.</param>
            /// <param name="internalFileLoad">
            ///     true if the app knows about this file and will take responsibility of opening
            ///     it in the right  manner based on the app.
            /// </param>
            public FileToLoad(CalroVex.Utils.DocumentType type, string fileName, bool internalFileLoad, bool addToMru, bool addToManager)
            {
                _type = type;
                _fileName = fileName;
                InternalFileLoad = internalFileLoad;
                AddToMru = addToMru;
                AddToManager = addToManager;
            }

            /// <summary>
            ///     Gets the documents type.
            /// </summary>
            public CalroVex.Utils.DocumentType Type => _type;

            /// <summary>
            ///     Gets the documents file name.
            /// </summary>
            public string FileName => _fileName;

            /// <summary>
            /// InternalFileLoad is handed to the results manager before loading and to
            /// DocumentLoaded. AddToMru controls the MRU entry in AddDocument. AddToManager decides
            /// whether OnDocumentLoaded does anything at all.
            /// </summary>
            public bool InternalFileLoad { get; }

            public bool AddToMru { get; }

            public bool AddToManager { get; }

            /// <summary>
            /// Returns a fixed label plus the file name, so the entry has a readable form wherever
            /// it is converted to text.
            /// </summary>
            public override string ToString()
            {
                return "FileToLoad: " + FileName;
            }
        }

        #endregion

        #region Nested type: PreferenceTextEntry

        private enum PreferenceTextEntry
        {
            /// <summary>
            /// The only entry kind; GetPreferenceText returns empty for any other value.
            /// </summary>
            Category = 0
        }

        #endregion
        #region Nested type: PromptBeforeSaveDelegate

        /// <summary>
        /// Signature InvokeForUI uses to run PromptBeforeSave(settings) on the UI thread.
        /// </summary>
        private delegate void PromptBeforeSaveDelegate(PromptBeforeSaveSettings promptSettings);

        #endregion

        #region Nested type: PromptBeforeSaveSettings

        /// <summary>
        /// Settings struct used when prompting to confirm save-as.
        /// </summary>
        private class PromptBeforeSaveSettings
        {
            /// <summary>
            /// Message in, decision out: DoSave stays false until the prompt sets it.
            /// </summary>
            private readonly string _message;

            public PromptBeforeSaveSettings(string message)
            {
                _message = message;
            }

            public string Message => _message;

            public bool DoSave { get; set; }
        }

        #endregion

        #region Nested type: PromptUserDelegate

        /// <summary>
        /// Same role as PromptBeforeSaveDelegate, for PromptUser.
        /// </summary>
        private delegate void PromptUserDelegate(PromptUserSettings promptSettings);

        #endregion

        #region Nested type: PromptUserSettings

        private class PromptUserSettings
        {
            /// <summary>
            /// The inputs are fixed at construction; Result defaults to DialogResult.None until
            /// PromptUser sets it.
            /// </summary>
            private readonly MessageBoxButtons _buttons;
            private readonly string _message;
            private readonly string _title;

            public PromptUserSettings(string message, string title, MessageBoxButtons buttons)
            {
                _message = message;
                _title = title;
                _buttons = buttons;
            }

            public string Message => _message;

            public string Title => _title;

            public MessageBoxButtons Buttons => _buttons;

            public DialogResult Result { get; set; }
        }

        #endregion

    }
}
