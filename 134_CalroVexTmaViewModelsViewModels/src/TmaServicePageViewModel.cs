/*
 * Backs a TMA instrument service page: it exposes calibration records, editable tables and
 * commands for the view to bind to, and routes each command either to the instrument's FEP node or
 * to the model's SetCalibration and SendCommand calls. Most calibrations come as an
 * Applied/Modified pair. The constructor seeds each Modified copy from the calibration the
 * instrument already holds, or from fixed defaults. Handlers on the FEP node's PropertyChanged
 * keep the Applied copies and the purge status current, and each Set handler stamps a new GUID and
 * time on the Modified copy before sending it. A separate path checks licensing and host support,
 * then launches an external Python script that verifies the REST API. It reports the outcome
 * through callbacks run on the Dispatcher and keeps the three verification commands' CanExecute
 * state in step.
 */
using Prism;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.RenmeDor;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.MTMACTECal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PurgeRingFlowCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.StageMotorCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TopPlateTemperatureCal;
using CalroVex.InstrumentMercuryTypesTma.Statuses;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.Utils;
using CalroVex.InstrumentMercuryTypesTma.Statuses.TmaRHStatus;

namespace CalroVex.TmaViewModels.ViewModels
{
    /// <summary>
    /// This class is a container for all view models used by the CalibrationServicePageView.
    /// Unfortunately, the instrument signals (in its IMercuryCalibrationNode class) have
    /// the same names as the view model functions which the view binds to.  This didn't cause
    /// a run-time error, but it did prevent us from casting the view model to an
    /// IMercuryCalibrationNode.  When we eliminate the caller -> node -> view model architecture
    /// and move to caller -> interface -> view model, this nesting container can be dissolved
    /// and the individual views can be directly called by the main service page view model.
    /// </summary>
    public class TmaServicePageViewModel : ViewModel<IMercuryInstrument>, ITmaServicePageViewModel
    {
        /// <summary>Must match run_tma_rest_validation_report.py and TRIOS Backend.Workflows.Rest.VerificationRestEnvironment.</summary>
        private const string TriosRestVerificationModeEnvironmentVariable = "TRIOS_REST_VERIFICATION_MODE";

        private readonly IApplicationService _applicationService;
        /// <summary>
        /// Used for the debug log lines written when a service-page button is pressed and when a
        /// calibration is sent.
        /// </summary>
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Kept as the concrete command type rather than ICommand so
        /// RefreshTmaRestApiVerificationCommandStates can call RaiseCanExecuteChanged on it; the
        /// public ICommand properties below simply return these fields.
        /// </summary>
        private readonly StrongDelegateCommand<object> _runTmaRestApiVerification;
        private readonly StrongDelegateCommand<object> _runTmaRestApiVerificationConfigurationOnly;
        private readonly StrongDelegateCommand<object> _openTmaRestApiVerificationReport;

        public TransitionTypeEnum TransitionTypeViewModel { get; set; }

        /// <summary>
        /// Holds the model's FEP cast to IMercuryTMAFEP, taken once in the constructor. The
        /// IsTempOnly and IsVerifyOnly setters write through it, so it must be assigned before
        /// either flag is first set.
        /// </summary>
        private IMercuryTMAFEP _fepNode;

        /// <summary>
        /// Gets or sets the progress visible.
        /// </summary>
        /// <value>The progress visible.</value>
        private bool _progressVisibility;
        /// <summary>
        /// Raises a change only when the value actually differs. It is set false when the progress
        /// mode enters STATUS_TEST, and it is driven by the purge ring mass-flow state in the FEP
        /// change handler.
        /// </summary>
        public bool ProgressVisibility
        {
            get
            {
                return (_progressVisibility);
            }
            set
            {
                if (value != _progressVisibility)
                {
                    _progressVisibility = value;
                    RaisePropertyChanged("ProgressVisibility");
                }
            }
        }
        /// <summary>
        /// These three strings start empty, and their setters turn null into an empty string, so
        /// bindings and the IsNullOrWhiteSpace checks never see null.
        /// </summary>
        private string _tmaRestApiVerificationInstrumentUrl = "";
        private string _tmaRestApiVerificationStatusMessage = "";
        private string _tmaRestApiVerificationLastReportPath = "";

        /// <summary>
        /// Shows the text mapped from the node's PurgeRingMassFlowState in the FEP change handler.
        /// Unlike ProgressVisibility, it raises a change on every set, even when the value repeats.
        /// </summary>
        private string _purgeStatus = "Idle";
        public string PurgeStatus
        {
            get
            {
                return _purgeStatus;
            }
            set
            {
                _purgeStatus = value;
                RaisePropertyChanged("PurgeStatus");
            }
        }
        /// <summary>
        /// Rows the user edits for the temperature calibration. AddCommand and RemoveCommand change
        /// it, and OnTempCal copies its rows into the calibration at send time. The constructor
        /// creates it empty.
        /// </summary>
        private ObservableCollection<TMATemperatureCalTable> _tempcal;
        public ObservableCollection<TMATemperatureCalTable> tempcal
        {
            get
            {
                return _tempcal;
            }
            set
            {
                _tempcal = value;
                RaisePropertyChanged("tempcal");
            }
        }

        /// <summary>
        /// Built as a new collection from the node's table in the constructor and again on each
        /// PurgeRingFlowCalTable change. Adding or removing rows here leaves the node's list as it
        /// is, though the row objects are the node's own. It stays null if the node had no table at
        /// construction and never raises that change.
        /// </summary>
        private ObservableCollection<TmaRHPurgeRingFlowTable> _purgeRingFlowCalTable;
        public ObservableCollection<TmaRHPurgeRingFlowTable> PurgeRingFlowCalTable
        {
            get { return _purgeRingFlowCalTable; }
            set { _purgeRingFlowCalTable = value; RaisePropertyChanged("PurgeRingFlowCalTable"); }
        }
        /// <summary>
        /// Verification counterpart of PurgeRingFlowCalTable, refreshed the same way from the
        /// node's PurgeRingFlowVerTable.
        /// </summary>
        private ObservableCollection<TmaRHPurgeRingFlowTable> _purgeRingFlowVerTable;
        public ObservableCollection<TmaRHPurgeRingFlowTable> PurgeRingFlowVerTable
        {
            get { return _purgeRingFlowVerTable; }
            set { _purgeRingFlowVerTable = value; RaisePropertyChanged("PurgeRingFlowVerTable"); }
        }
        /// <summary>
        /// Set in the constructor from the instrument type; see the choice made there.
        /// </summary>
        private string _movementHeaderText;
        public string MovementHeaderText
        {
            get
            {
                return (_movementHeaderText);
            }
            set
            {
                _movementHeaderText = value;
                RaisePropertyChanged("MovementHeaderText");
            }
        }

        public ICommand SetPurgeCommand { get; set; }

        public ICommand GetPurgeCommand { get; set; }

        public ICommand RemoveCommand { get; set; }

        public ICommand AddCommand { get; set; }

        /// <summary>
        /// The temperature table row currently chosen in the view; OnRemoveAction removes the rows
        /// that match it.
        /// </summary>
        public TMATemperatureCalTable Selected { get; set; }

        public ICommand TempCal { get; set; }
        public ICommand TopPlateTempCal { get; set; }
        /// <summary>
        /// Bound value that OnSinglePointTempCal copies into the single-point calibration just
        /// before sending it.
        /// </summary>
        private float observedTemp;
        public float ObservedTemp
        {
            get
            {
                return (observedTemp);
            }
            set
            {
                observedTemp = value;
                RaisePropertyChanged("ObservedTemp");
            }
        }

        public ICommand TopPlateTempSetPoint { get; set; }
        public ICommand PurgeRingCal { get; set; }
        public ICommand GetPurgeRingCal { get; set; }
        public ICommand StartPurgeRingCal { get; set; }
        /// <summary>
        /// Written only by OnTempCal, as the table's row count at the moment of sending.
        /// OnAddAction reads this stored value, not tempcal.Count.
        /// </summary>
        private uint rowCount;
        private IMercuryCalibration _tempCalibration;
        public IMercuryCalibration TempCalibration
        {
            get { return _tempCalibration; }
            set { _tempCalibration = value; RaisePropertyChanged("TempCalibration"); }
        }

        private IMercuryCalibration _topPlateTempCalibration;
        public IMercuryCalibration TopPlateTempCalibration
        {
            get { return _topPlateTempCalibration; }
            set { _topPlateTempCalibration = value; RaisePropertyChanged("TopPlateTempCalibration"); }
        }
        public ICommand MeasureSampleLength { get; set; }
        public ICommand ZeroProbeLength { get; set; }
        public ForceStateEnum ForceCalStatus { get; set; }
        public ICommand SetForceCal { get; set; }
        public ICommand SetStageMotorCal { get; set; }
        public ICommand CTECalConstant { get; set; }
        public ICommand MTMACTECalConstant { get; set; }
        public ICommand ProbeUpMotion { get; set; }
        public ICommand ProbeDownMotion { get; set; }
        public ICommand FurnaceOpenAction { get; set; }
        public ICommand FurnaceCloseAction { get; set; }
        public ICommand SpTempCal { get; set; }
        public ICommand SetPhaseCal { get; set; }
        public ICommand ClearPhaseCal { get; set; }
        public ICommand SetProbeCal { get; set; }
        public ICommand SetOscillatoryCal { get; set; }
        public ICommand ClearOscillatoryCal { get; set; }
        public ICommand ClearSp { get; set; }
        public ICommand ClearForceCal { get; set; }
        public ICommand ClearProbeCal { get; set; }
        public ICommand StandByTempCB { get; set; }
        public ICommand PreLoadForce { get; set; }
        public ICommand ExportToCsv { get; set; }
        public ICommand ImportFromCsv { get; set; }

        private float _observedFlow;
        /// <summary>
        /// Written only by OnPurgeRingCal, as the purge table's row count at send time.
        /// </summary>
        private uint purgeRowCount;
        /// <summary>
        /// Loaded in the constructor from the existing top plate calibration, if there is one.
        /// OnTopPlateTempCal writes it back into the calibration before sending.
        /// </summary>
        private float _topPlateReferenceTemp;

        public float ObservedFlow
        {
            set
            {
                _observedFlow = value;
                RaisePropertyChanged("ObservedFlow");
            }
            get
            {
                return (_observedFlow);
            }
        }
        public float TopPlateReferenceTemp
        {
            set
            {
                _topPlateReferenceTemp = value;
                RaisePropertyChanged("TopPlateReferenceTemp");
            }
            get
            {
                return (_topPlateReferenceTemp);
            }
        }

        private IMercuryCalibration _purgeRingFlowCalibration;
        public IMercuryCalibration PurgeRingFlowCalibration
        {
            get { return _purgeRingFlowCalibration; }
            set { _purgeRingFlowCalibration = value; RaisePropertyChanged("PurgeRingFlowCalibration"); }
        }

        /// <summary>
        /// Starts true. The checkbox setters write true into it, and the getter below can overwrite
        /// it with false.
        /// </summary>
        private bool _startPurgeRingCalValidity = true;
        public bool StartPurgeRingCalEnable {
            get
            {
                // Whenever the view reads this property, the getter writes false into the field in
                // two cases: the Cortex progress mode lacks STATUS_TEST, or both checkboxes are
                // clear. Once false, the field stays false until a setter writes true again.
                if (!Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.STATUS_TEST))
                {
                    _startPurgeRingCalValidity = false;
                }
                if (_isTempOnly == false && _isVerifyOnly == false)
                {
                    _startPurgeRingCalValidity = false;
                }
                return _startPurgeRingCalValidity;
            }
            set
            {
                _startPurgeRingCalValidity = value;
                RaisePropertyChanged("StartPurgeRingCalEnable");
            }
        }

        private bool _isTempOnly;
        /// <summary>
        /// Each checkbox change maps the pair of flags to a test method. Both true gives
        /// CalibrateAndVerify, temperature alone gives CalibrateOnly, verify alone gives VerifyOnly. Both
        /// false leaves the node's previous test method in place.
        /// </summary>
        public bool IsTempOnly {
            get
            {
                return _isTempOnly;
            }
            set
            {
                _isTempOnly = value;
                // Enables start first, then maps the flag pair to the node's TestMethod. The
                // change raised here makes the view re-read the getter, which applies its own
                // progress-mode and checkbox checks.
                StartPurgeRingCalEnable = true;
                if (_isTempOnly && _isVerifyOnly)
                {
                    _fepNode.TestMethod = TestMethodEnum.CalibrateAndVerify;
                }
                else if (_isTempOnly && !_isVerifyOnly)
                {
                    _fepNode.TestMethod = TestMethodEnum.CalibrateOnly;
                }
                else if (!_isTempOnly && _isVerifyOnly)
                {
                    _fepNode.TestMethod = TestMethodEnum.VerifyOnly;
                }
                else
                {
                    // With both flags clear, start is disabled and the node keeps whatever
                    // TestMethod it had before.
                    StartPurgeRingCalEnable = false;
                }
                RaisePropertyChanged("IsTempOnly");
            }
        }

        private bool _isVerifyOnly;
        /// <summary>
        /// Uses the same flag-to-TestMethod mapping as IsTempOnly. When both flags are clear, this
        /// setter writes true, but the getter still returns false because it also checks both
        /// flags. Example: both false → field set true → getter sees both false → field set false →
        /// returns false.
        /// </summary>
        public bool IsVerifyOnly {
            get
            {
                return _isVerifyOnly;
            }
            set
            {
                _isVerifyOnly = value;
                StartPurgeRingCalEnable = true;
                if (_isTempOnly && _isVerifyOnly)
                {
                    _fepNode.TestMethod = TestMethodEnum.CalibrateAndVerify;
                }
                else if (_isTempOnly && !_isVerifyOnly)
                {
                    _fepNode.TestMethod = TestMethodEnum.CalibrateOnly;
                }
                else if (!_isTempOnly && _isVerifyOnly)
                {
                    _fepNode.TestMethod = TestMethodEnum.VerifyOnly;
                }
                else
                {
                    // Written true here, but the next read of StartPurgeRingCalEnable turns it
                    // back to false because both flags are clear.
                    StartPurgeRingCalEnable = true;
                }
                RaisePropertyChanged("IsVerifyOnly");
            }
        }

        private IMercuryCalibration _singlePointTemp;
        public IMercuryCalibration SinglePointTemp
        {
            get { return _singlePointTemp; }
            set { _singlePointTemp = value; RaisePropertyChanged("SinglePointTemp"); }
        }

        private IMercuryCalibration _singlePointOnTempCal;
        public IMercuryCalibration SinglePointOnTempCal
        {
            get { return _singlePointOnTempCal; }
            set { _singlePointOnTempCal = value; RaisePropertyChanged("SinglePointOnTempCal"); }
        }

        /// <summary>
        /// Set in the constructor to an empty probe calibration response, so the bound fields have
        /// an object to work on.
        /// </summary>
        private IMercuryCalibration _probeCalibration;
        public IMercuryCalibration ProbeCalibration
        {
            get { return _probeCalibration; }
            set
            {
                _probeCalibration = value;
                RaisePropertyChanged("ProbeCalibration");
            }
        }
        /// <summary>
        /// Each Modified/Applied pair works the same way. Applied holds what the FEP node reports
        /// and is refreshed by the FEP change handler. Modified is a separate editable object,
        /// seeded in the constructor from Applied or from defaults, and is the object the matching
        /// Set handler sends.
        /// </summary>
        private TMAFEPGetForceCalResponse _modifiedForceCal;
        public TMAFEPGetForceCalResponse ModifiedForceCal
        {
            get { return _modifiedForceCal; }
            set
            {
                _modifiedForceCal = value;
                RaisePropertyChanged("ModifiedForceCal");
            }
        }

        private TMAFEPGetForceCalResponse _appliedForceCal;
        public TMAFEPGetForceCalResponse AppliedForceCal
        {
            get { return _appliedForceCal; }
            set
            {
                _appliedForceCal = value;
                RaisePropertyChanged("AppliedForceCal");
            }
        }

        private TmaCmdGetProbeCalResponse _modifiedProbeCal;
        public TmaCmdGetProbeCalResponse ModifiedProbeCal
        {
            get { return _modifiedProbeCal; }
            set
            {
                _modifiedProbeCal = value;
                RaisePropertyChanged("ModifiedProbeCal");
            }
        }

        private TmaCmdGetProbeCalResponse _appliedProbeCal;
        public TmaCmdGetProbeCalResponse AppliedProbeCal
        {
            get { return _appliedProbeCal; }
            set
            {
                _appliedProbeCal = value;
                RaisePropertyChanged("AppliedProbeCal");
            }
        }

        private TMACmdGetPhaseCalResponse _modifiedPhaseCal;
        public TMACmdGetPhaseCalResponse ModifiedPhaseCal
        {
            get { return _modifiedPhaseCal; }
            set
            {
                _modifiedPhaseCal = value;
                RaisePropertyChanged("ModifiedPhaseCal");
            }
        }

        private TMACmdGetPhaseCalResponse _appliedPhaseCal;
        public TMACmdGetPhaseCalResponse AppliedPhaseCal
        {
            get { return _appliedPhaseCal; }
            set
            {
                _appliedPhaseCal = value;
                RaisePropertyChanged("AppliedPhaseCal");
            }
        }
        private TMACmdGetOscillatoryCalResponse _modifiedOscillatoryCal;
        public TMACmdGetOscillatoryCalResponse ModifiedOscillatoryCal
        {
            get
            {
                return _modifiedOscillatoryCal;
            }
            set
            {
                _modifiedOscillatoryCal = value;
                RaisePropertyChanged("ModifiedOscillatoryCal");
            }
        }
        private TMACmdGetOscillatoryCalResponse _appliedOscillatoryCal;
        public TMACmdGetOscillatoryCalResponse AppliedOscillatoryCal
        {
            get
            {
                return _appliedOscillatoryCal;
            }
            set
            {
                _appliedOscillatoryCal = value;
                RaisePropertyChanged("AppliedOscillatoryCal");
            }
        }

        private TmaCmdGetCTECalConstantResponse _appliedCTECal;
        public TmaCmdGetCTECalConstantResponse AppliedCTECal
        {
            get
            {
                return _appliedCTECal;
            }
            set
            {
                _appliedCTECal = value;
                RaisePropertyChanged("AppliedCTECal");
            }
        }
        private TmaCmdGetCTECalConstantResponse _modifiedCTECal;
        public TmaCmdGetCTECalConstantResponse ModifiedCTECal
        {
            get
            {
                return _modifiedCTECal;
            }
            set
            {
                _modifiedCTECal = value;
                RaisePropertyChanged("ModifiedCTECal");
            }
        }

        private TmaCmdGetMTMACTECalConstantResponse _appliedMTMACTECal;
        public TmaCmdGetMTMACTECalConstantResponse AppliedMTMACTECal
        {
            get
            {
                return _appliedMTMACTECal;
            }
            set
            {
                _appliedMTMACTECal = value;
                RaisePropertyChanged("AppliedMTMACTECal");
            }
        }
        private TmaCmdGetMTMACTECalConstantResponse _modifiedMTMACTECal;
        public TmaCmdGetMTMACTECalConstantResponse ModifiedMTMACTECal
        {
            get
            {
                return _modifiedMTMACTECal;
            }
            set
            {
                _modifiedMTMACTECal = value;
                RaisePropertyChanged("ModifiedMTMACTECal");
            }
        }
        private TmaCmdGetStageMotorCalResponse _appliedStageMotorCal;
        public TmaCmdGetStageMotorCalResponse AppliedStageMotorCal
        {
            get { return _appliedStageMotorCal; }
            // Private setter: only the constructor and the StageMotor branch of the FEP change
            // handler replace the applied stage motor calibration.
            private set
            {
                _appliedStageMotorCal = value;
                RaisePropertyChanged("AppliedStageMotorCal");
            }
        }
        /// <summary>
        /// Snapshot of ModifiedStageMotorCal, taken after the constructor seeds it and again after
        /// each CSV import. OnSetStageMotorCal compares against it to decide whether the values
        /// changed and need a new GUID and time.
        /// </summary>
        private TmaCmdGetStageMotorCalResponse _originalLoadedValue;
        private TmaCmdGetStageMotorCalResponse _modifiedStageMotorCal;
        public TmaCmdGetStageMotorCalResponse ModifiedStageMotorCal
        {
            get { return _modifiedStageMotorCal; }
            private set
            {
                _modifiedStageMotorCal = value;
                RaisePropertyChanged("ModifiedStageMotorCal");
            }
        }

        /// <summary>
        /// Exposes the full run. Its CanExecute is CanRunTmaRestApiVerification, which needs a base
        /// URL and the script file.
        /// </summary>
        public ICommand RunTmaRestApiVerification => _runTmaRestApiVerification;

        /// <summary>
        /// Same CanExecute as the full run. It differs only in the mode value passed to the script.
        /// </summary>
        public ICommand RunTmaRestApiVerificationConfigurationOnly => _runTmaRestApiVerificationConfigurationOnly;

        public ICommand OpenTmaRestApiVerificationReport => _openTmaRestApiVerificationReport;

        /// <summary>
        /// Empty means verification cannot run, because CanRunTmaRestApiVerification rejects a
        /// blank URL. RefreshTmaRestApiVerificationAvailability clears it first and fills it only
        /// once a base URL has been obtained.
        /// </summary>
        public string TmaRestApiVerificationInstrumentUrl
        {
            get
            {
                return _tmaRestApiVerificationInstrumentUrl;
            }
            private set
            {
                if (_tmaRestApiVerificationInstrumentUrl == value)
                    return;
                _tmaRestApiVerificationInstrumentUrl = value ?? "";
                RaisePropertyChanged(nameof(TmaRestApiVerificationInstrumentUrl));
            }
        }

        public string TmaRestApiVerificationStatusMessage
        {
            get
            {
                return _tmaRestApiVerificationStatusMessage;
            }
            private set
            {
                if (_tmaRestApiVerificationStatusMessage == value)
                    return;
                _tmaRestApiVerificationStatusMessage = value ?? "";
                RaisePropertyChanged(nameof(TmaRestApiVerificationStatusMessage));
            }
        }

        /// <summary>
        /// Set only when a run finishes, whether normally or by timeout.
        /// CanOpenTmaRestApiVerificationReport also requires the file to exist, so a path with no
        /// file behind it keeps the Open command disabled.
        /// </summary>
        public string TmaRestApiVerificationLastReportPath
        {
            get
            {
                return _tmaRestApiVerificationLastReportPath;
            }
            private set
            {
                if (_tmaRestApiVerificationLastReportPath == value)
                    return;
                _tmaRestApiVerificationLastReportPath = value ?? "";
                RaisePropertyChanged(nameof(TmaRestApiVerificationLastReportPath));
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TmaServicePageViewModel()
        {
            // Resolve comes from the ViewModel base class.
            _applicationService = Resolve<IApplicationService>();
            _notificationService = Resolve<INotificationService>();
            // The two run commands share one CanExecute predicate, and the Open command has its
            // own. All three are re-queried through RefreshTmaRestApiVerificationCommandStates.
            _runTmaRestApiVerification = new StrongDelegateCommand<object>(OnRunTmaRestApiVerification, CanRunTmaRestApiVerification);
            _runTmaRestApiVerificationConfigurationOnly = new StrongDelegateCommand<object>(OnRunTmaRestApiVerificationConfigurationOnly, CanRunTmaRestApiVerification);
            _openTmaRestApiVerificationReport = new StrongDelegateCommand<object>(OnOpenTmaRestApiVerificationReport, CanOpenTmaRestApiVerificationReport);
            MeasureSampleLength = new StrongDelegateCommand<object>(OnMeasureLength);
            ZeroProbeLength = new StrongDelegateCommand<object>(OnProbeZero);
            SetForceCal = new StrongDelegateCommand<object>(OnSetForceCal);
            CTECalConstant = new StrongDelegateCommand<object>(OnSetCTECalConstant);
            MTMACTECalConstant = new StrongDelegateCommand<object>(OnSetMTMACTECalConstant);
            ProbeUpMotion = new StrongDelegateCommand<object>(OnProbeUp);
            ProbeDownMotion = new StrongDelegateCommand<object>(OnProbeDown);
            SpTempCal = new StrongDelegateCommand<object>(OnSinglePointTempCal);
            SetPhaseCal = new StrongDelegateCommand<object>(OnDTMASetPhaseCal);
            ClearPhaseCal = new StrongDelegateCommand<object>(OnDTMAClearPhaseCal);
            SetProbeCal = new StrongDelegateCommand<object>(OnSetProbeCal);
            SetStageMotorCal = new StrongDelegateCommand<object>(OnSetStageMotorCal);
            SetOscillatoryCal = new StrongDelegateCommand<object>(OnDTMASetOscillatoryCal);
            ClearOscillatoryCal = new StrongDelegateCommand<object>(OnDTMAClearOscillatoryCal);
            FurnaceOpenAction = new StrongDelegateCommand<object>(OnFurnaceOpen);
            FurnaceCloseAction = new StrongDelegateCommand<object>(OnFurnaceClose);
            PreLoadForce = new StrongDelegateCommand<object>(OnPreLoadForce);
            TempCal = new StrongDelegateCommand<object>(OnTempCal);
            TopPlateTempCal = new StrongDelegateCommand<object>(OnTopPlateTempCal);
            TopPlateTempSetPoint = new StrongDelegateCommand<object>(OnTopPlateTempSetPoint);
            PurgeRingCal = new StrongDelegateCommand<object>(OnPurgeRingCal);
            GetPurgeRingCal = new StrongDelegateCommand<object>(OnGetPurgeRingCal);
            StartPurgeRingCal = new StrongDelegateCommand<object>(OnStartPurgeRingCal);
            AddCommand = new StrongDelegateCommand<object>(OnAddAction);
            RemoveCommand = new StrongDelegateCommand<object>(OnRemoveAction);
            ClearForceCal = new StrongDelegateCommand<object>(OnClearForceCal);
            ClearProbeCal = new StrongDelegateCommand<object>(OnClearProbeCal);
            SetPurgeCommand = new StrongDelegateCommand<object>(OnSetPurge);
            GetPurgeCommand = new StrongDelegateCommand<object>(OnGetPurge);
            ExportToCsv = new StrongDelegateCommand<object>(OnExportCsv);
            ImportFromCsv = new StrongDelegateCommand<object>(OnImportCsv);
            // The explicit cast throws if the model's FEP does not implement IMercuryTMAFEP. It
            // must stay ahead of the IsTempOnly assignment below, whose setter writes
            // _fepNode.TestMethod.
            _fepNode = ((IMercuryTMAFEP)Model.FEP);
            // These empty responses are placeholders. The Apply handlers cast them with "as" to
            // these exact types and show a failure message when the cast gives null.
            ProbeCalibration = new TmaCmdStartProbeCalResponse();
            TempCalibration = new TmaCmdGetTempCalResponse();
            SinglePointTemp = new TmaCmdGetSinglePointTempCalResponse();
            PurgeRingFlowCalibration = new TmaRHFEPGetPurgeRingFlowCalResponse();
            // A TMA instrument gets the probe-only header; any other instrument type gets the
            // probe-and-furnace header.
            _movementHeaderText = (Model.GetInstrumentType == MercuryInstrumentTypes.TMA) ? Resources.ProbeMovements : Resources.ProbeFurnaceMovements;
            // With _isVerifyOnly still false, this sets the node's TestMethod to CalibrateOnly and
            // enables the start command.
            IsTempOnly = true;
            SinglePointOnTempCal = Model.FEP.GetCalibration(CalibrationTypes.FEP_TEMP_SPOnTEMP_CAL_TYPE);
            // Asks the node for its purge flow tables before they are copied below. If the node
            // fills them later instead, the PurgeRingFlowCalTable and PurgeRingFlowVerTable
            // branches of the FEP handler copy them at that point.
            _fepNode.OnGetPurgeFlowCalTable();
            ClearSp = new StrongDelegateCommand<object>(OnClearSpCal);
            tempcal = new ObservableCollection<TMATemperatureCalTable>();
            // If the instrument already has a top plate calibration, its reference temperature
            // seeds the bound field. Otherwise an empty response is made so OnTopPlateTempCal has
            // an object to fill.
            TopPlateTempCalibration = Model.FEP.GetCalibration(CalibrationTypes.TopPlateTemperature);
            if (TopPlateTempCalibration != null)
            {
                TopPlateReferenceTemp = (TopPlateTempCalibration as TmaRHGetTopPlateTempCalResponse).ReferenceTemp;
            }
            else
            {
                TopPlateTempCalibration = new TmaRHGetTopPlateTempCalResponse();
            }
            // Each table is copied only when the node has one. A null table leaves the bound
            // collection unset.
            if (_fepNode.PurgeRingFlowCalTable != null)
            {
                PurgeRingFlowCalTable = new ObservableCollection<TmaRHPurgeRingFlowTable>(_fepNode.PurgeRingFlowCalTable);
            }
            if (_fepNode.PurgeRingFlowVerTable != null)
            {
                PurgeRingFlowVerTable = new ObservableCollection<TmaRHPurgeRingFlowTable>(_fepNode.PurgeRingFlowVerTable);
            }
            // Each handler body runs on a thread-pool task started by Task.Factory.StartNew, so
            // the event returns before the work runs. On a ProgressMode change that includes
            // STATUS_TEST, the progress indicator is hidden and both checkbox properties are
            // re-raised, so the view re-reads StartPurgeRingCalEnable's inputs.
            Model.Cortex.PropertyChanged += (sender, args) =>
            {
                Task.Factory.StartNew(() =>
                {
                    if (args.PropertyName == "ProgressMode"
                    && Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.STATUS_TEST))
                    {
                        ProgressVisibility = false;
                        RaisePropertyChanged("IsTempOnly");
                        RaisePropertyChanged("IsVerifyOnly");
                    }
                });
            };
            // Dispatches on the changed property's name. Each calibration branch re-reads that
            // calibration from the node into the matching Applied property, while the Modified
            // copy the user is editing is left alone. The purge branches refresh tables or status.
            Model.FEP.PropertyChanged += (sender, args) =>
            {
                Task.Factory.StartNew(() => //continuation fires off immediately without awaiting for this action
                {
                    if (args.PropertyName == "StageMotor")
                    {
                        // Stage motor is read with an explicit SendCommand rather than
                        // GetCalibration. AppliedStageMotorCal is replaced only when the command
                        // returns OK; any other result keeps the previous value.
                        var stageMotorCommand = Model.SendCommand(new TmaCmdGetStageMotorCal());
                        if (stageMotorCommand.Result == InstrumentCommandResult.OK)
                        {
                            AppliedStageMotorCal = stageMotorCommand.Response as TmaCmdGetStageMotorCalResponse;
                        }
                    }
                    if (args.PropertyName == "ForceCal")
                    {
                        AppliedForceCal = Model.FEP.GetCalibration(CalibrationTypes.ForceCal) as TMAFEPGetForceCalResponse;
                    }
                    if (args.PropertyName == "ProbeCal")
                    {
                        AppliedProbeCal = Model.FEP.GetCalibration(CalibrationTypes.ProbeCal) as TmaCmdGetProbeCalResponse;
                    }
                    if (args.PropertyName == "PhaseCal")
                    {
                        AppliedPhaseCal = Model.FEP.GetCalibration(CalibrationTypes.PhaseCal) as TMACmdGetPhaseCalResponse;
                    }
                    if (args.PropertyName == "OscillatoryCal")
                    {
                        AppliedOscillatoryCal = Model.FEP.GetCalibration(CalibrationTypes.OscillatoryCal) as TMACmdGetOscillatoryCalResponse;
                    }
                    if (args.PropertyName == "CTECal")
                    {
                        AppliedCTECal = Model.FEP.GetCalibration(CalibrationTypes.CTE) as TmaCmdGetCTECalConstantResponse;
                    }
                    if (args.PropertyName == "MTMACTECal")
                    {
                        AppliedMTMACTECal = Model.FEP.GetCalibration(CalibrationTypes.MTMACTE) as TmaCmdGetMTMACTECalConstantResponse;
                    }
                    if (args.PropertyName == "PurgeValues")
                    {
                        // A PurgeValues change makes the node read its purge table again.
                        _fepNode.GetPurgeTable();
                    }
                    if (args.PropertyName == "PurgeRingFlowCalTable")
                    {
                        // Replaced with a fresh copy each time, so the view rebinds to the new
                        // rows.
                        PurgeRingFlowCalTable = new ObservableCollection<TmaRHPurgeRingFlowTable>(_fepNode.PurgeRingFlowCalTable);
                    }
                    if (args.PropertyName == "PurgeRingFlowVerTable")
                    {
                        PurgeRingFlowVerTable = new ObservableCollection<TmaRHPurgeRingFlowTable>(_fepNode.PurgeRingFlowVerTable);
                    }
                    if (args.PropertyName == "PurgeRingMassFlowState")
                    {
                        var statusValue = _fepNode.PurgeRingMassFlowState;
                        // Visibility is set true first. The terminal states IDLE, FAILED, DONE and
                        // STOPPED then set it back to false, and running states leave it true. A
                        // value that matches no case leaves it true with PurgeStatus unchanged.
                        ProgressVisibility = true;
                        switch (statusValue)
                        {
                            case PurgeRingMassFlowStateEnum.IDLE:
                                ProgressVisibility = false;
                                PurgeStatus = "Idle";
                                break;

                            case PurgeRingMassFlowStateEnum.STARTING:
                                PurgeStatus = "Starting";
                                break;

                            case PurgeRingMassFlowStateEnum.FAILED:
                                ProgressVisibility = false;
                                PurgeStatus = "Failed";
                                break;

                            case PurgeRingMassFlowStateEnum.TARING:
                                PurgeStatus = "Taring";
                                break;

                            case PurgeRingMassFlowStateEnum.DONE:
                                ProgressVisibility = false;
                                PurgeStatus = "Done";
                                break;

                            case PurgeRingMassFlowStateEnum.MEASURING:
                                PurgeStatus = "Measuring";
                                break;

                            case PurgeRingMassFlowStateEnum.SETPOINT:
                                PurgeStatus = "Setting point";
                                break;

                            case PurgeRingMassFlowStateEnum.STABILIZING:
                                PurgeStatus = "Stabilizing";
                                break;

                            case PurgeRingMassFlowStateEnum.STOPPED:
                                ProgressVisibility = false;
                                PurgeStatus = "Stopped";
                                break;
                        }
                    }

                });
            };
            // The editable stage motor calibration is always a new object. The applied one is
            // copied into it, so edits never touch AppliedStageMotorCal itself.
            ModifiedStageMotorCal = new TmaCmdGetStageMotorCalResponse();
            AppliedStageMotorCal = Model.FEP.GetCalibration(CalibrationTypes.StageMotor) as TmaCmdGetStageMotorCalResponse;
            if (AppliedStageMotorCal != null)
            {
                ModifiedStageMotorCal.CopyFrom(AppliedStageMotorCal);
                // Needed because CopyFrom changes the object's contents without assigning the
                // property, so no change notification would otherwise reach the view.
                RaisePropertyChanged("ModifiedStageMotorCal");
            }
            else
            {
                // With no applied stage motor calibration, fixed default lengths and scale factor
                // are used, together with a fresh GUID.
                ModifiedStageMotorCal.Length1 = 1000;
                ModifiedStageMotorCal.Length2 = 12700;
                ModifiedStageMotorCal.Length3 = 25400;
                ModifiedStageMotorCal.ScaleFactor = 2540;
                ModifiedStageMotorCal.GUID = Guid.NewGuid();

                RaisePropertyChanged("ModifiedStageMotorCal");
            }
            // Snapshot taken after seeding. A Set pressed before any edit compares equal and
            // therefore keeps the seeded GUID.
            _originalLoadedValue = ModifiedStageMotorCal.Clone() as TmaCmdGetStageMotorCalResponse;
            // Force, probe, phase, oscillatory, CTE and MTMACTE follow the same seeding pattern as
            // the stage motor: copy from the applied calibration when there is one, else set fixed
            // coefficients with a new GUID, then raise the change by hand.
            ModifiedForceCal = new TMAFEPGetForceCalResponse();
            AppliedForceCal = Model.FEP.GetCalibration(CalibrationTypes.ForceCal) as TMAFEPGetForceCalResponse;
            if (AppliedForceCal != null)
            {
                ModifiedForceCal.CopyFrom(AppliedForceCal);
                RaisePropertyChanged("ModifiedForceCal");
            }
            else
            {
                // Default force coefficients used when the instrument reports no force
                // calibration.
                ModifiedForceCal.A1 = 0.0f;
                ModifiedForceCal.A2 = 1.0f;
                ModifiedForceCal.A3 = 0.0f;
                ModifiedForceCal.GUID = Guid.NewGuid();
                RaisePropertyChanged("ModifiedForceCal");
            }
            ModifiedProbeCal = new TmaCmdGetProbeCalResponse();
            AppliedProbeCal = Model.FEP.GetCalibration(CalibrationTypes.ProbeCal) as TmaCmdGetProbeCalResponse;
            if (AppliedProbeCal != null)
            {
                ModifiedProbeCal.CopyFrom(AppliedProbeCal);
                RaisePropertyChanged("ModifiedProbeCal");
            }
            else
            {
                ModifiedProbeCal.Coeff1 = 0.0f;
                ModifiedProbeCal.Coeff2 = 0.0f;
                ModifiedProbeCal.Coeff3 = 0.0f;
                ModifiedProbeCal.GUID = Guid.NewGuid();
                RaisePropertyChanged("ModifiedProbeCal");
            }
            ModifiedPhaseCal = new TMACmdGetPhaseCalResponse();
            AppliedPhaseCal = Model.FEP.GetCalibration(CalibrationTypes.PhaseCal) as TMACmdGetPhaseCalResponse;
            if (AppliedPhaseCal != null)
            {
                ModifiedPhaseCal.CopyFrom(AppliedPhaseCal);
                RaisePropertyChanged("ModifiedPhaseCal");
            }
            else
            {
                ModifiedPhaseCal.CalCoeff1 = 0.0f;
                ModifiedPhaseCal.CalCoeff2 = 0.0f;
                ModifiedPhaseCal.CalCoeff3 = 0.0f;
                ModifiedPhaseCal.GUID = Guid.NewGuid();
                RaisePropertyChanged("ModifiedPhaseCal");
            }
            ModifiedOscillatoryCal = new TMACmdGetOscillatoryCalResponse();
            AppliedOscillatoryCal = Model.FEP.GetCalibration(CalibrationTypes.OscillatoryCal) as TMACmdGetOscillatoryCalResponse;
            if (AppliedOscillatoryCal != null)
            {
                ModifiedOscillatoryCal.CopyFrom(AppliedOscillatoryCal);
                RaisePropertyChanged("ModifiedOscillatoryCal");
            }
            else
            {
                ModifiedOscillatoryCal.CalCoeff1 = 0.0f;
                ModifiedOscillatoryCal.CalCoeff2 = 0.0f;
                ModifiedOscillatoryCal.CalCoeff3 = 0.0f;
                ModifiedOscillatoryCal.GUID = Guid.NewGuid();
                RaisePropertyChanged("ModifiedOscillatoryCal");
            }
            ModifiedCTECal = new TmaCmdGetCTECalConstantResponse();
            AppliedCTECal = Model.FEP.GetCalibration(CalibrationTypes.CTE) as TmaCmdGetCTECalConstantResponse;
            if (AppliedCTECal != null)
            {
                ModifiedCTECal.CopyFrom(AppliedCTECal);
                RaisePropertyChanged("ModifiedCTECal");
            }
            else
            {
                // Default CTE constant of 1.0. OnSetCTECalConstant treats a failed send with a
                // zero constant as its own case.
                ModifiedCTECal.CTEConstant = 1.0f;
                ModifiedCTECal.GUID = Guid.NewGuid();
                RaisePropertyChanged("ModifiedCTECal");
            }
            ModifiedMTMACTECal = new TmaCmdGetMTMACTECalConstantResponse();
            AppliedMTMACTECal = Model.FEP.GetCalibration(CalibrationTypes.MTMACTE) as TmaCmdGetMTMACTECalConstantResponse;
            if (AppliedMTMACTECal != null)
            {
                ModifiedMTMACTECal.CopyFrom(AppliedMTMACTECal);
                RaisePropertyChanged("ModifiedMTMACTECal");
            }
            else
            {
                ModifiedMTMACTECal.MTMACTEConstant = 1.0f;
                ModifiedMTMACTECal.GUID = Guid.NewGuid();
                RaisePropertyChanged("ModifiedMTMACTECal");
            }
            // Sets the initial verification status text, the base URL and the command states for
            // the page.
            RefreshTmaRestApiVerificationAvailability();
        }
        /// <summary>
        /// Hands the request to the FEP node, which carries out the measurement itself.
        /// </summary>
        private void OnMeasureLength(object obj)
        {
            _fepNode.OnMeasureLength();
        }
        private void OnTempCal(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Apply Temperaure Calibration button pressed from service page");
            // The as-cast gives null if TempCalibration is null or of another type. In that case
            // the user sees a failure message and nothing is sent.
            TmaCmdGetTempCalResponse _cal = TempCalibration as TmaCmdGetTempCalResponse;
            if (_cal == null)
            {
                TAMessageBox.Show("Failed to Create the Temp Cal command", "Failed", System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            // Each send gets the current time and a new GUID, so every apply goes out as a
            // distinct calibration record.
            _cal.TimeApplied = DateTime.Now;
            _cal.GUID = Guid.NewGuid();

            // The point count and the row list are captured at send time. ToList copies the list,
            // so later edits to the grid's collection do not change what was sent, although the
            // row objects are shared.
            rowCount = (uint)tempcal.Count();
            _cal.NumberOfPoints = rowCount;
            _cal.TemperatureTableList = tempcal.ToList<TMATemperatureCalTable>();
            // SetCalibration returns whether the instrument accepted the calibration. Only success
            // is logged, with the calibration's own ToString text.
            if (Model.FEP.SetCalibration(_cal))
            {
                TAMessageBox.Show("Successfully sent the TempCal values to the instrument", "Success", System.Windows.Forms.MessageBoxIcon.Information);
                _notificationService.LogDebugMessage(" Temp cal sent to instrument: " + TempCalibration?.ToString());
            }
            else
            {
                TAMessageBox.Show("Failed to send the temp cal to the instrument", "Failed", System.Windows.Forms.MessageBoxIcon.Warning);
            }

        }
        private void OnTopPlateTempCal(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Apply Top Plate Temperaure Calibration button pressed from service page");
            // Follows the same cast, stamp and send sequence as OnTempCal. The only value taken
            // from the page is the reference temperature.
            TmaRHGetTopPlateTempCalResponse _cal = TopPlateTempCalibration as TmaRHGetTopPlateTempCalResponse;
            if (_cal == null)
            {
                TAMessageBox.Show("Failed to Create the Top Plate Temp Cal command", "Failed", System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            _cal.TimeApplied = DateTime.Now;
            _cal.GUID = Guid.NewGuid();
            // Copies the bound reference temperature into the calibration just before sending, so
            // the value typed last is the one sent.
            _cal.ReferenceTemp = TopPlateReferenceTemp;

            if (Model.FEP.SetCalibration(_cal))
            {
                TAMessageBox.Show("Successfully sent the TopPlateTempCal values to the instrument", "Success", System.Windows.Forms.MessageBoxIcon.Information);
                _notificationService.LogDebugMessage(" Top Plate Temp cal sent to instrument: " + TopPlateTempCalibration?.ToString());
            }
            else
            {
                TAMessageBox.Show("Failed to send the top plate temp cal to the instrument", "Failed", System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Sends the purge ring flow table following the same pattern as OnTempCal: cast, stamp
        /// time and GUID, capture the row count and a list copy, then send.
        /// </summary>
        private void OnPurgeRingCal(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Apply Purge Ring Flow Calibration button pressed from service page");
            TmaRHFEPGetPurgeRingFlowCalResponse _cal = PurgeRingFlowCalibration as TmaRHFEPGetPurgeRingFlowCalResponse;
            if (_cal == null)
            {
                TAMessageBox.Show("Failed to Create the Purge Ring Flow Cal command", "Failed", System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            _cal.TimeApplied = DateTime.Now;
            _cal.GUID = Guid.NewGuid();
            // Calls Count() on PurgeRingFlowCalTable, so the table must have been populated from
            // the node before this runs.
            purgeRowCount = (uint)PurgeRingFlowCalTable.Count();
            _cal.NumberOfPoints = purgeRowCount;
            _cal.PurgeFlowRingCalTable = PurgeRingFlowCalTable.ToList<TmaRHPurgeRingFlowTable>();
            if (Model.FEP.SetCalibration(_cal))
            {
                TAMessageBox.Show("Successfully sent the Purge Ring Flow values to the instrument", "Success", System.Windows.Forms.MessageBoxIcon.Information);
                _notificationService.LogDebugMessage(" Purge Ring Flow cal sent to instrument: " + PurgeRingFlowCalibration?.ToString());
            }
            else
            {
                TAMessageBox.Show("Failed to send the  Purge Ring Flow cal to the instrument", "Failed", System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Re-requests the table from the node. The copy here is refreshed when the node raises
        /// PurgeRingFlowCalTable.
        /// </summary>
        private void OnGetPurgeRingCal(object obj)
        {
            _fepNode.OnGetPurgeFlowCalTable();
        }
        /// <summary>
        /// Maps the two checkbox flags to TestMethod again right before starting, so the start uses
        /// the current flags. Example: IsTempOnly true and IsVerifyOnly false gives CalibrateOnly.
        /// With both false, no branch matches and the node starts with its previous TestMethod.
        /// </summary>
        private void OnStartPurgeRingCal(object obj)
        {
            if (IsTempOnly && IsVerifyOnly) //true - true 
            {
                _fepNode.TestMethod = TestMethodEnum.CalibrateAndVerify; //corresponds to 2
            }
            else if (IsTempOnly && !IsVerifyOnly) //true false
            {
                _fepNode.TestMethod = TestMethodEnum.CalibrateOnly; // 0
            }
            else if (!IsTempOnly && IsVerifyOnly)//false - true
            {
                _fepNode.TestMethod = TestMethodEnum.VerifyOnly;// 1
            }
            _fepNode.OnStartPurgeRingCal();
        }
        /// <summary>
        /// Appends a blank row to tempcal. The limit message depends on rowCount, the count stored
        /// by the last OnTempCal, not on the table's current size.
        /// </summary>
        private void OnAddAction(object obj)
        {
            TMATemperatureCalTable tempRow = new TMATemperatureCalTable();
            tempcal.Add(tempRow);
            if (rowCount > 5)
            {
                TAMessageBox.Show("Failed to enter more temperatures in table (Limit reached)", "Failed", System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
        }

        /// <summary>
        /// Compares each row with Selected using == and removes every match.
        /// </summary>
        private void OnRemoveAction(object obj)
        {
            for (int i = 0; i < tempcal.Count; i++)
            {
                if (tempcal[i] == Selected)
                {
                    tempcal.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// These pass-through handlers take no values from the page; the FEP node does the work and
        /// reads whatever state it needs.
        /// </summary>
        private void OnTopPlateTempSetPoint(object obj)
        {
            _fepNode.OnTopPlateTempSetPoint();
        }
        private void OnSetPurge(object obj)
        {
            _fepNode.OnSetPurgeTable();
        }
        private void OnGetPurge(object obj)
        {
            _fepNode.GetPurgeTable();
        }

        private void OnProbeZero(object obj)
        {
            _fepNode.OnProbeLength();
        }

        /// <summary>
        /// Stamps a new GUID and the current time on the edited force calibration, sends it through
        /// the model's FEP, logs the calibration text and then reports the bool result. The log
        /// line runs whether or not the send succeeded.
        /// </summary>
        private void OnSetForceCal(object obj)
        {
            ModifiedForceCal.GUID = Guid.NewGuid();
            ModifiedForceCal.TimeApplied = DateTime.Now;

            RaisePropertyChanged("ForceCal");
            bool response = Model.FEP.SetCalibration(ModifiedForceCal);

            _notificationService.LogDebugMessage("Set Force cal sent from service page.  Result = " + ModifiedForceCal?.ToString());

            if (response)
            {
                TAMessageBox.Show("Force Cal Set sent successfully", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                TAMessageBox.Show("Force Cal Set FAILED.  See log for more details", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        private void OnProbeUp(object obj)
        {
            _fepNode.OnProbeUp();
        }

        /// <summary>
        /// Clear commands ask the node to remove one calibration type. The Applied copy changes
        /// only when the node then raises the matching property change.
        /// </summary>
        private void OnClearSpCal(object obj)
        {
            _fepNode.UnsetCalibration(CalibrationTypes.FEP_TEMP_SPOnTEMP_CAL_TYPE);
        }

        private void OnClearForceCal(object obj)
        {
            _fepNode.UnsetCalibration(CalibrationTypes.ForceCal);
        }

        private void OnClearProbeCal(object obj)
        {
            _fepNode.UnsetCalibration(CalibrationTypes.ProbeCal);
        }
        private void OnProbeDown(object obj)
        {
            _fepNode.OnProbeDown();
        }
        private void OnFurnaceOpen(object obj)
        {
            _fepNode.OnFurnaceOpen();
        }

        private void OnFurnaceClose(object obj)
        {
            _fepNode.OnFurnaceClose();
        }
        private void OnPreLoadForce(object obj)
        {
            _fepNode.OnPreLoadForce();
        }

        /// <summary>
        /// Sends the edited phase calibration using the same stamp, send, log and report sequence
        /// as OnSetForceCal.
        /// </summary>
        private void OnDTMASetPhaseCal(object obj)
        {
            ModifiedPhaseCal.GUID = Guid.NewGuid();
            ModifiedPhaseCal.TimeApplied = DateTime.Now;
            RaisePropertyChanged("PhaseCal");
            bool response = Model.FEP.SetCalibration(ModifiedPhaseCal);
            _notificationService.LogDebugMessage("Set Phase cal sent from service page.  Result = " + ModifiedPhaseCal?.ToString());

            if (response)
            {
                TAMessageBox.Show("Phase Cal Set sent successfully", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                TAMessageBox.Show("Phase Cal Set FAILED.  See log for more details", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Sends the CTE constant with the same stamp, send and log steps. The zero check below
        /// runs only after a failed send, to choose a more specific message.
        /// </summary>
        private void OnSetCTECalConstant(object obj)
        {
            ModifiedCTECal.GUID = Guid.NewGuid();
            ModifiedCTECal.TimeApplied = DateTime.Now;
            RaisePropertyChanged("CTECal");
            bool response = Model.FEP.SetCalibration(ModifiedCTECal);
            _notificationService.LogDebugMessage("Set CTE cal constant sent from service page.  Result = " + ModifiedCTECal?.ToString());

            if (response)
            {
                TAMessageBox.Show("CTE Cal Constant Set sent successfully", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                // A constant of exactly zero gets its own failure text. Any other failure points
                // the user to the log.
                if (ModifiedCTECal.CTEConstant == 0)
                {
                    TAMessageBox.Show("CTE Cal Constant cannot be zero.  Set command failed.", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
                }
                else
                {
                    TAMessageBox.Show("CTE Cal Constant Set FAILED.  See log for more details", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
        }
        /// <summary>
        /// Follows the same flow as OnSetCTECalConstant for the MTMACTE constant, including the
        /// zero-specific failure message.
        /// </summary>
        private void OnSetMTMACTECalConstant(object obj)
        {
            ModifiedMTMACTECal.GUID = Guid.NewGuid();
            ModifiedMTMACTECal.TimeApplied = DateTime.Now;
            bool response = Model.FEP.SetCalibration(ModifiedMTMACTECal);
            _notificationService.LogDebugMessage("Set MTMACTE cal constant sent from service page.  Result = " + ModifiedMTMACTECal?.ToString());

            if (response)
            {
                TAMessageBox.Show("MTMACTE Cal Constant Set sent successfully", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                if (ModifiedMTMACTECal.MTMACTEConstant == 0)
                {
                    TAMessageBox.Show("MTMACTE Cal Constant cannot be zero.  Set command failed.", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
                }
                else
                {
                    TAMessageBox.Show("MTMACTE Cal Constant Set FAILED.  See log for more details", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
        }
        private void OnDTMAClearPhaseCal(object obj)
        {
            _fepNode.UnsetCalibration(CalibrationTypes.PhaseCal);
        }

        /// <summary>
        /// Sends the edited probe calibration with a fresh GUID and time, then logs it and reports
        /// the result.
        /// </summary>
        private void OnSetProbeCal(object obj)
        {
            ModifiedProbeCal.GUID = Guid.NewGuid();
            ModifiedProbeCal.TimeApplied = DateTime.Now;
            bool response = Model.FEP.SetCalibration(ModifiedProbeCal);
            _notificationService.LogDebugMessage("Set Probe cal sent from service page.  Result = " + ModifiedProbeCal?.ToString());
            if (response)
            {
                TAMessageBox.Show("Probe Cal Set sent successfully", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                TAMessageBox.Show("Probe Cal Set FAILED.  See log for more details", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        private void OnSetStageMotorCal(object obj)
        {
            // A new time and GUID are stamped only when the edited values differ from the snapshot
            // taken at load or import. Unchanged values are re-sent under their existing GUID.
            if (!ModifiedStageMotorCal.InstPropertiesEqual(_originalLoadedValue))
            {
                ModifiedStageMotorCal.TimeApplied = DateTime.Now;
                ModifiedStageMotorCal.GUID = Guid.NewGuid();

                RaisePropertyChanged("ModifiedStageMotorCal");
            }

            // Sends through _fepNode, which is the constructor's cast of Model.FEP, rather than
            // through Model.FEP as the other Set handlers do.
            if (_fepNode.SetCalibration(ModifiedStageMotorCal))
            {
                TAMessageBox.Show("Successfully applied shuttle motor calibration", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                TAMessageBox.Show("Setting shuttle motor calibration failed, see logs for more information", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Sends the edited oscillatory calibration with the same stamp, send, log and report
        /// sequence as the other Set handlers.
        /// </summary>
        private void OnDTMASetOscillatoryCal(object obj)
        {
            ModifiedOscillatoryCal.GUID = Guid.NewGuid();
            ModifiedOscillatoryCal.TimeApplied = DateTime.Now;
            bool response = Model.FEP.SetCalibration(ModifiedOscillatoryCal);
            _notificationService.LogDebugMessage("Set Oscillatory cal sent from service page.  Result = " + ModifiedOscillatoryCal?.ToString());
            if (response)
            {
                TAMessageBox.Show("Oscillatory Cal Set sent successfully", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                TAMessageBox.Show("Oscillatory Cal Set FAILED.  See log for more details", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
        }
        private void OnDTMAClearOscillatoryCal(object obj)
        {
            _fepNode.UnsetCalibration(CalibrationTypes.OscillatoryCal);
        }
        /// <summary>
        /// Single-point temperature calibration: casts the placeholder, stamps time and GUID,
        /// copies ObservedTemp into it and sends it. A failed cast or a failed send each show an
        /// exclamation message.
        /// </summary>
        private void OnSinglePointTempCal(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Apply Single Point Claibration button pressed from service page");
            TmaCmdGetSinglePointTempCalResponse _cal = SinglePointTemp as TmaCmdGetSinglePointTempCalResponse;
            if (_cal == null)
            {
                TAMessageBox.Show("Failed to Create the Single Point Temp Cal command", "Failed", System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            _cal.TimeApplied = DateTime.Now;
            _cal.GUID = Guid.NewGuid();
            _cal.ObservedTemp = ObservedTemp;
            if (Model.FEP.SetCalibration(_cal))
            {
                TAMessageBox.Show("Successfully sent the SinglePointOnTempCal values to the instrument", "Success", System.Windows.Forms.MessageBoxIcon.Information);
                _notificationService.LogDebugMessage("Single point temp cal sent to instrument: " + SinglePointTemp?.ToString());
            }
            else
            {
                TAMessageBox.Show("Failed to send the Single point temp cal to the instrument", "Failed", System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Acts only when the command parameter is the string "StageMotor"; any other parameter
        /// does nothing.
        /// </summary>
        private void OnImportCsv(object obj)
        {
            if (obj as string == "StageMotor")
            {
                using var dialog = DialogWrapper.CreateFromCommonDialog(new System.Windows.Forms.OpenFileDialog());
                // The wrapper takes three lambdas: one configures the dialog, one picks the file
                // name from it, and one supplies a default result from the locator-provided result
                // provider.
                var (dialogResult, fileName) = dialog.ShowDialog(
                    openFileDialog1 =>
                    {
                        openFileDialog1.Filter = "csv files (*.csv)|*.csv";
                        openFileDialog1.FilterIndex = 0;
                        openFileDialog1.RestoreDirectory = true;
                    },
                    (res, dlg) => dlg.FileName,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tma_TmaViewModels_ModalDialogDefaultResultProvider>().TmaViewModels_ViewModels_TmaServicePageViewModel_PromptOpenFileDialogOnImportCsv());
                    // Cancel or any other result besides OK ends the import with nothing changed.
                    if (dialogResult != System.Windows.Forms.DialogResult.OK)
                        return;
                string csvContents;
                try
                {
                    // Any exception while reading the file, such as the file being locked by
                    // another program, ends the import with a message.
                    csvContents = File.ReadAllText(fileName);
                }
                catch
                {
                    TAMessageBox.Show("Failed to open file: " + fileName + " Make sure file is not open in another application", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
                var response = new TmaCmdGetStageMotorCalResponse();
                // The CSV is parsed into a fresh response first, so a failed parse leaves
                // ModifiedStageMotorCal untouched.
                if (!response.ReadCsv(csvContents))
                {
                    TAMessageBox.Show("FAILED to read CSV file.  See logs for more details", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
                ModifiedStageMotorCal.CopyFrom(response);
                // The snapshot is refreshed after the copy. Setting right after an import, with no
                // further edits, therefore compares equal and keeps the imported GUID and time.
                _originalLoadedValue = ModifiedStageMotorCal.Clone() as TmaCmdGetStageMotorCalResponse;
                RaisePropertyChanged("ModifiedStageMotorCal");
            }
        }

        /// <summary>
        /// Exports the applied stage motor calibration, not the edited copy, and only when the
        /// parameter is "StageMotor".
        /// </summary>
        private void OnExportCsv(object obj)
        {
            if (obj as string == "StageMotor")
            {
                if (AppliedStageMotorCal == null)
                {
                    TAMessageBox.Show("Cannot export to CSV as there is no calibration applied to export.", "Error", System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }
                using var dialog = DialogWrapper.CreateFromCommonDialog(new System.Windows.Forms.SaveFileDialog());
                var (dialogResult, fileName) = dialog.ShowDialog(
                saveFileDialog1 =>
                {
                    saveFileDialog1.Filter = "csv files (*.csv)|*.csv";
                    saveFileDialog1.FilterIndex = 0;
                    saveFileDialog1.RestoreDirectory = true;
                    // The suggested file name is "ShuttleMotorCal-" followed by the instrument
                    // serial number. The dialog asks before overwriting an existing file.
                    saveFileDialog1.FileName = "ShuttleMotorCal-" + Model.SerialNumber;
                    saveFileDialog1.OverwritePrompt = true;
                },
                (res, dlg) => dlg.FileName,
                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tma_TmaViewModels_ModalDialogDefaultResultProvider>().TmaViewModels_ViewModels_TmaServicePageViewModel_PromptSaveFileDialogOnExportCsv());
                if (dialogResult != System.Windows.Forms.DialogResult.OK)
                    return;

                // Creates the target folder if it is missing; an existing folder is left as it is.
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                var csvContents = AppliedStageMotorCal.GetCsvContents();
                // Prepends a first line holding the serial number followed by a space and a
                // newline, ahead of the calibration's CSV text.
                csvContents = csvContents.Insert(0, Model.SerialNumber + " \n");
                File.WriteAllText(fileName, csvContents.ToString());
            }
        }

        /// <summary>
        /// Re-evaluates whether verification can run and sets the status text to explain the
        /// outcome. The URL is cleared first, so every early return leaves the run commands
        /// disabled. The checks run in order: option key, REST license, host support, then base
        /// URL. Each failure sets its own message, refreshes the commands and returns. Hosts that
        /// do not implement IKeyedOptionsApp or IRestApiLicenseContext skip those checks.
        /// </summary>
        public void RefreshTmaRestApiVerificationAvailability()
        {
            TmaRestApiVerificationInstrumentUrl = "";
            if (MainApp.App is IKeyedOptionsApp optionsApp && !optionsApp.IsOptionKeysEnabled(8589934592L))
            {
                TmaRestApiVerificationStatusMessage =
                    "REST API verification requires the REST API option key. Enable the option in TRIOS licensing.";
                RefreshTmaRestApiVerificationCommandStates();
                return;
            }

            if (MainApp.App is IRestApiLicenseContext licenseContext && !licenseContext.IsRestApiHttpListenerPermitted())
            {
                TmaRestApiVerificationStatusMessage =
                    "REST API is not licensed for the current instrument connection. Use a serial-matched key, a demo key, disconnect the instrument, or use offline mode.";
                RefreshTmaRestApiVerificationCommandStates();
                return;
            }

            if (MainApp.App is not ITmaRestApiVerificationHost host)
            {
                TmaRestApiVerificationStatusMessage =
                    "This application host does not support REST API verification.";
                RefreshTmaRestApiVerificationCommandStates();
                return;
            }

            // The host explains a failure through unavailabilityDetail, and that text is shown as
            // the status message.
            if (!host.TryGetTmaInstrumentRestVerificationBaseUrl(out var baseUrl, out var unavailabilityDetail))
            {
                TmaRestApiVerificationStatusMessage = unavailabilityDetail;
                RefreshTmaRestApiVerificationCommandStates();
                return;
            }

            // The URL is stored before the script check, but the run commands still need the
            // script file, since CanRunTmaRestApiVerification checks both.
            TmaRestApiVerificationInstrumentUrl = baseUrl;
            var script = GetTmaRestApiVerificationScriptPath();
            if (!File.Exists(script))
            {
                TmaRestApiVerificationStatusMessage =
                    "Verification script was not found next to TRIOS (expected RestApiVerification\\Tma\\run_tma_rest_validation_report.py).";
            }
            else
            {
                TmaRestApiVerificationStatusMessage =
                    "Ready. “Configuration only” runs status, list queue, add/PATCH/delete, and validate without probe motion or experiment start. “Full verification” adds probe motion and control/start|stop. Save the HTML report when prompted.";
            }

            RefreshTmaRestApiVerificationCommandStates();
        }

        /// <summary>
        /// The script is expected under RestApiVerification\Tma in the application's base
        /// directory.
        /// </summary>
        private static string GetTmaRestApiVerificationScriptPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RestApiVerification", "Tma",
                "run_tma_rest_validation_report.py");
        }

        /// <summary>
        /// Evaluated each time the view queries CanExecute, so it checks the file system on every
        /// query.
        /// </summary>
        private bool CanRunTmaRestApiVerification(object _)
        {
            if (string.IsNullOrWhiteSpace(TmaRestApiVerificationInstrumentUrl))
                return false;
            return File.Exists(GetTmaRestApiVerificationScriptPath());
        }

        private bool CanOpenTmaRestApiVerificationReport(object _)
        {
            return !string.IsNullOrWhiteSpace(TmaRestApiVerificationLastReportPath)
                   && File.Exists(TmaRestApiVerificationLastReportPath);
        }

        private void OnOpenTmaRestApiVerificationReport(object _)
        {
            try
            {
                // Shell execute opens the report in the program associated with its file type. The
                // returned Process is disposed at once, without waiting for it. Any failure is
                // shown rather than thrown.
                Process.Start(new ProcessStartInfo(TmaRestApiVerificationLastReportPath) { UseShellExecute = true })?.Dispose();
            }
            catch (Exception exception)
            {
                TAMessageBox.Show("Could not open the report: " + exception.Message,
                    "REST API verification", System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void OnRunTmaRestApiVerification(object _)
        {
            RunTmaRestApiVerificationCore(false);
        }

        private void OnRunTmaRestApiVerificationConfigurationOnly(object _)
        {
            RunTmaRestApiVerificationCore(true);
        }

        /// <summary>
        /// Re-runs the availability checks first, so the decision uses current licensing and
        /// connection state rather than the result of an earlier refresh. If the run is not
        /// allowed, the status message explaining why is shown.
        /// </summary>
        private void RunTmaRestApiVerificationCore(bool configurationOnly)
        {
            RefreshTmaRestApiVerificationAvailability();
            if (!CanRunTmaRestApiVerification(null))
            {
                TAMessageBox.Show(TmaRestApiVerificationStatusMessage, "REST API verification", System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            var script = GetTmaRestApiVerificationScriptPath();
            using var dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.Filter = "HTML report (*.html)|*.html|All files (*.*)|*.*";
            // The default file name and dialog title depend on the mode, so reports from the two
            // modes are told apart when saved.
            dialog.FileName = configurationOnly
                ? "tma_rest_queue_validation_report.html"
                : "tma_rest_full_validation_report.html";
            dialog.Title = configurationOnly
                ? "Save TMA REST queue-only validation report"
                : "Save TMA REST full validation report";

            // Cancelling the save dialog ends the run before any process starts.
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            var reportPath = dialog.FileName;

            // Falls back to the application base directory if the script path has no directory
            // part.
            var scriptDirectory = Path.GetDirectoryName(script) ?? AppDomain.CurrentDomain.BaseDirectory;
            Process process = null;
            // Tries each candidate Python launch in the resolver's order. The first one that
            // yields a non-null process wins, and an exception from a candidate moves on to the
            // next. Every candidate gets the instrument base URL and the run mode in its
            // environment.
            foreach (var pythonStart in TriosBundledPython312Resolver.EnumerateRestApiVerificationPythonVisibleConsoleCandidates(
                script,
                reportPath,
                scriptDirectory))
            {
                pythonStart.EnvironmentVariables["TRIOS_TMA_BASE_URL"] = TmaRestApiVerificationInstrumentUrl;
                // The script reads "configuration" for the queue-only run and "full" for the run
                // that also moves the probe and starts and stops the experiment.
                pythonStart.EnvironmentVariables[TriosRestVerificationModeEnvironmentVariable] =
                    configurationOnly ? "configuration" : "full";
                try
                {
                    process = Process.Start(pythonStart);
                    if (process != null)
                        break;
                }
                catch
                {
                    process = null;
                }
            }

            // No candidate started, so the user is told how to make Python 3.12 available. The
            // last report path is left unchanged.
            if (process == null)
            {
                TAMessageBox.Show(
                    "Could not start the verification script (no Python launch succeeded). Install Python 3.12.x, ensure "
                    + "PATH includes python312.exe or the py launcher, or set environment variable TRIOS_PYTHON312_EXE "
                    + "to your python.exe before starting TRIOS.",
                    "REST API verification",
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // The runner waits up to ten minutes for the process. Its completion callback is
                // posted through Dispatcher.BeginInvoke and receives whether the run timed out and
                // the exit code.
                RestApiVerificationProcessRunner.StartWaitAndNotify(
                    process,
                    TimeSpan.FromMinutes(10),
                    "TMA",
                    action => Dispatcher.BeginInvoke(action),
                    (timedOut, exitCode) =>
                    {
                        try
                        {
                            if (timedOut)
                            {
                                TmaRestApiVerificationStatusMessage =
                                    "Verification timed out after 10 minutes.";
                                // The report path is recorded even after a timeout, so Open
                                // becomes available if the script wrote a report file.
                                TmaRestApiVerificationLastReportPath = reportPath;
                                TAMessageBox.Show(TmaRestApiVerificationStatusMessage, "REST API verification",
                                    System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                            else
                            {
                                TmaRestApiVerificationLastReportPath = reportPath;
                                // The status text is built from the exit code and the report path.
                                // The message box uses the information icon only for exit code 0
                                // and a warning icon otherwise.
                                TmaRestApiVerificationStatusMessage =
                                    RestApiVerificationExitCodes.FormatCompletionStatusMessage(exitCode, reportPath);
                                TAMessageBox.Show(TmaRestApiVerificationStatusMessage, "REST API verification",
                                    exitCode == 0
                                        ? System.Windows.Forms.MessageBoxIcon.Information
                                        : System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                        }
                        catch (Exception exception)
                        {
                            TmaRestApiVerificationStatusMessage =
                                "Error running verification: " + exception.Message;
                            TAMessageBox.Show(TmaRestApiVerificationStatusMessage, "REST API verification",
                                System.Windows.Forms.MessageBoxIcon.Error);
                        }
                        finally
                        {
                            // Runs in the finally block so the Open command re-evaluates its
                            // predicate whether or not the completion handling threw.
                            RefreshTmaRestApiVerificationCommandStates();
                        }
                    });
            }
            catch (Exception exception)
            {
                // Reached only when handing the process to the runner throws. The error is shown,
                // and the command states are refreshed so the buttons match the current state.
                TmaRestApiVerificationStatusMessage = "Error starting verification: " + exception.Message;
                TAMessageBox.Show(TmaRestApiVerificationStatusMessage, "REST API verification",
                    System.Windows.Forms.MessageBoxIcon.Error);
                RefreshTmaRestApiVerificationCommandStates();
            }
        }

        /// <summary>
        /// Makes the view query all three CanExecute predicates again. It is called after every
        /// availability change and after each run ends.
        /// </summary>
        private void RefreshTmaRestApiVerificationCommandStates()
        {
            _runTmaRestApiVerification.RaiseCanExecuteChanged();
            _runTmaRestApiVerificationConfigurationOnly.RaiseCanExecuteChanged();
            _openTmaRestApiVerificationReport.RaiseCanExecuteChanged();
        }
    }
}
