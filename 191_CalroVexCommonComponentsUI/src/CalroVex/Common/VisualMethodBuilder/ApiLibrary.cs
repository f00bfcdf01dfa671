/*
 * Exposes a host-side API object whose public methods a script environment calls by name,
 * returning plain strings, string arrays, numbers or booleans, with most structured results
 * serialized to JSON first. Calls fan out to the application singleton MainApp.App, the request
 * bus RequestCenter.Manager, path proxies, and the analysis, procedure and geometry managers. The
 * file and folder pickers run their dialogs through MainApp.App.InvokeForUI and hand back paths
 * with forward slashes. Per-instance state is limited to two injected callbacks and a flag that
 * makes supportedCalibrations visit the calibration pane only on its first call.
 */
namespace CalroVex.Common.VisualMethodBuilder {
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Web.Script.Serialization;
    using System;
    using Utils;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonComponents.Analysis;
    using CommonComponents.PyThunk;
    using CommonComponents.UI;
    using Common.PyThunk;
    using RequestCenter;

    /// <summary>
    /// Instantiate a copy of this in the Resolution Environment that can host javascript
    /// </summary>
    public sealed class ApiLibrary {
        /// <summary>
        /// Invoked by onBlocklyChanged; this class adds no behaviour of its own around it.
        /// </summary>
        private readonly Action _handleBlocklyChanged;
        /// <summary>
        /// Clock used only by additionalXml to produce the SaveDate value, so the timestamp comes
        /// from whatever the constructor was given.
        /// </summary>
        private readonly Func<DateTime> _getCurrentDateTime;
        /// <summary>
        /// Set on the first supportedCalibrations call, before the pane-switching requests run, so
        /// a failure in those requests does not cause them to be retried later.
        /// </summary>
        private bool _calibrationPaneVisited = false;

        public ApiLibrary(Action handleBlocklyChanged, Func<DateTime> getCurrentDateTime) {
            this._handleBlocklyChanged = handleBlocklyChanged;
            this._getCurrentDateTime = getCurrentDateTime;
        }

        /// <summary>
        /// Thin pass-through; the filter and recursive defaults match every file in the top
        /// directory only.
        /// </summary>
        public string[] getFileNames(string pathName, string filter = "*.*", bool recursive = false) {
            return Common.PyThunk.Data.DataProxy.GetFileNames((string)pathName, (string)(filter), (bool)recursive);
        }

        /// <summary>
        /// Returns a flat array of four key/value pairs with keys at even indexes and values at odd
        /// indexes (SaveDate, InstrumentType, a version key, UserName), eight entries in all.
        /// </summary>
        public string[] additionalXml() {
            string TA_TRIOS_VersionNo = Utils.TRIOSVersionNumber.ToString() ?? string.Empty;
            IMainApp mainApp = MainApp.App;
            // Hard cast: this throws if the application object does not implement IHasInstrument.
            string instrumentType = ((CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)mainApp).Instrument.InstrumentTypeName;
            string currentTimeString = this._getCurrentDateTime().ToString();
            string currentUserName = mainApp.GetCurrentUserName();
            IEnumerable<string> props = new string[] { "SaveDate", currentTimeString, "InstrumentType", instrumentType, "TriosVersion", TA_TRIOS_VersionNo, "UserName",currentUserName };            
            return props.ToArray();
        }

        /// <summary>
        /// Returns the calibration type names reported for the given selector, which is sent as a
        /// string (0 becomes "0").
        /// </summary>
        public string[] supportedCalibrations(int which = 0) {
            if (!_calibrationPaneVisited) {
                _calibrationPaneVisited = true;
                // This visits the calibration pane, causing the calibration object to be constructed which enables the correct list of supported calibrations.
                // After this line completes, we return to the script editor pane.
                IRequestHandler Manager = RequestCenter.Manager;
                // Switch to the calibration pane, select its Setup tab, then switch back to the
                // script pane; the order leaves the user on the script pane afterwards.
                Manager.HandleRequest(new Request() { Facility="ResultsManager", Command="SelectNavigationPane", Info= new Dictionary<string, string>() { { "Pane", "Calibration" } } });
                Manager.HandleRequest(new Request() { Facility="CalibrationService", Command="SelectTab", Info= new Dictionary<string, string>() { { "Tab", "Setup" } } });
                Manager.HandleRequest(new Request() { Facility="ResultsManager", Command="SelectNavigationPane", Info= new Dictionary<string, string>() { { "Pane", "Script" } } });
            }
            // Point the calibration setup tab at the Setup tab
            RequestCenter.Manager.HandleRequest(new Request() { Facility="CalibrationService", Command="SelectTab", Info= new Dictionary<string, string>() { { "Tab", "Setup" } } });
            // Request the supported Calibration types
            var request = new Request() { Facility = "AutoCalibrationTabView", Command = "SupportedCalibrations",
                InfoEx = new Dictionary<string, object>()
                {
                    { "SupportedCalibrations", new List<string>() },
                    { "Which", which.ToString() },
                },
            };
            // The empty list placed under SupportedCalibrations is the same instance read back
            // below, so the names must be added to it in place while the request is handled.
            RequestCenter.Manager.HandleRequest(request);
            // A missing key or a value of another type throws here; the exception is not caught.
            return ((List<string>)(request.InfoEx ["SupportedCalibrations"])).ToArray();
        }

        /// <summary>
        /// Shows a modal prompt and returns the entered text on OK, null on Cancel, and a fixed
        /// string for any other result.
        /// </summary>
        public string autopilotPrompt(string header, string initial, string prompt) {
            return MainApp.App.InvokeForUI(
                () => {
                    using (var dlg = Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm(new AutopilotPrompt(header, initial, prompt))) {
                        // Passes the main form as owner, reads the result from the dialog's Text
                        // property, and supplies a default-result provider looked up through the
                        // modal dialog sentinel locator.
                        var (dlgResult, dlgText) = dlg.ShowDialog(MainApp.App.MainForm, (res, dlg) => dlg.Text, () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_VisualMethodBuilder_ModalDialogDefaultResultProvider>().Common_VisualMethodBuilder_ApiLibrary_AutoPilotPrompt());

                        switch (dlgResult) {
                        case DialogResult.OK:
                            return dlgText;

                        case DialogResult.Cancel:
                            return null;

                        default:
                            return "OOoOOops";
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Forwards change notifications from the script side to the callback given to the
        /// constructor.
        /// </summary>
        public void onBlocklyChanged() {
            _handleBlocklyChanged();
        }

        /// <summary>
        /// Overwrites any existing file at path and echoes the path back; write errors propagate to
        /// the caller.
        /// </summary>
        public string saveFile(string path, string data) {
            File.WriteAllText(path, data);
            return path;
        }

        /// <summary>
        /// Asks for a target with a save dialog that starts at the C drive root; if the user
        /// cancels, the empty path is returned and nothing is written.
        /// </summary>
        public string createFile(string data) {
            string me = saveFilePath(@"c:\");
            if (string.IsNullOrEmpty(me)) return me;
            File.WriteAllText(me, data);
            return me;
        }

        /// <summary>
        /// Any failure, including a bad path or a read error, yields an empty string, as does a
        /// missing file, so callers cannot tell an empty file from a failed read.
        /// </summary>
        public string readFile(string path) {
            try {
                if (File.Exists(path)) {
                    return File.ReadAllText(path);
                } else {
                    return string.Empty;
                }
            } catch {
                return string.Empty;
            }
        }

        /// <summary>
        /// Stores text in the shared ClipSingleton instance, so getClip returns it to any
        /// ApiLibrary in the process.
        /// </summary>
        public void setClip(string clip) {
            CommonComponents.UI.ClipSingleton.instance.Clip = clip;
        }

        public string getClip() {
            return CommonComponents.UI.ClipSingleton.instance.Clip;
        }
        
        /// <summary>
        /// Returns a JSON object of experiment property keys to labels.
        /// </summary>
        public string getTestProperties() {

            Dictionary<string, string> props;
            // Thermal instruments get their property map from the instrument proxy; every other
            // instrument gets a fixed three-entry map.
            if (CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentHelper.IsThermal) {
                var instrumentProxy = new CommonComponents.PyThunk.Instrument.InstrumentMercuryProxy(((CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)MainApp.App).Instrument);
                props = instrumentProxy.GetExperimentProperties();
            }
            else {
                props = new Dictionary<string, string>() { {"NameStr", "Sample Name"},{"Operator", "Operator"},{"Notes", "Notes"} };
            }
            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(props);
        }
        
        /// <summary>
        /// Shows an open-file dialog and returns the chosen path with forward slashes, or an empty
        /// string if the dialog is not confirmed.
        /// </summary>
        public string getFilePath(string startingPath = null, string fileTypes = null) {
            return MainApp.App.InvokeForUI(
                () => {
                    using (var abraham = Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(new OpenFileDialog())) {
                        // Incoming forward slashes become backslashes for the dialog, e.g.
                        // "C:/Data" becomes "C:\Data"; a chosen "C:\Data\a.txt" comes back as
                        // "C:/Data/a.txt".
                        if (startingPath != null) startingPath = startingPath.Replace('/', '\\');
                        var (dialogResult, fileName) = abraham.ShowDialog(
                            (OpenFileDialog frm) => {
                                frm.InitialDirectory = startingPath;
                                frm.Filter = fileTypes;
                                frm.RestoreDirectory = true;
                                // CheckFileExists is off, so a typed name that does not exist yet
                                // is still accepted.
                                frm.CheckFileExists = false;
                            },
                            (res, dlg) => dlg.FileName,
                            () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_VisualMethodBuilder_ModalDialogDefaultResultProvider>().Common_VisualMethodBuilder_ApiLibrary_GetFilePath());

                        if (dialogResult == DialogResult.OK)
                            return fileName.Replace('\\', '/');
                        else
                            return string.Empty;
                    }
                }
            );
        }

        /// <summary>
        /// Returns a fixed JSON object of four notification topic codes mapped to display labels.
        /// </summary>
        public string getNotificationCenterTopics() {
            Dictionary<string, string> addMes=new Dictionary<string, string>() 
            { { "ES_COMPLETE", "Test Complete" }, { "ES_START", "Test Start" }
            , { "ES_SEGMENTCHANGED", "Segment Start" }
            , { "II_REALTIMESIGNALS", "Real-time signals" }
            };
            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(addMes);
        }

        public string getBlocklyRootFilePath(string fileName) {
            // Path.Combine returns fileName unchanged when it is already an absolute path,
            // ignoring the root.
            return Path.Combine(BlocklyCopySingleton.BlocklyRoot, fileName);
        }

        public string getHelpPath() {
            return BlocklyCopySingleton.JsHelpRoot;
        }

        public string getSettingsPath() {
            return FileProxy.SettingsDirectory;
        }

        public string getSettingsGraphPath() {
            // Plain string concatenation with no separator inserted, so the result depends on how
            // the documents directory string ends.
            var scriptPath = FileProxy.TriosDocumentsDirectory + "Graph/";
            var l1 = $"getSettingsGraphPath() = {scriptPath}";
            // Logs the computed path as a debug notification before returning it.
            MainAppNotify.NotifyNoDialogDebug(l1);
            return scriptPath;
        }

        public string getSettingsSpreadsheetPath() {
            var scriptPath = FileProxy.TriosDocumentsDirectory + "Spreadsheet/";
            var l1 = $"getSettingsSpreadsheetPath() = {scriptPath}";
            MainAppNotify.NotifyNoDialogDebug(l1);
            return scriptPath;
        }

        /// <summary>
        /// Builds a current-user application data path from the instrument type name and a Settings
        /// folder; the cast throws if the app has no instrument.
        /// </summary>
        public string gebrisaToettingsPath() {
            CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument inst = ((CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)Utils.MainApp.App).Instrument;
            return Utils.MainApp.App.Prefs.GetApplicationDataPath(Utils.ApplicationDataScope.CurrentUser, inst.InstrumentTypeName, "Settings");
        }

        public string getProcedurePath() {
            return FileProxy.ProcedureDirectory;
        }

        public string getDataPath() {
            String s1 = FileProxy.DataDirectory;
            return (s1);
        }

        /// <summary>
        /// Returns an empty string when the app has no instrument or the instrument exposes no
        /// geometry manager.
        /// </summary>
        public string getGeometryPath() {
            if(MainApp.App is CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument hasInstrumentApp
                && hasInstrumentApp.Instrument is CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentGeometry hasGeometry) {
                return hasGeometry.GeometryManager.UserGeometryDirectory;
            } else {
                return string.Empty;
            }
        }

        public string getFolderPath(string startingPath = null, string fileTypes = null) {
            // Slashes are converted before the UI call here, not inside it as in getFilePath.
            if (startingPath != null) startingPath = startingPath.Replace('/', '\\');
            return MainApp.App.InvokeForUI(
                () => {
                    var folderBrowserDialog = new UIComponents.TAFolderBrowser(startingPath);
                    // The fallback result is computed from the browser's initial directory when
                    // the default-result provider is used.
                    Func<(DialogResult, string)> getDefaultDirectory = () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_VisualMethodBuilder_ModalDialogDefaultResultProvider>().Common_VisualMethodBuilder_ApiLibrary_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);
                    var dialogResult = folderBrowserDialog.ShowDialogTAFolderBrowser(getDefaultDirectory);
                    if (dialogResult == DialogResult.OK) {
                        return folderBrowserDialog.SelectedDirectory.Replace('\\', '/');
                    } else {
                        return string.Empty;
                    }
                }
            );
        }

        /// <summary>
        /// The delegate writes into a captured local that is read after InvokeForUI returns; if the
        /// delegate never ran, the empty string stays.
        /// </summary>
        public string getMenuCommandList() {
            string commandList = string.Empty;

            MainApp.App.InvokeForUI(new MethodInvoker(
                delegate () 
                { 
                    commandList =  CommonComponents.UI.MenuCmdChooser.ChooseMenuItem();
                }));

            return commandList;
        }       

        /// <summary>
        /// Same captured-local pattern as getMenuCommandList, using the signal chooser.
        /// </summary>
        public string getSignalList() {
            string signalList = string.Empty;
            MainApp.App.InvokeForUI(new MethodInvoker(
                delegate () { signalList =  CommonComponents.UI.SignalChooser.ChooseSignalName(); }));
            return signalList;
        }

        public string getRheologyStepList() {
            var serializer = new JavaScriptSerializer();

            // Falls back to a single "NONE" entry unless the app, instrument and procedure factory
            // all implement the needed interfaces.
            List<string> procNames =
                (MainApp.App is CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument hasInstrumentApp) &&
                (hasInstrumentApp.Instrument is CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentProcedure hasProcedure)
                && (hasProcedure.ProcedureFactory is CommonComponents.ResultsHandler.InstrumentGeneral.IProcedureFactory factory)
                ? factory.GetProcedureTypeNames(factory.GetPermittedProcedureTypes())
                : new List<string> { "NONE" };

            return serializer.Serialize(procNames);
        }

        public string DisplayRheologyStepForEditing(string procedureType, string rampType) {
            var retStr = CommonComponents.UI.RheologyStepEditor.DisplayRheologyStepForEditing(procedureType, rampType, out var jsonString1 );
            var jsonPair = new { a = retStr, p = jsonString1 };
            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(jsonPair);
        }

        /// <summary>
        /// Resolves the named procedure type, then lists the names of its permitted sub types; the
        /// same three interface checks as getRheologyStepList select the single "NONE" fallback.
        /// </summary>
        public string getRheologySubStepList(string procedureSelected) {
            var serializer = new JavaScriptSerializer();
            List<string> subTypeNames;

            if ((MainApp.App is CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument hasInstrumentApp) &&
                (hasInstrumentApp.Instrument is CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentProcedure hasProcedure)
                && (hasProcedure.ProcedureFactory is CommonComponents.ResultsHandler.InstrumentGeneral.IProcedureFactory factory))
            {
                var procType = factory.GetProcedureType(procedureSelected);
                var listOfSubTypes = factory.GetPermittedSubTypes(procType, false);
                subTypeNames = factory.GetSubTypeNames(procType, listOfSubTypes);
            }
            else {
                subTypeNames = new List<string> { "NONE" };
            }

            return serializer.Serialize(subTypeNames);
        }

        /// <summary>
        /// Concatenates model names from both library managers in that order; duplicates between
        /// them are kept.
        /// </summary>
        public string getUserAnalysisList() {
            var userDefinedAnalysisNames = new List<string>();
            if (AnalysisLibraryManager.Instance.Count > 0) {
                userDefinedAnalysisNames.AddRange(AnalysisLibraryManager.Instance.AllModelNames);
            }

            if (AnalysisLibraryManagerAutoPilot.Instance.Count > 0) {
                userDefinedAnalysisNames.AddRange(AnalysisLibraryManagerAutoPilot.Instance.AllModelNames);
            }

            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(userDefinedAnalysisNames);
        }

        /// <summary>
        /// An unparseable set name falls back to the full set, e.g. "Foo" returns the full list.
        /// </summary>
        public string getAnalysisModelList(string analysisSetString) {

            if (!Enum.TryParse<AnalysisSet>(analysisSetString, out var analysisSet)) {
                analysisSet = AnalysisSet.Full;
            }

            var serializer = new JavaScriptSerializer();

            // Full analysis set requested so return what is supported by the instrument + library
            if (analysisSet == AnalysisSet.Full) {
                var filteredNames = ScriptAnalysisFilter.GetAnalysisSet(AnalysisSet.Full);
                return serializer.Serialize(filteredNames);
            }

            // The requested analysis set is filtered more that the full analysis set to return the difference
            var scriptModelList = ScriptAnalysisFilter.GetAnalysisSet(analysisSet);
            var fullModelList = ScriptAnalysisFilter.GetAnalysisSet(AnalysisSet.Full);

            // Keeps names in the requested set that are absent from the full set, with duplicates
            // removed by Except.
            var difference = scriptModelList.Except(fullModelList);

            return serializer.Serialize(difference);
        }

        public string getIntelligentAnalysisList() {
            var analysisList = AnalysisManager.Instance.IAModelNames;
            var serializer = new JavaScriptSerializer();

            return serializer.Serialize(analysisList);
        }

        public string getIntelligentAnalysisModelParameters(string modelName) {
            // Intelligent-analysis models are looked up with invisible parameters allowed.
            return GetAnalysisLibraryModelParameters(modelName, allowInvisible: true);
        }

        public string getAnalysisLibraryModelParameters(string modelName) {
            // Library models are looked up with invisible parameters excluded.
            return GetAnalysisLibraryModelParameters(modelName, allowInvisible: false);
        }

        /// <summary>
        /// Always returns the same twenty names, ThermalSignal1 through ThermalSignal20.
        /// </summary>
        public string gebrisaToignalsList() {
            var signalList = new List<string>();
            for (int i = 1; i <= 20; i++) {
                signalList.Add("ThermalSignal" + i.ToString());
            }

            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(signalList);
        }

        /// <summary>
        /// Serializes the real-time signal set reported by the instrument's command proxy.
        /// </summary>
        public string getRealTimeSignalList() {
            var instrument = ((CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)Utils.MainApp.App).Instrument;
            var instrumentProxy = CommonComponents.PyThunk.Instrument.InstrumentBaseProxy.GetInstrumentProxy(instrument);

            var rtSignalList = instrumentProxy.command_proxy.SignalSet;

            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(rtSignalList);
        }

        public string getEnvironmentSettingList(string category) {
            // Chains two hard casts on the application object; either one throws if the interface
            // is not implemented.
            bool gotValues = ((Common.RenmeDor.PyThunk.EnvironmentSettings.IHasAutoPilotEnvironmentSettings)((Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory)(MainApp.App)).PyThunkInterfaceFactory.AppHelper).TryCreateEnvironmentSettingList(category, out var envSettingsDictionary);
            var serializer = new JavaScriptSerializer();
            // On failure a one-entry placeholder map with empty key and value is returned instead
            // of an empty object.
            IReadOnlyDictionary<string, string> returnValue = !gotValues ? new Dictionary<string, string>() { { String.Empty, String.Empty } } : envSettingsDictionary;
            return serializer.Serialize(returnValue);
        }

        /// <summary>
        /// Public API to expose method to get the number of segmetns contained within a procedure (e.g. a standard procedure)
        /// </summary>
        /// <param name="procFileName"></param>
        /// <returns></returns>
        public int getProcedureStepCount(string procFileName) {

            // Any exception, whether from the lookup, the request or the cast of the returned
            // count, makes the method return 0.
            try {
                if (InstrumentHelper.IsRheology) {
                    return CommonComponents.PyThunk.Instrument.RheologyProcedure.ProcStepOverride.GetProcedureFileStepCount(procFileName);
                }
                else {
                    //Thermal & DSC & TGA
                    Dictionary<String, Object> infoEx = new Dictionary<String, Object> { { "filePath", procFileName } };
                    var request = new Request() { Facility = "TestService", Command = "LodProcedureEx", InfoEx = infoEx };
                    RequestCenter.Manager.HandleRequest(request);
                    // Reads segmentCount back from the same dictionary passed as InfoEx, so the
                    // request handler must write it there.
                    return (int)infoEx["segmentCount"];
                }
            }
            catch (Exception) {
                //Process crashed (or failed in some way)
                return 0;
            }
        }

        /// <summary>
        /// Returns null on any exception, unlike the sibling methods, which return 0 or an empty
        /// string.
        /// </summary>
        public string[] getProcedureStepNames(string procFileName) {
            try {
                if (InstrumentHelper.IsRheology) {
                    List<string> names1 = new List<string>();
                    string s1 = String.Empty;
                    // Rheology gets one empty name per step; getProcedureStepCount is called again
                    // on each loop test, and a count of 0 gives an empty array.
                    for (int i = 1; i <= getProcedureStepCount(procFileName); i++) names1.Add(s1);
                    return (names1.ToArray());
                }
                else {
                    Dictionary<String, Object> infoEx = new Dictionary<String, Object> { { "filePath", procFileName } };
                    var request = new Request() { Facility = "TestService", Command = "LodProcedureEx", InfoEx = infoEx };
                    RequestCenter.Manager.HandleRequest(request);
                    // Expects the handler to place a list of names under segment_names in the
                    // shared InfoEx dictionary.
                    return ((List<string>)(request.InfoEx["segment_names"])).ToArray();
                }
            }
            catch (Exception) {
                //Process crashed (or failed in some way)
                return null;
            }
        }

        /// <summary>
        /// stepIndex is one-based on both branches; an out-of-range index throws and the method
        /// returns an empty string.
        /// </summary>
        public string getProcedureOverrideParameters(string procFileName, int stepIndex) {
            try {
                if (InstrumentHelper.IsRheology) {
                    var overrideDict = BuildOverrideDict(procFileName, stepIndex);
                    var serializer = new JavaScriptSerializer();
                    return serializer.Serialize(overrideDict);
                }
                else {
                    //Thermal & DSC & TGA
                    Dictionary<String, Object> infoEx = new Dictionary<String, Object> { { "filePath", procFileName } };
                    var request = new Request() { Facility = "TestService", Command = "LodProcedureEx", InfoEx = infoEx };
                    RequestCenter.Manager.HandleRequest(request);
                    var serializer = new JavaScriptSerializer();
                    // Step 1 selects element 0 of segments_list, whose entry is serialized as a
                    // JSON object.
                    return serializer.Serialize(((List<Dictionary<String, String>>)request.InfoEx["segments_list"])[stepIndex - 1]);
                }
            } catch (Exception ) {
                //Process crashed (or failed in some way)
                return string.Empty;
            }
        }

        /// <summary>
        /// Public API to expose method to check the instrument type.
        /// </summary>
        /// <returns>Serialized list of instrument types</returns>
        public string getInstrumentTypes() => Newtonsoft.Json.JsonConvert.SerializeObject(new
        { isRheo = InstrumentHelper.IsRheology
        , isThermal = InstrumentHelper.IsThermal
        , isDSC25P = InstrumentHelper.IsDSC25P
        , isX3 = InstrumentHelper.IsX3
        , isDSC = InstrumentHelper.IsDSC
        , isTGA = InstrumentHelper.IsTGA
        , isAres = InstrumentHelper.IsAres
        , isAresG2 = InstrumentHelper.IsAresG2
        , isAresRDA = InstrumentHelper.IsAresRDA
        });

        /// <summary>
        /// Returns the model JSON both through the out parameter and as the p field of a JSON pair
        /// whose a field is always empty.
        /// </summary>
        public string buildAnalysisModel(string model_name, out string jsonStr) {
            // The as cast turns a result of another type into null, which yields empty JSON.
            var analysisScript = AnalysisModelJsonFactory.BuildAnalysisModel(model_name) as ScriptModelInterface;
            if (analysisScript == null) {
                jsonStr = string.Empty;
            }
            else {
                var analysisModelJson = new AnalysisModelJson(analysisScript);
                jsonStr = analysisModelJson.ToJson();
            }
            var jsonPair = new { a = string.Empty, p = jsonStr };
            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(jsonPair);
        }

        public bool isThermal { get => InstrumentHelper.IsThermal; }

        public bool isAresG2 { get => InstrumentHelper.IsAresG2; }

        public bool isAresRDA { get => InstrumentHelper.IsAresRDA; }

        /// <summary>
        /// Shared implementation for the two public parameter lookups; allowInvisible is their only
        /// difference.
        /// </summary>
        private static string GetAnalysisLibraryModelParameters(string modelName, bool allowInvisible) {
            var analysisParameters = SciptAnalysisInterface.GetAnalysisParameterDictionary(modelName, allowInvisible);

            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(analysisParameters);
        }

        /// <summary>
        /// Converts the step's override constants into a map from each constant's text to a
        /// resource label, using zero-based step indexing.
        /// </summary>
        private static Dictionary<string, string> BuildOverrideDict(string procFileName, int stepIndex) {
            var overrideList = CommonComponents.PyThunk.Instrument.RheologyProcedure.ProcStepOverride.GetProcedureOverride(procFileName, stepIndex - 1);
            var overrideDict = new Dictionary<string, string>();
            foreach(var overrideConstant in overrideList) {
                var idAsString = overrideConstant.ToString();
                // Looks up ProcOverrideId_ followed by the constant's text, e.g. a constant
                // rendering as X uses ProcOverrideId_X, and falls back to the Missing label when
                // no such resource exists.
                var value = Common.VisualMethodBuilder.Properties.Resources.ResourceManager.GetString($"ProcOverrideId_{idAsString}") ?? Common.VisualMethodBuilder.Properties.Resources.ProcOverrideId_Missing;
                // Add throws on a repeated constant, which getProcedureOverrideParameters catches
                // and turns into an empty string.
                overrideDict.Add(idAsString, value);
            }
            return overrideDict;
        }

        /// <summary>
        /// Save-dialog counterpart of getFilePath, used by createFile; it does not convert the
        /// incoming path and returns an empty string unless OK is pressed.
        /// </summary>
        private static string saveFilePath(string startingPath = null, string fileTypes = null) {
            return MainApp.App.InvokeForUI(
                () => {
                    using (var me = Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(new SaveFileDialog())) {
                        var (dialogResult, fileName) = me.ShowDialog((SaveFileDialog frm) => {
                            frm.InitialDirectory = startingPath;
                            frm.Filter = fileTypes;
                            frm.RestoreDirectory = true;
                        },
                          (res, dlg) => dlg.FileName,
                            () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_VisualMethodBuilder_ModalDialogDefaultResultProvider>().Common_VisualMethodBuilder_ApiLibrary_GetSaveFilePath());

                        if (dialogResult == DialogResult.OK)
                            return fileName.Replace('\\', '/');
                        else
                            return string.Empty;
                    }
                }
            );
        }

        /// <summary>
        /// Maps each supported geometry type's name to its description.
        /// </summary>
        public string getGeometryTypeList() {
            var result = ((CommonComponents.ResultsHandler.InstrumentGeneral.IGeometryApp)(MainApp.App)).GeometryManager?
                .GetAvailableGeometries( CommonComponents.ResultsHandler.InstrumentGeneral.GeometryListType.Supported)
                .Aggregate(default(Dictionary<string, string>), (dict, g) => { dict ??= new Dictionary<string, string>(); dict.Add(g.Type.ToString(), g.Description); return dict; });
            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(result);
        }

        /// <summary>
        /// An unparseable geometry type yields null, which serializes as null.
        /// </summary>
        public string getGeometryParameters(string geometryType) {
            var result =
                Enum.TryParse<CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType>(geometryType, out var geometryTypeEnum)
                ? (((CommonComponents.ResultsHandler.InstrumentGeneral.IGeometryApp)(MainApp.App)).GeometryManager?
                    .GetAvailableGeometryParameters(geometryTypeEnum, Common.RenmeDor.ParameterInformationExportMode.ExportName, Common.General.DataExport.EmptyDataExportFieldByScalarIdByBucketIdContainer.Instance)
                    .Aggregate(default(Dictionary<string, string>), AddParameterInformationToDictionaryIfNecessary))
                : default;
            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(result);
        }

        /// <summary>
        /// Same shape as getGeometryParameters but limited to numeric dimension parameters.
        /// </summary>
        public string getGeometryDimensionParameters(string geometryType) {
            var result =
                Enum.TryParse<CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType>(geometryType, out var geometryTypeEnum)
                ? (((CommonComponents.ResultsHandler.InstrumentGeneral.IGeometryApp)(MainApp.App)).GeometryManager?
                    .GetAvailableNumericGeometryDimensionParameters(geometryTypeEnum, Common.RenmeDor.ParameterInformationExportMode.ExportName)
                    .Aggregate(default(Dictionary<string, string>), AddParameterInformationToDictionaryIfNecessary))
                : default;
            var serializer = new JavaScriptSerializer();
            return serializer.Serialize(result);
        }

        /// <summary>
        /// Aggregate step that skips parameters with an empty Guid Id and creates the map lazily,
        /// so a sequence with no valid Ids leaves it null.
        /// </summary>
        private static Dictionary<string, string> AddParameterInformationToDictionaryIfNecessary(Dictionary<string, string> dict, Utils.ParameterInformation parameterInformation)
            {
            if (parameterInformation.Id != Guid.Empty) {
                dict ??= new Dictionary<string, string>();
                // The indexer overwrites, so a repeated Id keeps the last name seen instead of
                // throwing.
                dict[parameterInformation.Id.ToString()] = parameterInformation.Name;
            }
            return dict;
        }


    }
}
