/*
 * Links the instrument's run lifecycle to results documents and end-of-run work, and builds local
 * REST verification URLs for the instrument service pages. The six TryGet…RestVerificationBaseUrl
 * methods share one check order: the integration exists, the service is running, JWT is off and,
 * except for TMA, the connected instrument key matches. They then build the service base URL plus
 * /v1/instruments/{key}, with localhost rewritten to 127.0.0.1. Instrument events that may arrive
 * off the UI thread are marshalled to ProcessNewOnlineResults, which creates or re-adds a
 * ResultsDoc, and to OnRunStateChanged. On a return to Idle, OnRunStateChanged ends the online run
 * and calls PerformEndRunActions, which runs instrument actions, LIMS export, JSON export and
 * automation in that order and then raises OnEndRunActionsCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Utils;
using CalroVex.RibbonSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.PdfPrinting;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TriosScripting;
using CalroVex.CommonComponents.Variables;
using TANotificationCenter;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.TriosRestApi;
using CalroVex.Common.TriosRestApi.Infrastructure;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;
using CalroVex.Common.PublicInterfaces.RestApi;

namespace Trios
{
    public partial class EuphylliaAppWrap : IScriptApp, IMainApp, INotifyable2, IToolWindowHost, IXAMLSupportApp, ICommandRouter, IGeometryApp, IHasInstrument,
            IStatusBarHost, IRibbonHost, IVariablesApp, IDocViewApp, ICmdConsumerExtended, ICmdConsumer, IOptionsHost, IKeyedOptionsApp,
            IKeyedOptionsFromMfgProvider, IToolWindowProvider, IAppInstruments, IAppAutomation, IHasPyThunkInterfaceFactory, IGuardianLicensing,
            IGuardianUserResolver, INotifyPropertyChanged, IPerformBatchOnDoc, IGuardianImportSupport, ISupportUnitPrefOverrides, IPdfPrinter,
            IDscRestApiVerificationHost, ITmaRestApiVerificationHost, ITgaRestApiVerificationHost, ISdtRestApiVerificationHost,
            IHrRestApiVerificationHost, IDmaRestApiVerificationHost, IRestApiTriJsonExportHost, IRestApiLicenseContext
    {
        /// <summary>
        /// Raised after the end-of-run actions have completed.
        /// </summary>
        public event EventHandler<EndRunActionsCompletedEventArgs> OnEndRunActionsCompleted
        {
            // Subscribers are stored in the m_onEndRunActionsCompleted backing delegate, which
            // PerformEndRunActions reads and invokes after all end-of-run steps, including JSON
            // export and automation, have returned.
            add { m_onEndRunActionsCompleted += value; }
            remove { m_onEndRunActionsCompleted -= value; }
        }

        /// <summary>Rewrites a <c>localhost</c> URL to the IPv4 loopback address <c>127.0.0.1</c>.</summary>
        private static string NormalizeLocalhostToLoopbackIpv4(string url)
        {
            // Null, empty or whitespace input is returned as is, so callers get back exactly what
            // they passed when there is nothing to parse.
            if (string.IsNullOrWhiteSpace(url))
                return url;

            try
            {
                // A relative or malformed string makes the Uri constructor throw
                // UriFormatException, which the catch below turns into returning the input
                // unchanged.
                Uri u = new Uri(url);
                // Only the host name localhost, in any letter case, is rewritten; any other host,
                // including an address that is already numeric, is returned with its original
                // text.
                if (!string.Equals(u.Host, "localhost", StringComparison.OrdinalIgnoreCase))
                    return url;

                UriBuilder ub = new UriBuilder(u) { Host = "127.0.0.1" };
                return ub.Uri.AbsoluteUri.TrimEnd('/');
            }
            catch (UriFormatException)
            {
                return url;
            }
        }

        /// <summary>
        /// Resolves the DSC **raw instrument** base URL for local REST verification. Requires:
        /// an enabled REST API service, JWT authentication off,
        /// and a connected DSC or X3 DSC instrument so the correct <c>{instrumentKey}</c> segment can be chosen:
        /// classic <c>DSC</c> or X3 <c>X3DSC</c>.
        /// </summary>
        /// <param name="instrumentBaseUrl">On success, e.g. <c>http://127.0.0.1:port/v1/instruments/DSC</c> or <c>http://127.0.0.1:port/v1/instruments/X3DSC</c> (no trailing slash).</param>
        /// <param name="unavailableReason">Human-readable explanation when a URL cannot be resolved.</param>
        /// <returns><c>true</c> if a base URL was resolved; otherwise <c>false</c>.</returns>
        public bool TryGetDscInstrumentRestVerificationBaseUrl(out string instrumentBaseUrl, out string unavailableReason)
        {
            // Both out values start as null, so on any false return instrumentBaseUrl stays null
            // and only unavailableReason is set.
            instrumentBaseUrl = null;
            unavailableReason = null;

            if (_restApiIntegration == null)
            {
                unavailableReason = "REST API is not initialized.";
                return false;
            }

            // The service instance is read once into a local, so the null and IsRunning checks and
            // the later BaseUrl read all use the same object.
            TriosRestApiService svc = _restApiIntegration.Service;
            if (svc == null || !svc.IsRunning)
            {
                unavailableReason = "REST API is not running. Start it from TRIOS Options.";
                return false;
            }

            // Settings are loaded fresh from _prefs on each call, so a JWT toggle in Options takes
            // effect without restarting. If loading throws, the empty catch skips the JWT check
            // and URL resolution carries on.
            try
            {
                RestApiSettings rs = new RestApiSettings();
                rs.Load(_prefs);
                if (rs.JwtEnabled)
                {
                    unavailableReason =
                        "REST API JWT authentication is enabled. Disable JWT temporarily to run verification from the Service Page, or run the Python script manually with a token (TRIOS_DSC_JWT).";
                    return false;
                }
            }
            catch
            {
            }

            // The key is the same one used for the Python example scripts. Null or empty means no
            // instrument is connected or its type was not resolved.
            string instrumentKey = RestApiPythonDemoHelper.GetPythonExampleInstrumentKey();
            if (string.IsNullOrEmpty(instrumentKey))
            {
                unavailableReason =
                    "No instrument is connected, or the instrument type could not be resolved. Connect a DSC or X3 DSC to run queue verification from this page.";
                return false;
            }

            // REST path segments use API ids `DSC` / `X3DSC`.
            if (!string.Equals(instrumentKey, "DSC", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(instrumentKey, "X3DSC", StringComparison.OrdinalIgnoreCase))
            {
                unavailableReason =
                    "REST queue verification from the DSC Service Page requires a connected DSC or X3 DSC instrument.";
                return false;
            }

            instrumentBaseUrl = NormalizeLocalhostToLoopbackIpv4(
                svc.BaseUrl.TrimEnd('/') + "/v1/instruments/" + instrumentKey);
            return true;
        }


        /// <summary>
        /// Resolves the TMA **raw instrument** base URL for local REST verification (same idea as
        /// <see cref="TryGetDscInstrumentRestVerificationBaseUrl"/>). Requires a running REST service and JWT disabled;
        /// <c>{instrumentKey}</c> is fixed to <c>TMA</c>.
        /// </summary>
        public bool TryGetTmaInstrumentRestVerificationBaseUrl(out string instrumentBaseUrl, out string unavailableReason)
        {
            // Follows the DSC resolver up to the JWT check. Unlike the other resolvers, it does
            // not query the connected instrument key.
            instrumentBaseUrl = null;
            unavailableReason = null;

            // A null integration means the REST API was never set up, which is reported separately
            // from a service that exists but is stopped.
            if (_restApiIntegration == null)
            {
                unavailableReason = "REST API is not initialized.";
                return false;
            }

            TriosRestApiService svc = _restApiIntegration.Service;
            if (svc == null || !svc.IsRunning)
            {
                unavailableReason = "REST API is not running. Start it from TRIOS Options.";
                return false;
            }

            // The same settings load as the other resolvers; an exception here skips the JWT check
            // instead of failing the call.
            try
            {
                RestApiSettings rs = new RestApiSettings();
                rs.Load(_prefs);
                if (rs.JwtEnabled)
                {
                    unavailableReason =
                        "REST API JWT authentication is enabled. Disable JWT temporarily to run verification from the Service Page, or run the Python script manually with a token (TRIOS_TMA_JWT).";
                    return false;
                }
            }
            catch
            {
            }

            // The TMA segment is fixed, so this succeeds whenever the service is running and JWT
            // is off, whatever instrument is connected.
            instrumentBaseUrl = NormalizeLocalhostToLoopbackIpv4(
                svc.BaseUrl.TrimEnd('/') + "/v1/instruments/TMA");
            return true;
        }

        /// <summary>
        /// Resolves the TGA **raw instrument** base URL for local REST verification. Requires an enabled REST API service and no JWT;
        /// the connected instrument must be <c>TGA</c>.
        /// </summary>
        public bool TryGetTgaInstrumentRestVerificationBaseUrl(out string instrumentBaseUrl, out string unavailableReason)
        {
            // Same check order as the DSC resolver, but only the single key TGA is accepted.
            instrumentBaseUrl = null;
            unavailableReason = null;

            if (_restApiIntegration == null)
            {
                unavailableReason = "REST API is not initialized.";
                return false;
            }

            TriosRestApiService svc = _restApiIntegration.Service;
            if (svc == null || !svc.IsRunning)
            {
                unavailableReason = "REST API is not running. Start it from TRIOS Options.";
                return false;
            }

            // JWT is checked before the instrument key, so with JWT on the JWT reason is reported
            // even when no TGA is connected.
            try
            {
                RestApiSettings rs = new RestApiSettings();
                rs.Load(_prefs);
                if (rs.JwtEnabled)
                {
                    unavailableReason =
                        "REST API JWT authentication is enabled. Disable JWT temporarily to run verification from the Service Page, or run the Python script manually with a token (TRIOS_TGA_JWT).";
                    return false;
                }
            }
            catch
            {
            }

            // A null or empty key fails this case-insensitive comparison, so "no instrument
            // connected" and "wrong instrument" share one message here.
            string instrumentKey = RestApiPythonDemoHelper.GetPythonExampleInstrumentKey();
            if (!string.Equals(instrumentKey, "TGA", StringComparison.OrdinalIgnoreCase))
            {
                unavailableReason =
                    "REST verification from the TGA Service Page requires a connected TGA instrument.";
                return false;
            }

            // The URL uses the literal TGA rather than the returned key, so the path casing is
            // fixed even if the key came back as tga.
            instrumentBaseUrl = NormalizeLocalhostToLoopbackIpv4(
                svc.BaseUrl.TrimEnd('/') + "/v1/instruments/TGA");
            return true;
        }

        /// <summary>
        /// Resolves the SDT **raw instrument** base URL for local REST verification. A running REST service and no JWT are required,
        /// and the connected instrument must be <c>SDT</c>.
        /// </summary>
        public bool TryGetSdtInstrumentRestVerificationBaseUrl(out string instrumentBaseUrl, out string unavailableReason)
        {
            // Same check order as the TGA resolver, with SDT as the only accepted key.
            instrumentBaseUrl = null;
            unavailableReason = null;

            if (_restApiIntegration == null)
            {
                unavailableReason = "REST API is not initialized.";
                return false;
            }

            TriosRestApiService svc = _restApiIntegration.Service;
            if (svc == null || !svc.IsRunning)
            {
                unavailableReason = "REST API is not running. Start it from TRIOS Options.";
                return false;
            }

            try
            {
                RestApiSettings rs = new RestApiSettings();
                rs.Load(_prefs);
                if (rs.JwtEnabled)
                {
                    unavailableReason =
                        "REST API JWT authentication is enabled. Disable JWT temporarily to run verification from the Service Page, or run the Python script manually with a token (TRIOS_SDT_JWT).";
                    return false;
                }
            }
            catch
            {
            }

            // The comparison ignores case and treats null as a mismatch, so the call fails unless
            // the connected instrument reports SDT.
            string instrumentKey = RestApiPythonDemoHelper.GetPythonExampleInstrumentKey();
            if (!string.Equals(instrumentKey, "SDT", StringComparison.OrdinalIgnoreCase))
            {
                unavailableReason =
                    "REST verification from the SDT Service Page requires a connected SDT instrument.";
                return false;
            }

            // The segment is the literal SDT, joined to the trimmed base URL and then passed
            // through the localhost rewrite.
            instrumentBaseUrl = NormalizeLocalhostToLoopbackIpv4(
                svc.BaseUrl.TrimEnd('/') + "/v1/instruments/SDT");
            return true;
        }

        /// <summary>
        /// Raw instrument base URL for HR / rheology REST verification (same rules as DSC / TGA).
        /// </summary>
        public bool TryGetHrInstrumentRestVerificationBaseUrl(out string instrumentBaseUrl, out string unavailableReason)
        {
            // Same checks as the TGA and SDT resolvers, with HR as the only accepted key.
            instrumentBaseUrl = null;
            unavailableReason = null;

            if (_restApiIntegration == null)
            {
                unavailableReason = "REST API is not initialized.";
                return false;
            }

            TriosRestApiService svc = _restApiIntegration.Service;
            if (svc == null || !svc.IsRunning)
            {
                unavailableReason = "REST API is not running. Start it from TRIOS Options.";
                return false;
            }

            try
            {
                RestApiSettings rs = new RestApiSettings();
                rs.Load(_prefs);
                if (rs.JwtEnabled)
                {
                    unavailableReason =
                        "REST API JWT authentication is enabled. Disable JWT temporarily to run verification from the Service page, or run the Python script manually with a token (TRIOS_HR_JWT).";
                    return false;
                }
            }
            catch
            {
            }

            // Any key other than HR, including null when nothing is connected, ends here with the
            // HR-specific reason.
            string instrumentKey = RestApiPythonDemoHelper.GetPythonExampleInstrumentKey();
            if (!string.Equals(instrumentKey, "HR", StringComparison.OrdinalIgnoreCase))
            {
                unavailableReason =
                    "REST verification from the HR Service page requires a connected HR / rheology instrument.";
                return false;
            }

            // The path segment is the literal HR, independent of the case of the returned key.
            instrumentBaseUrl = NormalizeLocalhostToLoopbackIpv4(
                svc.BaseUrl.TrimEnd('/') + "/v1/instruments/HR");
            return true;
        }

        /// <summary>
        /// Raw instrument base URL for NG-DMA / DMA REST verification (same rules as other instrument hosts).
        /// </summary>
        public bool TryGetDmaInstrumentRestVerificationBaseUrl(out string instrumentBaseUrl, out string unavailableReason)
        {
            // Same checks as the other single-key resolvers, with DMA as the accepted key.
            instrumentBaseUrl = null;
            unavailableReason = null;

            if (_restApiIntegration == null)
            {
                unavailableReason = "REST API is not initialized.";
                return false;
            }

            TriosRestApiService svc = _restApiIntegration.Service;
            if (svc == null || !svc.IsRunning)
            {
                unavailableReason = "REST API is not running. Start it from TRIOS Options.";
                return false;
            }

            try
            {
                RestApiSettings rs = new RestApiSettings();
                rs.Load(_prefs);
                if (rs.JwtEnabled)
                {
                    unavailableReason =
                        "REST API JWT authentication is enabled. Disable JWT temporarily to run verification from the Service page, or run the Python script manually with a token (TRIOS_DMA_JWT).";
                    return false;
                }
            }
            catch
            {
            }

            // Only the key DMA passes this check. The failure message refers to the DMA Instrument
            // Calibration panel instead of a Service page.
            string instrumentKey = RestApiPythonDemoHelper.GetPythonExampleInstrumentKey();
            if (!string.Equals(instrumentKey, "DMA", StringComparison.OrdinalIgnoreCase))
            {
                unavailableReason =
                    "REST verification from the DMA Instrument Calibration panel requires a connected NGDMA instrument.";
                return false;
            }

            instrumentBaseUrl = NormalizeLocalhostToLoopbackIpv4(
                svc.BaseUrl.TrimEnd('/') + "/v1/instruments/DMA");
            return true;
        }


        /// <summary>
        /// Gets a value indicating whether the fail document auto save message is displayed.
        /// </summary>
        /// <value>
        /// <c>true</c> if display; otherwise, <c>false</c>.
        /// </value>
        private bool FailDocumentAutoSaveDisplayed { get; set; }
        private string FailDocumentFileName { get; set; }

        internal AppPrintingHelper PrintingHelper { get; set; }

        internal Boolean saveOnlineDocTickActivated = false;

        private UserLevels _appUserLevel = UserLevels.Operator;
        /// <summary>
        /// The readonly initializer value is replaced in the constructor by the common application
        /// data path plus \CalroVex\TRIOS. Readonly fields may be reassigned inside a constructor.
        /// </summary>
        private readonly string _dataDirectoryDef = "ALLUSERSPROFILE";
        private readonly string _userDirectoryDef = "USERPROFILE";

        private readonly DebugTester _debugTester = new DebugTester();

        /// <summary>
        /// One counter instance is shared with the AppPrintingHelper created in the constructor.
        /// </summary>
        private readonly ModalFormCounter _modalFormHelper = new ModalFormCounter();

        private bool _isArInstrument = false;

        private readonly object _restApiIntegrationGate = new object();

        private bool _isGuardianLicensed = false;

        private readonly List<IToolWindowProvider> _toolWindowProviders = new List<IToolWindowProvider>();

        private Dictionary<string, long> _instKeys = new Dictionary<string, long>();
        private readonly AppXamlControls _xamlControls = new AppXamlControls();

        private string _currentUserName = "";
        private List<string> windowsGroups = new List<string>();

        private string _procedureDirectory = string.Empty;
        private string _userSettingsAllInstrumentsDirectory = string.Empty;
        private string _userSettingsDirectory = string.Empty;

        private bool _idleListenersHookedUp = false;
        /// <summary>
        /// A Timer built from only a callback has no due time or period, so it does not fire until
        /// Change is called. The callback is static because a field initializer cannot reference
        /// instance members.
        /// </summary>
        private System.Threading.Timer _logoutHandlerInstrumentIdleTimer =
                                        new System.Threading.Timer(LogoutHandlerInstrumentIdleDurationReached);

        private IPyThunkInterfaceFactory _pyThunkInterfaceFactory = null;

        /// <summary>
        /// Class constructor
        /// </summary>
        private EuphylliaAppWrap()
        {
            // Both override flags start false, so OnRunStateChanged copies UserLevel and IsMaster
            // from the instrument on every run-state change. The IsMaster value set here lasts
            // only until the first such change.
            OverrideIsMaster = false;
            OverrideUserLevel = false;
            IsMaster = true;

            // Machine-wide data goes under CommonApplicationData and per-user data under
            // ApplicationData, each with the \CalroVex\TRIOS suffix. Both paths are passed to
            // Preferences below.
            _dataDirectoryDef = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\CalroVex\\TRIOS";
            _userDirectoryDef = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\CalroVex\\TRIOS";

            _notifyHandler = new AppNotificationHandler(new NovaPDFHelper(this));

            // Registering this instance before the rest of setup lets later code that casts
            // MainApp.App find it; the JSON export casts it to IVariablesApp, which this class
            // implements.
            MainApp.App = this;

            // _prefs must exist before the next two calls, because SetDefaultUserSettings writes
            // through it and the keyed options manager takes its Keys folder from the preferences.
            _prefs = new Preferences(@"software\CalroVex\Trios\1.0", _userDirectoryDef, _dataDirectoryDef);

            UpgradeUserSettings();
            SetDefaultUserSettings();

            _keyedOptionsManager = new KeyedOptionsManager(Prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers, @"Keys"));
            // The refresh handler is static and reaches the manager through Instance, and the
            // change handler revalidates the REST API whenever keyed options change.
            KeyedOptionsManager.InstrumentOnlineKeysRefreshed += OnInstrumentOnlineKeysRefreshed;
            _keyedOptionsManager.KeyedOptionsChanged += OnKeyedOptionsChanged_RestApiRevalidation;

            PrintingHelper = new AppPrintingHelper(this, _modalFormHelper);
        }

        private static void OnInstrumentOnlineKeysRefreshed(object sender, EventArgs e)
        {
            // The null-conditional check covers the case where no instance or manager exists when
            // the event fires.
            var app = EuphylliaAppWrap.Instance;
            if (app?._keyedOptionsManager != null)
            {
                // Reloads the keys from the keyed options manager after the instrument reports
                // refreshed online keys.
                app._keyedOptionsManager.ReloadKeys(true);
            }
        }

        private void SetDefaultUserSettings()
        {
            // Writes these two user settings on every construction, after UpgradeUserSettings has
            // run.
            _prefs.SetUserSetting("ExclusiveOpen", "Yes");
            _prefs.SetUserSetting("CollapseLiveView", "No");
        }

        public static EuphylliaAppWrap Instance
        {
            get
            {
                // The constructor is private, so the app instance is reached through
                // LocalInstance.Value.
                return LocalInstance.Value;
            }
        }

        #region Instrument Post Process

        /// <summary>
        /// Do whatever pre-run activities are needed.
        /// </summary>
        public void InitOnlineData()
        {
            // Tart and non-Tart instruments need different conditions before startup results are
            // attached.
            bool isTartInst = InstrumentHelper.IsTartInstrument(Instrument.InstrumentType);

            // look to see if the Instrument is already connected when Trios is being started
            if (isTartInst && Instrument.Results != null && Instrument.IsRunning)
            {
                // A Tart instrument's results are picked up only while a run is active, and with
                // useResultsFileName false the document is named from the last-experiment
                // resource. A non-Tart instrument only needs to be online, and its results keep
                // their own file name.
                ProcessNewOnlineResults(Instrument.Results, ResultsDocDefaultViewType.GraphView, false, false, false, false);
            }
            else if (Instrument.Results != null && Instrument.IsOnline && !isTartInst)
            {
                ProcessNewOnlineResults(Instrument.Results, ResultsDocDefaultViewType.GraphView, true, false, false, false);
            }

            // sign up for NewResults event that is fired by the instrument after StartAcquisition is called
            Instrument.NewResults += instrument_NewResults;
        }

        /// <summary>
        /// Handles NewResults from the instrument after StartAcquisition and moves the work onto
        /// the UI thread when it is raised from another thread.
        /// </summary>
        private void instrument_NewResults(object sender, NewResultsEventArgs args)
        {
            // post a message so that other libraries, such as the co-collection sample launcher can find out when a new results object is added to the documents manager
            NotificationCenter.Manager.post("TRIOS_NEWRESULTS", null);

            // The notification above is posted even when there is no results manager; only the
            // document processing is skipped.
            if (ResultsManager == null)
                return;

            if (InvokeRequiredForUI)
            {
                // The array order must match the ProcessNewOnlineResults parameters, because the
                // delegate is invoked with these objects by position.
                object[] methodArgs = { args.Results, args.DefaultViewType, args.UseResultsFileName, args.DoPromptSaveFile, args.DontAddToResultsManager, args.ReconsileViews };
                // A synchronous event blocks the raising thread until the document is processed.
                // Otherwise the work is queued and the instrument thread continues at once.
                if (args.IsSynchronous)
                    InvokeForUI(new ProcessNewOnlineResultsCallback(ProcessNewOnlineResults), methodArgs);
                else
                    BeginInvokeForUI(new ProcessNewOnlineResultsCallback(ProcessNewOnlineResults), methodArgs);
            }
            else
            {
                ProcessNewOnlineResults(args.Results, args.DefaultViewType, args.UseResultsFileName, args.DoPromptSaveFile, args.DontAddToResultsManager, args.ReconsileViews);
            }
        }

        private void ProcessNewOnlineResults(IResultsFile resultsFile, ResultsDocDefaultViewType defaultViewType, bool useResultsFileName, bool doPromptSaveFile, bool dontAddToResultsManager, bool reconsileViews)
        {
            // Results that arrive after the instrument goes offline are ignored, including calls
            // already queued to the UI thread.
            if (!Instrument.IsOnline)
                return;

            // If a document for this results file is already open, it is re-added in the else
            // branch below instead of being created again.
            ResultsDoc resultsDoc = ResultsManager.Find(resultsFile) as ResultsDoc;
            if (resultsDoc == null)
            {
                // The new document is created, named and given default views inside one
                // transaction on the results file, which is disposed before the file location is
                // checked.
                using (Transaction tran = Transaction.On(resultsFile))
                {
                    resultsDoc = new ResultsDoc(resultsFile, Instrument);
                    resultsDoc.CreateDefaultViews(defaultViewType);

                    AddCompanyNameAndVersion(resultsDoc);

                    string resultsFileName;
                    // During a run, the document starts its run and takes the last-experiment
                    // name. When idle, it is marked as startup results with no run, and the name
                    // depends on whether the instrument is master: master gives the
                    // last-experiment name, otherwise the completed-experiment name.
                    if (_instrument.IsRunning)
                    {
                        resultsDoc.StartRun();
                        resultsFileName = CalroVex.CommonComponents.ApplicationSupport.Properties.Resources.LastExperimentFileName;
                    }
                    else
                    {
                        resultsDoc.IsStartUpResults = true;
                        resultsDoc.RunningState = RunningState.NoRunAssociated;
                        resultsFileName = _instrument.IsMaster ? CalroVex.CommonComponents.ApplicationSupport.Properties.Resources.LastExperimentFileName : Properties.Resources.CompletedExperimentFileName;
                    }

                    if (!useResultsFileName)
                    {
                        // Only the placeholder unnamed-file text inside the default FileName is
                        // replaced, so any surrounding path or extension stays.
                        resultsDoc.FileName = resultsDoc.FileName.Replace(Properties.Resources.UnNamedFileName, resultsFileName);
                    }
                    else
                    {
                        // A full path on the results means the file already exists on disk, so
                        // Save As is turned off. Without a path, the bare results name is used and
                        // MustSaveAs is left as is.
                        if (!String.IsNullOrEmpty(resultsDoc.Results.FullFileName))
                        {
                            resultsDoc.FileName = resultsDoc.Results.FullFileName;
                            resultsDoc.MustSaveAs = false; //this condition is only for online experiment running in TA (not c-collection), and when we do save as, there is no need to prompt for saveas file name again.
                        }
                        else
                        {
                            resultsDoc.FileName = resultsDoc.Results.Name;
                        }

                    }
                }

                // If the run file location check fails, the new document is neither added nor
                // saved.
                if (CheckRunFileLocation(resultsDoc.Results.FullFileName))
                {
                    if (!dontAddToResultsManager)
                    {
                        // The document is made active only for the report view default; a graph
                        // view document is added without becoming active.
                        bool active = defaultViewType == ResultsDocDefaultViewType.ReportView;
                        ResultsManager.Add(resultsDoc, active);

                        //this handle the case of online view GCCollection scenario, where there is some view reconsile need to be done.
                        //If always doing reconsile, that may cause view not able to show content due to some async operation.
                        if (reconsileViews)
                        {
                            resultsDoc.ReconsileViews();
                        }
                    }

                    //prompt to save file for gc collection online run scenario to avoid unexpected overwrite.
                    if (doPromptSaveFile && !Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioningGuid))
                    {
                        //Save-As prompt needed when do the instrument acquisition
                        bool bUserCancelled = false;
                        Instance.DocumentsManager.Save(resultsDoc, ref bUserCancelled, SuppressSaveAs.SaveAs);
                    }
                }
            }
            else
            {
                // For a document that already exists, it is re-added and its results are renamed
                // to the document's display file name so both show the same name.
                Add(resultsDoc);
                resultsDoc.Results.Name = resultsDoc.DisplayFileName();
            }
        }

        /// <summary>
        /// Handles the instrument's RunStateChanged event. When marshalling is needed, it always
        /// queues the call with BeginInvoke and never blocks the instrument thread. The array order
        /// matches the OnRunStateChanged parameters.
        /// </summary>
        private void runnableInstrument_RunStateChanged(object sender, RunStateEventArgs e)
        {
            if (InvokeRequiredForUI)
                BeginInvokeForUI(new RunStateChanged(OnRunStateChanged),
                                 new object[] { e.OldRunState, e.NewRunState, e.InstrumentSpecificData });
            else
                OnRunStateChanged(e.OldRunState, e.NewRunState, e.InstrumentSpecificData);
        }

        /// <summary>
        /// Updates live replay and the master/user-level flags on each run-state change, and ends
        /// the online run when the instrument leaves an active state for Idle.
        /// </summary>
        private void OnRunStateChanged(RunState oldRunState, RunState newRunState, object runStateEventArgsInstrumentSpecificData)
        {
            // when run state changed the data replay need to change too, usually when instrument is connected for live run
            if (Instrument is IRealTimeProvider && (Instrument as IRealTimeProvider).RealTimeHost != null)
                (Instrument as IRealTimeProvider).RealTimeHost.OnStateChanged();

            // update the MasterFlag and UserLevel for the synchronous sample launcher scenario where this flag needs to be updated depending on the state of the instrument
            if (Instrument != null)
            {
                if (!OverrideUserLevel)
                    UserLevel = Instrument.UserLevel;
                if (!OverrideIsMaster)
                    IsMaster = Instrument.IsMaster;
            }

            // Only transitions out of an active state matter. For example, Running to Idle ends
            // the run, Paused to ExchangingData calls PerformPostProcess, and Idle to Idle does
            // nothing.
            if (oldRunState == RunState.Running ||
                oldRunState == RunState.Paused ||
                oldRunState == RunState.EndCondition ||
                oldRunState == RunState.MethodComplete ||
                oldRunState == RunState.ExchangingData)
            {
                if (newRunState == RunState.ExchangingData)
                {
                    PerformPostProcess();
                }
                else if (newRunState == RunState.Idle)
                {
                    // Nothing happens if the online document is missing or is not a results
                    // document. Otherwise EndRun(true) is called before the end-run actions, so
                    // the actions see a finished run.
                    IResultsDoc run = OnlineDoc as IResultsDoc;
                    if (run != null)
                    {
                        run.EndRun(true);
                        PerformEndRunActions(run, runStateEventArgsInstrumentSpecificData);
                    }
                }
            }
        }

        private void PerformPostProcess()
        {
        }

        private void PerformEndRunActions(IResultsDoc document, object runStateEventArgsInstrumentSpecificData)
        {
            // The order is fixed: instrument task, LIMS export, JSON export, then automation,
            // which receives the JSON outcome. Subscribers are notified only after all four
            // return.
            PerformEndRunInstrumentActionsIfApplicable(document);
            PerformEndRunLimsExportIfApplicable(document, ResultsManager, Prefs);
            EndRunJsonExportOutcome interactiveJsonExportOutcome = PerformEndRunSaveFileAsJsonIfApplicableCore(document, ResultsManager, _documentsManager);
            PerformEndRunAutomationIfApplicable(document, interactiveJsonExportOutcome);

            // Copying the delegate to a local before the null test means an unsubscribe between
            // the test and the call cannot leave a null handler to invoke.
            EventHandler<EndRunActionsCompletedEventArgs> handler = m_onEndRunActionsCompleted;
            if (handler != null)
            {
                handler(this, new EndRunActionsCompletedEventArgs(document, runStateEventArgsInstrumentSpecificData));
            }
        }

        private void PerformEndRunInstrumentActionsIfApplicable(IResultsDoc document)
        {
            // The end-of-result-file task runs only when the instrument supports it and the
            // current user has the apply-analysis-template setting enabled; it is passed a null
            // argument.
            if (document.Instrument is ISupportEndOfResultFileAction &&
                Instance.Guardian.CurrentUser.IsEnabled(SettingConstants.ApplyAnalysisTemplateSetting))
            {
                ((ISupportEndOfResultFileAction)document.Instrument).PerformEndResultFileTask(null);
            }
        }

        #region SaveAsJson

        /// <summary>Run-end JSON export with explicit document manager and documents manager.</summary>
        public bool PerformEndRunSaveFileAsJsonIfApplicable(IResultsDoc document, IDocumentManager documentManager, IDocumentsManager documentsManager)
        {
            // Reduces the detailed outcome to a bool, where Disabled and NotSupported also count
            // as success.
            return EuphylliaAppWrap.IsSuccessfulEndRunJsonExportOutcome(PerformEndRunSaveFileAsJsonIfApplicableCore(document, documentManager, documentsManager));
        }

        /// <summary>Run-end JSON export with this form's results manager and an explicit documents manager.</summary>
        public bool PerformEndRunSaveFileAsJsonIfApplicable(IResultsDoc document, IDocumentsManager documentsManager)
        {
            // Same as the overload above, but uses ResultsManager as the document manager for the
            // pre-export save.
            return EuphylliaAppWrap.IsSuccessfulEndRunJsonExportOutcome(PerformEndRunSaveFileAsJsonIfApplicableCore(document, ResultsManager, documentsManager));
        }

        private static bool IsSuccessfulEndRunJsonExportOutcome(EndRunJsonExportOutcome outcome)
        {
            // SaveFailed, ExportInProgress and ExportFailed map to false. For example, a disabled
            // export returns true, so callers do not treat "not configured" as a failure.
            return outcome == EndRunJsonExportOutcome.Disabled || outcome == EndRunJsonExportOutcome.Succeeded || outcome == EndRunJsonExportOutcome.NotSupported;
        }

        /// <summary>Run-end JSON export with explicit document manager and documents manager.</summary>
        private EndRunJsonExportOutcome PerformEndRunSaveFileAsJsonIfApplicableCore(IResultsDoc document, IDocumentManager documentManager, IDocumentsManager documentsManager)
        {
            // The end-of-run JSON setting is read from the documents manager passed in, not from
            // preferences.
            if (!documentsManager.DoSaveFileAsJsonAtEndOfRun)
                return EndRunJsonExportOutcome.Disabled;

            // A dirty document is saved without a Save As prompt before export. A failed save
            // stops the export, and a null document manager skips saving altogether.
            if (documentManager != null && ((IDirty)document).Dirty)
            {
                if (!documentManager.Save((IAppDoc)document, out _, SuppressSaveAs.Always))
                    return EndRunJsonExportOutcome.SaveFailed;
            }

            // Views are reconciled only for the concrete ResultsDoc type, before any data is
            // written.
            if (document is ResultsDoc resultsDocument)
                resultsDocument.ReconsileViews();

            bool isAutomatedRun = IsAutomated;
            // The result starts as Failed, so if the export action does not set it, the outcome
            // below becomes ExportFailed.
            CalroVex.Common.JsonExport.JsonExportResult interactiveExportResult = CalroVex.Common.JsonExport.JsonExportResult.Failed;
            // The write runs as a long-running task inside the progress view. The second boolean
            // is false for automated runs, and JsonWriter supplies the progress reporter.
            new PerformTaskProgressView((Action)(() =>
            {
                // Callbacks from the writer are routed through InvokeForUI, and the gzip flag
                // comes from the documents manager. Only the first item of the returned result is
                // kept.
                var result = CalroVex.Common.JsonExport.JsonWriter.TryWrite(
                    document,
                    VariablesManager.Instance,
                    ((CalroVex.CommonComponents.Variables.IVariablesApp)CalroVex.Utils.MainApp.App).VariablesHandler.VariablePreferences,
                    action => InvokeForUI(action),
                    documentsManager.DoCompressJsonExportAsGzip);
                interactiveExportResult = result.Item1;
            }), true, !isAutomatedRun, System.Threading.Tasks.TaskCreationOptions.LongRunning, CalroVex.Common.JsonExport.JsonWriter.ReportProgress, 1000.0);

            // Succeeded, UnsupportedSchemaVersion and InProgress each map to their own outcome;
            // any other result becomes ExportFailed.
            if (interactiveExportResult == CalroVex.Common.JsonExport.JsonExportResult.Succeeded)
                return EndRunJsonExportOutcome.Succeeded;
            if (interactiveExportResult == CalroVex.Common.JsonExport.JsonExportResult.UnsupportedSchemaVersion)
                return EndRunJsonExportOutcome.NotSupported;
            if (interactiveExportResult == CalroVex.Common.JsonExport.JsonExportResult.InProgress)
                return EndRunJsonExportOutcome.ExportInProgress;

            return EndRunJsonExportOutcome.ExportFailed;
        }
        #endregion

        #endregion
    }
}
