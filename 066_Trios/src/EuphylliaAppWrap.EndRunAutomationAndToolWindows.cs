/*
 * Runs the end-of-run steps for a results document and manages the docked tool windows of this
 * partial application class. When the app is automated and the last run succeeded, it exports to
 * XML if asked, writes one status line for the JSON export outcome, and runs the listed analyses
 * on every zone into one XML file; LIMS export is a separate static step. Tool windows are built
 * on demand by registered providers, found by key through the dock manager, and shown, hidden or
 * toggled on the UI thread through the invoke helpers, which do nothing while the main form is
 * missing or has no controls. Layouts load from the per-user file or the installed default, then
 * loaded windows are refilled by their providers and the rest closed. The real-time and results
 * panels have their sizes saved to user settings when hidden and read back when added.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using System.Security.Principal;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using Trios.ToolWindows;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TriosScripting;
using CalroVex.CommonComponents.UI;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.RibbonSupport;

using Trios.BatchProcessing;
using Trios.DocumentManagers;


using System.Windows.Threading;
using System.Xml;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.TriosPythonScripting;
using Trios.LimsExport;

using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using NotificationLevel = CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel;

namespace Trios
{
    public partial class EuphylliaAppWrap :
        IScriptApp,
        IMainApp,
        INotifyable2,
        IToolWindowHost,
        IXAMLSupportApp,
        ICommandRouter,
        IGeometryApp,
        IHasInstrument,
        IStatusBarHost,
        IRibbonHost,
        IVariablesApp,
        IDocViewApp,
        ICmdConsumerExtended,
        ICmdConsumer,
        IOptionsHost,
        IKeyedOptionsApp,
        IKeyedOptionsFromMfgProvider,
        IToolWindowProvider,
        IAppInstruments,
        IAppAutomation,
        IHasPyThunkInterfaceFactory,
        IGuardianLicensing,
        IGuardianUserResolver,
        INotifyPropertyChanged,
        IPerformBatchOnDoc,
        IGuardianImportSupport,
        ISupportUnitPrefOverrides,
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
        #region Methods
        // AKA - METHODS
        public static void PerformEndRunLimsExportIfApplicable(
            IResultsDoc document,
            IDocumentManager documentManager,
            IPreferences? preferences)
        {

            // The settings come from the given preferences, which may be null; what Load does with
            // a null value is left to it.
            var profile = LimsExportSettings.Load(preferences);

            // The second item of the loaded settings tuple gates the export; when it is false
            // nothing is saved or queued.
            if (profile.Item2)
            {
                ResultsDocLimsExport.SaveIfNecessaryAndExportToLimsQueue(document, documentManager, true);
            }
        }

        /// <summary>
        /// Runs only while the app is automated, and only acts on the document when the instrument
        /// exposes automation state and reports that its last run succeeded. The order is XML
        /// export, then the status line to the error file, then the optional analyses file.
        /// </summary>
        private void PerformEndRunAutomationIfApplicable(IResultsDoc document, EndRunJsonExportOutcome endRunJsonExportOutcome)
        {
            // Are we automated?
            if (IsAutomated)
            {
                // Get the state of the last run.
                var automationInterface = Instrument as IInstrumentAutomation;

                // An instrument that does not implement the automation interface skips all exports
                // and analyses, but the suspension flag at the end is still cleared.
                if (automationInterface is not null)
                {
                    // A failed run writes nothing to the error file here and produces no analysis
                    // file.
                    if (automationInterface.LastRunSucceeded)
                    {
                        // Automatically export?
                        if (!string.IsNullOrEmpty(ExportType))
                        {
                            // The comparison ignores case, so "xml" or "Xml" also triggers the
                            // export; any other non-empty value is ignored.
                            if (string.Compare(ExportType, "XML", true, CultureInfo.InvariantCulture) == 0)
                            {
                                ResultsManager.ExportAllZonesToXml(document as ResultsDoc, false, true, string.Empty, true);
                            }
                        }

                        // When JSON saving at end of run is on, the status line reflects how the
                        // JSON export went; otherwise a plain "OK" is written.
                        if (_documentsManager.DoSaveFileAsJsonAtEndOfRun)
                        {
                            switch (endRunJsonExportOutcome)
                            {
                                // A format without JSON support counts as success, so it writes
                                // the same "OK" line as a finished export.
                                case EndRunJsonExportOutcome.Succeeded:
                                case EndRunJsonExportOutcome.NotSupported:
                                    StoreToErrorFile("OK", false);
                                    break;

                                // Each failure outcome writes its own message naming the document,
                                // and passes true as the second argument, where the success cases
                                // pass false.
                                case EndRunJsonExportOutcome.SaveFailed:
                                    StoreToErrorFile(
                                        string.Format(
                                            CultureInfo.InvariantCulture,
                                            "Failed to save results file before JSON export for {0}",
                                            document.FileName),
                                        true);
                                    break;

                                case EndRunJsonExportOutcome.ExportFailed:
                                    StoreToErrorFile(
                                        string.Format(CultureInfo.InvariantCulture, "JSON export failed for {0}", document.FileName),
                                        true);
                                    break;

                                case EndRunJsonExportOutcome.ExportInProgress:
                                    StoreToErrorFile(
                                        string.Format(
                                            CultureInfo.InvariantCulture,
                                            "JSON export could not start because another export is in progress for {0}",
                                            document.FileName),
                                        true);
                                    break;
                            }
                        }

                        else
                        {
                            // Write success to the log file - try and not break the current file handling.
                            StoreToErrorFile("OK", false);
                        }

                        // The analysis setting is a list of analysis type names; an empty or null
                        // value skips the analysis step and writes no analysis file.
                        if (!string.IsNullOrEmpty(AutomationAnalysisType))
                        {
                            // For example, "A#B" gives the two names "A" and "B"; an empty piece,
                            // as from "A##B", is looked up like any other name.
                            var analysisClasses = AutomationAnalysisType.Split('#');

                            var analysisTypeIds = new List<Guid>();

                            foreach (var analysisClass in analysisClasses)
                            {
                                // Names with no matching definition are dropped without any
                                // message, so a list where no name matches still produces a file
                                // with an empty root.
                                var definition = AnalysisManager.Instance.GetDefinitionByTypeName(analysisClass);

                                if (definition is not null)
                                {
                                    analysisTypeIds.Add(definition.TypeId);
                                }
                            }

                            // Create the root XML document
                            var xmlDoc = new XmlDocument();

                            // XML version and encoding
                            var declaration = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                            // The declaration must be appended before the root element so the
                            // saved file begins with it.
                            xmlDoc.AppendChild(declaration);

                            // XML root to hold everything
                            var root = xmlDoc.CreateElement("analyses");
                            // Every successful analysis result from every zone is appended under
                            // this single root.
                            xmlDoc.AppendChild(root);

                            // Process all zones.
                            for (var zoneIndex = 0; zoneIndex < document.Results.Count; zoneIndex++)
                            {
                                // Zones run in outer order and analyses in inner order, so for two
                                // zones and two analyses the results appear as zone 1 A, zone 1 B,
                                // zone 2 A, zone 2 B.
                                var zone = document.Results[zoneIndex];

                                for (var analysisIndex = 0; analysisIndex < analysisTypeIds.Count; analysisIndex++)
                                {
                                    var analysisTypeId = analysisTypeIds[analysisIndex];

                                    // Reject zero entries - these are badly formed settings.
                                    if (analysisTypeId != Guid.Empty)
                                    {
                                        // A null model for an id skips that analysis for this zone
                                        // without writing any error line.
                                        var analysisModel = AnalysisManager.Instance.Create(analysisTypeId);

                                        if (analysisModel is not null)
                                        {
                                            // Only the first required input variable of the model
                                            // is passed as the input, with no view, the zone, the
                                            // document file name and the zone name.
                                            var success = analysisModel.SetInputData(
                                                view: null,
                                                zone: zone,
                                                document.FileName,
                                                zone.Name,
                                                analysisModel.RequiredInputVariables()[0]);

                                            if (success)
                                            {
                                                // Synchronous start means the termination reason is
                                                // final when it is read on the next line.
                                                analysisModel.Start(AnalysisModelThreading.Synchronous);

                                                // Failure and bad input both write an error line
                                                // with the model's termination text and leave no
                                                // element in the file; every other termination
                                                // reason appends the step's XML.
                                                if (analysisModel.TerminationReason == AnalysisStepTerminationReason.Failure ||
                                                    analysisModel.TerminationReason == AnalysisStepTerminationReason.BadInput)
                                                {
                                                    StoreToErrorFile(
                                                        string.Format(
                                                            "Analysis: failed to complete analysis for {0}, {1}, {2}: {3}",
                                                            document.FileName, zone.Name, analysisModel.Description,
                                                            analysisModel.TerminationReasonText),
                                                        true);
                                                }
                                                else
                                                {
                                                    // Append directly to the root
                                                    analysisModel.Step.AppendToXmlDocument(xmlDoc, root);
                                                }
                                            }
                                            else
                                            {
                                                StoreToErrorFile(string.Format("Analysis: failed to initialize data for {0}, {1}, {2}", document.FileName,
                                                    zone.Name, analysisModel.Description), true);
                                            }
                                        }
                                    }
                                }
                            }

                            // Write to the XML file.
                            var targetAnalyzeFile = $"{Path.GetDirectoryName(document.FileName)}\\" +
                                                    $"{Path.GetFileNameWithoutExtension(document.FileName)} - analysis.xml";

                            // The file goes next to the results document: a document Run1.tri in
                            // folder F is written as F\Run1 - analysis.xml, replacing any file of
                            // that name.
                            xmlDoc.Save(targetAnalyzeFile);
                        }
                    }
                }

                // Cleared whenever the app is automated, whatever the run outcome or whether the
                // instrument supports automation.
                IsAutomationSuspended = false;
            }
        }


        /// <summary>
        /// Applies the batch settings to the document with true as the second argument and returns
        /// true without checking any result.
        /// </summary>
        public bool ApplyBatchSelectionsToDoc(IResultsDoc doc)
        {
            // Apply method to doc - broadcast on instrument model interface.
            InstrumentEOTBatching.ApplyBatching(doc, true);

            // No checks.
            return true;
        }

        /// <summary>
        /// Blocks closing only for the active document, and only when the active view is a document
        /// tab and either that tab or the shared modal form helper reports a modal form shown;
        /// every other case allows the close.
        /// </summary>
        public bool AllowDocumentClose(ResultsDoc document)
        {
            var retVal = true;

            if (document == ActiveDoc)
            {
                if (ActiveView is IDocTab view)
                {
                    if (view.IsModalFormShown)
                    {
                        retVal = false;
                    }
                    else if (_modalFormHelper.IsModalFormShown)
                    {
                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Get the Visual Method Builder Control.
        /// </summary>
        public VisualMethodBuilderCtrl VisualMethodBuilderPanel
        {
            get
            {
                // The control is created lazily and recreated after disposal, so callers always
                // get a live instance from this getter.
                if (_visualMethodBuilderControl is null || _visualMethodBuilderControl.IsDisposed)
                {
                    _visualMethodBuilderControl = new VisualMethodBuilderCtrl();
                    // The handler clears the field when the control is disposed, so the next get
                    // builds a fresh control instead of returning a disposed one.
                    _visualMethodBuilderControl.Disposed += _visualMethodBuilderControl_Disposed;
                }

                return _visualMethodBuilderControl;
            }
        }

        public Trios.ToolWindows.CameraPanel CameraPanelControl
        {
            get
            {
                // Same lazy pattern as the method builder: a null or disposed panel is replaced,
                // and the disposed handler clears the field.
                if (_cameraPanelControl is null || _cameraPanelControl.IsDisposed)
                {
                    _cameraPanelControl = new Trios.ToolWindows.CameraPanel();
                    _cameraPanelControl.Disposed += cameraPanelControl_Disposed;
                }

                return _cameraPanelControl;
            }
        }

        private void cameraPanelControl_Disposed(object sender, EventArgs e)
        {
            // Clearing the field lets the next access of the panel property create a new panel.
            _cameraPanelControl = null;
        }

        private void _visualMethodBuilderControl_Disposed(object sender, EventArgs e)
        {
            _visualMethodBuilderControl = null;
        }

        /// <summary>
        /// Modal form tracking is delegated to the helper that AllowDocumentClose consults when
        /// deciding whether a document may close.
        /// </summary>
        public void OnModalFormShown()
        {
            _modalFormHelper.OnModalFormShown();
        }

        public void OnModalFormClosed()
        {
            _modalFormHelper.OnModalFormClosed();
        }

        public ResultsManager ResultsManager => _resultsManager;

        public IScriptDocumentManager ScriptDocManager => _scriptDocumentManager;

        public IWindowManager WindowManager => _windowManager;

        public Documents DocumentsManager => _documentsManager;

        /// <summary>
        /// DocsManager - get the dcouments manager interface.
        /// </summary>
        /// <value>The documents manager.</value>
        public IDocumentsManager DocsManager
        {
            // The cast yields null if the documents manager does not implement this interface.
            get { return _documentsManager as IDocumentsManager; }
        }

        /// <summary>
        /// Gets the MainForm.
        /// </summary>
        /// <value>The main form.</value>
        public Form MainForm
        {
            get { return _theForm; }
        }

        /// <summary>
        /// gets the Preferences service
        /// </summary>
        public IPreferences Prefs
        {
            get { return _prefs; }
        }

        #region IGuardianLicensing

        public CalroVex.Common.PublicInterfaces.Guardian.IGuardian? Guardian { get; set; }

        public bool GuardianCanCalibrate
        {
            get
            {
                // Without a Guardian instance calibration is allowed; otherwise it depends on the
                // current user's calibrate setting.
                if (Guardian is null) return true;
                return Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.CalibrateInstrumentSettingGuid);
            }
        }

        public bool IsGuardianLicensed => _isGuardianLicensed;

        /// <summary>
        /// Return true if the App is an expired eval version 
        /// </summary>
        public bool IsExpired
        {
            get
            {
                bool expired = false;
                // Keys are searched in a Keys folder under the application data path for all
                // users.
                string keyPath = Prefs.GetApplicationDataPath(ApplicationDataScope.All);
                keyPath = Path.Combine(keyPath, "Keys");
                if (Directory.Exists(keyPath))
                {
                    // If the folder is missing or holds no .takey files, the app is not expired.
                    string[] keyfiles = Directory.GetFiles(keyPath, "*.takey");
                    if (keyfiles.Length > 0)
                    {
                        // Iterate through the keys, 
                        foreach (string keyFile in keyfiles)
                        {
                            DateTime expiration;
                            long moduleFlags;
                            // Files that cannot be read as keys are skipped rather than failing
                            // the check.
                            if (CalroVex.Utils.Zuul.GetKeyFromFile(keyFile, out expiration, out moduleFlags))
                            {
                                // Only keys with the bit of value 4 set in their module flags take
                                // part in the expiry check.
                                if ((moduleFlags & 4L) == 4L)
                                {
                                    // The first such key whose expiration is before the local
                                    // current time marks the app expired and ends the loop; later
                                    // keys are not read.
                                    if (expiration < DateTime.Now)
                                    {
                                        // expired
                                        expired = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                return expired;

            }
        }
        #endregion

        /// <summary>
        /// Gets the UserLevel.
        /// </summary>
        /// <value>The UserLevel.</value>
        public UserLevels UserLevel
        {
            get
            {
                return _appUserLevel;
            }

            set
            {
                _appUserLevel = value;
            }
        }

        /// <summary>
        /// The UI thread task scheduler used to process idle tasks
        /// </summary>
        public IClientScheduler IdleScheduler => _idleScheduler;


        #region IMainApp
        // This is common to all instrument types with no instrument specific drawing
        // IMainApp is used for all cross thread invokes etc.

        /// <summary>
        /// Gets a value indicating whether [invoke required for UI].
        /// </summary>
        /// <value><c>true</c> if [invoke required for UI]; otherwise, <c>false</c>.</value>
        public bool InvokeRequiredForUI
        {
            get
            {
                // False when there is no main form yet, so callers then run the UI code directly
                // on their own thread.
                return (_theForm != null) && _theForm.InvokeRequired;
            }
        }

        /// <summary>
        /// Begins the invoke for UI.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="args">The args.</param>
        public void BeginInvokeForUI(
          Delegate method,
          params object[] args)
        {
            // Sometimes this is called to early in the initialization processes.
            if (_theForm != null && _theForm.Controls.Count > 0)
            {
                try
                {
                    // BeginInvoke queues the call to the form's thread and returns at once; when
                    // the form is missing or has no controls the call is silently dropped.
                    _theForm.BeginInvoke(method, args);
                }
                catch (ObjectDisposedException)
                {
                    // we are on the way down
                    // so just ignore
                }
            }
        }

        /// <summary>
        /// Invokes for UI.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="args">The args.</param>
        public void InvokeForUI(
          Delegate method,
          params object[] args)
        {
            // Sometimes this is called to early in the initialization processes.
            if (_theForm != null && _theForm.Controls.Count > 0)
            {
                try
                {
                    // Invoke blocks the caller until the delegate has run on the form's thread; as
                    // with the queued version, nothing runs before the form has controls.
                    _theForm.Invoke(method, args);
                }
                catch (ObjectDisposedException)
                {
                    // we are on the way down
                    // so just ignore
                }
            }
        }

        /// <summary>
        /// Invokes for UI.
        /// </summary>
        /// <typeparam name="TResult">The type of the T result.</typeparam>
        /// <param name="func">The func.</param>
        /// <returns></returns>
        public TResult InvokeForUI<TResult>(Func<TResult> func)
        {
            TResult result;

            // Sometimes this is called to early in the initialization processes.
            if (_theForm != null && _theForm.Controls.Count > 0)
            {
                try
                {
                    // The delegate's return value comes back as an object and is cast to the
                    // requested type.
                    result = (TResult)_theForm.Invoke(func);
                }
                catch (ObjectDisposedException)
                {
                    // we are on the way down
                    // so just ignore
                    result = default(TResult);
                }
            }
            else
            {
                // Before the form exists or has controls the delegate is not run, and callers get
                // the type's default, such as false for bool or null for a reference type.
                result = default;
            }

            return result;
        }

        /// <summary>
        /// Begins the invoke for UI.
        /// </summary>
        /// <typeparam name="TResult">The type of the T result.</typeparam>
        /// <param name="func">The func.</param>
        /// <returns></returns>
        public TResult BeginInvokeForUI<TResult>(Func<TResult> func)
        {
            TResult result;

            // Sometimes this is called to early in the initialization processes.
            if (_theForm is not null && _theForm.Controls.Count > 0)
            {
                try
                {
                    // BeginInvoke returns an IAsyncResult, not the delegate's result, so no result is given.
                    _theForm.BeginInvoke(func);
                    result = default;
                }
                catch (ObjectDisposedException)
                {
                    // we are on the way down
                    // so just ignore
                    result = default;
                }
            }
            else
            {
                result = default;
            }

            return result;
        }
        #endregion IMainApp

        public bool DumpWorkingSetOnNextIdle { get; set; }

        public bool IsShuttingDown { get; set; }

        public bool InBatchAnalysis { get; set; }

        /// <summary>
        /// used to indicate that any frozen xaml should be thawed the next time the appliction is idle
        /// </summary>
        public bool ThawXAMLOnNextIdle { get; set; }

        /// <summary>
        /// Gets the current.
        /// </summary>
        /// <returns></returns>
        public string GetCurrentUserName()
        {
            // Starts from the Windows account name; an unavailable identity gives an empty string.
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            if (identity is not null)
            {
                string userName = identity.Name;
                // Without a Guardian instance the Windows name is returned as is, without the
                // script suffix added below.
                if (Instance.Guardian is null)
                    return userName;
                // When Guardian is active its current user replaces the Windows name.
                if (Instance.Guardian.Active)
                    userName = Instance.Guardian.CurrentUser.Name;
                // While the script host runs, a resource suffix is appended to the name.
                if (ScriptHostFactory.IsRunning)
                    userName += Trios.Properties.Resources.AutoPilot;
                return userName;

            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Determines whether a specific ToolWindow is open.
        /// </summary>
        /// <param name="key">The ToolWindow key.</param>
        /// <returns>
        /// 	<c>true</c> if the ToolWindow is visible; otherwise <c>false</c>.
        /// </returns>
        public bool ToolWindowPresent(string key)
        {
            // Presence means the dock manager holds a tool window with this key, not that it is on
            // screen.
            return DockManager.ToolWindows.Contains(key);
        }

        /// <summary>
        /// Toggles the ToolWindow view state.
        /// </summary>
        /// <param name="key">The ToolWindow key.</param>
        public void ToggleToolWindowViewState(string key)
        {
            // Toggling from another thread waits for the UI thread to finish the toggle.
            if (InvokeRequiredForUI)
            {
                InvokeForUI(new ToggleToolWindowViewStateDelegate(ToggleToolWindowViewStateUi), key);
            }
            else
            {
                ToggleToolWindowViewStateUi(key);
            }
        }

        /// <summary>
        /// Shows the ToolWindow.
        /// </summary>
        /// <param name="key">The ToolWindow key.</param>
        public void ShowToolWindow(string key)
        {
            if (InvokeRequiredForUI)
            {
                // Showing from another thread is queued and returns at once, unlike toggle and
                // hide, which wait.
                BeginInvokeForUI(new ShowToolWindowDelegate(ShowToolWindowUi), key);
            }
            else
            {
                ShowToolWindowUi(key);
            }
        }

        /// <summary>
        /// Hides the ToolWindow.
        /// </summary>
        /// <param name="key">The ToolWindow key.</param>
        public void HideToolWindow(string key)
        {
            if (InvokeRequiredForUI)
            {
                // Hiding from another thread waits for the UI thread, so the sizes are saved and
                // the window closed before this returns.
                InvokeForUI(new HideToolWindowDelegate(HideToolWindowUi), key);
            }
            else
            {
                HideToolWindowUi(key);
            }
        }

        public void RegisterToolWindowProvider(IToolWindowProvider provider)
        {
            // Null providers and providers already registered are ignored, so each provider
            // appears once, in registration order.
            if (provider is not null && !_toolWindowProviders.Contains(provider))
            {
                _toolWindowProviders.Add(provider);
            }
        }

        private IToolWindowProvider? GetToolWindowProvider(string key)
        {
            IToolWindowProvider? provider = null;
            // The first registered provider that handles the key wins, so a later provider for the
            // same key is never used.
            foreach (var item in _toolWindowProviders)
            {
                if (item.HandlesToolWindow(key))
                {
                    provider = item;
                    break;
                }
            }
            return provider;
        }

        private void ShowToolWindowUi(string key)
        {
            // The check sits outside the try block, so anything it raises reaches the caller
            // instead of the error notification below.
            CheckParameter.ForNullOrEmpty(key, null);
            try
            {
                // An existing window is only activated; a new one is created only when no window
                // with that key exists.
                if (ToolWindowPresent(key))
                {
                    DockManager.ToolWindows[key].Activate(true);
                }
                else
                {
                    var provider = GetToolWindowProvider(key);
                    if (provider is not null)
                    {
                        // A key no provider handles, or a provider returning no control, leaves
                        // nothing shown and raises no error.
                        IDockCntrl? cntrl = provider.CreateToolWindow(key);
                        if (cntrl is not null)
                        {
                            // Passing no tool window makes AddToolWindow create and dock a new
                            // one.
                            AddToolWindow(null, cntrl);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Failed to create the tool window " + key + " " + e.Message);
                // Failures are logged to the trace output and reported without a dialog, so
                // showing a panel does not interrupt the user.
                NotifyNoDialog(NotificationLevel.Error,
                    10481,
                    string.Format(CultureInfo.CurrentCulture,
                                  Trios.Properties.Resources.NotifyFailedCreateToolWindow, key), e, false);
            }
        }

        private void HideToolWindowUi(string key)
        {
            CheckParameter.ForNullOrEmpty(key, null);
            try
            {
                if (ToolWindowPresent(key))
                {
                    // The real-time panel's size is stored under the "RealTime" key so
                    // AddToolWindow can reuse it the next time the panel opens.
                    if (key == "RealTimePanel")
                    {
                        App.Prefs.SetUserSetting("RealTime",
                                                 "Height",
                                                 DockManager.ToolWindows[key].Size.Height);
                        App.Prefs.SetUserSetting("RealTime",
                                                 "Width",
                                                 DockManager.ToolWindows[key].Size.Width);
                    }
                    else if (key == "Results")
                    {
                        // The results panel's size goes under the results manager's keys, which
                        // AddToolWindow reads back with -1 as the default.
                        App.Prefs.SetUserSetting(ResultsManager.ResultsKey, ResultsManager.SizeHeightSubKey,
                                                 DockManager.ToolWindows[key].Height);
                        App.Prefs.SetUserSetting(ResultsManager.ResultsKey, ResultsManager.SizeWidthSubKey,
                                                 DockManager.ToolWindows[key].Width);
                    }

                    // Closing comes after saving the size, since the size is read from the window
                    // still held by the dock manager.
                    DockManager.ToolWindows[key].Close();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Failed to hide the tool window " + key + " " + e.Message);
                NotifyNoDialog(NotificationLevel.Error,
                    10485,
                    string.Format(CultureInfo.CurrentCulture,
                                  Trios.Properties.Resources.NotifyFailedHideToolWindow, key), e, false);
            }
        }

        private void ToggleToolWindowViewStateUi(string key)
        {
            // Routes straight to the UI-thread methods, so callers must already be on the UI
            // thread, as ToggleToolWindowViewState ensures.
            if (ToolWindowPresent(key))
            {
                HideToolWindowUi(key);
            }
            else
            {
                ShowToolWindowUi(key);
            }
        }

        private void AddToolWindow(ToolWindow tw, IDockCntrl cntrl)
        {
            // The 16-pixel image is looked up by the lower-cased image name plus "16", so an image
            // name of "Camera" looks for "camera16".
            System.Drawing.Image image =
                (System.Drawing.Image)Trios.Properties.Resources.ResourceManager.GetObject(cntrl.ImageName.ToLower() + "16");
            // A dock control that is not a WinForms control is ignored, so no window is added or
            // docked.
            Control theControl = cntrl as Control;
            if (theControl is not null)
            {
                theControl.Dock = DockStyle.Fill;
                bool createddynamic = false;
                // Without an existing tool window a new one is built with the control's key and
                // title; an existing one from a loaded layout only gets the image and the control.
                if (tw is null)
                {
                    createddynamic = true;
                    tw = new ToolWindow(DockManager, cntrl.Key, cntrl.Title, image, null);
                    tw.Controls.Add(theControl);
                }
                else
                {
                    tw.Image = image;
                    tw.Controls.Add(theControl);
                }

                string key = cntrl.Key;
                switch (key)
                {
                    case "RealTimePanel":
                        // The stored real-time size falls back to the current size of the window
                        // already held under this key in the dock manager.
                        int height = (int)App.Prefs.GetUserSetting("RealTime",
                                                                   "Height",
                                                                   DockManager.ToolWindows[key].Size.Height);
                        int width = (int)App.Prefs.GetUserSetting("RealTime",
                                                                  "Width",
                                                                  DockManager.ToolWindows[key].Size.Width);
                        // The stored size is used only when neither dimension is -1; otherwise the
                        // window keeps its current docked size.
                        var size = height != -1 && width != -1 ? new System.Drawing.Size(width: width, height: height) : tw.DockedSize;
                        // All three sizes are set alike, so docked, floating and auto-hide states
                        // open at the same dimensions.
                        tw.DockedSize = tw.FloatingSize = tw.AutoHideSize = size; // RT suite should always open with same specific dimensions every time 
                        break;

                    case "Results":
                        // Both settings default to -1, which marks a size never saved.
                        int countrl_height = (int)App.Prefs.GetUserSetting(ResultsManager.ResultsKey, ResultsManager.SizeHeightSubKey, -1);
                        int countrl_width = (int)App.Prefs.GetUserSetting(ResultsManager.ResultsKey, ResultsManager.SizeWidthSubKey, -1);
                        // The floating size is chosen first, and its value is then given to the
                        // docked and auto-hide sizes, for example 400 by 300 when both were saved.
                        tw.DockedSize = tw.AutoHideSize =
                            (tw.FloatingSize = (countrl_height != -1) && (countrl_width != -1)
                                ? new System.Drawing.Size(width: countrl_width, height: countrl_height)
                                : tw.DockedSize);
                        break;

                    default:
                        // Other windows take the size their control asks for, in all three states.
                        tw.DockedSize = tw.AutoHideSize = tw.FloatingSize = cntrl.DockSize;
                        break;
                }

                // Docking happens only for new windows or ones not visible, so a visible window
                // restored from a layout keeps its place.
                if (createddynamic || tw.State != ToolWindowState.Visible)
                {
                    // in an attempt to fix MS15049 
                    // restore auto-hide state, 
                    // if it so happened that auto-hide mode was turned on after
                    //  style of both window and unpin button became broken: both were transparent
                    var temp = tw.State;  // see comment "MS15049_INTEGRATION"
                    // The state before docking is kept in temp and set back afterwards, since
                    // DockTo may change it.
                    if (Instrument is not IOwnerDrawInstrument)
                        tw.DockTo(DockManager, cntrl.DockPref);
                    else // we're an owner draw instrument
                    {
                        // in this case we need to dockto docked but keep the floating location
                        if (tw.State == ToolWindowState.Floating)
                        {
                            // After switching off owner draw mode, I need to carry the position of 
                            //  the window back to a docked state, then to floating and then back to docked, otherwise
                            //  the ToolWindows get moved to the GeneralInfo panel...strange (bug ?)
                            System.Drawing.Point origLocation = tw.FloatingLocation;
                            // For an owner draw instrument a floating window is docked first and
                            // then returned to floating at its old location.
                            tw.DockTo(DockManager, cntrl.DockPref);
                            tw.FloatingLocation = origLocation;
                            tw.State = ToolWindowState.Floating;
                        }
                        else // it wasn't floating, so no acrobatics required
                        {
                            tw.DockTo(DockManager, cntrl.DockPref);
                        }
                    }
                    // Sets the state back to what it was before docking.
                    tw.State = temp; //MS15049_INTEGRATION
                }
            }
        }

        public IDockCntrl? FindToolWindow(string key)
        {
            // The window's first child is taken as its dock control; a missing window or a child
            // without that interface gives null.
            return ToolWindowPresent(key) ? DockManager.ToolWindows[key].Controls[0] as IDockCntrl : null;
        }

        public ICmdConsumer? ActiveToolWindowConsumer
        {
            get
            {
                ICmdConsumer consumer = null;
                // Only the first window that contains the focus is checked; if its first child
                // does not handle commands the result is null and no other window is tried.
                IEnumerator iter = DockManager.ToolWindows.GetEnumerator();
                while (iter.MoveNext())
                {
                    var tw = iter.Current as ToolWindow;
                    if (tw is not null && tw.ContainsFocus)
                    {
                        if (tw.HasChildren && tw.Controls[0] is not null)
                            consumer = tw.Controls[0] as ICmdConsumer;
                        break;
                    }
                }

                return consumer;
            }
        }

        private void LoadLayout(string fileName)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    // Loading restores windows from the file; each is then refilled by its
                    // provider or closed.
                    DockManager.LoadToolWindowLayoutFromFile(fileName);
                    // Every loaded window is listed for closing at first and removed from the list
                    // only once its provider has filled it.
                    List<ToolWindow> toClose = new List<ToolWindow>();
                    foreach (object obj in DockManager.ToolWindows)
                    {
                        if (obj is ToolWindow tw)
                        {
                            toClose.Add(tw);
                            // Only the part before the first underscore picks the provider, so a
                            // key "Results_2" is looked up as "Results".
                            string[] keys = tw.Key.Split(new char[] { '_' });
                            IToolWindowProvider provider = GetToolWindowProvider(keys[0]);
                            // Windows whose provider is missing or declines to restore them stay
                            // in the close list.
                            if (provider is not null && provider.ShouldRestoreToolWindow(keys[0]))
                            {
                                try
                                {
                                    var cntrl = provider.CreateToolWindow(keys[0]);
                                    if (cntrl is not null)
                                    {
                                        tw.Text = cntrl.Title;
                                        AddToolWindow(tw, cntrl);
                                        // Windows are closed after the loop, so the dock manager's
                                        // collection is not changed while it is being walked.
                                        toClose.Remove(tw);
                                    }
                                }
                                catch (Exception e)
                                {
                                    NotifyNoDialog(
                                        NotificationLevel.Error,
                                        10481,
                                        string.Format(CultureInfo.CurrentCulture,
                                                      Trios.Properties.Resources.NotifyFailedCreateToolWindow, keys[0]), e, false);
                                }
                            }
                        }
                    }

                    // Closes windows left empty: no provider, provider declined, no control, or
                    // creation failed.
                    foreach (var tw in toClose)
                    {
                        tw.Close();
                    }
                }
                catch (Exception e)
                {
                    // A failed load is logged and reported, and the file is renamed so the same
                    // file is not loaded again at the next start.
                    System.Diagnostics.Trace.WriteLine("Failed to load the layout " + e.Message);
                    NotifyNoDialog(NotificationLevel.Error,
                        10482,
                        string.Format(CultureInfo.CurrentCulture,
                                      Trios.Properties.Resources.NotifyFailedLoadWindowLayout, fileName), e, false);
                    // maybe the layout was corrupted, so we might want to rename the file so we don't have this problem on the next start up
                    // it should have some text like Failed and the date in its name so we can get them later if we need to
                    string failedLayoutName = Path.GetDirectoryName(fileName) + "\\" + Path.GetFileNameWithoutExtension(fileName) + "_Failed_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm", CultureInfo.InvariantCulture) + Path.GetExtension(fileName);
                    // The renamed file carries "_Failed_" and the time to the minute; if the move
                    // fails the error is dropped and the original file stays.
                    try
                    {
                        File.Move(fileName, failedLayoutName);
                    }
                    catch
                    {
                    }
                }
            }
            // Runs whether the file was missing, loaded or failed, so the standard panels are set
            // up in every case.
            ShowOrHideToolWindowsAfterLoad(fileName);
        }

        private void ShowOrHideToolWindowsAfterLoad(string fileName)
        {
            try
            {
                // Online, the real-time panel is ensured present and brought forward; offline, it
                // is removed if the layout had it.
                if (!StartupParameters.Offline)
                {
                    if (!ToolWindowPresent("RealTimePanel"))
                    {
                        // When online, the toggle creates and shows the panel, and the show call
                        // then activates it, bringing it to the front.
                        ToggleToolWindowViewState("RealTimePanel");
                        ShowToolWindow("RealTimePanel"); // this bring the window to the front
                    }
                }
                else
                {
                    // Offline, a present panel is toggled, which hides it and saves its size.
                    if (ToolWindowPresent("RealTimePanel"))
                    {
                        ToggleToolWindowViewState("RealTimePanel");
                    }
                }

                // The results panel is shown in both modes when the layout left it out.
                if (!ToolWindowPresent("Results"))
                {
                    ToggleToolWindowViewState("Results");
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Failed to show or hide tool windows after loading the layout the layout " + e.Message);
                NotifyNoDialog(NotificationLevel.Error,
                    10484,
                    string.Format(CultureInfo.CurrentCulture,
                                  Trios.Properties.Resources.NotifyFailedShowHideToolWindows, fileName), e, false);
            }
        }

        private string LayoutFileName
        {
            get
            {
                // The name is chosen once, on first use, from the instrument's online state and
                // then cached, so later changes to that state do not change it.
                if (string.IsNullOrEmpty(_layoutFileName))
                    _layoutFileName = (_instrument is not null && Instrument.IsOnline) ? "DefaultLayoutOnline.xml" : "DefaultLayout.xml";
                return _layoutFileName;
            }
        }

        private string UserlayoutFile
        {
            get { return Path.Combine(LocalInstance.Value.UserSettingsInstrumentSpecificDirectory, this.LayoutFileName); }
        }

        private string InstalledlayoutFile
        {
            // Unlike the user file name, the installed file name is recomputed on each access from
            // the current online state.
            get { return Path.Combine(Prefs.GetApplicationDataPath(ApplicationDataScope.All), (Instrument is not null && Instrument.IsOnline) ? "DefaultLayoutOnline.xml" : "DefaultLayout.xml"); }
        }

        public void LoadLayout()
        {
            // The user's own layout wins over the installed default whenever it exists.
            LoadLayout(File.Exists(UserlayoutFile) ? UserlayoutFile : InstalledlayoutFile);
        }

        public void SaveLayout()
        {
            // Saving always goes to the per-user file, which LoadLayout then prefers over the
            // installed default.
            DockManager.SaveToolWindowLayoutToFile(UserlayoutFile);
        }
        #endregion Methods
    }
}
