/*
 * Implements the results manager's File, Edit, View and export commands as private handlers that
 * act on the current tree selection (_selectedItemsData, with _zonesSelected telling zone
 * selection from document selection) or on the active document. The clean-data-file command loads
 * a temporary copy of each chosen saved results file as a new document, strips it according to the
 * user's options, saves it under a new name and opens it. The source file is written only when it
 * has unsaved changes. The file-list commands load or save ResultsListDoc files and pass their
 * file names to the documents manager. The CanFileExport and CanExportAllImages predicates report
 * whether an export applies to the current documents. The export methods write parameter text
 * files, images or text exports for each document, and MakeUniqueFileName keeps them from
 * overwriting existing files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using CalroVex.Utils;

using CalroVex.CommonComponents.Analysis;


using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.RibbonSupport;
using CalroVex.Common.LightListView;
using CalroVex.Common.PdfPrinting;
using System.Drawing.Printing;
using System.Drawing;
using Aga.Controls.Tree;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using System.Globalization;
using App = Trios.EuphylliaAppWrap;

using RequestCenter;
using ResultsLog = CalroVex.CommonComponents.ResultsHandler.ResultsLog;

namespace Trios.DocumentManagers {
    public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, ICmdConsumer, IRequestHandler {
        #region File
        /// <summary>
        /// Runs in three stages: it checks every selected document, asks for the cleaning options
        /// once, then asks for a target path and builds a cleaned copy for each document in turn. A
        /// cancelled save dialog or a failure on one document moves on to the next document, so the
        /// other documents are still processed.
        /// </summary>
        private void CleanDataFile() {
            List<IAppDoc> selectedDocuments = GetSelectedDocuments();
            if (selectedDocuments == null || selectedDocuments.Count == 0) return;

            // This pre-check aborts the whole command before any dialog opens when even one
            // document is unsaved or missing on disk, and it warns only about the first such
            // document.
            foreach (IAppDoc document in selectedDocuments) {
                if (!HasCleanDataFileSourceOnDisk(document)) {
                    ShowCleanDataFileSourceUnavailable(document);
                    return;
                }
            }

            using (Dialogs.CleanDataFileDialog optionsDialog = new Dialogs.CleanDataFileDialog()) {
                if (optionsDialog.ShowDialog(MainApp.App.MainForm) != DialogResult.OK) return;

                CalroVex.CommonComponents.ResultsHandler.CleanDataFileOptions options = optionsDialog.Options;

                foreach (IAppDoc document in selectedDocuments) {
                    // Documents that are not ResultsDoc, or that have no Results, are skipped
                    // without a message even though they passed the on-disk check.
                    ResultsDoc source = document as ResultsDoc;
                    if (source?.Results == null) continue;

                    using (SaveFileDialog saveDialog = new SaveFileDialog()) {
                        saveDialog.Title = Properties.Resources.CleanDataFileSaveDialogTitle;
                        saveDialog.Filter = Properties.Resources.CleanDataFileFilter;
                        // The proposed name is the source base name plus the suffix resource, and
                        // the directory is the source's own folder when that folder still exists.
                        saveDialog.FileName = Path.GetFileNameWithoutExtension(document.FileName) + Properties.Resources.CleanDataFileSuffix;

                        string initialDirectory = Path.GetDirectoryName(document.FileName);
                        if (!string.IsNullOrEmpty(initialDirectory) && Directory.Exists(initialDirectory))
                            saveDialog.InitialDirectory = initialDirectory;

                        if (saveDialog.ShowDialog(MainApp.App.MainForm) != DialogResult.OK) continue;

                        Cursor previousCursor = MainApp.App.MainForm.Cursor;
                        string tempSourcePath = null;
                        // This flag is true only between the start of the save and its success, so
                        // an exception in that window deletes the partly written target, but an
                        // exception while opening the finished file does not.
                        bool savingCleanTarget = false;
                        try {
                            MainApp.App.MainForm.Cursor = Cursors.WaitCursor;

                            string sourcePath = document.FileName;
                            string cleanPath = saveDialog.FileName;

                            // Checked again because the file may have been moved or deleted while
                            // the dialogs were open. The continue still runs the finally block,
                            // which restores the cursor.
                            if (!HasCleanDataFileSourceOnDisk(document)) {
                                ShowCleanDataFileSourceUnavailable(document);
                                continue;
                            }

                            // Pending edits are saved first so that the on-disk copy taken below
                            // contains them.
                            if (source.Dirty)
                                source.Save();

                            // A random GUID name in the temp folder with overwrite disabled means
                            // an existing file is never replaced. The cleaned document is loaded
                            // from this copy, so cleaning and saving never touch the source path.
                            tempSourcePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tri");
                            File.Copy(sourcePath, tempSourcePath, overwrite: false);

                            // A separate, newly created document receives the copy, so the open
                            // source document and its views stay as they were.
                            ResultsDoc cleanDoc = (ResultsDoc)Create(
                                ResultsDocType.ResultsDocument,
                                ResultsDocCreationType.Load);

                            FastSerializationLog loadLog = new FastSerializationLog();
                            if (!cleanDoc.Load(tempSourcePath, loadLog)) {
                                ShowCleanDataFileLoadFailed(loadLog);
                                continue;
                            }

                            DataFileCleaner.Clean(cleanDoc.Results, options);
                            // Clears the cached metadata in the same call as the data clean, with
                            // the same options, so the saved file does not keep values taken from
                            // data that has been removed.
                            cleanDoc.ClearCachedMetadataForClean(options);

                            if (options.CleanViewsAndAnalysis) {
                                // ToArray takes a snapshot of the ids first because Delete removes
                                // entries from the collection being enumerated.
                                foreach (Guid modelId in cleanDoc.AnalysisModels.ModelIds.ToArray()) {
                                    cleanDoc.AnalysisModels.Delete(modelId);
                                }
                                cleanDoc.RemoveAllViews();
                            }

                            string exceptMessage = null;
                            string uriString = null;
                            // Makes sure the target folder exists. On failure the error text is
                            // built from uriString, which the helper fills, instead of
                            // exceptMessage.
                            if (!FileUtils.AssurePathIsCreated(cleanPath, ref exceptMessage, ref uriString)) {
                                MessageBox.Show(
                                    MainApp.App.MainForm,
                                    string.Format(Properties.Resources.CleanDataFileErrorMessage, uriString),
                                    Properties.Resources.CleanDataFileTitle,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                continue;
                            }

                            savingCleanTarget = true;
                            // The results name is synced from the new file name only when the
                            // options ask for sample identification to be cleaned.
                            if (!cleanDoc.SaveToUserSelectedPath(cleanPath, syncResultsNameFromFileName: options.CleanSampleIdentification, null)) {
                                // A failed save can leave a partial file, so it is removed before
                                // the error is shown.
                                TryDeleteCleanDataFileTarget(cleanPath);
                                MessageBox.Show(
                                    MainApp.App.MainForm,
                                    string.Format(Properties.Resources.CleanDataFileErrorMessage, Properties.Resources.CleanDataFileSaveFailedDetail),
                                    Properties.Resources.CleanDataFileTitle,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                continue;
                            }

                            savingCleanTarget = false;
                            // Opens the saved copy by the document's final FileName, next to the
                            // source document.
                            App.Instance.DocumentsManager.LoadFiles(DocumentType.ResultsDocument, new string[] { cleanDoc.FileName });
                        }
                        catch (Exception ex) {
                            if (savingCleanTarget)
                                TryDeleteCleanDataFileTarget(saveDialog.FileName);
                            MessageBox.Show(
                                MainApp.App.MainForm,
                                string.Format(Properties.Resources.CleanDataFileErrorMessage, ex.Message),
                                Properties.Resources.CleanDataFileTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                        finally {
                            // Runs on every path, including each continue, and removes the
                            // temporary copy. It does nothing when the copy was never made and
                            // tempSourcePath is still null.
                            TryDeleteCleanDataFileTarget(tempSourcePath);
                            MainApp.App.MainForm.Cursor = previousCursor;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only for a document that has been saved to a real path. Null, documents
        /// that must be saved-as, empty names, names without a directory part and paths that no
        /// longer exist all return false.
        /// </summary>
        private static bool HasCleanDataFileSourceOnDisk(IAppDoc document) {
            if (document == null || document.MustSaveAs)
                return false;

            string path = document.FileName;
            if (string.IsNullOrEmpty(path))
                return false;

            // A bare name such as one without any folder gives an empty directory, which marks a
            // document that has never been written to disk.
            if (string.IsNullOrEmpty(Path.GetDirectoryName(path)))
                return false;

            return File.Exists(path);
        }

        private void ShowCleanDataFileSourceUnavailable(IAppDoc document) {
            // The must-save-first text is used only for a non-null document whose MustSaveAs is
            // set. Every other case gets the not-found text, with an empty name for a null
            // document.
            string message = document == null || !document.MustSaveAs
                ? string.Format(Properties.Resources.CleanDataFileSourceNotFound, document?.FileName ?? string.Empty)
                : Properties.Resources.CleanDataFileMustSaveFirst;

            MessageBox.Show(
                MainApp.App.MainForm,
                message,
                Properties.Resources.CleanDataFileTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Tolerates null or empty paths and files that are already gone, and swallows any delete
        /// exception, so it is safe to call from catch and finally blocks.
        /// </summary>
        private static void TryDeleteCleanDataFileTarget(string path) {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            try {
                File.Delete(path);
            }
            catch {
                // Best effort.
            }
        }

        /// <summary>
        /// Falls back to the no-detail resource when there is no log or when its text is empty or
        /// whitespace, so the message never shows a blank detail.
        /// </summary>
        private static string GetCleanDataFileLoadFailureDetail(IFastSerializationLog log) {
            if (log == null) return Properties.Resources.CleanDataFileLoadFailedNoDetail;
            string text = log.ToString();
            return string.IsNullOrWhiteSpace(text) ? Properties.Resources.CleanDataFileLoadFailedNoDetail : text;
        }

        private void ShowCleanDataFileLoadFailed(IFastSerializationLog log) {
            MessageBox.Show(
                MainApp.App.MainForm,
                string.Format(Properties.Resources.CleanDataFileLoadFailedMessage, GetCleanDataFileLoadFailureDetail(log)),
                Properties.Resources.CleanDataFileTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
        #endregion File
        #region Edit
        /// <summary>
        /// The reduction runs inside a transaction on the zone. The point count is read before and
        /// after so that the log can record, for example, that 1000 points became 250.
        /// </summary>
        private void ReduceStep(IResultsZone selectedZone, AnalysisReduceForm form) {
            using (Transaction t = Transaction.On(selectedZone)) {
                int pointCountBefore = selectedZone.Matrix.PointCount;
                AnalysisReduce reduce = new AnalysisReduce(form);
                reduce.Reduce(selectedZone);

                // The log record is written only when the zone belongs to a file that has a
                // document. A detached zone is still reduced, but no log entry is made.
                if (selectedZone.File != null && selectedZone.File.Doc != null) {
                    int pointCountAfter = selectedZone.Matrix.PointCount;

                    string logString = string.Format(Properties.Resources.ResultsLogReduceData, pointCountBefore, pointCountAfter);

                    selectedZone.File.Doc.AddResultsLogRecord(
                      ResultsLog.ResultsLogItemType.AnalysisAction,
                      12029,
                      logString,
                      selectedZone.Name);
                }
            }
        }


        private void OpenFileList() {
            // Starts in the results save path from the manager settings and creates that folder if
            // it does not exist, so the dialog never starts in a missing directory.
            string initialDirectory = (EuphylliaAppWrap.Instance.ResultsManager.Settings as ResultsManagerSettings).SavePath;
            if (!Directory.Exists(initialDirectory)) {
                Directory.CreateDirectory(initialDirectory);
            }
            string filter = Properties.Resources.ResultsFileListFilter;
            // Widening the pattern to .trfl* makes the filter also list files whose extension
            // starts with .trfl, such as the .trflu extension that SaveFileList uses.
            filter = filter.Replace(".trfl", ".trfl*");
            string title = Properties.Resources.OpenFileListTitle;

            // The wrapper takes three delegates: one configures the dialog, one extracts the file
            // name and title, and the third returns an alternative answer from the registered
            // default result provider.
            using (var dlgWrap = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog())) {
              (DialogResult res, (string fileName, string titleUsed) file) result = dlgWrap.ShowDialog<(string fileName, string titleUsed)>(
                dlg => {
                  dlg.InitialDirectory = initialDirectory;
                  dlg.Filter = filter;
                  dlg.FilterIndex = 0;
                  dlg.RestoreDirectory = true;
                  dlg.CheckFileExists = true;
                  dlg.CheckPathExists = true;
                  dlg.Title = title;
                },
                (res, dlg) => (fileName: dlg.FileName, titleUsed: dlg.Title),
                () => {
                  var provider = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>();
                  return provider.DocumentManagers_ResultsManager_GetOpenFileListFilename(initialDirectory, title);
                });

              (DialogResult dlgResult, (string fileName, string titleUsed)) = result;

              if (dlgResult == DialogResult.OK) {
                using (ResultsListDoc resultsListDoc = new ResultsListDoc()) {
                  // On success, the list is reported to the documents manager before its files are
                  // loaded. On failure, a message and a notification are shown only when the list
                  // supplies an error text, and otherwise the command ends silently.
                  if (resultsListDoc.Load(fileName)) {
                    App.Instance.NotifyNoDialog(NotificationLevel.IndependentComponentAction, 10403, String.Format(CultureInfo.CurrentCulture, Properties.Resources.NotifyFileListOpened, fileName), null);
                    App.Instance.DocumentsManager.OnResultsListLoaded(resultsListDoc);
                    App.Instance.DocumentsManager.LoadFiles(DocumentType.ResultsDocument, resultsListDoc.FileNames.ToArray(), false, false);
                  }
                  else {
                    if (!string.IsNullOrEmpty(resultsListDoc.ErrorMessage)) {
                      // The caption comes from the title read back from the dialog.
                      TAMessageBox.Show(App.Instance.MainForm, titleUsed, resultsListDoc.ErrorMessage, MessageBoxIcon.Error);
                      App.Instance.NotifyNoDialog(NotificationLevel.IndependentComponentAction, 10404, resultsListDoc.ErrorMessage, null);
                    }
                  }
                }
              }
            }
        }

        private void SaveFileList() {
            // The list is built from this manager's currently open documents. Because it is
            // disposed at the end of the block, only its file names are passed on.
            using (ResultsListDoc resultsListDoc = new ResultsListDoc(this)) {
                bool shouldSave = true;
                if (resultsListDoc.AnyUnsavedFiles) {
                    // When some documents are unsaved, the user must confirm. Answering No ends
                    // the command without showing the save dialog.
                    shouldSave = TAMessageBox.Show(App.Instance.MainForm, Properties.Resources.SaveFileListTitle, Properties.Resources.PromptSaveFileListUnsavedFiles,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => {
                          var provider = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>();
                          return provider.DocumentManagers_ResultsManager_PromptDocSave();
                        }) == DialogResult.Yes;
                }

                if (shouldSave) {
                    string initialDirectory = (EuphylliaAppWrap.Instance.ResultsManager.Settings as ResultsManagerSettings).SavePath;
                    string partialFilter = Properties.Resources.ResultsFileListFilter;
                    // The save filter is rewritten to offer the .trflu extension in place of
                    // .trfl.
                    partialFilter = partialFilter.Replace(".trfl", ".trflu");
                    string title = Properties.Resources.SaveFileListTitle;
                    string fileName = Properties.Resources.FileListDefaultName;

                    using (var dlgWrap = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog())) {
                      (DialogResult res, string fileName) result = dlgWrap.ShowDialog<string>(
                        dlg => {
                          dlg.DefaultExt = ResultsListDoc.FileExtensionSaveDialog;
                          dlg.InitialDirectory = initialDirectory;
                          dlg.FileName = fileName;
                          dlg.Filter = partialFilter;
                          dlg.FilterIndex = 0;
                          dlg.RestoreDirectory = true;
                          dlg.Title = title;
                        },
                        (res, dlg) => dlg.FileName,
                        () => {
                          var provider = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>();
                          return provider.DocumentManagers_ResultsManager_GetSaveFileListFilename(initialDirectory, fileName);
                        });

                      (DialogResult dlgResult, string selectedFileName) = result;

                      if (dlgResult == DialogResult.OK) {
                        // A failed save shows the list's own error text. Only a successful save is
                        // reported to the documents manager through OnResultsListSaved.
                        if (!resultsListDoc.Save(selectedFileName)) {
                          TAMessageBox.Show(App.Instance.MainForm, Properties.Resources.SaveFileListTitle, resultsListDoc.ErrorMessage, MessageBoxIcon.Error);
                        }
                        else {
                          App.Instance.DocumentsManager.OnResultsListSaved(resultsListDoc);
                        }
                      }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no list is active or its file is gone. Otherwise the list is reloaded
        /// from disk, not reused from memory, so changes made to the file since it was last opened
        /// are picked up.
        /// </summary>
        private void OpenLastActiveFileList() {
            // check if file exists
            if (_activeResultsListDoc != null && File.Exists(_activeResultsListDoc.FileName)) {
                using (ResultsListDoc resultsListDoc = new ResultsListDoc()) {
                    if (resultsListDoc.Load(_activeResultsListDoc.FileName)) {
                        App.Instance.NotifyNoDialog(NotificationLevel.IndependentComponentAction, 10405, Properties.Resources.NotifyLastActiveFileListOpened, null);
                        // Unlike OpenFileList, this does not call OnResultsListLoaded, and it
                        // passes true as the last LoadFiles argument.
                        App.Instance.DocumentsManager.LoadFiles(DocumentType.ResultsDocument, resultsListDoc.FileNames.ToArray(), false, true);
                    }
                    else {
                        if (!string.IsNullOrEmpty(resultsListDoc.ErrorMessage)) {
                            TAMessageBox.Show(App.Instance.MainForm, Properties.Resources.OpenLastActiveFileListTitle, resultsListDoc.ErrorMessage, MessageBoxIcon.Error);
                            App.Instance.NotifyNoDialog(NotificationLevel.IndependentComponentAction, 10404, resultsListDoc.ErrorMessage, null);
                        }
                    }
                }
            }
        }

        private void FileDebugOnlyReopen() {
        }

        private void FileAutoDSCAllDebugOnly() {
        }

        #endregion Edit

        #region View

        private void CollapseAll() {
            treeData.CollapseAll();
        }

        private void ExpandAll() {
            treeData.ExpandAll();
        }

        #endregion

        /// <summary>
        /// Returns true only when the selection is not empty and every selected document passes
        /// CanFileExport. An empty selection returns false.
        /// </summary>
        private bool CanFileExportFileManager(bool isXML = false) {
            bool ret = false;
            if (this._selectedItemsData.Count > 0) {
                ret = true;

                foreach (SelectedItem item in this._selectedItemsData) {
                    if (!CanFileExport(item.Document, isXML)) {
                        ret = false;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Checks only the application's active document, not the tree selection.
        /// </summary>
        private bool CanFileExportJelly(bool isXML = false) {
            return CanFileExport(EuphylliaAppWrap.Instance.ActiveDoc, isXML);
        }

        private bool CanFileExportJelly2() {
            return CanFileExport2(EuphylliaAppWrap.Instance.ActiveDoc);
        }

        private bool CanFileExportJelly3() {
            return CanFileExport3(EuphylliaAppWrap.Instance.ActiveDoc);
        }

        /// <summary>
        /// A document qualifies only when it is a ResultsDoc that is not showing a report tab, is
        /// not an experiment, overlay or report document, and has at least one result. Null and
        /// other document types return false.
        /// </summary>
        private bool CanFileExport(IAppDoc document, bool isXML) {
            bool ret = false;
            ResultsDoc resultsDoc = document as ResultsDoc;
            if (resultsDoc is not null) {
                ret = resultsDoc.ActivePhysicalView is not IReportTab &&
                    !resultsDoc.IsExperimentDoc && !resultsDoc.IsOverlayDoc && !resultsDoc.IsReportDoc &&
                    resultsDoc.Results is not null && resultsDoc.Results.Count > 0;

                // XML export also requires the document's instrument to implement the XML export
                // interface.
                if (ret && isXML) {
                    ret = resultsDoc.Instrument is CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentXmlExport;
                }
            }
            return ret;
        }

        /// <summary>
        /// Applies the same document rules as CanFileExport but ignores which view is active and
        /// has no XML rule.
        /// </summary>
        private bool CanFileExport2(IAppDoc document) {
            bool ret = false;
            ResultsDoc resultsDoc = document as ResultsDoc;
            if (resultsDoc is not null) {
                ret = !resultsDoc.IsExperimentDoc && !resultsDoc.IsOverlayDoc && !resultsDoc.IsReportDoc
                    && resultsDoc.Results is not null && resultsDoc.Results.Count > 0;
            }
            return ret;
        }

        /// <summary>
        /// True only for a ResultsDoc whose active view is a report tab, which is exactly the case
        /// CanFileExport rejects.
        /// </summary>
        private bool CanFileExport3(IAppDoc document) {
            bool ret = false;
            ResultsDoc resultsDoc = document as ResultsDoc;
            if (resultsDoc is not null) {
                ret = resultsDoc.ActivePhysicalView is IReportTab;
            }
            return ret;
        }

        /// <summary>
        /// Builds the output path from the source base name in either the source folder or the
        /// given folder, then adds a counter from 2 upward until the name is free. For example,
        /// with run.tri and extension txt, if run.txt exists it tries run-2.txt, then run-3.txt,
        /// and so on.
        /// </summary>
        private static string MakeUniqueFileName(bool useOriginalDirectory, string directory, ResultsDoc document, string extension) {
            string newFileName;
            int count = 2;
            {
                string sourceFileName = Path.GetFileNameWithoutExtension(document.FileName);
                string destDir = useOriginalDirectory
                    ? Path.GetDirectoryName(document.FileName)
                    : directory;
                // The path is joined with a literal backslash, so destDir is used exactly as
                // given.
                newFileName = string.Format("{0}\\{1}.{2}", destDir, sourceFileName, extension);
                while (File.Exists(newFileName)) {
                    newFileName = string.Format("{0}\\{1}-{2}.{3}", destDir, sourceFileName, count.ToString(), extension);
                    count++;
                }
            }
            return newFileName;
        }

        /// <summary>
        /// In zone mode, each selected zone's matrix is checked for image attachments. Otherwise,
        /// each selected document's results are checked for image point attachments. The first
        /// match returns true, and an empty selection returns false.
        /// </summary>
        private bool CanExportAllImages() {
            bool ret = false;
            if (this._selectedItemsData.Count > 0) {
                if (_zonesSelected) {
                    foreach (SelectedItem item in this._selectedItemsData) {
                        if (item.Zone.Matrix.HasAttachmentsOfType(AttachmentType.Image)) {
                            ret = true;
                            break;
                        }
                    }
                }
                else {
                    foreach (SelectedItem item in this._selectedItemsData) {
                        if (item.Document.Results.HasPointAttachmentsOfType(AttachmentType.Image)) {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        private void ExportAllImages() {
            // In zone mode, all selected zones are gathered into one list and exported through the
            // last selected document as a single attachment list. In document mode, each document
            // exports its own images.
            if (_zonesSelected) {
                ResultsDoc lastDoc = null;
                List<IResultsZone> zones = new List<IResultsZone>();
                foreach (SelectedItem item in this._selectedItemsData) {
                    lastDoc = item.Document;
                    zones.Add(item.Zone);
                }

                AttachmentList attachmentList = lastDoc.GetAllImages(zones);
                lastDoc.ExportImages(attachmentList);
            }
            else {
                foreach (SelectedItem item in this._selectedItemsData) {
                    AttachmentList attachmentList = item.Document.GetAllImages();
                    item.Document.ExportImages(attachmentList);
                }
            }
        }

        #region Export Parameters (MethodToTextConsole...)
        private void ParameterExportText(ParameterInformationExportMode exportModes) {
            // The form is given every selected item's document. The using declaration disposes it
            // when the method returns, after ExportParameter has finished with it.
            List<ResultsDoc> resultsDoc = this._selectedItemsData.Select(item => item.Document).ToList();
            using Dialogs.ParameterExportTextForm form = new Dialogs.ParameterExportTextForm(resultsDoc);

            ExportParameter(form, exportModes);

        }

        private void ParameterExportTextJelly(ParameterInformationExportMode exportModes) {
            // Does nothing unless the active document is a ResultsDoc. Otherwise the form is given
            // just that one document.
            if (EuphylliaAppWrap.Instance.ActiveDoc is ResultsDoc resultsDoc) {
                List<ResultsDoc> resultsDocList = new List<ResultsDoc> { resultsDoc };
                using Dialogs.ParameterExportTextForm form = new Dialogs.ParameterExportTextForm(resultsDocList);
                ExportParameter(form, exportModes);
            }
        }
        /// <summary>
        /// Writes one text file for each document the form returns, using the form's separator,
        /// directory choice and the requested export modes. Documents with no results or no
        /// parameter list are skipped.
        /// </summary>
        private void ExportParameter(Dialogs.ParameterExportTextForm form, ParameterInformationExportMode exportModes) {
            if (form.ShowDialog(App.Instance.MainForm) == DialogResult.OK) {
                char separator1 = form.ColumnSeparator;

                foreach (ResultsDoc resultsDoc in form.ResultsDoc) {
                    IResultsFile resultsFile = resultsDoc.Results;
                    if (resultsFile != null) {
                        IParameterInformationList parameters = ((IResultsFileEx)resultsFile).GetListOfParameters(
                            resultsDoc, exportModes);
                        if (parameters != null) {
                            StreamWriter file = null;
                            // Every file gets a new, unused name, so repeated exports never
                            // overwrite earlier ones.
                            string newFileName = MakeUniqueFileName(form.UseOriginalDirectory, form.GetDirectory, resultsDoc, "txt");
                            try {
                                CreateDirectory(newFileName);
                                file = new StreamWriter(newFileName);
                                foreach (ParameterInformation parameterInformation in parameters) {
                                    if (parameterInformation.IsSectionHeader) {
                                        // Section headers are written as [Name]. Other entries are
                                        // written as name, separator, value, with either side
                                        // quoted when it contains the separator. For example, with
                                        // a comma separator, Temp, max and 25 give "Temp, max",25.
                                        file.WriteLine("[{0}]", FormatValue(separator1, parameterInformation.Name));
                                    }
                                    else {
                                        file.WriteLine("{0}{1}{2}", FormatValue(separator1, parameterInformation.Name),
                                            separator1, FormatValue(separator1, parameterInformation.Value));
                                    }
                                }
                                // The file name is recorded both in the document's results log and
                                // in a notification.
                                string logString = string.Format(Properties.Resources.ResultsLogExportParameters, newFileName);
                                resultsDoc.AddResultsLogRecord(ResultsLog.ResultsLogItemType.ExportAction, 12195, logString, "");
                                MainAppNotify.NotifyNoDialog(NotificationLevel.IndependentComponentAction, 10425, logString);
                            }
                            catch (IOException e) {
                                MainAppNotify.NotifyDialog(NotificationLevel.ErrorWithUserActionContinue, 1000, "", e, false);

                            } finally {
                                if (file != null) {
                                    file.Close();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the folder that will hold filePath. It does nothing when the path has no
        /// directory part or the folder already exists.
        /// </summary>
        private static void CreateDirectory(string filePath) {
            string directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory)) {
                if (!Directory.Exists(directory)) {
                    Directory.CreateDirectory(directory);
                }
            }
        }

        /// <summary>
        /// Wraps the text in double quotes only when it contains the separator. Null and text
        /// without the separator are returned unchanged.
        /// </summary>
        private static string FormatValue(char columnSeparator, string str) {
            if (str != null && str.Contains(columnSeparator)) {
                str = string.Format("\"{0}\"", str);
            }
            return str;
        }
        #endregion Export Parameters (MethodToTextConsole...)

        #region Export Text (MethodToTextConsole...)
        private void FileExportFullTextFileManager() {
            // The document list is built before the form is shown, and every listed document is
            // exported with the same choices.
            IReadOnlyList<IResultsDoc> selectedDocuments = CreateSelectedResultsDocumentsList();
            (DialogResult res, bool fullRange, string columnPreferences) exportFullTextParams = ShowFileExportFullTextForm(Properties.Resources.FileExportToText, Properties.Resources.FileExport32);

            if (exportFullTextParams.res == DialogResult.OK) {
                foreach (IResultsDoc doc in selectedDocuments) {
                    // When full range is chosen, null is passed instead of the column preferences.
                    LimsExport.ResultsDocLimsExport.SaveIfNecessaryAndExportToText(doc, this, true, exportFullTextParams.fullRange ? null : exportFullTextParams.columnPreferences);
                }
            }
        }

        /// <summary>
        /// In zone mode, only the first selected item's document is used. In document mode, every
        /// selected item's document is added in selection order.
        /// </summary>
        private IReadOnlyList<IResultsDoc> CreateSelectedResultsDocumentsList() {
            List<IResultsDoc> selectedDocuments = new List<IResultsDoc>();
            if (_zonesSelected) {
                selectedDocuments.Add(this._selectedItemsData[0].Document);
            }
            else {
                foreach (SelectedItem item in this._selectedItemsData) {
                    selectedDocuments.Add(item.Document);
                }
            }

            return selectedDocuments;
        }

        /// <summary>
        /// In zone mode, the form receives the last selected document and the position of each
        /// selected zone within its document's results. In document mode, it receives every
        /// selected document. The chosen separator is set on the form before it is handed to
        /// FileExportText.
        /// </summary>
        private void FileExportTextFileManager(TextColumnSeparator separator) {
            Dialogs.FileExportTextForm form;
            if (_zonesSelected) {
                ResultsDoc lastDoc = null;
                List<int> indices = new List<int>();
                foreach (SelectedItem item in this._selectedItemsData) {
                    lastDoc = item.Document;
                    indices.Add(item.Document.Results.IndexOf(item.Zone));
                }
                form = new Dialogs.FileExportTextForm(lastDoc, indices);

            }
            else {
                List<ResultsDoc> resultsDoc = new List<ResultsDoc>();
                foreach (SelectedItem item in this._selectedItemsData) {
                    resultsDoc.Add(item.Document);
                }
                form = new Dialogs.FileExportTextForm(resultsDoc);
            }
            form.ColumnSeparator = separator;
            FileExportText(form);
        }
        #endregion Export Text (MethodToTextConsole...)
    }
}
