/*
 * Connects the main application object to experiment creation, procedure-file loading, user
 * settings, unit overrides and PDF printing. CreateBlankNotRunExperiment first closes existing
 * experiments through TryCloseNotRunExperimentsForRestReplace, then builds and registers a new
 * ResultsDoc. If creation fails, TryHealBlankNotRunExperimentAfterFailedCreate tries to put a
 * blank experiment back. Failures are reported through errorCode/errorMessage/canForce out values,
 * not through exceptions. The procedure methods share ExpandProcedureFileName to turn bare names
 * into full paths. The settings and experiment code depend on the _instrument, ResultsManager and
 * _userSettingsDirectory members.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Drawing.Printing;
using Trios.Analysis;
using CalroVex.Utils;
using CalroVex.Common.Analysis;
using CalroVex.CommonComponents.Analysis;
using System.Security.Principal;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.UI;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TriosScripting;
using CalroVex.RibbonSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using IPdfPrinter = CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPdfPrinter;
using CalroVex.VelroLio.Controls.GenericPropertyView;
using System.Linq.Expressions;
using Trios.Dialogs;
using CalroVex.Common.RenmeDor.PyThunk;
using Trios.PyThunkHelpers;
using Trios.DocumentManagers;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.Guardian;
using CalroVex.Common.Variables;
using CalroVex.Common.PublicInterfaces;
using System.Threading;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;
using CalroVex.Common.JsonExport;
using CalroVex.CommonComponents.ApplicationSupport;

namespace Trios
{
    // ReSharper disable once InconsistentNaming
    public partial class EuphylliaAppWrap :
        IScriptApp, IMainApp,
        // ReSharper disable once InconsistentNaming
        IGeometryApp, IHasInstrument,
        IStatusBarHost, IRibbonHost,
        IVariablesApp, IDocViewApp,
        ICmdConsumerExtended, IOptionsHost, IKeyedOptionsApp, IKeyedOptionsFromMfgProvider,
        IToolWindowProvider, IAppInstruments, IAppAutomation, IHasPyThunkInterfaceFactory, IGuardianLicensing, IGuardianUserResolver, INotifyPropertyChanged, IPerformBatchOnDoc, IGuardianImportSupport, ISupportUnitPrefOverrides,
        IPdfPrinter,
        IDscRestApiVerificationHost,
        ITmaRestApiVerificationHost,
        ITgaRestApiVerificationHost,
        ISdtRestApiVerificationHost,
        IHrRestApiVerificationHost,
        IDmaRestApiVerificationHost,
        IRestApiTriJsonExportHost,
        IRestApiLicenseContext
    {
        #region Methods to actually tie in aspects of the TIS model

        /// <summary>
        /// Maps command names to key combinations; EditDelete is the only entry without the Control
        /// modifier.
        /// </summary>
        private static readonly MenuShortcut[] Shortcuts = new []
        {
            new MenuShortcut("FileOpen", Keys.O | Keys.Control),
            new MenuShortcut("FileSave", Keys.S | Keys.Control),
            new MenuShortcut("FileNewExperiment", Keys.N | Keys.Control),
            new MenuShortcut("FilePrint", Keys.P | Keys.Control),
            new MenuShortcut("EditCopy", Keys.C | Keys.Control),
            new MenuShortcut("EditCut", Keys.X | Keys.Control),
            new MenuShortcut("EditPaste", Keys.V | Keys.Control),
            new MenuShortcut("EditDelete", Keys.Delete),
            new MenuShortcut("EditUndo", Keys.Z | Keys.Control),
            new MenuShortcut("EditRedo", Keys.Y | Keys.Control)
        };

        /// <summary>
        /// Static, so a single set of startup parameters is shared, created when the type is
        /// initialized.
        /// </summary>
        private static StartupParameters _startupParameters = new StartupParameters();

        /// <summary>
        /// ExecutionAndPublication makes only one instance get built, even when several threads
        /// read Value for the first time at once; the constructor runs on that first read.
        /// </summary>
        private static readonly Lazy<EuphylliaAppWrap> LocalInstance =
            new Lazy<EuphylliaAppWrap>(() => new EuphylliaAppWrap(), LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Returns the new experiment's results, or null with errorCode and errorMessage set.
        /// canForce is true only when a not-run experiment with unsaved changes blocked the
        /// request, which tells the caller that a retry with forceReplaceDirty true can get past
        /// that check.
        /// </summary>
        public IResultsFile CreateBlankNotRunExperiment(
            string displayName,
            bool forceReplaceDirty,
            out string errorCode,
            out string errorMessage,
            out bool canForce)
        {
            errorCode = null;
            errorMessage = null;
            canForce = false;

            // A missing instrument and an instrument that cannot create experiments both give the
            // same INTERNAL_ERROR code.
            if (_instrument is null || !_instrument.CanCreateExperiments)
            {
                errorCode = "INTERNAL_ERROR";
                errorMessage = "Creating experiments is not supported.";
                return null;
            }

            // Begin is paired with End in the finally block, so suppression ends on every exit
            // path, including the early return and the catch.
            ResultsManager?.BeginSuppressExperimentAutoCreate();
            var createdOk = false;
            try
            {
                // Remove existing not-run experiments before adding the blank.
                if (!TryCloseNotRunExperimentsForRestReplace(forceReplaceDirty, out errorCode, out errorMessage, out canForce))
                    return null;

                // Set only after the old experiments are closed; an exception before this point
                // skips the heal step, so nothing new is created for a failure that happened while
                // closing.
                createdOk = true;

                var resultsDoc = new ResultsDoc(_instrument.InstrumentType);
                resultsDoc.CreateExperiment();
                ConnectActiveGeometry(resultsDoc);

                // The name is applied only when displayName has non-whitespace content and the
                // results expose a Procedure; it is trimmed, so "  Run A " becomes "Run A".
                if (!string.IsNullOrWhiteSpace(displayName)
                    && ((IHasProcedure)resultsDoc.Results)?.Procedure != null)
                    ((IHasProcedure)resultsDoc.Results).Procedure.Name = displayName.Trim();

                // The document is fully connected to its geometry before it is completed and
                // returned.
                CompleteNewResultsDocumentCreate(resultsDoc);
                return resultsDoc.Results;
            }
            catch (Exception)
            {
                if (createdOk)
                    TryHealBlankNotRunExperimentAfterFailedCreate();

                // Every exception becomes the same generic code and message, and canForce is reset
                // even if the close step had set it.
                errorCode = "INTERNAL_ERROR";
                errorMessage = "Failed to create experiment.";
                canForce = false;
                return null;
            }
            finally
            {
                ResultsManager?.EndSuppressExperimentAutoCreate();
            }
        }

        /// <summary>
        /// CompleteNewResultsDocumentCreate can fail after the not-run experiment was closed.
        /// Create a fresh blank experiment if no not-run experiment is present.
        /// </summary>
        private void TryHealBlankNotRunExperimentAfterFailedCreate()
        {
            // Does nothing when there is no manager or instrument, or when the instrument cannot
            // create experiments.
            if (ResultsManager is null || _instrument is null || !_instrument.CanCreateExperiments)
                return;

            // Returns early if a not-run experiment already exists, so healing never adds a second
            // one.
            if (ResultsManager.GetNotRunExperiment() != null)
                return;

            // Exceptions are swallowed because the caller is already returning an error; a failed
            // heal just leaves no not-run experiment.
            try
            {
                var resultsDoc = new ResultsDoc(_instrument.InstrumentType);
                resultsDoc.CreateExperiment();
                ConnectActiveGeometry(resultsDoc);
                CompleteNewResultsDocumentCreate(resultsDoc);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the not-run experiment and any other experiment documents.
        /// </summary>
        private bool TryCloseNotRunExperimentsForRestReplace(
            bool forceReplaceDirty,
            out string errorCode,
            out string errorMessage,
            out bool canForce)
        {
            // Outputs start in their success state; only the failure branches overwrite them.
            errorCode = null;
            errorMessage = null;
            canForce = false;

            // With no results manager there is nothing to close, which counts as success.
            if (ResultsManager is null)
                return true;

            var notRunExperiment = ResultsManager.GetNotRunExperiment();
            // This check runs before anything is closed, so a refusal without force leaves every
            // document open.
            if (notRunExperiment != null && notRunExperiment.Dirty && !forceReplaceDirty)
            {
                errorCode = "STATE_TRANSITION_NOT_ALLOWED";
                errorMessage = "Existing not-run experiment has unsaved changes; retry with force=true to replace it.";
                canForce = true;
                return false;
            }

            // Each pass closes the current not-run experiment and asks again, since another may
            // take its place; it stops when none is left or after 32 passes, and then continues to
            // the document sweep either way.
            for (var attempts = 0; attempts < 32; attempts++)
            {
                var notRun = ResultsManager.GetNotRunExperiment();
                if (notRun is null)
                    break;

                // Checked again on every pass because a not-run experiment that shows up after the
                // first close can have unsaved changes too.
                if (notRun.Dirty)
                {
                    if (!forceReplaceDirty)
                    {
                        errorCode = "STATE_TRANSITION_NOT_ALLOWED";
                        errorMessage = "Existing not-run experiment has unsaved changes; retry with force=true to replace it.";
                        canForce = true;
                        return false;
                    }
                    // With force, Dirty is cleared before closing, so the unsaved changes are
                    // dropped.
                    notRun.Dirty = false;
                }

                ResultsManager.CloseDocument(notRun);
                // If the same object is still reported after CloseDocument, the close had no
                // effect; the method fails here, not on later passes with the same result.
                if (ReferenceEquals(ResultsManager.GetNotRunExperiment(), notRun))
                {
                    errorCode = "INTERNAL_ERROR";
                    errorMessage = "Failed to close the existing not-run experiment.";
                    canForce = false;
                    return false;
                }
            }

            // ToList takes a snapshot so that closing documents does not change the sequence being
            // enumerated.
            foreach (var doc in ResultsManager.GetDocuments().ToList())
            {
                // Only experiment ResultsDocs are closed; other documents stay open.
                if (!(doc is ResultsDoc rd) || !rd.IsExperimentDoc)
                    continue;

                // Remaining experiment documents are marked clean and closed whether or not
                // forceReplaceDirty is set; only not-run experiments are checked for unsaved
                // changes.
                rd.Dirty = false;
                ResultsManager.CloseDocument(rd);
            }

            return true;
        }

        private string ErrorFileName { get; set; }
        private bool IsAutomationSuspended { get; set; }
        private bool AutomationParseFailed { get; set; }

        #region Run triggers

        private string ExportType { get; set; }
        private string AutomationAnalysisType { get; set; }

        #endregion

        #endregion

        #region Document Load

        /// <summary>
        /// Validates the procedure file referenced by fileName.
        /// Returns the result of the procedure document validation if the file exists, or an error message string otherwise.
        /// Relative paths (directory portion empty) are expanded via ExpandProcedureFileName.
        /// </summary>
        public string ValidateProcedureFileName(string fileName)
        {
            try
            {
                // A null fileName throws NullReferenceException here, which the ArgumentException
                // handler does not catch.
                fileName = fileName.Trim();
                if (!string.IsNullOrEmpty(fileName))
                {
                    var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
                    if (fileNameWithoutExtension != null)
                    {
                        var fullName = ExpandProcedureFileName(fileName, fileNameWithoutExtension);
                        // The existence check uses the expanded path, while the message for a
                        // missing file shows both the name as given and the expanded path.
                        if (File.Exists(fullName))
                        {
                            return ResultsDoc.ValidateProcedureDocument(fullName);
                        }
                        else
                        {
                            return string.Format(Properties.Resources.CommandLineProcedureFileNotExist, fileName, fullName);
                        }
                    }
                    else
                    {
                        return string.Format(Properties.Resources.CommandLineProcedureFileNameEmpty, fileName);
                    }
                }
                else
                {
                    return string.Format(Properties.Resources.CommandLineProcedureFileNameEmpty, fileName);
                }
            }
            catch (ArgumentException)
            {
                return string.Format(Properties.Resources.CommandLineProcedureFileNameInvalid, fileName);
            }
        }

        /// <summary>
        /// Follows the same steps as ValidateProcedureFileName but loads the file into resultsDoc
        /// and returns the loader's string or an error message.
        /// </summary>
        public string LoadProcedureDocument(string fileName, IResultsDoc resultsDoc)
        {
            string result = string.Empty;
            try
            {
                fileName = fileName.Trim();
                if (!string.IsNullOrEmpty(fileName))
                {
                    var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
                    if (fileNameWithoutExtension != null)
                    {
                        var fullName = ExpandProcedureFileName(fileName, fileNameWithoutExtension);

                        if (File.Exists(fullName))
                        {
                            // If the file exists but resultsDoc is not a ResultsDoc, nothing is
                            // loaded and the empty string is returned.
                            if (resultsDoc is ResultsDoc rd)
                            {
                                result = rd.LoadProcedureDocument(fullName);
                            }
                        }
                        else
                        {
                            result = string.Format(Properties.Resources.CommandLineProcedureFileNotExist, fileName, fullName);
                        }
                    }
                    else
                    {
                        result = string.Format(Properties.Resources.CommandLineProcedureFileNameEmpty, fileName);
                    }
                }
                else
                {
                    result = string.Format(Properties.Resources.CommandLineProcedureFileNameEmpty, fileName);
                }
            }
            catch (ArgumentException)
            {
                result = string.Format(Properties.Resources.CommandLineProcedureFileNameInvalid, fileName);
            }

            return result;
        }

        /// <summary>
        /// Builds a full procedure path from a name. Example: "MyProc" with ProcedureDirectory
        /// "C:\Procs" has no directory and no extension, so it becomes C:\Procs\MyProc with the
        /// default procedure extension. "X\MyProc.abc" keeps both its directory and its extension.
        /// </summary>
        private string ExpandProcedureFileName(string fileName, string fileNameWithoutExtension)
        {
            var directory = Path.GetDirectoryName(fileName);

            string retDirectory;
            if (string.IsNullOrEmpty(directory))
            {
                // Order for bare names: ProcedureDirectory first, then the saved Procedures
                // directory preference, then the user's Personal folder as the preference default.
                var key = PreferencesText.Procedures;
                retDirectory = ProcedureDirectory;
                if (string.IsNullOrEmpty(retDirectory))
                {
                    retDirectory = (string)MainApp.App.Prefs.GetUserSetting(key, PreferencesText.Directory,
                        Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                }
            }
            else
            {
                retDirectory = directory;
            }

            var extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
            {
                extension = CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport.ProcedureDocBase.DefaultExtension;
            }

            // The name is combined without its extension and the extension is set afterward, so
            // the final path has one extension.
            var retFileName = Path.Combine(retDirectory, fileNameWithoutExtension);
            retFileName = Path.ChangeExtension(retFileName, extension);
            return retFileName;
        }

        #endregion

        #region Ribbon System

        public void AddStatusBarItems()
        {
            AnalysisUIManager.Instance.AddStatusBarItems();
        }

        #endregion

        #region User Settings

        /// <summary>
        /// A non-empty _userSettingsDirectory always wins. Otherwise, if UserDirectory is set, the
        /// path is UserDirectory\&lt;instrument type&gt;\Settings; a null instrument uses the name
        /// of default(InstrumentType). When both are empty, the empty override value is returned as
        /// it is.
        /// </summary>
        public string GetUserSettingsDirectory(IInstrument instrument)
        {
            string userSettingsDir;
            if (string.IsNullOrEmpty(_userSettingsDirectory) && !string.IsNullOrEmpty(Instance.UserDirectory))
            {
                userSettingsDir = Path.Combine(Instance.UserDirectory,
                    (instrument != null ? instrument.InstrumentTypeName : default(InstrumentType).ToString()) + "\\Settings");
            }
            else
            {
                userSettingsDir = _userSettingsDirectory;
            }

            // The directory is created on demand, so callers can write into the returned path
            // right away; empty results skip creation.
            if (!string.IsNullOrEmpty(userSettingsDir) && !Directory.Exists(userSettingsDir))
            {
                Directory.CreateDirectory(userSettingsDir);
            }

            return userSettingsDir;
        }

        /// <summary>
        /// Uses the same rule as the IInstrument overload, but the caller supplies the instrument
        /// type name directly.
        /// </summary>
        public string GetUserSettingsDirectory(string instrumentTypeName)
        {
            string userSettingsDir;
            if (string.IsNullOrEmpty(_userSettingsDirectory) && !string.IsNullOrEmpty(Instance.UserDirectory))
            {
                userSettingsDir = Path.Combine(Instance.UserDirectory, instrumentTypeName + "\\Settings");
            }
            else
            {
                userSettingsDir = _userSettingsDirectory;
            }

            if (!string.IsNullOrEmpty(userSettingsDir) && !Directory.Exists(userSettingsDir))
            {
                Directory.CreateDirectory(userSettingsDir);
            }

            return userSettingsDir;
        }

        /// <summary>
        /// Applies user upgrade settings (if required)
        /// </summary>
        private void UpgradeUserSettings()
        {
            try
            {
                // Upgrade moves earlier saved settings into the current store; the flag is then
                // cleared and saved so this runs once, not at every start.
                if (Properties.Settings.Default.UpgradeRequired)
                {
                    Properties.Settings.Default.Upgrade();
                    Properties.Settings.Default.UpgradeRequired = false;
                    Properties.Settings.Default.Save();
                }
            }
            catch (Exception e)
            {
                // A failed upgrade is reported without a dialog and startup continues.
                NotifyNoDialog(NotificationLevel.Medium, 12507,
                    Properties.Resources.NotifyFailedUpgradeUserSettings, e, false);
            }
        }
        #endregion

        #region Analysis Types Handling

        /// <summary>
        /// Method to set the user's selection of analysis model to null
        /// </summary>
        public void ClearSelectedAnalysisModel()
        {
            _theForm.ClearSelectedAnalysisModel();
        }

        #endregion

        public bool IsAutomationContext { get; set; }

        public IScriptHandler ScriptHandler => scriptHandler;

        public void AddDefaultVariables(IPythonScriptHost pythonHost)
        {
        }

        /// <summary>
        /// Builds a python scripting variable dictionary.
        /// </summary>
        public Dictionary<string, object> BuildVariableDictionary(Dictionary<string, object> additionalVariables)
        {
            Dictionary<string, object> varDict = new Dictionary<string, object>();

            return varDict;
        }

        public IAutoPilotSettings AutoPilotSettings => CalroVex.CommonComponents.UI.AutoPilotSettings.Instance();

        public AppType AppType => default(AppType);

        /// <summary>
        /// Created on first access and reused afterward.
        /// </summary>
        public IPyThunkInterfaceFactory PyThunkInterfaceFactory
        {
            get
            {
                if (_pyThunkInterfaceFactory is null)
                    _pyThunkInterfaceFactory = new PyThunkInterfaceFactory();

                return _pyThunkInterfaceFactory;
            }
        }

        /// <summary>
        /// An override list from the active document takes precedence; if it is null or empty, the
        /// instrument's list is used. The result is never null: with no overrides from either
        /// source, an empty list is returned.
        /// </summary>
        public List<ConverterOverride> GetUnitsPrefOverride()
        {
            List<ConverterOverride> retList = null;

            if (ActiveDoc is ISupportUnitPrefOverrides supportDoc)
            {
                retList = supportDoc.GetUnitsPrefOverride();
            }

            if (retList is null || retList.Count == 0)
            {
                if (Instrument is ISupportUnitPrefOverrides supportInstrument)
                {
                    retList = supportInstrument.GetUnitsPrefOverride();
                }
            }

            if (retList is null)
            {
                retList = new List<ConverterOverride>();
            }

            return retList;
        }

        #region IPdfPrinter interface members
        /// <summary>
        /// Both overloads pass straight through to PrintingHelper and return its result.
        /// </summary>
        public bool PrintToPDF(
            string fileName,
            CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPrintableView viewToPrint,
            PrintDocument documentToPrint = null)
        {
            return PrintingHelper.PrintToPDF(fileName, viewToPrint, documentToPrint);
        }

        /// <summary>
        /// printStage and errorMessage come from PrintingHelper and describe how far printing got
        /// and why it stopped.
        /// </summary>
        public bool PrintToPDF(
            string fileName,
            FixedDocument documentToPrint,
            out CalroVex.Common.PublicInterfaces.Utils.NovaPdfPrintStage printStage,
            out string errorMessage)
        {
            return PrintingHelper.PrintToPDF(fileName, documentToPrint, out printStage, out errorMessage);
        }
        #endregion IPdfPrinter implement

        #region Nested types

        private delegate void AddGraphViewCallback(IAppDoc document, List<Guid> zoneIds, IGraphAxisDefaultsCollection axisSettings);

        private delegate void ControlStartDelegate();

        /// <summary>
        /// Explicit values fix each outcome's number, with Disabled as 0 so an uninitialized value
        /// reads as Disabled.
        /// </summary>
        private enum EndRunJsonExportOutcome
        {
            Disabled = 0,
            Succeeded = 1,
            SaveFailed = 2,
            ExportFailed = 3,
            ExportInProgress = 4,
            NotSupported = 5
        }

        private delegate void HideToolWindowDelegate(string key);

        private delegate void ProcessNewOnlineResultsCallback(IResultsFile resultsFile, ResultsDocDefaultViewType defaultViewType, bool useResultsFileName, bool doPromptSaveFile, bool dontAddToResultsManager, bool reconsileViews);

        private delegate void RunStateChanged(RunState oldRunState, RunState newRunState, object runStateEventArgsInstrumentSpecificData);

        private delegate void SetFocusToRibbonDelegate();

        private delegate void ShowToolWindowDelegate(string key);

        private delegate void ToggleToolWindowViewStateDelegate(string key);

        #endregion
    }
}
