/*
 * Backs a DSC service dialog that lets a service user read and rewrite instrument settings. For
 * each setting it keeps an editable "to send" value next to a read-back "on instrument" value. The
 * settings covered are the FEP electrical calibrations, Einstein constants, pan factors,
 * isothermal and ramp cell-constant tables, ΔT filter constants, cell and thermocouple settings,
 * and autosampler calibration points. Most buttons route through OnApply, keyed by a string
 * parameter, and an apply case re-reads the instrument afterwards. InitializeOnVisible loads
 * values and starts a half-second autosampler status poll, which UnInitializeOnNonVisible stops;
 * dialog open and close start and stop pressure-cell real-time listening. A separate group checks
 * REST licensing through the host application, launches a Python verification script and reports
 * its result.
 */
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Dsc.MercuryDscViewModels.ViewModels.Calibrations.PanType;
using IDialogAware = Prism.Services.Dialogs.IDialogAware;
using IDialogParameters = Prism.Services.Dialogs.IDialogParameters;
using IDialogResult = Prism.Services.Dialogs.IDialogResult;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Input;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.Internal;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    /// <summary>
    /// Model is the connected instrument supplied by the ViewModel base; the class also implements
    /// the Prism dialog contract so it can be hosted as a dialog.
    /// </summary>
    public class DscServicePageViewModel : ViewModel<IMercuryInstrument>, IDscServicePageViewModel, IDialogAware
    {
        /// <summary>
        /// Wires commands, resolves services and subscribes to node events, so Model must already
        /// be available when the instance is built. The LNP node is reached through direct casts,
        /// so a Model that is not a DSCInstrument, or an LNP that is not a DscLnpNode, throws here
        /// rather than at first use.
        /// </summary>
        public DscServicePageViewModel(IPanTypeViewModel panTypeViewModel)
        {
            // CanApply always returns true, so the single Apply command is always enabled; what it
            // does is chosen by the string passed as its parameter.
            this.Apply = new StrongDelegateCommand<object>(this.OnApply, this.CanApply);
            // The iso and ramp table commands have real CanExecute predicates that depend on row
            // count and selection, so every change to those tables or selections must be followed
            // by the matching Raise…CanExecuteChanged helper.
            this.RemoveIsoKcellRow = new StrongDelegateCommand<object>(this.OnRemoveIsoKcellRow, this.CanRemoveIsoKcellRow);
            this.ApplyIsoKcell = new StrongDelegateCommand<object>(this.OnApplyIsoKcell, this.CanApplyIsoKcell);
            this.RemoveRampKcellRow = new StrongDelegateCommand<object>(this.OnRemoveRampKcellRow, this.CanRemoveRampKcellRow);
            this.ApplyRampKcell = new StrongDelegateCommand<object>(this.OnApplyRampKcell, this.CanApplyRampKcell);
            this.PerformFullLn2pCalibration = new StrongDelegateCommand<object>(this.OnPerformFullLn2pCalibration);
            this.SetLn2pTankEmpty = new StrongDelegateCommand<object>(this.OnSetLn2pTankEmpty);
            this.SetLn2pTankFull = new StrongDelegateCommand<object>(this.OnSetLn2pTankFull);
            this.SetLn2pTankEmptyToDefault = new StrongDelegateCommand<object>(this.OnSetLn2pTankEmptyToDefault);
            this.SetLn2pTankFullToDefault = new StrongDelegateCommand<object>(this.OnSetLn2pTankFullToDefault);
            this.ToggleLn2pPumpOnOff = new StrongDelegateCommand<object>(this.OnToggleLn2pPumpOnOff);
            this.FillToggleLn2pTank = new StrongDelegateCommand<object>(this.OnFillToggleLn2pTank);
            this.SetFullCounts = new StrongDelegateCommand<object>(this.OnSetFullCounts);
            this.SetEmptyCounts = new StrongDelegateCommand<object>(this.OnSetEmptyCounts);
            // Both run commands share CanRunDscRestApiVerification, so they are enabled and
            // disabled together; only the configurationOnly flag passed to the core method
            // differs.
            _runDscRestApiVerification = new StrongDelegateCommand<object>(OnRunDscRestApiVerification, CanRunDscRestApiVerification);
            _runDscRestApiVerificationConfigurationOnly = new StrongDelegateCommand<object>(OnRunDscRestApiVerificationConfigurationOnly, CanRunDscRestApiVerification);
            _openDscRestApiVerificationReport = new StrongDelegateCommand<object>(OnOpenDscRestApiVerificationReport, CanOpenDscRestApiVerificationReport);
            _browseDscRestApiVerificationProcedureFile = new StrongDelegateCommand<object>(OnBrowseDscRestApiVerificationProcedureFile);
            _browseDscRestApiVerificationSequenceFile = new StrongDelegateCommand<object>(OnBrowseDscRestApiVerificationSequenceFile);
            // Services come from the ViewModel's Resolve lookup, not from constructor parameters;
            // only the pan-type view model is injected.
            _notificationService = Resolve<CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService>();
            _applicationService = Resolve<CalroVex.MercuryCommonApplicationService.IApplicationService>();
            _calibrationService = Resolve<CalroVex.MercuryCommonCalibrationService.ICalibrationService>();
            PanTypeViewModel = panTypeViewModel;

            // Cached once here, so the LN2 commands below always act on the LNP node that existed
            // at construction time.
            _ln2pNode = (DscLnpNode)((DSCInstrument)Model).LNP;

            // The pressure-cell helper needs the instrument and application service; its real-time
            // listening is turned on and off by OnDialogOpened and OnDialogClosed.
            PressureCal = new DSCPressureCellCalImplementation(Model, _applicationService);
            // Keeps the read-back ECAL values current when the FEP node reports a calibration
            // change. Only the "on instrument" properties are replaced, each with a clone of the
            // node's calibration, so a pending user edit in EcalToSend or ExtEcalToSend is not
            // overwritten.
            Model.FEP.PropertyChanged += (sender, args) =>
            {
                // Notifications raised before the node reports itself initialized are ignored.
                if (!Model.FEP.NodeInitialized) { return; }
                if (args.PropertyName == "Ecal")
                    EcalOnInstrument = (IMercuryCalibration)((ICloneable)Model.FEP.GetCalibration(CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.ECAL)).Clone();
                if (args.PropertyName == "ExtEcal")
                    ExtEcalOnInstrument = (IMercuryCalibration)((ICloneable)Model.FEP.GetCalibration(CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.ExtECAL)).Clone();
            };

            // Without an autosampler node there is nothing to subscribe to; the subscription keeps
            // ShowAutoSamplerServiceSection in step with the node's IsAvailable flag.
            if (Model?.AutoSampler != null)
            {
                Model.AutoSampler.PropertyChanged += OnAutoSamplerPropertyChanged;
            }

            // Going through the property setter also starts a background read of the filter
            // constants for the first signal, so building this view model already issues an
            // instrument query. Indexing [0] throws if the signal list is empty.
            SelectedDeltaTFilterSignal = DeltaTFilterSignalConstants.AvailableSignals[0];
        }

        #region Events
        // This is here because the IDialogAware interface requires it.
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Paired with OnDialogOpened: listening starts when the dialog opens and stops when it
        /// closes.
        /// </summary>
        public void OnDialogClosed()
        {
            PressureCal.StopListeningToRealTime();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            PressureCal.ListenToRealTime();
        }

        /// <summary>
        /// The dialog never vetoes closing.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }
        #endregion
        #region Private members
        #region Rest API verification
        /// <summary>
        /// Passed to IsOptionKeysEnabled in RefreshDscRestApiVerificationAvailability to decide
        /// whether the REST verification feature is licensed.
        /// </summary>
        private const long RestApiOptionKey = 8589934592L;

        /// <summary>
        /// Shows an open-file dialog for the optional procedure file. When a path is already set,
        /// the dialog starts in that file's folder (if the folder still exists) with the name
        /// prefilled; otherwise it starts in a fixed subfolder of CommonApplicationData, if
        /// present. It returns true only when the user clicks OK and the chosen name is not blank,
        /// and selectedPath stays null on cancel.
        /// </summary>
        private static bool TryBrowseRestVerificationProcedureFile(IWin32Window owner, string currentPath, out string selectedPath)
        {
            selectedPath = null;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "TRIOS procedure (*.tprc)|*.tprc|JSON experiment (*.json)|*.json|All files (*.*)|*.*";
                dlg.Title = "Select procedure file for REST API verification";
                if (!string.IsNullOrWhiteSpace(currentPath))
                {
                    // GetDirectoryName returns an empty string or null for a bare file name, so
                    // the existence check guards both before the value is used as
                    // InitialDirectory.
                    string dir = Path.GetDirectoryName(currentPath);
                    if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                        dlg.InitialDirectory = dir;
                    dlg.FileName = Path.GetFileName(currentPath);
                }
                else
                {
                    string folder = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "CalroVex",
                        "TRIOS");
                    if (Directory.Exists(folder))
                        dlg.InitialDirectory = folder;
                }
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                selectedPath = dlg.FileName;
                return !string.IsNullOrWhiteSpace(selectedPath);
            }
        }

        /// <summary>
        /// Works like the procedure browser but filters for sequence files and, with no current
        /// path, starts in the user's Personal (Documents) folder.
        /// </summary>
        private static bool TryBrowseRestVerificationSequenceFile(IWin32Window owner, string currentPath, out string selectedPath)
        {
            selectedPath = null;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "TRIOS sequence (*.tseq)|*.tseq|All files (*.*)|*.*";
                dlg.Title = "Select sequence file for REST API verification";
                if (!string.IsNullOrWhiteSpace(currentPath))
                {
                    string dir = Path.GetDirectoryName(currentPath);
                    if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                        dlg.InitialDirectory = dir;
                    dlg.FileName = Path.GetFileName(currentPath);
                }
                else
                {
                    string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    if (Directory.Exists(personal))
                        dlg.InitialDirectory = personal;
                }
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return false;
                selectedPath = dlg.FileName;
                return !string.IsNullOrWhiteSpace(selectedPath);
            }
        }
        #endregion

        /// <summary>
        /// Inclusive bounds enforced by OnApplyIsoKcell: a temperature of -180 or 725 passes, while
        /// -180.5 or 725.1 is rejected; a KCell of 0.5 or 3 passes and 3.01 is rejected.
        /// </summary>
        private const float IsoKcellTemperatureMin = -180f;
        private const float IsoKcellTemperatureMax = 725f;
        private const float IsoKcellKCellMin = 0.5f;
        private const float IsoKcellKCellMax = 3f;

        /// <summary>
        /// Set once in the constructor and used by every LN2 tank and pump handler.
        /// </summary>
        private CalroVex.InstrumentMercuryDsc.Nodes.DscLnpNode _ln2pNode;

        private readonly CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService _notificationService;
        private readonly CalroVex.MercuryCommonApplicationService.IApplicationService _applicationService;
        /// <summary>
        /// Editable Einstein constants buffer. InitializeOnVisible assigns it the same response
        /// object as EinsteinConstantsOnInstrument, so the two share one instance until a later
        /// refresh stores a new response in _einsteinConstantsOnInstrument.
        /// </summary>
        private CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetEinsteinConstantsResponse _einsteinConstantsToSendResponse;
        private string _cellSerialNumber;
        private CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes _selectedCellType;
        private ThermocoupleType _selectedThermocoupleType;
        private ThermocoupleType _selectedHeaterThermocoupleType;
        /// <summary>
        /// ECAL pairs: the "ToSend" fields hold editable values that OnApply writes to the FEP, and
        /// the "OnInstrument" fields hold values read back from the node.
        /// </summary>
        private CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibrationBinaryReadableWritable _ecalToSend;
        private CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibration _ecalOnInstrument;
        private CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibrationBinaryReadableWritable _extEcalToSend;
        private CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibration _extEcalOnInstrument;
        private CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetEinsteinConstantsResponse _einsteinConstantsOnInstrument;
        private CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetPanFactorsResponse _panFactorsToSend;
        private CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetPanFactorsResponse _panFactorsOnInstrument;
        private readonly CalroVex.MercuryCommonCalibrationService.ICalibrationService _calibrationService;
        /// <summary>
        /// Pending tables are observable so a grid can add and remove rows; the read-back lists are
        /// replaced wholesale by the refresh cases rather than edited in place.
        /// </summary>
        private ObservableCollection<IsoKcellFirmwareEntry> _isoKcellEntriesToSend = new ObservableCollection<IsoKcellFirmwareEntry>();
        private List<IsoKcellFirmwareEntry> _isoKcellEntriesOnInstrument = new List<IsoKcellFirmwareEntry>();
        private IsoKcellFirmwareEntry _selectedIsoKcellEntry;
        private ObservableCollection<KCellPoint> _rampKcellEntriesToSend = new ObservableCollection<KCellPoint>();
        private List<KCellPoint> _rampKcellEntriesOnInstrument = new List<KCellPoint>();
        private KCellPoint _selectedRampKcellEntry;
        /// <summary>
        /// Polls autosampler service status every 500 ms while the page is visible.
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler and the node
        /// update run off the UI thread.
        /// </summary>
        private System.Timers.Timer _StatusTimer = new System.Timers.Timer(500);
        /// <summary>
        /// Counts consecutive failed status reads; a success resets it and ten in a row stop the
        /// poll.
        /// </summary>
        private int _failedGetCounter = 0;

        private readonly StrongDelegateCommand<object> _runDscRestApiVerification;
        private readonly StrongDelegateCommand<object> _runDscRestApiVerificationConfigurationOnly;
        private readonly StrongDelegateCommand<object> _openDscRestApiVerificationReport;
        private readonly StrongDelegateCommand<object> _browseDscRestApiVerificationProcedureFile;
        private readonly StrongDelegateCommand<object> _browseDscRestApiVerificationSequenceFile;
        /// <summary>
        /// REST verification state strings start empty, and their setters turn null into "", so
        /// readers can call string methods on them without null checks.
        /// </summary>
        private string _dscRestApiVerificationInstrumentUrl = "";
        private string _dscRestApiVerificationStatusMessage = "";
        private string _dscRestApiVerificationLastReportPath = "";
        private string _dscRestApiVerificationProcedureFilePath = "";
        private string _dscRestApiVerificationSequenceFilePath = "";

        /// <summary>
        /// Tank count values the user types for the LNP SetEmptyCounts and SetFullCounts commands.
        /// </summary>
        private int _emptyCountsToSet;
        private int _fullCountsToSet;
        private DSCSignalIds _selectedDeltaTFilterSignal;
        /// <summary>
        /// Bindable buffer for the selected signal's filter constants: it is filled from a get
        /// response and turned back into a set message by the ApplyFilterConstant case.
        /// </summary>
        private DeltaTFilterConstantBindable _messageToSend = new DeltaTFilterConstantBindable();
        /// <summary>
        /// Last filter-constant response read from the instrument, or null if the read returned
        /// nothing.
        /// </summary>
        private CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetDeltaTFilterSignalResponse _instrumentValue;
        #endregion
        #region Public properties
        public IPanTypeViewModel PanTypeViewModel { get; set; }

        public ICommand RunDscRestApiVerification => _runDscRestApiVerification;

        public ICommand RunDscRestApiVerificationConfigurationOnly => _runDscRestApiVerificationConfigurationOnly;

        public ICommand OpenDscRestApiVerificationReport => _openDscRestApiVerificationReport;
        /// <summary>
        /// Setters in this group skip notification when the value is unchanged. Setting null while
        /// the field holds "" still assigns "" and raises, because null is not equal to "".
        /// </summary>
        public string DscRestApiVerificationInstrumentUrl
        {
            get => _dscRestApiVerificationInstrumentUrl;
            // Private because only RefreshDscRestApiVerificationAvailability fills this, from the
            // host's base URL; CanRunDscRestApiVerification treats a blank value as "cannot run".
            private set
            {
                if (_dscRestApiVerificationInstrumentUrl == value)
                    return;
                _dscRestApiVerificationInstrumentUrl = value ?? "";
                RaisePropertyChanged(nameof(DscRestApiVerificationInstrumentUrl));
            }
        }

        public string DscRestApiVerificationStatusMessage
        {
            get => _dscRestApiVerificationStatusMessage;
            private set
            {
                if (_dscRestApiVerificationStatusMessage == value)
                    return;
                _dscRestApiVerificationStatusMessage = value ?? "";
                RaisePropertyChanged(nameof(DscRestApiVerificationStatusMessage));
            }
        }

        /// <summary>
        /// Set only when a verification run finishes or times out;
        /// CanOpenDscRestApiVerificationReport also requires the file to exist.
        /// </summary>
        public string DscRestApiVerificationLastReportPath
        {
            get => _dscRestApiVerificationLastReportPath;
            private set
            {
                if (_dscRestApiVerificationLastReportPath == value)
                    return;
                _dscRestApiVerificationLastReportPath = value ?? "";
                RaisePropertyChanged(nameof(DscRestApiVerificationLastReportPath));
            }
        }

        /// <summary>
        /// User-editable and bindable. A change re-runs the availability check so the status
        /// message's note about the optional procedure file is rebuilt.
        /// </summary>
        public string DscRestApiVerificationProcedureFilePath
        {
            get => _dscRestApiVerificationProcedureFilePath;
            set
            {
                if (_dscRestApiVerificationProcedureFilePath == value)
                    return;
                _dscRestApiVerificationProcedureFilePath = value ?? "";
                RaisePropertyChanged(nameof(DscRestApiVerificationProcedureFilePath));
                // Besides rebuilding the status text, the refresh re-queries the host and the disk
                // and re-raises CanExecuteChanged, so typing into a bound box repeats that work on
                // every accepted change.
                RefreshDscRestApiVerificationAvailability();
            }
        }

        public string DscRestApiVerificationSequenceFilePath
        {
            get => _dscRestApiVerificationSequenceFilePath;
            set
            {
                if (_dscRestApiVerificationSequenceFilePath == value)
                    return;
                _dscRestApiVerificationSequenceFilePath = value ?? "";
                RaisePropertyChanged(nameof(DscRestApiVerificationSequenceFilePath));
                RefreshDscRestApiVerificationAvailability();
            }
        }

        public ICommand BrowseDscRestApiVerificationProcedureFile => _browseDscRestApiVerificationProcedureFile;

        public ICommand BrowseDscRestApiVerificationSequenceFile => _browseDscRestApiVerificationSequenceFile;

        /// <summary>
        /// Rebuilds the REST verification status and command availability from scratch. The checks
        /// run in order: option key, REST licence for the current connection, host support, base
        /// URL, then presence of the script on disk. The first failing check sets the status text
        /// and returns. Every path ends by raising CanExecuteChanged on all three commands so the
        /// buttons reflect the new state.
        /// </summary>
        public void RefreshDscRestApiVerificationAvailability()
        {
            // Cleared first so that any early return below leaves the URL blank, which alone makes
            // CanRunDscRestApiVerification return false.
            DscRestApiVerificationInstrumentUrl = "";
            // The check applies only when the application implements the keyed-options interface;
            // an application that does not implement it skips this check and moves on to the next
            // one.
            if (Utils.MainApp.App is Utils.IKeyedOptionsApp keyed && !keyed.IsOptionKeysEnabled(RestApiOptionKey))
            {
                DscRestApiVerificationStatusMessage = "REST API verification requires the REST API option key. Enable the option in TRIOS licensing.";
                _runDscRestApiVerification.RaiseCanExecuteChanged();
                _runDscRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
                _openDscRestApiVerificationReport.RaiseCanExecuteChanged();
                return;
            }

            // Same pattern: the licence-context check runs only for an application that implements
            // that interface.
            if (Utils.MainApp.App is Utils.IRestApiLicenseContext restCtx && !restCtx.IsRestApiHttpListenerPermitted())
            {
                DscRestApiVerificationStatusMessage =
                    "REST API is not licensed for the current instrument connection. Use a serial-matched key, a demo key, disconnect the instrument, or use offline mode.";
                _runDscRestApiVerification.RaiseCanExecuteChanged();
                _runDscRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
                _openDscRestApiVerificationReport.RaiseCanExecuteChanged();
                return;
            }

            // Unlike the two checks above, this interface is required; without it there is no way
            // to get a base URL.
            if (!(Utils.MainApp.App is Common.MvvmApp.AppCommonPublicInterfaces.RestApi.IDscRestApiVerificationHost rest))
            {
                DscRestApiVerificationStatusMessage = "This application host does not support REST API verification.";
                _runDscRestApiVerification.RaiseCanExecuteChanged();
                _runDscRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
                _openDscRestApiVerificationReport.RaiseCanExecuteChanged();
                return;
            }

            // The host's own error text becomes the status message unchanged.
            if (!rest.TryGetDscInstrumentRestVerificationBaseUrl(out string baseUrl, out string baseError))
            {
                DscRestApiVerificationStatusMessage = baseError;
                _runDscRestApiVerification.RaiseCanExecuteChanged();
                _runDscRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
                _openDscRestApiVerificationReport.RaiseCanExecuteChanged();
                return;
            }

            // Stored before the script lookup because GetDscRestApiVerificationScriptPath reads
            // this property to choose between the X3 and plain DSC script folders.
            DscRestApiVerificationInstrumentUrl = baseUrl;
            string scriptPath = GetDscRestApiVerificationScriptPath();
            // When the script is missing, the URL stays set but the run commands stay disabled,
            // because CanRunDscRestApiVerification repeats the same File.Exists test; the status
            // names the expected relative location.
            if (!File.Exists(scriptPath))
            {
                string folder = IsX3DscRestVerificationInstrumentUrl(baseUrl)
                    ? @"RestApiVerification\X3dsc\"
                    : @"RestApiVerification\Dsc\";
                string scriptHint = IsX3DscRestVerificationInstrumentUrl(baseUrl)
                    ? "run_x3dsc_rest_validation_report.py"
                    : "run_dsc_rest_validation_report.py";
                DscRestApiVerificationStatusMessage =
                    "Verification script was not found next to TRIOS (expected " + folder + scriptHint + ").";
            }
            else
            {
                // These helpers turn the optional procedure and sequence paths into short notes
                // appended to the ready message.
                string procNote = Common.MvvmApp.AppCommonPublicInterfaces.RestApi.RestApiVerificationUiHelper.DescribeProcedurePathNote(
                    DscRestApiVerificationProcedureFilePath,
                    "Optional procedure file");
                string seqNote = Common.MvvmApp.AppCommonPublicInterfaces.RestApi.RestApiVerificationUiHelper.DescribeSequencePathNote(
                    DscRestApiVerificationSequenceFilePath);
                // The X3 and plain variants differ only in the wording of the ready message; both
                // describe the configuration-only and full modes.
                if (IsX3DscRestVerificationInstrumentUrl(baseUrl))
                {
                    DscRestApiVerificationStatusMessage =
                        "Ready (X3 DSC). “Configuration only” runs the X3 multi-sensor queue script. "
                        + "“Full verification” adds control/start and control/stop. " + procNote + " " + seqNote
                        + " Save the HTML report when prompted.";
                }
                else
                {
                    DscRestApiVerificationStatusMessage =
                        "Ready. “Configuration only” runs queue API tests; "
                        + "“Full verification” adds control/start and control/stop. "
                        + procNote + " " + seqNote + " Save the HTML report when prompted.";
                }
            }
            // Reached on the success path and on the missing-script path alike, so the commands
            // are always re-evaluated after the status changes.
            _runDscRestApiVerification.RaiseCanExecuteChanged();
            _runDscRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
            _openDscRestApiVerificationReport.RaiseCanExecuteChanged();
        }

        private static bool IsX3DscRestVerificationInstrumentUrl(string instrumentBaseUrl)
        {
            if (string.IsNullOrWhiteSpace(instrumentBaseUrl))
                return false;
            string trimmed = instrumentBaseUrl.TrimEnd('/', '\\');
            return trimmed.EndsWith("/X3DSC", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Picks the script folder from the current URL (X3dsc or Dsc under the application base
        /// directory). It prefers the validation-report script and falls back to the
        /// queue-integration script name without checking that the fallback exists. Example: if
        /// run_dsc_rest_validation_report.py is absent, the integration script path is returned,
        /// and callers then test it with File.Exists.
        /// </summary>
        private string GetDscRestApiVerificationScriptPath()
        {
            bool isX3 = IsX3DscRestVerificationInstrumentUrl(DscRestApiVerificationInstrumentUrl);
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RestApiVerification", isX3 ? "X3dsc" : "Dsc");
            string scriptName = isX3 ? "run_x3dsc_rest_validation_report.py" : "run_dsc_rest_validation_report.py";
            string integrationName = isX3 ? "run_x3dsc_queue_integration_report.py" : "run_dsc_queue_integration_report.py";
            string scriptPath = Path.Combine(root, scriptName);
            if (File.Exists(scriptPath))
                return scriptPath;
            return Path.Combine(root, integrationName);
        }

        /// <summary>
        /// Evaluated whenever the UI queries CanExecute, so it hits the disk each time; it is true
        /// only with a non-blank URL and an existing script file.
        /// </summary>
        private bool CanRunDscRestApiVerification(object arg)
        {
            if (string.IsNullOrWhiteSpace(DscRestApiVerificationInstrumentUrl))
                return false;
            return File.Exists(GetDscRestApiVerificationScriptPath());
        }

        /// <summary>
        /// The report button is enabled only after a run has recorded a report path and that file
        /// actually exists.
        /// </summary>
        private bool CanOpenDscRestApiVerificationReport(object arg)
        {
            return !string.IsNullOrWhiteSpace(DscRestApiVerificationLastReportPath)
                && File.Exists(DscRestApiVerificationLastReportPath);
        }

        /// <summary>
        /// A null owner is passed, so the dialog has no explicit parent window; the path changes
        /// only when the user confirms a non-blank selection.
        /// </summary>
        private void OnBrowseDscRestApiVerificationProcedureFile(object obj)
        {
            if (TryBrowseRestVerificationProcedureFile(null, DscRestApiVerificationProcedureFilePath, out string selected))
            {
                DscRestApiVerificationProcedureFilePath = selected;
            }
        }

        private void OnBrowseDscRestApiVerificationSequenceFile(object obj)
        {
            if (TryBrowseRestVerificationSequenceFile(null, DscRestApiVerificationSequenceFilePath, out string selected))
            {
                DscRestApiVerificationSequenceFilePath = selected;
            }
        }

        /// <summary>
        /// Uses shell execution so the saved report opens in the application associated with its
        /// extension. Process.Start can return null when no new process is started, hence the
        /// null-conditional Dispose. Any launch error is shown in a message box instead of being
        /// rethrown.
        /// </summary>
        private void OnOpenDscRestApiVerificationReport(object obj)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = DscRestApiVerificationLastReportPath,
                    UseShellExecute = true,
                };
                Process.Start(psi)?.Dispose();
            }
            catch (Exception ex)
            {
                Utils.TAMessageBox.Show(
                    "Could not open the report: " + ex.Message,
                    "REST API verification",
                    MessageBoxIcon.Error);
            }
        }

        private void OnRunDscRestApiVerification(object obj)
        {
            RunDscRestApiVerificationCore(configurationOnly: false);
        }

        private void OnRunDscRestApiVerificationConfigurationOnly(object obj)
        {
            RunDscRestApiVerificationCore(configurationOnly: true);
        }

        /// <summary>
        /// Runs one verification end to end: refresh availability, confirm it can run, ask where to
        /// save the HTML report, start Python, then wait asynchronously for completion. The refresh
        /// comes first so a stale URL or a script deleted since the page opened is caught, and the
        /// refreshed status message explains why nothing ran.
        /// </summary>
        private void RunDscRestApiVerificationCore(bool configurationOnly)
        {
            RefreshDscRestApiVerificationAvailability();
            if (!CanRunDscRestApiVerification(null))
            {
                Utils.TAMessageBox.Show(
                    DscRestApiVerificationStatusMessage,
                    "REST API verification",
                    MessageBoxIcon.Information);
                return;
            }

            string scriptPath = GetDscRestApiVerificationScriptPath();
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "HTML report (*.html)|*.html|All files (*.*)|*.*";
                bool isX3Verify = IsX3DscRestVerificationInstrumentUrl(DscRestApiVerificationInstrumentUrl);
                // Four default report names cover configuration-only versus full and X3 versus
                // plain DSC; the dialog title follows the same two choices.
                dlg.FileName = configurationOnly
                    ? (isX3Verify ? "dsc_x3_rest_queue_verification_report.html" : "dsc_rest_queue_verification_report.html")
                    : (isX3Verify ? "dsc_x3_rest_full_verification_report.html" : "dsc_rest_full_verification_report.html");
                dlg.Title = configurationOnly
                    ? (isX3Verify ? "Save X3 DSC REST configuration verification report" : "Save DSC REST configuration verification report")
                    : (isX3Verify ? "Save X3 DSC REST full verification report" : "Save DSC REST full verification report");
                // Cancelling the save dialog ends the run before any process is started.
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                string reportPath = dlg.FileName;
                // GetDirectoryName returns null for a root path, in which case the application
                // base directory becomes the script's working folder.
                string scriptDir = Path.GetDirectoryName(scriptPath) ?? AppDomain.CurrentDomain.BaseDirectory;

                Process proc = null;
                // The resolver yields several candidate Python launch configurations. Each one
                // gets the same environment variables, and the first whose Process.Start returns a
                // process wins. A throwing or null start is swallowed and the next candidate is
                // tried.
                foreach (ProcessStartInfo psi in Common.MvvmApp.AppCommonPublicInterfaces.RestApi.TriosBundledPython312Resolver.EnumerateRestApiVerificationPythonVisibleConsoleCandidates(
                             scriptPath,
                             reportPath,
                             scriptDir))
                {
                    // The variable names passed to the script depend on the mode: X3 runs use the
                    // X3DSC names and list both the X3 and plain sequence variables as fallbacks,
                    // while plain DSC runs use only the DSC names.
                    var options = new Common.MvvmApp.AppCommonPublicInterfaces.RestApi.RestApiVerificationLaunchOptions
                    {
                        InstrumentBaseUrl = DscRestApiVerificationInstrumentUrl,
                        ConfigurationOnly = configurationOnly,
                        ProcedurePathVariable = IsX3DscRestVerificationInstrumentUrl(DscRestApiVerificationInstrumentUrl)
                            ? "TRIOS_X3DSC_PROCEDURE_PATH"
                            : "TRIOS_DSC_PROCEDURE_PATH",
                        ProcedurePath = DscRestApiVerificationProcedureFilePath,
                        SequencePathVariable = IsX3DscRestVerificationInstrumentUrl(DscRestApiVerificationInstrumentUrl)
                            ? "TRIOS_X3DSC_SEQUENCE_PATH"
                            : "TRIOS_DSC_SEQUENCE_PATH",
                        SequencePath = DscRestApiVerificationSequenceFilePath,
                        SequencePathFallbackVariables = IsX3DscRestVerificationInstrumentUrl(DscRestApiVerificationInstrumentUrl)
                            ? new[] { "TRIOS_X3DSC_SEQUENCE_PATH", "TRIOS_DSC_SEQUENCE_PATH" }
                            : new[] { "TRIOS_DSC_SEQUENCE_PATH" },
                    };
                    if (IsX3DscRestVerificationInstrumentUrl(DscRestApiVerificationInstrumentUrl))
                    {
                        options.InstrumentBaseUrlVariable = "TRIOS_X3DSC_BASE_URL";
                    }
                    else
                    {
                        options.InstrumentBaseUrlVariable = "TRIOS_DSC_BASE_URL";
                    }
                    Common.MvvmApp.AppCommonPublicInterfaces.RestApi.RestApiVerificationUiHelper.ApplyLaunchEnvironment(psi, options);
                    try
                    {
                        // A null return does not end the loop; only a started process breaks out.
                        proc = Process.Start(psi);
                        if (proc != null)
                            break;
                    }
                    catch
                    {
                        proc = null;
                    }
                }

                // Null here means every candidate either threw or returned null, so the user is
                // told how to make Python available and no report path is recorded.
                if (proc == null)
                {
                    Utils.TAMessageBox.Show(
                        "Could not start the verification script (no Python launch succeeded). "
                        + "Install Python 3.12.x, ensure PATH includes python312.exe or the py launcher, "
                        + "or set environment variable TRIOS_PYTHON312_EXE to your python.exe before starting TRIOS.",
                        "REST API verification",
                        MessageBoxIcon.Warning);
                    return;
                }

                // Configuration-only runs get 10 minutes and full runs 25 minutes before they
                // count as timed out.
                TimeSpan waitBudget = configurationOnly
                    ? TimeSpan.FromMinutes(10)
                    : TimeSpan.FromMinutes(25);

                // Ceiling turns the budget into the whole number shown in the timeout message;
                // here that gives exactly 10 or 25.
                int waitMinutesText = (int)Math.Ceiling(waitBudget.TotalMinutes);
                try
                {
                    // Hands the process to the runner together with the time budget, a "DSC"
                    // label, and a delegate that posts work through the view's
                    // Dispatcher.BeginInvoke. The callback receives whether the wait timed out and
                    // the exit code. This method returns without waiting for the script.
                    Common.MvvmApp.AppCommonPublicInterfaces.RestApi.RestApiVerificationProcessRunner.StartWaitAndNotify(
                        proc,
                        waitBudget,
                        "DSC",
                        a => Dispatcher.BeginInvoke(a),
                        (timedOut, exitCode) =>
                        {
                            try
                            {
                                // On timeout the report path is still recorded, so the Open Report
                                // button enables if the script left a file there.
                                if (timedOut)
                                {
                                    DscRestApiVerificationStatusMessage = $"Verification timed out after {waitMinutesText} minutes.";
                                    DscRestApiVerificationLastReportPath = reportPath;
                                    Utils.TAMessageBox.Show(
                                        DscRestApiVerificationStatusMessage,
                                        "REST API verification",
                                        MessageBoxIcon.Warning);
                                    return;
                                }

                                // Exit code 0 is reported with an information icon and any other
                                // code with a warning; the wording comes from the shared exit-code
                                // formatter.
                                DscRestApiVerificationLastReportPath = reportPath;
                                DscRestApiVerificationStatusMessage = Common.MvvmApp.AppCommonPublicInterfaces.RestApi.RestApiVerificationExitCodes.FormatCompletionStatusMessage(exitCode, reportPath);
                                Utils.TAMessageBox.Show(
                                    DscRestApiVerificationStatusMessage,
                                    "REST API verification",
                                    exitCode == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                            }
                            catch (Exception ex)
                            {
                                DscRestApiVerificationStatusMessage = "Error running verification: " + ex.Message;
                                Utils.TAMessageBox.Show(
                                    DscRestApiVerificationStatusMessage,
                                    "REST API verification",
                                    MessageBoxIcon.Error);
                            }
                            finally
                            {
                                // Runs on every outcome, including a thrown exception, so the Open
                                // Report button re-checks whether the new report file exists.
                                EnsureRestApiCommandCanExecuteOnUi();
                            }
                        });
                }
                catch (Exception ex)
                {
                    // Covers a failure inside StartWaitAndNotify itself; the callback above will
                    // not run in that case, so the commands are refreshed here.
                    DscRestApiVerificationStatusMessage = "Error starting verification: " + ex.Message;
                    Utils.TAMessageBox.Show(
                        DscRestApiVerificationStatusMessage,
                        "REST API verification",
                        MessageBoxIcon.Error);
                    EnsureRestApiCommandCanExecuteOnUi();
                }
            }
        }

        private void EnsureRestApiCommandCanExecuteOnUi()
        {
            _runDscRestApiVerification.RaiseCanExecuteChanged();
            _runDscRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
            _openDscRestApiVerificationReport.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Unlike the REST strings, these setters raise a notification on every assignment,
        /// including an unchanged value.
        /// </summary>
        public int EmptyCountsToSet
        {
            get => _emptyCountsToSet;
            set
            {
                _emptyCountsToSet = value;
                RaisePropertyChanged("EmptyCountsToSet");
            }
        }

        public int FullCountsToSet
        {
            get => _fullCountsToSet;
            set
            {
                _fullCountsToSet = value;
                RaisePropertyChanged("FullCountsToSet");
            }
        }

        public ICommand Apply { get; set; }

        /// <summary>
        /// Gets the calibration service.
        /// </summary>
        public CalroVex.MercuryCommonCalibrationService.ICalibrationService CalibrationService { get => _calibrationService; }

        /// <summary>
        /// Filled from the FEP node in InitializeOnVisible and again by the constructor's FEP
        /// change handler whenever the node reports an "Ecal" change.
        /// </summary>
        public IMercuryCalibration EcalOnInstrument
        {
            get => _ecalOnInstrument;
            set
            {
                _ecalOnInstrument = value;
                RaisePropertyChanged("EcalOnInstrument");
            }
        }

        /// <summary>
        /// Receives a clone of the instrument ECAL in InitializeOnVisible; the "Ecal" apply case
        /// sends this object to the FEP.
        /// </summary>
        public IMercuryCalibrationBinaryReadableWritable EcalToSend
        {
            get => _ecalToSend;
            set
            {
                _ecalToSend = value;
                RaisePropertyChanged("EcalToSend");
            }
        }

        /// <summary>
        /// Filled by its own GetCalibration call in InitializeOnVisible rather than as a clone of
        /// ExtEcalOnInstrument; the "ExtEcal" apply case sends it.
        /// </summary>
        public IMercuryCalibrationBinaryReadableWritable ExtEcalToSend
        {
            get => _extEcalToSend;
            set
            {
                _extEcalToSend = value;
                RaisePropertyChanged("ExtEcalToSend");
            }
        }

        public IMercuryCalibration ExtEcalOnInstrument
        {
            get => _extEcalOnInstrument;
            set
            {
                _extEcalOnInstrument = value;
                RaisePropertyChanged("ExtEcalOnInstrument");
            }
        }

        public CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetEinsteinConstantsResponse EinsteinConstantsToSend
        {
            get => _einsteinConstantsToSendResponse;
            set
            {
                _einsteinConstantsToSendResponse = value;
                RaisePropertyChanged("EinsteinConstantsToSend");
            }
        }

        /// <summary>
        /// The "RefreshEinsteinConstants" case writes the backing field directly and then raises
        /// this property's name, so this setter is bypassed on that path.
        /// </summary>
        public CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetEinsteinConstantsResponse EinsteinConstantsOnInstrument
        {
            get => _einsteinConstantsOnInstrument;
            set
            {
                _einsteinConstantsOnInstrument = value;
                RaisePropertyChanged("EinsteinConstantsOnInstrument");
            }
        }

        public CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetPanFactorsResponse PanFactorsToSend
        {
            get => _panFactorsToSend;
            set
            {
                _panFactorsToSend = value;
                RaisePropertyChanged("PanFactorsToSend");
            }
        }

        public CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.DSCCmdGetPanFactorsResponse PanFactorsOnInstrument
        {
            get => _panFactorsOnInstrument;
            set
            {
                _panFactorsOnInstrument = value;
                RaisePropertyChanged("PanFactorsOnInstrument");
            }
        }

        /// <summary>
        /// Replacing the whole collection raises a notification, but the row-count commands are
        /// re-evaluated only when rows are added or removed through the handlers here.
        /// </summary>
        public ObservableCollection<IsoKcellFirmwareEntry> IsoKcellEntriesToSend
        {
            get => _isoKcellEntriesToSend;
            set
            {
                _isoKcellEntriesToSend = value;
                RaisePropertyChanged("IsoKcellEntriesToSend");
            }
        }

        public List<IsoKcellFirmwareEntry> IsoKcellEntriesOnInstrument
        {
            get => _isoKcellEntriesOnInstrument;
            set
            {
                _isoKcellEntriesOnInstrument = value;
                RaisePropertyChanged("IsoKcellEntriesOnInstrument");
            }
        }

        /// <summary>
        /// Changing the selection re-evaluates the Remove and Apply commands, because Remove needs
        /// a selected row.
        /// </summary>
        public IsoKcellFirmwareEntry SelectedIsoKcellEntry
        {
            get => _selectedIsoKcellEntry;
            set
            {
                _selectedIsoKcellEntry = value;
                RaisePropertyChanged("SelectedIsoKcellEntry");
                RaiseIsoKcellCanExecuteChanged();
            }
        }

        public ICommand RemoveIsoKcellRow { get; }
        public ICommand ApplyIsoKcell { get; }

        public ObservableCollection<KCellPoint> RampKcellEntriesToSend
        {
            get => _rampKcellEntriesToSend;
            set
            {
                _rampKcellEntriesToSend = value;
                RaisePropertyChanged("RampKcellEntriesToSend");
            }
        }

        public List<KCellPoint> RampKcellEntriesOnInstrument
        {
            get => _rampKcellEntriesOnInstrument;
            set
            {
                _rampKcellEntriesOnInstrument = value;
                RaisePropertyChanged("RampKcellEntriesOnInstrument");
            }
        }

        /// <summary>
        /// Same selection rule as the isothermal table, applied to the ramp table's commands.
        /// </summary>
        public KCellPoint SelectedRampKcellEntry
        {
            get => _selectedRampKcellEntry;
            set
            {
                _selectedRampKcellEntry = value;
                RaisePropertyChanged("SelectedRampKcellEntry");
                RaiseRampKcellCanExecuteChanged();
            }
        }

        public ICommand RemoveRampKcellRow { get; }
        public ICommand ApplyRampKcell { get; }

        public DSCPressureCellCalImplementation PressureCal { get; set; }

        public string CellSerialNumber
        {
            get => _cellSerialNumber;
            set
            {
                _cellSerialNumber = value;
                RaisePropertyChanged("CellSerialNumber");
            }
        }

        /// <summary>
        /// Builds a new dictionary on every read, mapping each enum value to its own name for
        /// display; the Cast is applied to an already typed array.
        /// </summary>
        public Dictionary<CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.ThermocoupleType, string> ThermocoupleTypes => ((CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.ThermocoupleType[])Enum.GetValues(typeof(CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.ThermocoupleType))).Cast<CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.ThermocoupleType>().ToDictionary(t => t, t => t.ToString());

        /// <summary>
        /// High-pressure DSC650 instruments offer only the high-pressure cell type; every other
        /// model offers all cell type values. A new dictionary is built on every read.
        /// </summary>
        public Dictionary<CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes, string> CellTypes
        {
            get
            {
                if (this.Model.Cortex.Model == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC650_HighPressure)
                {
                    return new Dictionary<CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes, string>()
                    {
                        {
                            CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.Cell650leHighPressure,
                            CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.Cell650leHighPressure.ToString()
                        },
                    };
                }
                return ((CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes[])Enum.GetValues(typeof(CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes))).Cast<CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes>().ToDictionary(t => t, t => t.ToString());
            }
        }

        public CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes SelectedCellType
        {
            get => _selectedCellType;
            set
            {
                _selectedCellType = value;
                RaisePropertyChanged("SelectedCellType");
            }
        }

        public CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.ThermocoupleType SelectedThermocoupleType
        {
            get => _selectedThermocoupleType;
            set
            {
                _selectedThermocoupleType = value;
                RaisePropertyChanged("SelectedThermocoupleType");
            }
        }

        public CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.ThermocoupleType SelectedHeaterThermocoupleType
        {
            get => _selectedHeaterThermocoupleType;
            set
            {
                _selectedHeaterThermocoupleType = value;
                RaisePropertyChanged("SelectedHeaterThermocoupleType");
            }
        }

        /// <summary>
        /// Source list for the ΔT filter signal picker; the constructor selects its first entry.
        /// </summary>
        public List<CalroVex.InstrumentMercuryTypesDsc.DSCSignalIds> DeltaTFilterConstantSignals => DeltaTFilterSignalConstants.AvailableSignals;

        /// <summary>
        /// Selecting a signal starts a background read of that signal's filter constants. The task
        /// reads the field when it runs, so a quick second selection can make it query the newer
        /// signal. A null or mismatched response is only logged; a match is copied into
        /// MessageToSend. InstrumentValue is assigned, and its change raised, on the worker thread.
        /// </summary>
        public DSCSignalIds SelectedDeltaTFilterSignal
        {
            get => _selectedDeltaTFilterSignal;
            set
            {
                _selectedDeltaTFilterSignal = value;
                RaisePropertyChanged(nameof(SelectedDeltaTFilterSignal));
                Task.Factory.StartNew(() =>
                {
                    InstrumentValue = ((IDSCCortexNode)Model.Cortex).GetFilterConstants(_selectedDeltaTFilterSignal);
                    if (InstrumentValue == null || InstrumentValue.SelectedSignal != _selectedDeltaTFilterSignal)
                    {
                        _notificationService.LogDebugMessage($"Instrument Response from Get Filter Constants was either null or not matching the requested signal.  Signal = {_selectedDeltaTFilterSignal}", true);
                    }
                    else // It is the correct signal response.
                    {
                        MessageToSend.PopulateFromResponse(InstrumentValue);
                    }
                });
            }
        }

        /// <summary>
        /// Replacing the whole buffer raises a notification; the get and set paths above update the
        /// existing instance through PopulateFromResponse instead.
        /// </summary>
        public DeltaTFilterConstantBindable MessageToSend
        {
            get => _messageToSend;
            set
            {
                _messageToSend = value;
                RaisePropertyChanged("MessageToSend");
            }
        }

        public DSCCmdGetDeltaTFilterSignalResponse InstrumentValue
        {
            get => _instrumentValue;
            set
            {
                _instrumentValue = value;
                RaisePropertyChanged(nameof(InstrumentValue));
            }
        }

        /// <summary>
        /// Exposes the FEP firmware revision as a flag: any non-zero revision reads as true, for
        /// example 3 reads true. Writing true stores 1 and writing false stores 0, so an earlier
        /// non-zero value such as 3 is not kept.
        /// </summary>
        public bool IsLatestFEPFW
        {
            get => ((DSCFEPNode)Model.FEP).FirmwareRev != 0;
            set
            {
                ((DSCFEPNode)Model.FEP).FirmwareRev = value == true ? 1 : 0;
                RaisePropertyChanged(nameof(IsLatestFEPFW));
            }
        }

        /// <summary>
        /// Reads true only when the instrument model is DSC25JPN. Setting it, after a Yes
        /// confirmation, rewrites the model and then shuts down both instrument and application.
        /// </summary>
        public bool DSC25isJpnModel
        {
            get => this.Model.Cortex.Model == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC25JPN;
            set
            {
                // Only turning the flag on is restricted to DSC25 instruments. In that case it
                // returns before the final notification; turning it off skips this test entirely.
                if (value && this.Model.Cortex.Model != CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC25)
                {
                    Utils.TAMessageBox.Show($@"The model can only be changed to DSC25JPN if the instrument is currently a DSC25.  Current Model is: {this.Model.Cortex.Model}",
                        "CalroVex TRIOS", MessageBoxIcon.Information);
                    return;
                }

                // The lambda supplies No as the result when no user answer is available, so an
                // unattended prompt leaves the model unchanged.
                var dr = Utils.TAMessageBox.Show("Changing Model will require a reboot of the instrument and TRIOS.  " +
                    "Selecting Yes will change the model and shutdown the instrument and TRIOS",
                    "CalroVex TRIOS", MessageBoxButtons.YesNo, () => DialogResult.No, MessageBoxIcon.Warning);

                if (DialogResult.Yes == dr)
                {
                    _notificationService.LogDebugMessage($@"Service user changing the DSC25JPN checkbox to value: {value}");
                    // Clearing the flag writes the enum's default value rather than a named model.
                    this.Model.Cortex.Model = value == true ? CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC25JPN : default(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels);
                    // The success message is shown before shutdown starts, since the main form
                    // closes a few lines later.
                    if (this.Model.Cortex.Model == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC25JPN && value == true) // Need to show message here prior to Closing trios!
                    {
                        Utils.TAMessageBox.Show("Successfully changed the Model to DSC25JPN", "CalroVex TRIOS", MessageBoxIcon.Information);
                    }

                    //need to delete last access file
                    try
                    {
                        // Removes the cached instrument access list under the roaming application
                        // data folder. File.Delete does not throw for a file that is absent, and
                        // any other failure is only logged, so shutdown proceeds either way.
                        var appdatapath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                        string lastAccessFilePath = appdatapath + "\\CalroVex\\InstrumentAccessCache\\AccessList.xml";
                        File.Delete(lastAccessFilePath);
                        _notificationService.LogDebugMessage($@"Successfully deleted the last access file");
                    }
                    catch (Exception e)
                    {
                        _notificationService.LogDebugMessage($@"Failed to delete the AccessList.xml: {e.Message}");
                    }

                    _notificationService.LogDebugMessage($@"Shutting down TRIOS and instrument due to DSC25JPN toggle");
                    // The instrument is shut down first, then the main form is closed, which ends
                    // the application.
                    this.Model.Cortex.ShutDown();
                    Utils.MainApp.App.MainForm.Close();
                }
                // Raised after the confirmation prompt whether the answer was Yes or No, so bound
                // controls re-read DSC25isJpnModel and show the real model.
                RaisePropertyChanged(nameof(Model));
            }
        }

        public string Title => string.Empty;

        /// <summary>
        /// Command to initiate full calibration
        /// </summary>
        public ICommand PerformFullLn2pCalibration { get; private set; }

        /// <summary>
        /// Command to initiate setting of tank as empty
        /// </summary>
        public ICommand SetLn2pTankEmpty { get; private set; }

        /// <summary>
        /// Command to initiate setting of tank as full
        /// </summary>
        public ICommand SetLn2pTankFull { get; private set; }

        /// <summary>
        /// Command to initiate setting of tank empty level to default
        /// </summary>
        public ICommand SetLn2pTankEmptyToDefault { get; private set; }

        /// <summary>
        /// Command to initiate setting of tank full level to default
        /// </summary>
        public ICommand SetLn2pTankFullToDefault { get; private set; }

        /// <summary>
        /// Command to toggle LN2 pump state
        /// </summary>
        public ICommand ToggleLn2pPumpOnOff { get; private set; }

        /// <summary>
        /// Command to toggle LN2 pump fill
        /// </summary>
        public ICommand FillToggleLn2pTank { get; private set; }

        /// <summary>
        /// Command to set empty counts
        /// </summary>
        public ICommand SetEmptyCounts { get; private set; }

        /// <summary>
        /// Command to set full counts
        /// </summary>
        public ICommand SetFullCounts { get; private set; }
        #endregion

        #region Public methods
        /// <summary>
        /// Initializes when the view becomes visible in the main app
        /// </summary>
        public void InitializeOnVisible()
        {
            // Runs each time the view becomes visible. It refreshes autosampler visibility and
            // starts the status poll when an autosampler is available. With the FEP online it
            // loads ECAL, cell and thermocouple values, and with a connection it starts background
            // reads of the instrument tables. Each call adds an Elapsed subscription and each
            // UnInitializeOnNonVisible removes one, so keep the calls paired.
            RaisePropertyChanged(nameof(ShowAutoSamplerServiceSection));
            if (Model.AutoSampler?.IsAvailable == true)
            { // only do stuff if autosampler is available for this instrument.
                _StatusTimer.Elapsed += _StatusTimer_Elapsed;
                _failedGetCounter = 0;
                _StatusTimer.AutoReset = true;
                _StatusTimer.Enabled = true;
            }

            // FEP values are loaded only when the node is online; otherwise the previous or
            // default values stay in place.
            if (Model.FEP.IsOnline)
            {
                EcalOnInstrument = Model.FEP.GetCalibration(CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.ECAL);
                // The clone keeps edits in EcalToSend separate from the read-back
                // EcalOnInstrument; a null read leaves EcalToSend unchanged.
                if (EcalOnInstrument != null)
                    EcalToSend = (IMercuryCalibrationBinaryReadableWritable)((ICloneable)EcalOnInstrument).Clone();
                ExtEcalToSend = Model.FEP.GetCalibration(CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.ExtECAL);
                ExtEcalOnInstrument = Model.FEP.GetCalibration(CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes.ExtECAL);
                DSCFEPNode fepNode = Model.FEP as DSCFEPNode;
                if (fepNode != null)
                {
                    // High-pressure instruments always show the high-pressure cell type, matching
                    // the single entry that CellTypes offers for that model.
                    if (Model.Cortex.Model != CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC650_HighPressure)
                    {
                        SelectedCellType = fepNode.CellType;
                    }
                    else
                    {
                        SelectedCellType = CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.Cell650leHighPressure;
                    }
                    SelectedThermocoupleType = fepNode.ThermocoupleSelection;
                    SelectedHeaterThermocoupleType = fepNode.HeaterTcType;
                    // A null node serial number is shown as an empty string.
                    CellSerialNumber = fepNode.CellSerialNumber ?? "";
                }
            }

            // The two reads run as independent background tasks, so their property notifications
            // are raised off the UI thread. If the Einstein read fails, EinsteinConstantsToSend
            // gets whatever EinsteinConstantsOnInstrument already held, null on the first visit,
            // and the Einstein apply case then reports that no constants are available. Pan
            // factors are copied the same way after their read.
            if (Model.IsConnected)
            {
                Task.Factory.StartNew(() =>
                {
                    OnApply("RefreshEinsteinConstants");
                    EinsteinConstantsToSend = EinsteinConstantsOnInstrument;
                });

                Task.Factory.StartNew(() =>
                {
                    OnApply("RefreshPanFactors");
                    PanFactorsToSend = PanFactorsOnInstrument;
                });

                // Load Isothermal KCell calibration for DSC25XT models
                if (Model.Cortex.Model == CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC25XT)
                {
                    // The isothermal table is read only for DSC25XT instruments. The ramp table is
                    // not read here at all; the RefreshRampKcell case runs only after a ramp apply
                    // or when requested through the Apply command's parameter.
                    Task.Factory.StartNew(() => OnApply("RefreshIsoKcell"));
                }
            }

            // Runs last, so the REST section's status and buttons are rebuilt on every visit.
            RefreshDscRestApiVerificationAvailability();
        }

        /// <summary>
        /// Polls the autosampler service status from the instrument.
        /// </summary>
        private void _StatusTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // fetch the current Autosampler status.
            var instCmd = Model.SendCommand(new DscAutoSamplerGetServiceStatus());
            // A successful read copies the service status onto the autosampler node and resets the
            // failure count; any other result adds one to the count.
            if (instCmd.Result == InstrumentCommandResult.Success)
            {
                var ss = instCmd.Response as DscAutoSamplerGetServiceStatusResponse;
                (Model.AutoSampler as IDSCAutoSampler).ServiceStatus = ss.ServiceStatus;
                // Reset counter
                _failedGetCounter = 0;
            }
            else
                _failedGetCounter++;

            // Ten consecutive failures, about five seconds at the 500 ms interval, stop the poll
            // and clear the node's service status. A single success in between resets the count to
            // zero. The timer stays off until InitializeOnVisible enables it again.
            if (_failedGetCounter >= 10)
            {
                _StatusTimer.Enabled = false; // Disable the timer
                (Model.AutoSampler as IDSCAutoSampler).ServiceStatus = null; //Set the service status to null.
            }
        }

        /// <summary>
        /// Uninitializes when the view becomes not visible in the main app
        /// </summary>
        public void UnInitializeOnNonVisible()
        {
            // Disabled first so no further ticks arrive, then the handler added by
            // InitializeOnVisible is removed.
            _StatusTimer.Enabled = false;
            _StatusTimer.Elapsed -= _StatusTimer_Elapsed;
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Executes the operation.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OnApply(object obj)
        {
            // Dispatches on the command parameter string. A non-string or unknown parameter
            // matches no case and does nothing. Besides UI buttons, InitializeOnVisible and the
            // apply cases call this directly for the refresh cases, sometimes from worker threads.
            switch (obj as string)
            {
                case "Ecal":
                    _notificationService.LogDebugButtonPressMessage("Apply ECAL button pressed from service page");
                    // A false result from SetCalibration shows a failure message and stops;
                    // success has no further step here, since the FEP change handler refreshes the
                    // read-back copy.
                    if (!Model.FEP.SetCalibration(EcalToSend))
                    {
                        Utils.TAMessageBox.Show("Failed to send ECAL values", "Failed", MessageBoxIcon.Hand);
                        return;
                    }
                    break;

                case "ExtEcal":
                    _notificationService.LogDebugButtonPressMessage("Apply ExtEcal button pressed from service page");
                    if (!Model.FEP.SetCalibration(ExtEcalToSend))
                    {
                        Utils.TAMessageBox.Show("Failed to send ExtEcal values", "Failed", MessageBoxIcon.Hand);
                        return;
                    }
                    break;

                case "RefreshEinsteinConstants":
                    {
                        // Reads the constants with a generic get keyed by the command id and its
                        // name. On success the field is set directly and the read-back property
                        // raised; a failed result is only logged, and the previous value is kept.
                        var inst_command = Model.SendCommand(new MercuryGenericGet((uint)CommandIds.DSCCmdGetEinsteinConstantsCommand, CommandIds.DSCCmdGetEinsteinConstantsCommand.ToString()));
                        if (inst_command.Result == InstrumentCommandResult.Success)
                        {
                            _einsteinConstantsOnInstrument = inst_command.Response as DSCCmdGetEinsteinConstantsResponse;
                            RaisePropertyChanged("EinsteinConstantsOnInstrument");
                        }
                        else
                        {
                            _notificationService.LogDebugMessage($"Failed to get EinsteinConstantsToSend from instrument: {inst_command.Result.ToString()}");
                        }
                    }
                    break;

                case "ApplyEinsteinConstants":
                    {
                        _notificationService.LogDebugButtonPressMessage("Apply Einstein Constant button pressed from service page");
                        // Without a to-send buffer, for example after a failed first read in
                        // InitializeOnVisible, nothing is sent.
                        if (_einsteinConstantsToSendResponse == null)
                        {
                            Utils.TAMessageBox.Show("No Einstein constants are available to send", "Failure", MessageBoxIcon.Hand);
                            return;
                        }
                        // The set command is built field by field from the buffer: two temperature
                        // and constant pairs for N2 and two for He, eight values in all. On
                        // success the RefreshEinsteinConstants case re-reads them so the read-back
                        // view shows what the instrument stored.
                        var cmd = new DSCCmdSetEinsteinConstantsCommand();
                        cmd.N2Temp1 = _einsteinConstantsToSendResponse.N2Temp1;
                        cmd.N2EC1 = _einsteinConstantsToSendResponse.N2EC1;

                        cmd.N2Temp2 = _einsteinConstantsToSendResponse.N2Temp2;
                        cmd.N2EC2 = _einsteinConstantsToSendResponse.N2EC2;

                        cmd.HeTemp1 = _einsteinConstantsToSendResponse.HeTemp1;
                        cmd.HeEC1 = _einsteinConstantsToSendResponse.HeEC1;

                        cmd.HeTemp2 = _einsteinConstantsToSendResponse.HeTemp2;
                        cmd.HeEC2 = _einsteinConstantsToSendResponse.HeEC2;

                        var instCmd = Model.SendCommand(cmd);

                        if (instCmd.Result != InstrumentCommandResult.Success)
                        {
                            Utils.TAMessageBox.Show($"Failed to set EinsteinConstant: {instCmd.Result}", "Failure", MessageBoxIcon.Hand);
                            return;
                        }
                        // Re-get 
                        OnApply("RefreshEinsteinConstants");
                    }
                    break;

                case "ApplyPanFactors":
                    {
                        _notificationService.LogDebugButtonPressMessage("Apply Pan Factor button pressed from service page");
                        // The four pan factors are copied from PanFactorsToSend, which
                        // InitializeOnVisible fills from the instrument read. A successful set is
                        // followed by the RefreshPanFactors case so the read-back view updates.
                        var cmd = new DSCCmdSetPanFactorsCommand();

                        cmd.SamplePanFactor = PanFactorsToSend.SamplePanFactor;
                        cmd.AdjustedSamplePanFactor = PanFactorsToSend.AdjustedSamplePanFactor;

                        cmd.ReferencePanFactor = PanFactorsToSend.ReferencePanFactor;
                        cmd.AdjustReferencePanFactor = PanFactorsToSend.AdjustReferencePanFactor;

                        var instCmd = Model.SendCommand(cmd);
                        if (instCmd.Result != InstrumentCommandResult.Success)
                        {
                            Utils.TAMessageBox.Show($"Failed to set Pan Factors: {instCmd.Result}", "Failure", MessageBoxIcon.Hand);
                            return;
                        }
                        // Re-get
                        OnApply("RefreshPanFactors");
                    }
                    break;

                case "RefreshPanFactors":
                    {
                        var instCmd = Model.SendCommand(new MercuryGenericGet((uint)CommandIds.DSCCmdGetPanFactorsCommand, CommandIds.DSCCmdGetPanFactorsCommand.ToString()));
                        if (instCmd.Result == InstrumentCommandResult.Success)
                        {
                            // Stored through the property setter; the "as" cast gives null if the
                            // response is of another type.
                            PanFactorsOnInstrument = instCmd.Response as DSCCmdGetPanFactorsResponse;
                        }
                        else
                        {
                            _notificationService.LogDebugMessage($"Failed to get EinsteinConstantsToSend from instrument: {instCmd.Result.ToString()}");
                        }
                    }
                    break;

                case "ApplyFactoryDefault":
                    // Asks for confirmation first; the third argument provides the default answer
                    // from the modal-dialog result provider. Only Yes applies the manufacturing
                    // defaults to the user calibration.
                    if (Utils.TAMessageBox.ShowYesNOMessageBox("AutoSampler Options", "Are you sure you want to apply the Factory Defaults to this autosampler?",
                        () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>().
                            MercuryDscViewModels_ViewModel_DscServicePageViewModel_PromptFactoryDefaultsToAutoSampler()))
                    {
                        ((Model.AutoSampler as DSCASNode)).ApplyMfgDefaultsToUserCalibration();
                    }
                    break;

                // The serial number, cell type and thermocouple cases each write one property on
                // the FEP node and do nothing when the node is not a DSCFEPNode.
                case "CellSerialNumber":
                    _notificationService.LogDebugButtonPressMessage("Apply Cell serial number button pressed from service page");
                    if (Model.FEP is DSCFEPNode fepNodeSNum)
                    {
                        fepNodeSNum.CellSerialNumber = CellSerialNumber;
                    }
                    break;

                case "ApplyCellType":
                    _notificationService.LogDebugButtonPressMessage("Apply Cell type button pressed from service page");
                    if (Model.FEP is DSCFEPNode fepNodeCellT)
                    {
                        fepNodeCellT.CellType = SelectedCellType;
                    }
                    break;

                // Write potentially changed autosampler calibration values to CSV file
                case "SaveAutoSamplerCSV":

                    // Write autosampler cal to CSV
                    using (var dw = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(new SaveFileDialog()))
                    {
                        (DialogResult dialogResult, string fileName) = dw.ShowDialog
                            (
                                saveFileDialog1 =>
                                {
                                    // The dialog is configured through this callback; the second
                                    // lambda returns the chosen file name and the third supplies a
                                    // default result from the modal-dialog provider.
                                    saveFileDialog1.Filter = "csv files (*.csv)|*.csv";
                                    saveFileDialog1.FilterIndex = 0;
                                    saveFileDialog1.RestoreDirectory = true;
                                },
                                (res, dlg) => dlg.FileName,
                                () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>().
                                    MercuryDscViewModels_ViewModel_DscServicePageViewModel_PromptFileNameToSaveAutoSamplerCSV()
                            );
                        // Writes a two-column CSV: a "Position,Value" header, then one line per
                        // public property of the single-sample calibration points, then one per
                        // property of the multi-sample points. Each line holds the property name
                        // and its ToString value, with null written as empty, for example
                        // "Name,12.5". Property order follows reflection order.
                        if (dialogResult == DialogResult.OK)
                        {
                            // Creates the target folder if needed, so a path into a folder that
                            // does not exist yet still saves.
                            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                            var sb = new StringBuilder();
                            sb.AppendLine($"Position,Value");
                            foreach (var pi in ((Model.AutoSampler as DSCASNode).UserCalibrationPoints).GetType().GetProperties().ToList())
                            {
                                sb.AppendLine($"{pi.Name},{pi.GetValue((Model.AutoSampler as DSCASNode).UserCalibrationPoints)?.ToString()}");
                            }
                            foreach (var pi in ((Model.AutoSampler as DSCASNode).UserMultiSampleCalibrationPoints).GetType().GetProperties().ToList())
                            {
                                sb.AppendLine($"{pi.Name},{pi.GetValue((Model.AutoSampler as DSCASNode).UserMultiSampleCalibrationPoints)?.ToString()}");
                            }
                            File.WriteAllText(fileName, sb.ToString());
                        }
                    }
                    break;

                // Load Autosampler Calibration points from CSV file for consumption
                case "LoadAutoSamplerCSV":
                    using (var dw = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(new OpenFileDialog()))
                    {
                        (DialogResult dialogResult, string fileName) = dw.ShowDialog
                            (
                                openFileDialog1 =>
                                {
                                    openFileDialog1.Filter = "csv files (*.csv)|*.csv";
                                    openFileDialog1.FilterIndex = 0;
                                    openFileDialog1.RestoreDirectory = true;
                                },
                                (res, dlg) => dlg.FileName,
                                () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>().
                                    MercuryDscViewModels_ViewModel_DscServicePageViewModel_PromptFileNameToLoadAutoSamplerCSV()
                            );
                        if (dialogResult == DialogResult.OK)
                        {
                            // Reads the file back by splitting on '\n' and then on ','. The
                            // header's "Position" and a trailing empty line match no property name
                            // and are skipped before line[1] is read. Each name is tried first
                            // against the single-sample type and then the multi-sample type.
                            // Properties absent from the file keep the defaults of the freshly
                            // created objects.
                            var result = File.ReadAllText(fileName).Split('\n').Select(line => line.Split(',').ToArray());
                            var pis = ((Model.AutoSampler as DSCASNode).UserCalibrationPoints).GetType().GetProperties().ToList();
                            var pis2 = ((Model.AutoSampler as DSCASNode).UserMultiSampleCalibrationPoints).GetType().GetProperties().ToList();
                            var cp = new AutoSamplerPositionData();
                            var cp2 = new DscMultiSampleAutoSamplerPositionData();

                            foreach (var line in result)
                            {
                                var pInfo = pis.FirstOrDefault(x => x.Name == line[0]);
                                if (pInfo != default(PropertyInfo))
                                {
                                    // The trailing '\r' left by Windows line endings is removed
                                    // before Convert.ChangeType parses the text into the
                                    // property's type.
                                    pInfo.SetValue(cp, Convert.ChangeType(line[1].Replace("\r", ""), pInfo.PropertyType));
                                }
                                else
                                { // Check second cal point class
                                    var pInfo2 = pis2.FirstOrDefault(x => x.Name == line[0]);
                                    if (pInfo2 != default(PropertyInfo))
                                    {
                                        pInfo2.SetValue(cp2, Convert.ChangeType(line[1].Replace("\r", ""), pInfo2.PropertyType));
                                    }
                                }
                            }

                            // Both point sets are applied every time; only successes are logged.
                            if ((Model.AutoSampler as DSCASNode).ApplyCalPointsToUserCalibration(cp))
                            {
                                _notificationService.LogDebugMessage($"Successfully set autosampler values on the instrument", true);
                            }
                            if ((Model.AutoSampler as DSCASNode).ApplyCalPointsToUserCalibration(cp2))
                            {
                                _notificationService.LogDebugMessage($"Successfully set multi sample autosampler values on the instrument", true);
                            }
                        }
                    }
                    break;

                case "ApplyThermocoupleType":
                    _notificationService.LogDebugButtonPressMessage("Apply Thermocouple Type button pressed from service page");
                    if (Model.FEP is DSCFEPNode fepNodeThermocoupleT)
                    {
                        fepNodeThermocoupleT.ThermocoupleSelection = SelectedThermocoupleType;
                    }
                    break;

                case "ApplyHeaterThermocoupleType":
                    _notificationService.LogDebugButtonPressMessage("Apply Heater Thermocouple Type button pressed from service page");
                    if (Model.FEP is DSCFEPNode fepNodeHeaterThermocoupleType)
                    {
                        fepNodeHeaterThermocoupleType.HeaterTcType = SelectedHeaterThermocoupleType;
                    }
                    break;

                case "ClearPressure":
                    // The result of the clear is reported to the user in a message box either way;
                    // a failure is also logged.
                    PressureCal.PressureCellValuesToSend.TimeApplied = DateTime.MinValue; // Has to be set to minimum to clear it
                    if (Model.FEP.SetCalibration(PressureCal.PressureCellValuesToSend))
                    {
                        Utils.TAMessageBox.Show("Successfully cleared the pressure cell calibration", "Success!", MessageBoxIcon.Information);
                    }
                    else
                    {
                        Model.Log.Debug("Failed to send Pressure Cell cal", false);
                        Utils.TAMessageBox.Show("Failed to clear the pressure cell calibration", "Failed!", MessageBoxIcon.Hand);
                    }
                    break;

                // Adds a blank row and re-evaluates the commands, so Apply becomes enabled once
                // the table has a row.
                case "AddIsoKcellRow":
                    IsoKcellEntriesToSend.Add(new IsoKcellFirmwareEntry());
                    RaiseIsoKcellCanExecuteChanged();
                    break;

                case "AddRampKcellRow":
                    RampKcellEntriesToSend.Add(new KCellPoint());
                    RaiseRampKcellCanExecuteChanged();
                    break;

                // Reads the ramp table from the instrument. A null AdditionalEntries becomes an
                // empty list so the read-back grid always has a collection to show.
                case "RefreshRampKcell":
                    {
                        var instCmd = Model.SendCommand(new MercuryGenericGet((uint)CommandIds.DSCCmdGetCellConstantCalibrationCommand,
                            CommandIds.DSCCmdGetCellConstantCalibrationCommand.ToString()));
                        if (instCmd.Result == InstrumentCommandResult.Success)
                        {
                            if (instCmd.Response is DSCCmdGetCellConstantCalibrationResponse response)
                            {
                                RampKcellEntriesOnInstrument = response.AdditionalEntries ?? new List<KCellPoint>();
                            }
                        }
                        else
                        {
                            _notificationService.LogDebugMessage($"Failed to get Ramp KCell calibration from instrument: {instCmd.Result}");
                        }
                    }
                    break;

                case "RefreshIsoKcell":
                    {
                        var instCmd = Model.SendCommand(new MercuryGenericGet((uint)CommandIds.DSCCmdGetIsoKcellCalibrationCommand,
                            CommandIds.DSCCmdGetIsoKcellCalibrationCommand.ToString()));
                        if (instCmd.Result == InstrumentCommandResult.Success)
                        {
                            // Entries are assigned exactly as returned; a response of another type
                            // leaves the previous list in place.
                            if (instCmd.Response is DSCCmdGetIsoKcellCalibrationResponse response)
                            {
                                IsoKcellEntriesOnInstrument = response.Entries;
                            }
                        }
                        else
                        {
                            _notificationService.LogDebugMessage($"Failed to get Isothermal KCell calibration from instrument: {instCmd.Result}");
                        }
                    }
                    break;

                // Sends a set message built from the buffer. On success it reads the constants
                // back into InstrumentValue, and a null or non-matching read is only logged. A
                // failed set shows nothing to the user.
                case "ApplyFilterConstant":
                    if (((IDSCCortexNode)Model.Cortex).SetFilterConstants(MessageToSend.PopulateSetFromThis()))
                    {
                        InstrumentValue = ((IDSCCortexNode)Model.Cortex).GetFilterConstants(MessageToSend.SelectedSignal);
                        if (InstrumentValue == null || InstrumentValue.SelectedSignal != _selectedDeltaTFilterSignal)
                        {
                            _notificationService.LogDebugMessage($"Instrument Response from Get Filter Constants was either null or not matching the requested signal.  Signal = {_selectedDeltaTFilterSignal}", true);
                        }
                        // no need to do anything here if it is matching, other than what happens in InstrumentValue with the raise property changed on it
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends the typed empty-count value through the instrument's LNP node; the full-count
        /// handler below does the same for the full value.
        /// </summary>
        private void OnSetEmptyCounts(object obj)
        {
            ((IDSCInstrument)Model).LNP.SetEmptyCounts(EmptyCountsToSet);
        }

        private void OnRemoveIsoKcellRow(object obj)
        {
            // Removes the selected row only if it still belongs to the pending table.
            if (SelectedIsoKcellEntry != null && IsoKcellEntriesToSend.Contains(SelectedIsoKcellEntry))
            {
                IsoKcellEntriesToSend.Remove(SelectedIsoKcellEntry);
                RaiseIsoKcellCanExecuteChanged();
            }
        }

        /// <summary>
        /// Keeps at least one row: with two rows, removal is allowed and leaves one, after which
        /// the command turns disabled.
        /// </summary>
        private bool CanRemoveIsoKcellRow(object obj)
        {
            return IsoKcellEntriesToSend.Count > 1 && SelectedIsoKcellEntry != null;
        }

        /// <summary>
        /// Validates every pending row before anything is sent; the first out-of-range temperature
        /// or KCell shows a message and aborts the whole apply. Valid rows are packed into a
        /// calibration with a new GUID and the current time, and the list is copied so that later
        /// grid edits do not change what was sent. A successful set is followed by re-reading the
        /// table.
        /// </summary>
        private void OnApplyIsoKcell(object obj)
        {
            if (IsoKcellEntriesToSend.Count == 0)
            {
                Utils.TAMessageBox.Show(
                    "At least one calibration point is required. Use 'Add Row' to add a calibration point.",
                    "Isothermal KCell Calibration", MessageBoxIcon.Warning);
                return;
            }

            // Validate entries against firmware-defined valid ranges
            foreach (var entry in IsoKcellEntriesToSend)
            {
                // Example: a row at 730 °C fails here and nothing is sent, even if the other rows
                // are valid.
                if (entry.Temperature < IsoKcellTemperatureMin || entry.Temperature > IsoKcellTemperatureMax)
                {
                    Utils.TAMessageBox.Show(
                        $"Temperature value of {entry.Temperature} is invalid. Please enter a value between {IsoKcellTemperatureMin} and {IsoKcellTemperatureMax} °C.",
                        "Isothermal KCell Calibration", MessageBoxIcon.Warning);
                    return;
                }
                if (entry.KCell < IsoKcellKCellMin || entry.KCell > IsoKcellKCellMax)
                {
                    Utils.TAMessageBox.Show(
                        $"KCell value of {entry.KCell} is invalid. Please enter a value between {IsoKcellKCellMin} and {IsoKcellKCellMax}.",
                        "Isothermal KCell Calibration", MessageBoxIcon.Warning);
                    return;
                }
            }

            _notificationService.LogDebugButtonPressMessage("Apply Isothermal KCell button pressed from service page");

            var calToSend = new DSCCmdGetIsoKcellCalibrationResponse()
            {
                GUID = Guid.NewGuid(),
                TimeApplied = DateTime.Now,
                Entries = new List<IsoKcellFirmwareEntry>(IsoKcellEntriesToSend)
            };

            var instCmd = Model.Cortex.SetCalibration(calToSend);

            if (instCmd)
            {
                OnApply("RefreshIsoKcell");
            }
            else
            {
                Utils.TAMessageBox.Show($"Failed to set Isothermal KCell calibration", "Failure", MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Apply is enabled whenever at least one row exists; range checks happen only on execute.
        /// </summary>
        private bool CanApplyIsoKcell(object obj)
        {
            return IsoKcellEntriesToSend.Count > 0;
        }

        /// <summary>
        /// Casts back to the concrete command type because the properties are exposed as ICommand;
        /// a null cast result is skipped.
        /// </summary>
        private void RaiseIsoKcellCanExecuteChanged()
        {
            (RemoveIsoKcellRow as StrongDelegateCommand<object>)?.RaiseCanExecuteChanged();
            (ApplyIsoKcell as StrongDelegateCommand<object>)?.RaiseCanExecuteChanged();
        }

        #region Ramp KCell Entries Methods
        private void OnRemoveRampKcellRow(object obj)
        {
            if (SelectedRampKcellEntry != null && RampKcellEntriesToSend.Contains(SelectedRampKcellEntry))
            {
                RampKcellEntriesToSend.Remove(SelectedRampKcellEntry);
                RaiseRampKcellCanExecuteChanged();
            }
        }

        private bool CanRemoveRampKcellRow(object obj)
        {
            return RampKcellEntriesToSend.Count > 1 && SelectedRampKcellEntry != null;
        }

        /// <summary>
        /// Unlike the isothermal apply, ramp rows get no range validation. Every row goes into
        /// AdditionalEntries, and the first row's values are also copied into the calibration's
        /// primary KcellEntry fields. The calibration is built for the current instrument model,
        /// and a successful set is followed by re-reading the ramp table.
        /// </summary>
        private void OnApplyRampKcell(object obj)
        {
            if (RampKcellEntriesToSend.Count == 0)
            {
                Utils.TAMessageBox.Show(
                    "At least one calibration point is required. Use 'Add Row' to add a calibration point.",
                    "Ramp KCell Calibration", MessageBoxIcon.Warning);
                return;
            }

            _notificationService.LogDebugButtonPressMessage("Apply Ramp KCell button pressed from service page");

            var calToSend = new DSCCmdGetCellConstantCalibrationResponse(Model.Cortex.Model)
            {
                GUID = Guid.NewGuid(),
                TimeApplied = DateTime.Now,
                AdditionalEntries = new List<KCellPoint>(RampKcellEntriesToSend)
            };

            // Always true at this point, because an empty table already returned above.
            if (RampKcellEntriesToSend.Count > 0)
            {
                var point = RampKcellEntriesToSend[0];
                calToSend.KcellEntry.KCellT4P = point.KcellT4P;
                calToSend.KcellEntry.KCellT4 = point.KcellT4;
                calToSend.KcellEntry.KCellT1 = point.KcellT1;
                calToSend.KcellEntry.OnsetSlopeT4P = point.OnsetSlopeT4P;
                calToSend.KcellEntry.OnsetSlopeT4 = point.OnsetSlopeT4;
                calToSend.KcellEntry.OnsetSlopeT1 = point.OnsetSlopeT1;
                calToSend.KcellEntry.KnownMeltTemp = point.KnownMeltTemp;
            }

            var instCmd = Model.Cortex.SetCalibration(calToSend);

            if (instCmd)
            {
                OnApply("RefreshRampKcell");
            }
            else
            {
                Utils.TAMessageBox.Show($"Failed to set Ramp KCell calibration", "Failure", MessageBoxIcon.Hand);
            }
        }

        private bool CanApplyRampKcell(object obj)
        {
            return RampKcellEntriesToSend.Count > 0;
        }

        private void RaiseRampKcellCanExecuteChanged()
        {
            (RemoveRampKcellRow as StrongDelegateCommand<object>)?.RaiseCanExecuteChanged();
            (ApplyRampKcell as StrongDelegateCommand<object>)?.RaiseCanExecuteChanged();
        }
        #endregion
        private void OnSetFullCounts(object obj)
        {
            ((IDSCInstrument)Model).LNP.SetFullCounts(FullCountsToSet);
        }

        /// <summary>
        /// The LN2 tank and calibration commands call the cached LNP node directly, without
        /// confirmation or result checks.
        /// </summary>
        private void OnPerformFullLn2pCalibration(object obj)
        {
            _ln2pNode.InitiateFullCalibration();
        }
        private void OnSetLn2pTankEmpty(object obj)
        {
            _ln2pNode.SetTankLevelAsEmpty();
        }
        private void OnSetLn2pTankFull(object obj)
        {
            _ln2pNode.SetTankLevelAsFull();
        }
        private void OnSetLn2pTankEmptyToDefault(object obj)
        {
            _ln2pNode.SetTankEmptyToDefault();
        }
        private void OnSetLn2pTankFullToDefault(object obj)
        {
            _ln2pNode.SetTankFullToDefault();
        }

        private void OnToggleLn2pPumpOnOff(object obj)
        {
            // Requests the opposite of the node's current pump state: if PumpOn reads true,
            // TurnOnOffPump(false) is sent.
            _ln2pNode.TurnOnOffPump(!_ln2pNode.PumpOn);
        }

        private void OnFillToggleLn2pTank(object obj)
        {
            // Same toggle pattern for filling, based on the node's PumpFilling flag.
            _ln2pNode.SetPumpFill(!_ln2pNode.PumpFilling);
        }

        /// <summary>
        /// Always true, so the Apply command never disables itself.
        /// </summary>
        private bool CanApply(object arg)
        {
            return true;
        }

        /// <summary>
        /// Whether the Auto Sampler Service Section is available and should be shown. 
        /// </summary>
        public bool ShowAutoSamplerServiceSection
        {
            get
            {
                // False when there is no model or no autosampler node, so the section stays hidden
                // rather than throwing.
                return Model?.AutoSampler?.IsAvailable ?? false;
            }
        }

        private void OnAutoSamplerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsAvailable changes are forwarded; other autosampler property changes are
            // ignored here.
            if (e.PropertyName == nameof(IMercuryAutoSampler.IsAvailable))
            {
                RaisePropertyChanged(nameof(ShowAutoSamplerServiceSection));
            }
        }
        #endregion
    }
}
