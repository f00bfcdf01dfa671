/*
 * Exposes preference-based directory paths and modal file dialogs to script code, and tracks the
 * analysis models a script applies. Every directory property normalizes backslashes to forward
 * slashes, and each one but AppDirectory adds a trailing slash. Each dialog is built inside a
 * worker that App.InvokeForUI runs. That worker raises an external action-required display before
 * showing the dialog through DialogWrapper and clears it afterwards. AnalysisProxy keeps the most
 * recent model in _lastModel, which gates every parameter getter and setter through IsValid.
 * Models applied successfully also go into modelList, and AppendAnalysisResults writes that list
 * into AnalysisFile and then clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using System.Windows.Forms;
using Thread = System.Threading.Thread;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

namespace CalroVex.Common.PyThunk
{
  
    /// <summary>
    /// Directory properties and the save dialog are static, while the open dialogs are instance
    /// methods. All of them hand back paths as strings: the directory properties in Python-style
    /// form, the dialogs in whatever form the dialog returns.
    /// </summary>
    public class FileProxy
    {
        /// <summary>
        /// The filter strings use the "description | pattern" form that the WinForms
        /// FileDialog.Filter property expects.
        /// </summary>
        public const string TriFilter = "Trios Results Files | *.tri";
        public const string ProcFilter = "Procedure Files | *.tprc";
        public const string GeometryFilter = "Trios Geometry Files | *.tgeo";

        #region Directories
        /// <summary>
        /// Reads the "ResultsDocuments" user setting, falling back to the Personal folder, and
        /// normalizes it. For example, C:\Users\a\Docs becomes C:/Users/a/Docs/. The dialogs use
        /// this folder as their starting point when no default file is given.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                string defDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); 
                var rtnVal = App.Prefs.GetUserSetting("ResultsDocuments", PreferencesText.Directory, defDir);
                // This is a direct cast, so a stored value that is not a string throws instead of
                // falling back to defDir.
                string dataDirectory = (string)rtnVal;

                return pythonicFilePath(dataDirectory);
            }
        }
        public static string ProcedureDirectory
        {
            get
            {
                // Same pattern as DataDirectory, but PreferencesText.Procedures serves as both the
                // setting category and the key.
                string defDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                object rtnVal = App.Prefs.GetUserSetting(PreferencesText.Procedures, PreferencesText.Procedures, defDir);

                string dataDirectory = (string)rtnVal;

                return pythonicFilePath(dataDirectory);
            }
        }
        public static string SettingsDirectory
        {
            get
            {
                // User-scope application data path with a Settings sub-folder, returned with a
                // trailing forward slash.
                string s1 = App.Prefs.GetApplicationDataPath(ApplicationDataScope.User, "Settings");

                return pythonicFilePath(s1);
            }
        }
        public static string TriosDocumentsDirectory
        {
            get
            {
                return pythonicFilePath(App.Prefs.GetDocumentsPath());
            }
        }
        public static string DocumentDirectory
        {
            get
            {
                // The root of the user-scope application data, with no sub-folder appended.
                string defaultPath = App.Prefs.GetApplicationDataPath(ApplicationDataScope.User);

                return pythonicFilePath(defaultPath);
            }
        }
        public static string AppDirectory
        {
            get
            {
                // Uses pythonicFileString rather than pythonicFilePath, so no trailing slash is
                // added here; callers joining a file name must supply the separator themselves.
                string appDirectory = App.Prefs.GetApplicationDataPath(ApplicationDataScope.App);

                return pythonicFileString(appDirectory);
            }
        }
        #endregion

        #region Dialogs
        /// <summary>
        /// The filter defaults to the results-document filter and is replaced by the documents
        /// manager's Results open filters when a manager exists.
        /// </summary>
        public string[] ShowTriosMultiFileOpen(string initialDirectory = null)
        {
            string titleStr = "Open TRIOS File";
            string filterStr = ResultsDocBase.FileDialogFilter;
            IDocumentsManager docMngr = (App as IDocViewApp).DocsManager;
            if (docMngr != null)
            {
                List<string> ext;
                // The extension list returned through ext is discarded; only the filter string is
                // used.
                filterStr = docMngr.GetFileOpenFilters(DocumentType.Results, out ext);
            }

            // initialDirectory is treated as a file path by showFileMultiOpen. For "C:/data/" the
            // file name is empty and the dialog opens in the data folder; for "C:/data" the name
            // becomes "data" and the dialog opens in C:/. The directory properties already end in
            // a slash, so they can be passed straight in.
            return showFileMultiOpen(titleStr, filterStr, initialDirectory);
        }
        /// <summary>
        /// The public argument order (directory, filter, title) differs from the private helper's
        /// order (title, filter, file).
        /// </summary>
        public string[] ShowMultiFileOpen(string initialDirectory, string filterStr, string titleStr)
        {
            return showFileMultiOpen(titleStr, filterStr, initialDirectory);
        }

        /// <summary>
        /// Unlike ShowTriosMultiFileOpen, this always uses the fixed results filter and never asks
        /// the documents manager.
        /// </summary>
        public string ShowTriosFileOpen(string initialDirectory = null)
        {
            string titleStr = "Open TRIOS File";
            string filterStr = ResultsDocBase.FileDialogFilter;

            return showFileOpen(titleStr, filterStr, initialDirectory);
        }

        public static string ShowTriosFileSave(string titleStr, string defaultFileStr = null)
        {
            // A null title falls back to the default save title; an empty string is kept as given.
            if(titleStr == null)
                titleStr = "Save TRIOS File";

            string filterStr = ResultsDocBase.FileDialogFilter;
            return showFileSave(titleStr, filterStr, defaultFileStr);
        }
        /// <summary>
        /// Goes through the same single-file open dialog as ShowTriosFileOpen, with existence
        /// checking off, and returns the chosen path string.
        /// </summary>
        public string ShowFolderOpen(string titleStr, string filterStr, string initialDirectory = null)
        {
            return showFileOpen(titleStr, filterStr, initialDirectory);
        }

        // return a NORMALIZED string to be consistent with Python
        internal static string pythonicFileString(string s) { return s.Replace('\\', '/'); }
        /// <summary>
        /// Normalizes the separators and guarantees exactly one trailing slash. For example, "C:\x"
        /// gives "C:/x/", "C:/x/" is unchanged, and "" gives "/". A null input throws from Replace.
        /// </summary>
        internal static string pythonicFilePath(string s)
        {
            string rtn = pythonicFileString(s);
            if (!rtn.EndsWith("/"))
                rtn += "/";
            return rtn;
        }
        /// <summary>
        /// Converts each path in order without adding trailing slashes. An empty input gives an
        /// empty array.
        /// </summary>
        internal static string[] pythonicFileArray(string[] files)
        {
            List<string> rtnArray = new List<string>();
            foreach(string s in files)
            {
                rtnArray.Add(pythonicFileString(s));
            }
            return rtnArray.ToArray();
        }

        #region the C# code that really opens dialogs...

        /// <summary>
        /// The worker assigns rtnStr through closure capture, and the value is read after
        /// InvokeForUI returns. It stays empty unless the worker has run and the dialog ended with
        /// OK.
        /// </summary>
        internal static string showFileSave(string titleStr, string filterStr, string defaultFileStr = null)
        {

            string rtnStr = string.Empty;

            Action worker = () =>
            {
                // The dialog is created inside the worker, so it is built on whichever thread
                // InvokeForUI runs the worker on.
                var wf = new SaveFileDialog() { Filter = filterStr, Title = titleStr };
                // Path.GetFileName(null) returns null, so the ?? turns a missing default into an
                // empty name. Otherwise only the name part pre-fills the box.
                wf.FileName = Path.GetFileName(defaultFileStr) ?? string.Empty;

                using (DialogWrapper<SaveFileDialog> wrapper =
          DialogWrapper.CreateFromCommonDialog(wf))
                {
                    // Raises the external action-required display before the dialog blocks;
                    // ActionDone clears it once a result is in hand.
                    ActionRequired();

                    // ShowDialog receives three delegates: one that sets the initial folder, one
                    // that extracts the chosen name on completion, and one that fetches a save
                    // file name from the default-result provider obtained through the locator
                    // singleton.
                    var (result, outputFilename) =
                        wrapper.ShowDialog(frm =>
                        {
                            // A default file places the dialog in that file's folder; without one
                            // it starts in DataDirectory.
                            if (defaultFileStr != null)
                            {
                                frm.InitialDirectory = Path.GetDirectoryName(defaultFileStr);
                            }
                            else
                            {
                                frm.InitialDirectory = DataDirectory;
                            }
                        },
                        (res, dlg) => { return dlg.FileName; },
                        () => { return Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_PyThunk_ModalDialogDefaultResultProvider>().Common_PyThunk_FileProxy_GetSaveFileName(); });

                    // Any result other than OK, including Cancel, yields an empty string rather
                    // than the partially typed name.
                    if (result == DialogResult.OK)
                    {
                        rtnStr = outputFilename;
                    }
                    else
                    {
                        rtnStr = string.Empty;
                    }
                    ActionDone();

                }

            };
            App.InvokeForUI(worker);

            return rtnStr;
        }

        /// <summary>
        /// Multiselect is on, so the extractor returns dlg.FileNames. selectedFiles starts as an
        /// empty array and is replaced only on OK, so a cancel returns zero elements rather than
        /// null.
        /// </summary>
        private string[] showFileMultiOpen(string titleStr, string filterStr, string defaultFileStr = null)
        {

            string[] selectedFiles = new string[0];

            Action worker = () =>
            {
                var wf = new OpenFileDialog() { Filter = filterStr, Title = titleStr, Multiselect = true };
                wf.FileName = Path.GetFileName(defaultFileStr) ?? string.Empty;

                using (DialogWrapper<OpenFileDialog> wrapper =
                  DialogWrapper.CreateFromCommonDialog(wf))
                {
                    ActionRequired();

                    var (result, outputFilenames) =
                        wrapper.ShowDialog(frm =>
                        {
                            if (defaultFileStr != null)
                            {
                                frm.InitialDirectory = Path.GetDirectoryName(defaultFileStr);
                            }
                            else
                            {
                                frm.InitialDirectory = DataDirectory;
                            }
                        },
                        (res, dlg) => { return dlg.FileNames; },
                        () => { return Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_PyThunk_ModalDialogDefaultResultProvider>().Common_PyThunk_FileProxy_GetOpenFileNames(); });


                    if (result == DialogResult.OK)
                    {
                        selectedFiles = outputFilenames;
                    }

                    ActionDone();
                }

            };
            App.InvokeForUI(worker);

            return selectedFiles;
        }

        private string showFileOpen(string titleStr, string filterStr, string defaultFileStr = null)
        {

            string rtnStr = string.Empty;

            Action worker = () =>
            {
                var wf = new OpenFileDialog() { Filter = filterStr, Title = titleStr };
                wf.FileName = Path.GetFileName(defaultFileStr) ?? string.Empty;
                // Turning off CheckFileExists lets the user type a name that does not exist yet,
                // and that name is returned as-is.
                wf.CheckFileExists = false;

                using (DialogWrapper<OpenFileDialog> wrapper =
                  DialogWrapper.CreateFromCommonDialog(wf))
                {
                    ActionRequired();

                    var (result, outputFilename) =
                        wrapper.ShowDialog(frm =>
                        {
                            if (defaultFileStr != null)
                            {
                                frm.InitialDirectory = Path.GetDirectoryName(defaultFileStr);
                            }
                            else
                            {
                                frm.InitialDirectory = DataDirectory;
                            }
                        },
                        (res, dlg) => { return dlg.FileName; },
                        () => { return Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_PyThunk_ModalDialogDefaultResultProvider>().Common_PyThunk_FileProxy_GetOpenFileName(); });

                    if (result == DialogResult.OK)
                    {
                        rtnStr = outputFilename;
                    }
                    else
                    {
                        rtnStr = string.Empty;
                    }
                    ActionDone();

                }

            };
            App.InvokeForUI(worker);

            return rtnStr;
        }


        /// <summary>
        /// show the TRIOS "action required" display
        /// </summary>
        internal static void ActionRequired()
        {
            // The request goes to the global RequestCenter manager; how the display reacts to it
            // is decided by that handler.
            global::RequestCenter.IRequestHandler reqHandler = global::RequestCenter.RequestCenter.Manager;
            // State None together with a title and message asks the ExternalDisplay facility to
            // show the prompt.
            global::RequestCenter.IRequest request = new global::RequestCenter.Request
            {
                Facility = "ExternalDisplay",
                Command = "DisplayBlockyActionRequired",
                InfoEx = new Dictionary<string, object>()
        {
          { "State", DialogResult.None },
          { "Title", "TRIOS AutoPilot"},
          { "Message", "TRIOS action required" }
        }
            };
            reqHandler.HandleRequest(request);
        }

        /// <summary>
        /// Sends the same command as ActionRequired; only State OK and the empty title and message
        /// tell it apart, so the two calls must be paired around every dialog.
        /// </summary>
        internal static void ActionDone()
        {
            global::RequestCenter.IRequestHandler reqHandler = global::RequestCenter.RequestCenter.Manager;
            global::RequestCenter.IRequest request = new global::RequestCenter.Request
            {
                Facility = "ExternalDisplay",
                Command = "DisplayBlockyActionRequired",
                InfoEx = new Dictionary<string, object>()
        {
          { "State", DialogResult.OK },
          { "Title", "" },
          { "Message", "" }
        }
            };
            reqHandler.HandleRequest(request);

        }

        #endregion
        #endregion
    }

    public partial class AnalysisProxy
    {
        /// <summary>
        /// The model most recently produced by an apply or create call. IsValid and every parameter
        /// accessor read it, and each new apply call replaces it.
        /// </summary>
        private CommonComponents.ResultsHandler.IScriptModelInterface _lastModel;
        private Guid _lastModelId = Guid.Empty;

        // --------------------------
        // --- analysis Properties ---


        public CommonComponents.ResultsHandler.IScriptAnalysisInterface AnalysisHelper
        { get { return (MainApp.App as Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.AnalysisHelper as CommonComponents.ResultsHandler.IScriptAnalysisInterface; } }

        #region primary Analysis Model Methods

        #region ctor - closemodel

        /// <summary>
        /// AnalysisFile stays null until LoadAnalysisDocument or AppendAnalysisResults sets it.
        /// Until then, adding analyses has no document to write into.
        /// </summary>
        public AnalysisProxy() { }
        #endregion

        #region load analysis file
        /// <summary>
        /// An existing file is loaded. A missing one yields an empty document that carries the
        /// requested file name, so later additions target that path. The result is the document's
        /// own IsValid.
        /// </summary>
        public bool LoadAnalysisDocument(string analysisFileName)
        {
            if (File.Exists(analysisFileName))
            {
                AnalysisFile = new CommonComponents.PyThunk.AnalysisDocument(analysisFileName);
            }
            else
            {
                AnalysisFile = new CommonComponents.PyThunk.AnalysisDocument();
                AnalysisFile.FileName = analysisFileName;
            }

            return AnalysisFile.IsValid;
        }
        #endregion

        #region validity check
        public bool IsValid
        {
            get
            {
                // False when no model has been applied yet, or when the last one reports itself
                // invalid.
                return (_lastModel != null) && _lastModel.IsValid;
            }
        }
        #endregion

        #region apply library model
        public bool CanUseModel(string modelName)
        {
            return AnalysisHelper.CanUseModel(modelName);
        }
        /// <summary>
        /// Variable names are turned into a GUID list through ProxyHelpers before the helper
        /// filters the model names.
        /// </summary>
        public string[] ValidModelNames(string[] variable_list)
        {
            CommonComponents.ResultsHandler.ProxyHelpers.BuildVarGuidList(variable_list.ToList());
            return AnalysisHelper.ValidModelNames(CommonComponents.ResultsHandler.ProxyHelpers.BuildVarGuidList(variable_list.ToList())).ToArray();
        }
        /// <summary>
        /// Accumulates models from the apply methods until FlushAnalysis clears the list.
        /// AddAllAnalysis copies the list into AnalysisFile.
        /// </summary>
        private List<CommonComponents.ResultsHandler.IScriptModelInterface> modelList = new List<CommonComponents.ResultsHandler.IScriptModelInterface>();


        /// <summary>
        /// Returns true only when the helper yields a model and WaitDone reports success. A null
        /// model returns false silently, an unfinished model posts AnalysisTimeOut, and any
        /// exception posts AnalysisFailed; all three paths return false.
        /// </summary>
        public bool ApplyLibraryModel(string modelName)
        {
            try
            {
                var threadId2 = System.Threading.Thread.CurrentThread.ManagedThreadId;
                System.Diagnostics.Trace.WriteLine("ApplyLibraryModel(" + modelName + ") thread: " + threadId2);

                _lastModel = AnalysisHelper.ApplyAnalysisModel(modelName);

                if (_lastModel != null)
                {
                    // WaitDone blocks until the model finishes; a false result is reported as a
                    // timeout.
                    bool validModel = _lastModel.WaitDone();
                    if (!validModel)
                    {
                        CommonComponents.PyThunk.PyNotify.PostErrorAbort(CommonComponents.PyThunk.PyNotifyId.AnalysisTimeOut, null);
                    }
                    else
                    {
                        // The result of AddLastAnalysis is ignored, so the model still enters
                        // modelList when there is no AnalysisFile.
                        AddLastAnalysis();
                        modelList.Add(_lastModel);
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                CommonComponents.PyThunk.PyNotify.PostErrorAbort(CommonComponents.PyThunk.PyNotifyId.AnalysisFailed, null);
                return false;
            }
        }

        /// <summary>
        /// Acts only in overlay view and applies the model to every overlay zone. The zone list is
        /// hard-cast to List&lt;object&gt;, and the method returns true whether or not anything was
        /// applied.
        /// </summary>
        public bool ApplyLibraryModelToOverlay(string modelName)
        {
            if (GraphHelper.IsOverlayView)
            {
                foreach (var zone in (List<object>)GraphHelper.BuildOverlayZoneList())
                {
                    GraphHelper.ApplyAnalysisToOverlayZone(zone, modelName);
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Unlike ApplyLibraryModel, it neither waits for completion nor checks for a null model,
        /// and it returns true in every case.
        /// </summary>
        public bool ApplyAnalysisModel(string modelName)
        {
            _lastModel = AnalysisHelper.ApplyAnalysisModel(modelName);
            AddLastAnalysis();
            modelList.Add(_lastModel);
            return true;
        }
        /// <summary>
        /// Always reports success without examining anything.
        /// </summary>
        public bool MatchVariables()
        {
            return true;
        }

        #region pythonic model

        /// <summary>
        /// Creates a model without a view and stores it as _lastModel. It is not added to modelList
        /// or AnalysisFile.
        /// </summary>
        public bool CreateModel(string modelName, CommonComponents.ResultsHandler.IResultsZone zone, string xVariableName, string yVariableName)
        {
            _lastModel = AnalysisHelper.CreateModelNoView(modelName, zone, xVariableName, yVariableName);
            return _lastModel.IsValid;
        }

        /// <summary>
        /// Forwards the zone held by the data matrix to the zone-based overload.
        /// </summary>
        public bool CreateModel(string modelName, CommonComponents.PyThunk.Data.DataMatrix zoneMatrix, string xVariableName, string yVariableName)
        {
            return CreateModel(modelName, zoneMatrix.Zone, xVariableName, yVariableName);
        }

        /// <summary>
        /// Returns false without calling the model when no valid model exists.
        /// </summary>
        public bool StartModel()
        {
            if (!IsValid) return false;
            return _lastModel.StartModel();
        }

        public bool AcceptModel()
        {
            if (!IsValid) return false;
            return _lastModel.AcceptModel();
        }

        /// <summary>
        /// Unlike StartModel, there is no IsValid guard: _lastModel is handed to the form helper as
        /// it stands, and the method returns true.
        /// </summary>
        public bool EditModel()
        {
            AnalysisFormHelper.QueryAnalysisForm(_lastModel);
            return true;
        }

        /// <summary>
        /// Builds the valid model names from the matrix's variables and returns whichever one the
        /// user picks from the form helper's list.
        /// </summary>
        public string SelectModel(CommonComponents.PyThunk.Data.DataMatrix dm)
        {
            string[] validModelNames = ValidModelNames(dm.GetVariables().ToArray());
            return AnalysisFormHelper.SelectModelFromList(validModelNames.ToList());
        }
        /// <summary>
        /// Follows the same wait, notify and record flow as ApplyLibraryModel, but through the
        /// intelligent-analysis entry point and without the trace line.
        /// </summary>
        public bool ApplyIntelligentAnalysis(string modelName)
        {
            try
            {
                var threadId2 = System.Threading.Thread.CurrentThread.ManagedThreadId;
                _lastModel = AnalysisHelper.ApplyIntelligentAnalysisModel(modelName);

                if (_lastModel != null)
                {
                    bool validModel = _lastModel.WaitDone();
                    if (!validModel)
                    {
                        CommonComponents.PyThunk.PyNotify.PostErrorAbort(CommonComponents.PyThunk.PyNotifyId.AnalysisTimeOut, null);
                    }
                    else
                    {
                        AddLastAnalysis();
                        modelList.Add(_lastModel);
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                CommonComponents.PyThunk.PyNotify.PostErrorAbort(CommonComponents.PyThunk.PyNotifyId.AnalysisFailed, null);
                return false;
            }
        }

        #region iCal Analysis Model Parameters

        /// <summary>
        /// Returns an empty array rather than null when there is no valid model. The same holds for
        /// the other parameter-name arrays.
        /// </summary>
        public string[] ModelParameters => IsValid ? _lastModel.ModelParameters.ToArray() : new string[] { };

        public object GetModelParameter(string paramName) => !IsValid ? null : _lastModel.GetModelParameter(paramName);

        public object GetModelOutputParameter(string paramName) => !IsValid ? null : _lastModel.GetOutputParameter(paramName);

        /// <summary>
        /// Defaults to the string "None". "passfail" in any case returns a list of labels with the
        /// literal \f0\r sequence removed, so "\f0\rPass" becomes "Pass". "none" keeps the default,
        /// and any other name asks the model for its label value. The return type therefore varies
        /// between a string and a list.
        /// </summary>
        public object GetModelLabelParameter(string paramName)
        {
            object rtnVal = "None";
            if (IsValid)
                if (paramName.Equals("passfail", StringComparison.InvariantCultureIgnoreCase))
                {
                    System.Collections.Generic.List<string> labelstring = _lastModel.GetPassFailLabels();
                    System.Collections.Generic.List<string> templist = new System.Collections.Generic.List<string>();
                    foreach (var item in labelstring)
                    {
                        //Removing formatting with \\f0\\r
                        string s = item.Replace("\\f0\\r", "");
                        templist.Add(s);
                    }
                    rtnVal = templist;
                }
                else if (!paramName.Equals("none", StringComparison.InvariantCultureIgnoreCase))
                    rtnVal = _lastModel.GetLabelValue(paramName);
            return rtnVal;
        }

        /// <summary>
        /// Returns false without touching the model when no valid model exists.
        /// </summary>
        public bool SetModelParameter(string parameterName, object parameterValue) => !IsValid ? false : _lastModel.SetModelParameter(parameterName, parameterValue);

        #endregion

        #region iCal Analysis Model Limits

        public string[] LimitParameters => IsValid ? _lastModel.LimitParameters.ToArray() : new string[] { };

        /// <summary>
        /// Limits can be addressed by name or by position, and both overloads return null when no
        /// valid model exists.
        /// </summary>
        public object GetLimitParameter(string paramName) => !IsValid ? null : _lastModel.GetLimitParameter(paramName);

        public object GetLimitParameter(int index) => !IsValid ? null : _lastModel.GetLimitParameter(index);

        public bool SetLimitParameter(string parameterName, object parameterValue) => !IsValid ? false : _lastModel.SetLimitParameter(parameterName, parameterValue);
        /// <summary>
        /// Like the name-based setter, this returns false when no valid model exists.
        /// </summary>
        public bool SetLimitParameter(int index, object parameterValue) => !IsValid ? false : _lastModel.SetLimitParameter(index, parameterValue);

        #endregion

        #region iCal Analysis Model Inputs

        public string[] InputParameters => IsValid ? _lastModel.InputParameters.ToArray() : new string[] { };

        public object GetInputParameter(string paramName) => !IsValid ? null : _lastModel.GetInputParameter(paramName);

        /// <summary>
        /// Input setters follow the same rule: false when there is no valid model, otherwise the
        /// model's own result.
        /// </summary>
        public bool SetInputParameter(string parameterName, object parameterValue) => !IsValid ? false : _lastModel.SetInputParameter(parameterName, parameterValue);
        #endregion

        #region iCal Analysis Model Outputs

        public string[] OutputParameters => IsValid ? _lastModel.OutputParameters.ToArray() : new string[] { };

        public object GetOutputParameter(string paramName) => !IsValid ? null : _lastModel.GetOutputParameter(paramName);

        #endregion

        #region iCal Analysis Model Calculations

        public string[] CalculatedParameters => IsValid ? _lastModel.CalculatedParameters.ToArray() : new string[] { };

        /// <summary>
        /// Returns NaN instead of null when there is no valid model, because the return type is
        /// double.
        /// </summary>
        public double GetCalculatedParameter(string paramName) => !IsValid ? Double.NaN : _lastModel.GetCalculatedParameter(paramName);
        #endregion


        #region old...
        // ----------------------
        // --- iCalc Methods ---

        #region get output param names
        public string[] OutputParam
        {
            get
            {
                // Checks only for null, not IsValid, so an invalid model's output names are still
                // returned.
                return _lastModel != null ? _lastModel.OutputParameters.ToArray() : new string[] { };
            }
        }
        #endregion
        #region get output param
        /// <summary>
        /// Lowercases the name before the lookup. Without a model it returns 0.0, while the index
        /// overload returns NaN.
        /// </summary>
        public object GetOutputParam(string paramName)
        {
            if (_lastModel != null)
            {
                return _lastModel.GetOutputParameter(paramName.ToLower());
            }
            return 0.0;
        }
        public object GetOutputParam(int index)
        {
            if (_lastModel != null)
            {
                return _lastModel.GetOutputParameter(index);
            }
            return Double.NaN;
        }
        #endregion
        #region get param count
        public int ParamCount
        {
            get
            {
                // Counts the model parameters, returning zero when no model exists.
                return _lastModel != null ? _lastModel.ModelParameters.Count : 0;
            }
        }
        #endregion
        #region get input parameter
        public object GetInputParam(string probName)
        {
            // The name is lowercased before the null check, so a null name throws even when no
            // model exists.
            probName = probName.ToLower();

            if (_lastModel != null)
            {
                return _lastModel.GetInputParameter(probName);
            }
            return 0.0;
        }
        #endregion
        #region set variables
        /// <summary>
        /// Returns true only when both short names resolve to non-empty variable IDs and the active
        /// view is analysable.
        /// </summary>
        public bool SetModelVariables(string xVarName, string yVarName)
        {
            Guid xVarId = CommonComponents.ResultsHandler.ProxyHelpers.GetVariableIdFromShortName(xVarName);
            Guid yVarId = CommonComponents.ResultsHandler.ProxyHelpers.GetVariableIdFromShortName(yVarName);
            IAppView appView = getAnalysisView();

            if ((xVarId != Guid.Empty) && (yVarId != Guid.Empty) && (appView != null))
            {
                List<Guid> varList = new List<Guid>();
                varList.Add(yVarId);
                return true;
            }
            return false;
        }
        #endregion
        #region iCal cursor count
        /// <summary>
        /// Always zero in the code shown.
        /// </summary>
        public int CursorCount
        {
            get
            {
                return 0;
            }
        }
        #endregion
        #region set cursor
        /// <summary>
        /// Both SetCursorIndex overloads always return false.
        /// </summary>
        public bool SetCursorIndex(int cursorIndex, int PtIndex)
        {
            return false;
        }
        public bool SetCursorIndex(int cursorIndex, double PtValue)
        {
            return false;
        }
        #endregion

        #endregion
        #endregion

        #endregion


        #region handling analysis appending
        // this is used when appending named analysis results within a script
        //  it really should not be exposed this way, but supported internally
        public bool AppendAnalysisResults(string analysisFileName)
        {
            // Unlike LoadAnalysisDocument, there is no existence check here. The order matters:
            // all accumulated models are added before the flush, because flushing first would
            // leave nothing to add. It always returns true.
            AnalysisFile = new CommonComponents.PyThunk.AnalysisDocument(analysisFileName);
            AddAllAnalysis();
            FlushAnalysis();
            return true;
        }

        public CommonComponents.PyThunk.AnalysisDocument AnalysisFile { get; set; }

        /// <summary>
        /// False when there is no valid model or no AnalysisFile; otherwise it returns the
        /// document's AddAnalysis result.
        /// </summary>
        public bool AddLastAnalysis()
        {
            return ((_lastModel != null) && _lastModel.IsValid) ?
                (AnalysisFile != null && AnalysisFile.AddAnalysis(_lastModel)) : false;
        }

        /// <summary>
        /// Individual AddAnalysis results are ignored, and it returns true whenever AnalysisFile
        /// exists, even if modelList is empty.
        /// </summary>
        public bool AddAllAnalysis()
        {
            if (AnalysisFile != null)
            {
                foreach (CommonComponents.ResultsHandler.IScriptModelInterface model in modelList)
                {
                    AnalysisFile.AddAnalysis(model);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only modelList is cleared; AnalysisFile and _lastModel keep their current values.
        /// </summary>
        public void FlushAnalysis()
        {
            // this blows away the accumulated list.
            modelList.Clear();
        }
        #endregion

        public bool ApplyAnalysisTemplate(string analysisFile)
        {
            // The template is applied to whatever document is active at the moment of the call.
            IAppDoc appDoc = AppProxy.ActiveDoc;
            return AnalysisFormHelper.InvokeApplyAnalysisTemplate(appDoc, analysisFile);
        }






        #region Navigation and utility methods
        private static IAppView getAnalysisView()
        {
            // Null when the app has no document views or the active view cannot be analysed.
            IAppView view = (App as IDocViewApp)?.ActiveView;
            return view is CommonComponents.Analysis.IAnalyseableView ? view : null;
        }

        /// <summary>
        /// This uses a hard cast, so an App without the factory interface throws
        /// InvalidCastException, whereas AnalysisHelper uses "as".
        /// </summary>
        private Common.RenmeDor.PyThunk.IAnalysisFormHandler AnalysisFormHelper
        { get { return ((Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory)App).PyThunkInterfaceFactory.AnalysisFormHelper; } }

        /// <summary>
        /// Same hard cast as AnalysisFormHelper, so GraphHelper also throws when App lacks the
        /// factory interface.
        /// </summary>
        private Common.RenmeDor.PyThunk.IGraphHelper GraphHelper
        { get { return ((Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory)App).PyThunkInterfaceFactory.GraphHelper; } }
        #endregion
    }
}
