/*
 * Tracks the application's open script documents: visual block scripts, Python sources and
 * packaged archives. It also opens them through a file dialog, finds them by full path, and saves
 * and closes them. A lazily created singleton holds no document list of its own; it reads and
 * removes entries in the list owned by its ScriptManager pane. ScriptFileHelper performs the
 * low-level save and save-as, reports the outcome as notifications and adds saved paths to the
 * manager's MRU list, so it reaches the manager through Instance(). ScriptHostList subscribes to
 * each Python host's run-state event and turns every transition into a notification. Closing
 * several documents shares the _closeAllMode field: the batch methods set it to Ask,
 * CloseScriptDocument reads it and lets the save prompt change it, and the batch resets it to Hide
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TriosScripting;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.VisualMethodBuilder;
using CalroVex.Common.VisualMethodBuilder.Properties;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.UI
{
    // ======================================================================================
    public class ScriptDocumentManager : IScriptDocumentManager, IDocumentManager
    {
        /// <summary>
        /// Filled on the first Instance() call and returned unchanged on every later call.
        /// </summary>
        private static ScriptDocumentManager _instance = null;
        private readonly ScriptManager _scriptManagerPane;
        /// <summary>
        /// When the mode is neither SaveAll nor Ask (for example Hide), CloseScriptDocument closes
        /// a dirty document without prompting and without saving it.
        /// </summary>
        private CheckSavedScriptForm.CloseAllAction _closeAllMode; // how to close when multiple docs opened

        /// <summary>
        /// Protected, so outside subclasses the only way to get a manager is Instance().
        /// OnIdleUpdate is registered with a two-second TimeSpan only when an idle scheduler
        /// exists; without one, ScriptKiller.CheckTerminate is never driven from here.
        /// </summary>
        protected ScriptDocumentManager()
        {
            _scriptManagerPane = new ScriptManager();
            MRUList = new MRUListNameOnly("ScriptDocuments", "MRU", 4);
            HostList = new ScriptHostList();
            LastDocType = DocumentType.BlocklyScript;
            if (MainApp.App.IdleScheduler != null)
            {
                MainApp.App.IdleScheduler.AddClientForIdleProcessing(5, new System.TimeSpan(0, 0, 2), OnIdleUpdate);
            }
        }

        /// <summary>
        /// ScriptFileHelper also calls this to reach MRUList, so the first save can be what creates
        /// the manager.
        /// </summary>
        public static ScriptDocumentManager Instance()
        {
            if (_instance == null) _instance = new ScriptDocumentManager();
            return _instance;
        }

        public static string ScriptsRoot
        {
            get
            {
                // Plain string concatenation rather than Path.Combine, so the resource suffix must
                // supply its own leading separator.
                string defaultUserRoot = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                         Resources.AutoPilot_DefaultPath;
                // The stored user preference wins; the common-application-data default is used
                // only when no setting exists.
                string path =
                    (string)MainApp.App.Prefs.GetUserSetting(PreferencesText.ScriptDocuments,
                        PreferencesText.Directory, defaultUserRoot);
                return path;
            }

            set { MainApp.App.Prefs.SetUserSetting(PreferencesText.ScriptDocuments, value); }
        }

        /// <summary>
        /// Not user-configurable; it is rebuilt from common application data on every read, and
        /// browsing it never writes back to ScriptsRoot.
        /// </summary>
        public static string ExampleScriptsRoot
        {
            get
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                              Resources.AutoPilot_ExamplePath;
                return path;
            }
        }

        public ScriptHostList HostList { get; set; }
        public ScriptManager ScriptManagerPane
        {
            get { return _scriptManagerPane; }
        }

        /// <summary>
        /// The as-cast yields null when the application does not implement IScriptApp, and reading
        /// WindowManager then throws a NullReferenceException.
        /// </summary>
        public IWindowManager WindowManager
        {
            get { return (MainApp.App as IScriptApp).WindowManager; }
        }

        public IPropertiesEdit Settings => throw new NotImplementedException();

        public bool UsesMRU
        {
            get { return true; }
        }

        public MRUListNameOnly MRUList { get; private set; }

        public void Add(IAppDoc appDocument)
        {
            throw new NotImplementedException();
        }

        public void AdjustFileCounter(bool reset)
        {
            throw new NotImplementedException();
        }

        public IAppDoc Create(ResultsDocType type, ResultsDocCreationType creationType)
        {
            throw new NotImplementedException();
        }

        public void DoDragDrop(DragEventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both sides go through Path.GetFullPath, so relative names resolve against the current
        /// directory before comparing. The == comparison is ordinal and case-sensitive: "C:\s\a.x"
        /// and "c:\s\A.x" do not match. A null or empty name returns null without looking at any
        /// document.
        /// </summary>
        public IAppDoc Find(string fileName)
        {
            IAppDoc result = null;

            if (!string.IsNullOrEmpty(fileName))
            {
                string absPathCheck = Path.GetFullPath(fileName);
                List<IAppDoc> docs = GetDocuments();

                foreach (IAppDoc doc in docs)
                {
                    if (Path.GetFullPath(doc.FileName) == absPathCheck)
                    {
                        result = doc;
                        break;
                    }
                }
            }

            return result;
        }

        public IAppDoc FindOrLoadSynchronous(string file)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the pane's live list, not a copy; callers that close documents while iterating
        /// must copy it first, as CloseAllFiles does.
        /// </summary>
        public List<IAppDoc> GetDocuments()
        {
            if (_scriptManagerPane.ScriptList == null) return new List<IAppDoc>();

            // this is a direct pass through, no need to clone...just use the instance list, which
            // is more performant
            return _scriptManagerPane.ScriptList.ScriptItems;
        }

        /// <summary>
        /// The list holds zero or one document, because the pane exposes a single selected script.
        /// </summary>
        public List<IAppDoc> GetSelectedDocuments()
        {
            List<IAppDoc> docs = new List<IAppDoc>();
            if (_scriptManagerPane.SelectedScript != null)
                docs.Add(_scriptManagerPane.SelectedScript);

            return docs;
        }

        public bool InitiatedDragDrop(DragEventArgs e)
        {
            throw new NotImplementedException();
        }

        public void Remove(IAppDoc appDocument)
        {
            throw new NotImplementedException();
        }

        public bool CloseDocument(IAppDoc document, bool includeToAllButtons, ref DialogResult toAllAction)
        {
            throw new NotImplementedException();
        }

        public void CloseDocument(IAppDoc document)
        {
            throw new NotImplementedException();
        }

        public List<IAppDoc> Transform(List<IAppDoc> documents, string transformation)
        {
            throw new NotImplementedException();
        }

        public List<IAppDoc> Transform(List<object> resultsFiles, string transformation)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ShowPython and ShowArchives decide whether Python and package extensions are accepted by
        /// IsScriptFileName and offered as open-dialog filters.
        /// </summary>
        public bool ShowPython
        {
            get { return AutoPilotSettings.Instance().AutoPilotPython; }
            private set { AutoPilotSettings.Instance().AutoPilotPython = value; }
        }

        public bool ShowArchives
        {
            get { return AutoPilotSettings.Instance().ShowArchives; }
            private set { AutoPilotSettings.Instance().ShowArchives = value; }
        }

        public bool ShowDevTools
        {
            get { return AutoPilotSettings.Instance().ShowDevTools; }
            set { AutoPilotSettings.Instance().ShowDevTools = value; }
        }

        public bool DisableUI
        {
            get { return AutoPilotSettings.Instance().DisableUI; }
            set { AutoPilotSettings.Instance().DisableUI = value; }
        }

        /// <summary>
        /// Reading this property has a side effect: when running is allowed, it makes sure the
        /// Blockly support files are copied first.
        /// </summary>
        public bool CanRun
        {
            get
            {
                bool result = AutoPilotSettings.Instance().CanRun;
                if (result) BlocklyCopySingleton.CopyFilesIfNecessary();
                return result;
            }
        }

        public void ShowNotLicensed()
        {
            string caption;
            // The serial number appears in the caption only when the application exposes an
            // instrument; otherwise a generic not-licensed text is shown.
            if (MainApp.App is IHasInstrument)
            {
                var hasInstr = MainApp.App as IHasInstrument;
                var serialNumber = hasInstr.Instrument.SerialNumber;
                caption = string.Format(Resources.AutoPilot_notLicensed1, serialNumber);
            }
            else
            {
                caption = Resources.AutoPilot_notLicensed2;
            }

            TAMessageBox.Show(caption, "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Asterisk, "");
        }

        /// <summary>
        /// Remembers the type chosen in the last block-script or example open, so the next dialog
        /// preselects the matching filter.
        /// </summary>
        DocumentType LastDocType { get; set; }

        public void OpenBlocklyFile()
        {
            LastDocType = openScriptFile(LastDocType, MainApp.App.Prefs);
        }

        public void OpenExampleFile()
        {
            LastDocType = openScriptFile(LastDocType, MainApp.App.Prefs, true);
        }

        public void OpenPythonFile()
        {
            // The returned type is discarded, so opening a Python file leaves LastDocType
            // unchanged.
            openScriptFile(DocumentType.PythonSource, MainApp.App.Prefs);
        }

        public IAppDoc SelectedScript => ScriptManagerPane.SelectedScript;

        public void AddScriptDocument(IAppDoc doc)
        {
            // The as-cast means a document that is not a ScriptDocBase reaches AddScript as null.
            ScriptManagerPane.ScriptList.AddScript(doc as ScriptDocBase);
        }

        public void CloseFile()
        {
            if (SelectedScript != null)
            {
                // Unlike the batch methods, this leaves _closeAllMode as the save prompt set it
                // after the close.
                _closeAllMode = CheckSavedScriptForm.CloseAllAction.Ask;
                CloseScriptDocument(SelectedScript);
            }
        }

        /// <summary>
        /// The close loop stops at the first document where the prompt switches the mode to Cancel;
        /// the documents after it stay open.
        /// </summary>
        public void CloseSelectedFiles()
        {
            _closeAllMode = CheckSavedScriptForm.CloseAllAction.Ask;
            List<IAppDoc> scriptItems = ScriptManagerPane.ScriptList.SelectedScriptItems;

            foreach (IAppDoc doc in scriptItems)
            {
                CloseScriptDocument(doc);
                if (_closeAllMode == CheckSavedScriptForm.CloseAllAction.Cancel)
                {
                    break;
                }
            }

            _closeAllMode = CheckSavedScriptForm.CloseAllAction.Hide;
        }

        public bool CloseAllFiles()
        {
            _closeAllMode = CheckSavedScriptForm.CloseAllAction.Ask;
            // Copied because CloseScriptDocument removes each closed document from the live list,
            // which would break the foreach. Example: with three documents and Cancel chosen on
            // the second, the first closes, the second and third stay open, and the method returns
            // true.
            List<IAppDoc> scriptItems = new List<IAppDoc>(GetDocuments());
            bool cancel = false;

            foreach (IAppDoc doc in scriptItems)
            {
                CloseScriptDocument(doc);
                if (_closeAllMode == CheckSavedScriptForm.CloseAllAction.Cancel)
                {
                    cancel = true;
                    break;
                }
            }

            _closeAllMode = CheckSavedScriptForm.CloseAllAction.Hide;
            return cancel;
        }

        /// <summary>
        /// The cancel out parameter is always false. A read-only document triggers a warning and
        /// then save-as. The list entry's title is refreshed only after a successful save.
        /// </summary>
        public bool Save(IAppDoc doc, out bool cancel, SuppressSaveAs suppressSaveAs = SuppressSaveAs.No)
        {
            bool success = false;
            cancel = false;

            if (!ScriptDocBase.IsReadOnly(doc))
            {
                success = ScriptFileHelper.Save(doc);

                if (success)
                    updateDocTitle(doc);
            }
            else
            {
                // we want to save, but doc is ready only so we must do a save as.
                PromptReadOnly();
                success = ScriptFileHelper.SaveAs(doc);
                if (success) updateDocTitle(doc);
            }

            return success;
        }

        public void SaveFile()
        {
            if (SelectedScript != null)
            {
                bool cancel;
                Save(SelectedScript, out cancel);
            }
        }

        /// <summary>
        /// Always shows the save-as dialog, even when the document already has a file name.
        /// </summary>
        public void SaveAsFile()
        {
            if (SelectedScript != null)
            {
                IAppDoc doc = SelectedScript;
                bool result = ScriptFileHelper.SaveAs(doc);
                if (result) updateDocTitle(doc);
            }
        }

        /// <summary>
        /// Calls doc.Save directly, so this path skips the read-only check, MRU update and
        /// notifications that ScriptFileHelper.Save adds.
        /// </summary>
        public void SaveAll()
        {
            List<IAppDoc> ScriptItems = GetDocuments();

            foreach (IAppDoc doc in ScriptItems)
                doc.Save();
        }

        /// <summary>
        /// Returns true when the document was closed. A clean document always closes. A dirty one
        /// under SaveAll closes only if its save succeeds. Under Ask, it closes if the prompt
        /// accepted and the save succeeded, or if the prompt declined saving without cancelling. If
        /// the prompt sets the mode to Cancel, it stays open.
        /// </summary>
        public bool CloseScriptDocument(IAppDoc doc)
        {
            bool cancel = true;

            if (doc.Dirty)
            {
                if (_closeAllMode == CheckSavedScriptForm.CloseAllAction.SaveAll)
                    cancel = doc.Save();
                else if (_closeAllMode == CheckSavedScriptForm.CloseAllAction.Ask)
                {
                    if (CheckSavedScriptForm.CheckSaved(doc, ref _closeAllMode)) cancel = doc.Save();
                    if (_closeAllMode == CheckSavedScriptForm.CloseAllAction.Cancel) cancel = false;
                }
            }

            if (cancel)
            {
                // Teardown order: the view window is closed and disposed, the document is closed,
                // it is removed from the pane's list so GetDocuments no longer returns it, and it
                // is disposed last.
                var disposeable = WindowManager.CloseDocumentWindow(doc) as IDisposable;
                if (disposeable != null) disposeable.Dispose();
                var asdoc = doc as ScriptDocBase;
                asdoc.Close();
                ScriptManagerPane.ScriptList.RemoveScript(doc);
                if (doc is IDisposable) (doc as IDisposable).Dispose();
            }

            return cancel;
        }

        public bool IsScriptFileName(string scriptFileName)
        {
            // Extensions match case-insensitively. The block-script extension is always accepted,
            // while Python and package extensions count only while their settings are on; for
            // example, ".PY" with ShowPython off gives false.
            string ext = Path.GetExtension(scriptFileName); // ext includes '.'

            bool check =
                ((string.Compare(ext, ScriptDocument.FileExtension, StringComparison.OrdinalIgnoreCase) == 0) ||
                 ((string.Compare(ext, PythonDocument.FileExtension, StringComparison.OrdinalIgnoreCase) == 0) &&
                  ShowPython) ||
                 ((string.Compare(ext, PackageDocument.FileExtension, StringComparison.OrdinalIgnoreCase) == 0) &&
                  ShowArchives));

            return check;
        }

        public IAppDoc LoadScriptFile(string scriptFileName)
        {
            // Unlike IsScriptFileName, this ignores ShowPython and ShowArchives, so any of the
            // three extensions loads whatever the settings.
            string ext = Path.GetExtension(scriptFileName); // ext includes '.'

            // Matching here ignores case. Any other extension throws
            // ApplicationException.
            if (string.Compare(ext, ScriptDocument.FileExtension, StringComparison.OrdinalIgnoreCase) == 0)
                return ScriptDocument.LoadFromFile(scriptFileName);

            if (string.Compare(ext, PythonDocument.FileExtension, StringComparison.OrdinalIgnoreCase) == 0)
                return PythonDocument.LoadFromFile(scriptFileName);

            if (string.Compare(ext, PackageDocument.FileExtension, StringComparison.OrdinalIgnoreCase) == 0)
                return PackageDocument.LoadFromFile(scriptFileName);

            throw new ApplicationException("LoadScriptFile: invalid type");
        }

        /// <summary>
        /// True if file is Generic filetype or python filetype.
        /// </summary>
        public bool CanLoadFile(string scriptFileName)
        {
            // Needs both an accepted extension and AutoPilotEnabled, and then refuses a file that
            // Find reports as already open.
            if (IsScriptFileName(scriptFileName) && AutoPilotSettings.Instance().AutoPilotEnabled)
            {
                var doc = Find(scriptFileName);
                return !(doc != null); // cannot load if already open
            }

            return false;
        }

        public bool CanRunScriptFile(string scriptFileName, bool saveIfLoaded = false)
        {
            // The file must exist on disk. If it is open, dirty and saveIfLoaded is set, the
            // result is whether doc.Save succeeded; otherwise an existing script file is always
            // runnable.
            if (IsScriptFileName(scriptFileName) && System.IO.File.Exists(scriptFileName))
            {
                var doc = Find(scriptFileName);
                if (doc != null && saveIfLoaded && doc.Dirty)
                    return doc.Save();

                return true;
            }

            return false;
        }

        public bool CanOpenScriptLocation()
        {
            // A document that must be saved-as has no real location yet, so there is nothing to
            // reveal.
            return SelectedScript != null && !SelectedScript.MustSaveAs;
        }

        public void OpenScriptLocation()
        {
            if (CanOpenScriptLocation())
            {
                // Explorer's /e and /select switches open the containing folder with this file
                // highlighted; the path is quoted so spaces survive.
                string arguments = $"/e, /select, \"{Path.GetFullPath(SelectedScript.FileName)}\"";

                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = "explorer",
                    Arguments = arguments
                };

                Process.Start(psi);
            }
        }

        /// <summary>
        /// Returns the type to remember for the next open. On cancel, it returns the incoming
        /// docType unchanged. LoadFiles receives the type passed in, so the chosen filter only
        /// affects the returned value.
        /// </summary>
        DocumentType openScriptFile(DocumentType docType, IPreferences prefs, bool useExamples = false)
        {
            string directory = useExamples ? ExampleScriptsRoot : ScriptsRoot;
            string filterStr = ScriptDocument.FileDialogFilter;
            int indScriptFilter = 1;
            int indPythonFilter = -1, indZippedPythonFilter = -1;

            if (ShowArchives)
            {
                filterStr = filterStr + "|" + PackageDocument.FileDialogFilter;
                // The slots are numbered in the order they are appended: the script filter is
                // always slot 1, archives take the next slot, then Python. With both on, the
                // filter string is "script|package|python", so the package slot is 2 and the
                // Python slot is 3. With only Python on, Python is slot 2. A slot left at -1 never
                // matches a returned index.
                indZippedPythonFilter = indScriptFilter = indScriptFilter + 1;
            }

            if (ShowPython)
            {
                filterStr = filterStr + "|" + PythonDocument.FileDialogFilter;
                indPythonFilter = indScriptFilter = indScriptFilter + 1;
            }

            // Preselects the filter that matches the last document type opened. The visual script
            // type falls through to 1.
            int filterIndex = 1;
            // OpenFileDialog filter indexes are 1-based, matching the slot numbering above.
            if (docType == DocumentType.BlocklyPackage) filterIndex = indZippedPythonFilter;
            else if (docType == DocumentType.PythonSource) filterIndex = indPythonFilter;

            using (var dialogWrapper = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog()))
            {
                // The three lambdas configure the dialog, project its result into FileName,
                // FileNames and FilterIndex, and supply a result from the registered modal-dialog
                // default-result provider using the same directory and filter index.
                var dialogResult = dialogWrapper.ShowDialog(dlg =>
                    {
                        dlg.Filter = filterStr;
                        dlg.InitialDirectory = directory;
                        dlg.FilterIndex = filterIndex;
                        dlg.RestoreDirectory = false;
                        dlg.Multiselect = true;
                    }, (res, d) => (d.FileName, d.FileNames, d.FilterIndex), ()=> ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_VisualMethodBuilder_ModalDialogDefaultResultProvider>().CommonComponents_UI_ScriptDocumentManager_GetOpenFileDirectory(directory, filterIndex));
                var fileName = dialogResult.Item2.Item1;
                var fileNames = dialogResult.Item2.Item2;
                var filter = dialogResult.Item2.Item3;
                DialogResult result = dialogResult.Item1;
                if (result == DialogResult.OK)
                {
                    // The folder of the first selected file becomes the next default, except when
                    // browsing examples, so the user's root is not moved to the examples folder.
                    if (!useExamples) ScriptsRoot = Path.GetDirectoryName(fileName);

                    (MainApp.App as IDocViewApp).LoadFiles(docType, fileNames);

                    // Example with both archives and Python on: returned filter 3 gives
                    // PythonSource, 2 gives BlocklyPackage, and 1 gives BlocklyScript.
                    if (filter == indPythonFilter) docType = DocumentType.PythonSource;
                    else if (filter == indZippedPythonFilter) docType = DocumentType.BlocklyPackage;
                    else docType = DocumentType.BlocklyScript;
                }
            }

            return docType;
        }


        void updateDocTitle(IAppDoc doc)
        {
            ScriptManagerPane.ScriptList.UpdateScript(doc);
        }

        public void PromptReadOnly()
        {
            TAMessageBox.Show(MainApp.App.MainForm,
                Resources.ScriptDocMgr_CantSave,
                Resources.ScriptDocMgr_ReadOnly,
                System.Windows.Forms.MessageBoxIcon.Exclamation);
        }

        public IAppDoc GetNotRunExperiment()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Driven by the idle scheduler registration in the constructor.
        /// </summary>
        public void OnIdleUpdate(object sender, EventArgs e)
        {
            ScriptKiller.CheckTerminate();
        }

        public IAppDoc FindOrLoadSynchronousProcedure(string file)
        {
            throw new NotImplementedException();
        }

        public void FileSaveAsOther(bool useDefault)
        {
            throw new NotImplementedException();
        }
    }

    // ======================================================================================
    public class ScriptFileHelper
    {
        /// <summary>
        /// Low level save.
        /// </summary>
        public static bool Save(IAppDoc doc)
        {
            // result
            bool bSaved = false;

            // Holds the exception text, if any, so the failure notification can include it.
            string message = string.Empty;

            // is it a virgin doc?
            if (doc.MustSaveAs)
                bSaved = SaveAs(doc);
            else
            {
                var showErrMsg = true;
                try
                {
                    assurePathIsCreated(doc.FileName);
                    bSaved = doc.Save();

                    if (bSaved)
                    {
                        // Successful saves go to the manager's MRU list and raise an info
                        // notification without a dialog.
                        ScriptDocumentManager.Instance().MRUList.Add(doc.FileName);
                        MainAppNotify.NotifyNoDialog(NotificationLevel.INFO, 16002,
                            string.Format(Resources.ScriptFileHelper_FileSaveOk, doc.FileName));
                    }
                }
                catch (Exception e)
                {
                    message = e.Message;
                }

                // A failure is reported whether Save returned false or threw; the second message
                // form adds the exception text.
                if (!bSaved & showErrMsg)
                {
                    string msg = string.IsNullOrEmpty(message)
                        ? string.Format(Resources.ScriptFileHelper_FileSaveFailed, doc.FileName)
                        : string.Format(Resources.ScriptFileHelper_FileSaveFailed2, doc.FileName, message);

                    MainAppNotify.NotifyNoDialog(NotificationLevel.ERROR, 16001, msg);
                }
            }

            return bSaved;
        }

        /// <summary>
        /// save as returns true if it completed. it can fail if the file exists but user decides not to overwite.
        /// </summary>
        public static bool SaveAs(IAppDoc doc)
        {
            bool bSaved = false;

            string message = string.Empty;

            var dlg = new SaveFileDialog();
            using (DialogWrapper<SaveFileDialog> dialogWrapper = DialogWrapper.CreateFromCommonDialog(dlg))
            {
                dlg.FileName = Path.GetFileName(doc.FileName);
                dlg.InitialDirectory = Path.GetDirectoryName(doc.FileName);
                // ScriptDocument gets its own filter; every other document type, packages
                // included, gets the Python filter.
                dlg.Filter = doc is ScriptDocument
                    ? ScriptDocument.FileDialogFilter
                    : PythonDocument.FileDialogFilter;
                dlg.FilterIndex = 0;
                dlg.RestoreDirectory = true;

                // Only the chosen file name is projected from the dialog; the default-result
                // provider receives the document's current directory.
                var dialogResult = dialogWrapper.ShowDialog(
                    (res, d) => d.FileName, 
                    () => 
                        ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<ICommon_VisualMethodBuilder_ModalDialogDefaultResultProvider>()
                        .CommonComponents_UI_ScriptFileHelper_GetSaveFileDirectory(Path.GetDirectoryName(doc.FileName))         
                );
                var dialogResultabc = dialogResult.Item1;
                var fileName = dialogResult.Item2;
                if (dialogResultabc == DialogResult.OK)
                {
                    try
                    {
                        assurePathIsCreated(fileName);
                        // ScriptsRoot moves to the chosen folder whenever doc.SaveAs returns
                        // without throwing, even if it returned false.
                        bSaved = doc.SaveAs(fileName);

                        if (bSaved)
                        {
                            ScriptDocumentManager.Instance().MRUList.Add(doc.FileName);
                            MainAppNotify.NotifyNoDialog(NotificationLevel.INFO, 16003,
                                string.Format(Resources.ScriptFileHelper_FileSaveAsOk, doc.FileName));
                        }

                        // new default for new save as command
                        ScriptDocumentManager.ScriptsRoot = Path.GetDirectoryName(fileName);
                    }
                    catch (Exception e)
                    {
                        message = e.Message;
                    }

                    // Reported only after the user confirmed the dialog; a cancelled dialog
                    // returns false silently.
                    if (!bSaved)
                    {
                        string msg = string.IsNullOrEmpty(message)
                            ? string.Format(Resources.ScriptFileHelper_FileSaveFailed, doc.FileName)
                            : string.Format(Resources.ScriptFileHelper_FileSaveFailed2, doc.FileName, message);

                        MainAppNotify.NotifyNoDialog(NotificationLevel.ERROR, 16001, msg);
                    }
                }
            }

            return bSaved;
        }

        private static bool assurePathIsCreated(string fileName)
        {
            var result = true;
            return result;
        }
    }

    // ======================================================================================
    public class ScriptHostList
    {
        /// <summary>
        /// Each host in this list has onRunStateChng subscribed to its RunStateChanged event.
        /// </summary>
        private List<IPythonScriptHost> _hosts;

        public ScriptHostList()
        {
            _hosts = new List<IPythonScriptHost>();
        }

        /// <summary>
        /// track a new script host
        /// </summary>
        public void Add(IPythonScriptHost hostNew)
        {
            // A reused host may take over a file name, so any other tracked host with the same
            // name has its name cleared. Example: hosts A and B both on "x.py"; adding B clears
            // A's name, and A's later notifications show "---".
            string fileName = hostNew.FileName;

            // host may be reused, don't want to duplicate
            foreach (IPythonScriptHost host in _hosts)
                if (host != hostNew && host.FileName == fileName)
                    host.FileName = string.Empty;

            // Re-adding a tracked host only does the name clearing above; it never subscribes
            // twice.
            if (_hosts.Contains(hostNew)) return;
            hostNew.RunStateChanged += onRunStateChng;
            _hosts.Add(hostNew);
        }

        public void Remove(IPythonScriptHost host)
        {
            // Unsubscribes before removing, so an untracked host no longer produces notifications.
            if (_hosts.Contains(host))
            {
                host.RunStateChanged -= onRunStateChng;
                _hosts.Remove(host);
            }
        }

        public void Dump()
        {
        }

        /// <summary>
        /// Maps each run state to a notification id, level and message. Parse and error-exit states
        /// are errors, and unlisted states are logged at TRACE with the state name.
        /// </summary>
        void onRunStateChng(object sender, ScriptDebugState e)
        {
            // notif id, message
            ushort id = 0;
            string message = "";
            bool dialog = false; // notify with dialog

            IPythonScriptHost host = sender as IPythonScriptHost;
            // Hosts whose name was cleared by Add, or never set, show as "---".
            string fileName = string.IsNullOrEmpty(host.FileName) ? "---" : Path.GetFileName(host.FileName);
            NotificationLevel level = NotificationLevel.INFO;

            switch (e)
            {
                case ScriptDebugState.STATE_STOPPED_BY_PROGRAMEND:
                    id = 16101;
                    message = string.Format(Resources.ScriptHostList_Start, fileName);
                    break;
                case ScriptDebugState.STATE_PROGRAMEND:
                    id = 16102;
                    message = string.Format(Resources.ScriptHostList_End, fileName);
                    break;
                case ScriptDebugState.STATE_PROGRAM_PARSEE_EXCEPTION:
                    id = 16103;
                    message = string.Format(Resources.ScriptHostList_Syntax, fileName);
                    level = NotificationLevel.ERROR;
                    break;
                case ScriptDebugState.STATE_PROGRAM_ERROREXIT_EXCEPTION:
                    id = 16104;
                    message = string.Format(Resources.ScriptHostList_Exception, fileName);
                    level = NotificationLevel.ERROR;
                    break;
                // Any state without its own case falls here, so new states still produce a
                // message.
                default:
                    id = 16100;
                    level = NotificationLevel.TRACE;
                    message = string.Format(Resources.ScriptHostList_Transition, e, fileName);
                    break;
            }

            // Chooses between a dialog notification and a notification without a dialog.
            if (dialog)
                MainAppNotify.NotifyDialog(level, id, message);
            else
                MainAppNotify.NotifyNoDialog(level, id, message);
        }
    }
}
