/*
 * Builds and exposes the core state of an AR-family rheometer instance. The constructor picks
 * offline or online mode from the IP text. A parsable address creates the comms objects and
 * connects. An empty string gives an offline instance, and any other unparsable text throws.
 * Controllers, option objects and the oscillatory map handler are created lazily on first read and
 * then cached in their fields. Most capability queries ask the variant created from the instrument
 * type and return false when there is no variant. The geometry properties forward to the current
 * geometry and return NaN when it is missing, and the slot-number setter checks a new value
 * against scalar limits before saving the settings.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.CmdProxy;
using CalroVex.CommonComponents.InstrumentAR.Communications;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.VideoCapture;
using RequestCenter;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.Common.ResultsHandler;
using CalroVex.General;
using CalroVex.AppCommonContainerUI;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// This class represents the base D/HR/HAscend Instrument class
    /// </summary>
    public partial class ArInstrument : ArInstrumentBase, IInstrumentAr, IInstrumentPointData, ICmdConsumer, IToolWindowProvider, IArInstrumentGeometry,
        IInstrumentGeometry, IInstrumentDataSupport, IInstrumentProcedureScalars, IInstrumentScalars, IInstrumentProcedureAr,
        IInstrumentProcedure, IInstrumentProcedureCheck, IOnlineKeysProvider, IRealTimeProviderExtended, IRealTimeProvider, IArImageProvider, IImageProviderExtended, ICalibrationProvider,
        IInstrumentInitialization, IRheologyInstrumentActivity, IInstrumentRunExtended, IInstrumentDocumentSupport, IInstrumentGap, IDisposable, IInstrumentXmlExport, IArOptions,
        IInstrumentProcedureLimitsSupport, IArInstrumentControllers, IDeviceChangeHandler, IInstrumentAutomation, IArInstrumentSettings, INavigationProvider, ITransactionable,
        IArInstrumentAccessories, IInstrumentDataImportSupport, IInstrumentArRun, IFileTokens, IHasProcedureFactory, IInstrControlProxy, IInstrumentLocation, IRequestHandler,
        IUIHandlerProvider, ISupportEndOfResultFileAction, IXAMLFormLoader, ISupportUnitPrefOverrides, IHasAutoPilotEnvironmentSettings, IOverriddenApplicationPropertyProvider,
        IRheoGuideGeneralSettingsProvider
    {
        #region C,T,R

        /// <summary>
        /// Shared with code that waits on it; once Set, it stays signalled until someone calls
        /// Reset, because it is a manual-reset event.
        /// </summary>
        readonly ManualResetEvent _userAbortEvent = new ManualResetEvent(false);
        /// <summary>
        /// Signals overriding user input event to abort waiting without error message.
        /// </summary>
        readonly ManualResetEvent _userOverrideEvent = new ManualResetEvent(false);
        private const ExperimentImageFileFormat DefaultImageFileFormat = ExperimentImageFileFormat.JPeg;
        private const ExperimentImageStoreFormat DefaultImageFormat = ExperimentImageStoreFormat.Color24Bit;
        private const string ArCameraKey = "ARCamera";
        private const string ImageFileFormatKey = "ARImageFileFormat";
        private const string ImageFormatKey = "ARImageFormat";
        public const int ScratchDateTimeLength = 14;
        /// <summary>
        /// Initializing scalar object
        /// </summary>
        readonly ScalarPool _scalars = new ScalarPool();

        private object _key = new object();
        private const string KeyLockCommand = "KEYLOCK";
        private const string KeyUnlockCommand = "KEYUNLOCK";

        private readonly ArCommsBackground _backgroundComms;
        private readonly ArLimits _limits;
        private readonly TransactedEventsManager _events;

        /// <summary>
        /// Static, so the value is shared by every ArInstrument in the process rather than held per
        /// instance.
        /// </summary>
        private static bool _variablesInitialized;
        private ArProcedureFactory _procedureFactory;
        private ArInstrumentSettings _instrumentSettings;
        private bool _ignoreInstrumentSettingsChanged;
        private OscillatoryMapHandler _oscillatoryMapHandler;
        private readonly ArProcedureScalarHandler _procedureScalarHandler;
        /// <summary>
        /// Starts as false here and is also set to false through IncludeAllSteps near the end of
        /// the constructor.
        /// </summary>
        private bool _includeAllSteps = false;

        private ArGeometryManager _geometryManager;

        private IPAddress _ipAddress;

        private InstrumentDocumentManager _documentManager;
        private ArTemperatureControl _temperatureControl;
        private ArMotorControl _motorControl;
        private ArGapControl _gapControl;
        private ArInstrumentOptions _instrumentOptions;
        private ArRealTimeParameters _realTimeParameters;
        private ArRequiredControl _requiredControl;
        private ManualOscillationHandler _manualOscillationHandler;

        private ArVariant _variant;
        private bool _busyFlag;

        /// <summary>
        /// Volatile so that a run state written on one thread is seen at once by readers on other
        /// threads without a lock.
        /// </summary>
        private volatile RunState _runState;

        /// <summary>
        /// Both status pools are created only on the online branch of the constructor, so they stay
        /// null for an offline instance.
        /// </summary>
        protected ScalarPool _controlScalars;
        protected ScalarPool _experimentStatusScalars;

        private FirmwareVersionState _firmwareVersionState;
        private ConfigurationState _configurationState;

        readonly IPreferences _preferences;

        private IProcedure _procedureBeingRun;
        private RheologyGeometry _geometryBeingRun;
        private IAppDoc _runningDocument;
        private ArInstrumentRun _testRunner;

        private ExperimentOptions _experimentOptions;
        private ArPointDataDefinitions _pointDataDefinition;

        private RotationalMappingStateHandler _rotationalMappingStateHandler;
        private AxialMappingStateHandler _axialMappingStateHandler;

        #endregion C,T,R
        #region ISettings

        /// <summary>
        /// Currently executing instrument step
        /// </summary>
        private Dictionary<ProcedureType, IProcedure> _lastExecutedSteps = new Dictionary<ProcedureType, IProcedure>();

        #endregion ISettings

        #region IInstrumentDataSupport

        /// <summary>
        /// Created only when the instrument is online, so code that reaches accessories offline
        /// must cope with a null value.
        /// </summary>
        protected ArAccessories _accessories;
        private ITransactionManager _transactionManager;
        private ScalarDefaults _scalarDefaults;
        private readonly ImageFileManager _imageFileManager;

        private ArRunProxy _runProxy;

        private ArStatProxy _statProxy;

        private IRheoCalibrationProxy _calibrationProxy;

        private bool _isInRheoGuideMode = false;
        private RealTimeTemperatureDisplay _realTimeTemperature;
        private List<ConverterOverride> _unitsPrefOverride = null;

        #endregion IInstrumentDataSupport
        #region IInstrumentProcedureCheck

        private IGeometryFactory _geometryFactory;
        private string _hrRestRheologyStressMode = "controlledStrain";
        /// <summary>
        /// Ordinal comparison, so error ids match only when they are exactly equal, with case
        /// counting.
        /// </summary>
        private readonly HashSet<string> _hrRestDismissedErrorIds = new HashSet<string>(StringComparer.Ordinal);
        /// <summary>
        /// Uses the same ordinal, case-sensitive key rule as the dismissed-id set, so an id is
        /// treated the same way in both collections.
        /// </summary>
        private readonly Dictionary<string, DateTime> _hrRestDerivedErrorFirstSeen = new Dictionary<string, DateTime>(StringComparer.Ordinal);
        private readonly List<HrRestCapturedError> _hrRestCapturedErrors = new List<HrRestCapturedError>();
        private readonly object _hrRestErrorLock = new object();
        private bool _hrRestSlotMotionPending;
        private int _hrRestSlotMotionTarget;
        private CalibrationBase _hrRestActiveCalibration;
        private string _hrRestActiveCalibrationName;
        private const int HrRestMaxCapturedErrors = 50;
        private HrRestRotationMotionKind _hrRestRotationMotionKind;
        private bool _hrRestRotationMotionSawActivity;
        private DateTime _hrRestRotationMotionArmedUtc;
        private double _hrRestRotationVelocityTarget;
        private const string HrRestVerificationGeometryNamePrefix = "HR REST verify";

        #region Mapping

        /// <summary>
        /// Both lazies are built at the end of the constructor, so their first Value read happens
        /// after the instance is fully set up.
        /// </summary>
        private readonly Lazy<ScalarPool> _rotationalMappingCalibrationScalarPool;
        private readonly Lazy<RotationalMappingHandler> _sharedRotationalMappingHandler;

        #endregion //Mapping
        #region Calibration Checks

        /// <summary>
        /// The four calibration-check flags are volatile for the same reason as the run state:
        /// writers and readers may be on different threads.
        /// </summary>
        private volatile bool _geometryChangedFlag;

        private volatile bool _inertiaCalibratedFlag;

        private volatile bool _rotationalCalibratedFlag;

        private volatile bool _frictionCalibratedFlag;

        #endregion Calibration Checks

        #endregion IInstrumentProcedureCheck
        #region IInstrumentDocumentSupport

        private IResultsFile _results;

        #endregion IInstrumentDocumentSupport
        #region IInstrumentScalars

        #endregion IInstrumentScalars
        #region IDisposable

        private bool _alreadyDisposed;

        /// <summary>
        /// Gets whether or not this instance has already been disposed.
        /// Resolves FXCop Rule CA1065
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _alreadyDisposed;
            }
        }

        #endregion
        #region IInstrumentInitialization

        /// <summary>
        /// Static, so all instances share one collection of settings.
        /// </summary>
        private static IReadOnlyCollection<AutoPilotEnvironmentSetting> _autoPilotSettings;

        #endregion IInstrumentInitialization
        #region Constructor/Destructor

        /// <summary>
        /// Ar Instrument constructor
        /// </summary>
        /// <param name="instrumentType">Actual instrument type</param>
        /// <param name="ipAddressText">Address of instrument on network</param>
        /// <param name="prefs">Preferences where we need to know the current instrument model.</param>
        /// <param name="handler">User interactions layer or interface to UI.</param>
        public ArInstrument(InstrumentType instrumentType, string ipAddressText, IPreferences prefs, IInstrumentArUserInterface handler)

        {
            // Both the address text and the UI handler are checked before any state is built; the
            // address may still be empty, which selects offline mode below.
            CheckParameter.ForNull(ipAddressText, null);
            CheckParameter.ForNull(handler, null);
            ArDefinitions.Instance.EnsureLoaded();

            UserInterfaceHandler = handler;

            // The variant must exist before scalar defaults, limits and any Supports query run,
            // because those members read it and fall back to false or 0 while it is null.
            CreateVariant(instrumentType);
            LoadScalarDefaults();

            // Limits are created and loaded before preferences are stored, and gap limits are
            // stored only after LoadLimits has run.
            _limits = new ArLimits(this);
            LoadLimits();
            _limits.StoreGapLimits();

            _preferences = prefs;

            _procedureScalarHandler = new ArProcedureScalarHandler(this);
            _instrumentSettings = new ArInstrumentSettings(this);
            DoUnlockKeyboardAtEndOfRun = true;

            // Do any preferences updates before we hook any events... to save time..
            UpgradeUserSettings();

            // Built after UpgradeUserSettings so the upgrade runs before any event wiring exists.
            _events = new TransactedEventsManager(this);

            if (IPAddress.TryParse(ipAddressText, out _ipAddress))
            {
                _documentManager = new InstrumentDocumentManager(this);
                _controlScalars = new ScalarPool();
                _experimentStatusScalars = new ScalarPool();

                CreateExperimentOptions();

                CreateRequiredControl();

                TransactionManager = new TransactionManager();
                Comms = new ArComms(this, InstrumentPath);
                _backgroundComms = new ArCommsBackground(Comms, this);
                // The error handler is attached before Connect, so background errors raised during
                // connection are not lost.
                _backgroundComms.ErrorOccurred += BackgroundCommsErrorOccurred;

                // Connects with the LiveTestTcp connection type; whether it succeeds is read later
                // through IsConnected and IsOnline.
                Comms.Connect(_ipAddress, ConnectionTypes.LiveTestTcp);
            }
            else
            {
                // Empty text selects offline mode and only gets a transaction manager, while text
                // that is not empty but cannot be parsed, such as "abc", throws
                // BadInstrumentIPException.
                if (!string.IsNullOrEmpty(ipAddressText))
                    throw new BadInstrumentIPException(ExceptionResources.ArInstrument_ArInstrument_Incorrect_IP_format);

                // The offline branch never assigns the background comms field, so it stays null
                // for the life of an offline instance.
                TransactionManager = new TransactionManager();
            }

            // Settings are loaded and their change event hooked only for an online instrument that
            // reports a serial number; the limits are then connected to the instrument.
            if (!string.IsNullOrEmpty(SerialNumber) && IsOnline && _instrumentSettings != null)
            {
                LoadInstrumentSettings();

                _instrumentSettings.ScalarsChanged += InstrumentSettingsScalarsChanged;
                _limits.ConnectToInstrument();
            }

            // Update the Ar variables now. This should be the only place where this gets initialized.
            // Only do it if we aren't connected to an instrument.
            if (Comms == null || !Comms.IsConnected)
            {
                // Runs when there is no comms object or it failed to connect, so offline instances
                // and failed connections both fill the variables from local data.
                UpdateArVariables(false);
            }

            // The global variables manager now holds a reference to this instance through the
            // event until the handler is removed.
            VariablesManager.Instance.Events.OnChanged += VariablesChanged;
            // The run state starts as Stopped (the state a run and the commands wait for) only
            // online; offline it stays NotReady, so runs cannot start without an instrument.
            _runState = IsOnline ? RunState.Stopped : RunState.NotReady;

            // The image file manager gets the online flag fixed at construction time, so it does
            // not follow later connection changes.
            _imageFileManager = new ImageFileManager(IsOnline);

            if (IsOnline)
            {
                // The handlers are attached before StartRefresh, so change events raised by the
                // first refresh reach this instance.
                _accessories = new ArAccessories(this);
                _accessories.DeviceChanged += AccessoriesDeviceChanged;
                _accessories.DeviceValuesChanged += AccessoriesDeviceValuesChanged;
                _accessories.StartRefresh();
            }

            // Status scalars are initialized before the run, stat and calibration proxies are
            // created, so those proxies find the scalars already in place.
            InitializeStatusScalars();

            _runProxy = new ArRunProxy(this);
            _statProxy = new ArStatProxy(this);
            _calibrationProxy = new ArCalibrationProxy(this);

            // Registers this instance with the shared request center as a request handler, so
            // requests can reach it from this point on.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);

            UIHandler = new AppInstrumentUI();
            IncludeAllSteps = false;

            // No factory is given, so Value builds the pool with ScalarPool's parameterless
            // constructor. PublicationOnly lets racing threads each build an instance, and the
            // first one to finish is kept.
            _rotationalMappingCalibrationScalarPool = new Lazy<ScalarPool>(LazyThreadSafetyMode.PublicationOnly);
            // The handler receives this instance. Under PublicationOnly, extra handlers built by
            // racing threads are dropped, so the factory should not cause side effects that
            // matter.
            _sharedRotationalMappingHandler = new Lazy<RotationalMappingHandler>(() => new RotationalMappingHandler(this),
                LazyThreadSafetyMode.PublicationOnly);
        }

        #endregion Constructor/Destructor
        #region IArInstrument

        /// <summary>
        /// Handler for all User Interface interactions needed for control, errors and analysis
        /// </summary>
        public IInstrumentArUserInterface UserInterfaceHandler
        {
            get; private set;
        }

        public ArInstrumentOptions InstrumentOptionsInternal
        {
            get
            {
                // Created on first read and then reused, so every caller gets the same options
                // object.
                if (_instrumentOptions == null)
                    _instrumentOptions = new ArInstrumentOptions(this);
                return _instrumentOptions;
            }
        }

        public IArInstrumentOptions InstrumentOptions
        {
            get
            {
                return InstrumentOptionsInternal;
            }
        }

        public bool Is21Cfr
        {
            // we no longer have any 21 cfr part 11 instrument!
            get { return false; }
        }

        #endregion IInstrumentControl

        #region IInstrumentControllers

        /// <summary>
        /// Gets the temperature controller.
        /// </summary>
        public IArTemperatureControl TemperatureControl
        {
            get
            {
                return TemperatureControlInternal;
            }
        }

        public IArTemperatureControlBackground TemperatureControlBackground
        {
            get
            {
                return TemperatureControlInternal;
            }
        }

        internal ArTemperatureControl TemperatureControlInternal
        {
            get
            {
                // Created on first read. DoDisableOptionalBackgroundRefresh is checked only at
                // that moment, so changing the flag later does not affect a controller that
                // already exists.
                if (_temperatureControl == null)
                {
                    _temperatureControl = new ArTemperatureControl(this);
                    if (DoDisableOptionalBackgroundRefresh)
                        _temperatureControl.DisableOptionalBackgroundRefresh();
                }

                return _temperatureControl;
            }
        }

        /// <summary>
        /// Gets the gap controller.
        /// </summary>
        public IArGapControl GapControl
        {
            get
            {
                return GapControlInternal;
            }
        }

        public IArGapControlBackground GapControlBackground
        {
            get
            {
                return GapControlInternal;
            }
        }

        internal ArGapControl GapControlInternal
        {
            get
            {
                // Same lazy rule as the temperature controller: the background-refresh flag is
                // read only when the gap controller is first created.
                if (_gapControl == null)
                {
                    _gapControl = new ArGapControl(this);
                    if (DoDisableOptionalBackgroundRefresh)
                        _gapControl.DisableOptionalBackgroundRefresh();
                }

                return _gapControl;
            }
        }

        /// <summary>
        /// Gets the motor controller.
        /// </summary>
        public IArMotorControl MotorControl
        {
            get
            {
                return MotorControlInternal;
            }
        }

        public IArMotorControlBackground MotorControlBackground
        {
            get
            {
                return MotorControlInternal;
            }
        }

        internal ArMotorControl MotorControlInternal
        {
            get
            {
                // Same lazy rule again: the motor controller reads the background-refresh flag
                // only on first creation.
                if (_motorControl == null)
                {
                    _motorControl = new ArMotorControl(this);
                    if (DoDisableOptionalBackgroundRefresh)
                        _motorControl.DisableOptionalBackgroundRefresh();
                }

                return _motorControl;
            }
        }

        /// <summary>
        /// Gets the manual oscillation handler.
        /// </summary>
        public IArManualOscillationHandler ManualOscillationHandler
        {
            get
            {
                // This property and ManualOscillationHandlerInternal share one field, so whichever
                // is read first creates the handler that both return.
                return _manualOscillationHandler ?? (_manualOscillationHandler = new ManualOscillationHandler(this));
            }
        }

        public ManualOscillationHandler ManualOscillationHandlerInternal
        {
            get
            {
                return _manualOscillationHandler ?? (_manualOscillationHandler = new ManualOscillationHandler(this));
            }
        }

        /// <summary>
        /// Gets the required controller.
        /// </summary>
        public IArRequiredControl RequiredControl
        {
            get
            {
                return RequiredControlInternal;
            }
        }

        public ArRequiredControl RequiredControlInternal
        {
            get
            {
                // Every read calls CreateRequiredControl first, and the returned field depends
                // entirely on what that call has set up.
                CreateRequiredControl();

                return _requiredControl;
            }
        }

        #endregion IInstrumentControllers

        #region IInstrumentDataSupport

        /// <summary>
        /// Gets the user abort event.
        /// </summary>
        public ManualResetEvent UserAbortEvent
        {
            get
            {
                return _userAbortEvent;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the instrument
        /// has been overridden by the user.
        /// </summary>
        public bool UserOverridden
        {
            get
            {
                // A zero timeout makes WaitOne a non-blocking poll: it returns true only while the
                // override event is signalled.
                return _userOverrideEvent.WaitOne(0, false);
            }
            set
            {
                // Setting true logs the time and signals the event, which wakes any waiters.
                // Setting false resets it, so the override stays active until it is cleared
                // explicitly.
                if (value)
                {
                    System.Diagnostics.Trace.WriteLine("User override " + DateTime.Now.ToShortTimeString());
                    _userOverrideEvent.Set();
                }
                else
                {
                    _userOverrideEvent.Reset();
                }
            }
        }

        /// <summary>
        /// Gets the user override event.
        /// </summary>
        public ManualResetEvent UserOverrideEvent
        {
            get
            {
                return _userOverrideEvent;
            }
        }

        public bool SupportsLock
        {
            get
            {
                // Like the other variant-based Supports properties, this returns false until a
                // variant exists.
                return _variant != null && _variant.Supports(InstrumentCapability.Lock);
            }
        }

        public bool SupportsSolidSampleBreakProtection
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.SolidSampleBreakProtection);
            }
        }

        public bool SupportsOscillatoryMapping
        {
            get
            {
                // False when there is no map handler, because the null-conditional gives null,
                // which is not equal to true; it is also false for a pressure cell even when the
                // handler supports mapping.
                return OscillatoryMapHandlerInternal?.SupportsOscillatoryMapping == true && !IsPressureCell;
            }
        }

        public bool SupportsContinuousOscillation
        {
            get
            {
                return Supports(InstrumentCapability.ContinuousOscillation);
            }
        }

        public bool SupportsCamera
        {
            get { return _variant != null && _variant.Supports(InstrumentCapability.Camera); }
        }

        public bool SupportsOvenCamera
        {
            get { return _variant != null && _variant.Supports(InstrumentCapability.OvenCamera); }
        }

        public bool CheckIfCameraIsConnected() 
        {
            // Offline, the answer comes from the capability alone and no device enumeration runs.
            // This also keeps the accessories field, which is null offline, from being touched.
            if (!IsOnline)
                return Supports(InstrumentCapability.Camera);
            // The ArrayList created here is replaced by the out argument of the enumeration call.
            var ListOfCameras = new ArrayList();
            DsDev.GetDevicesOfCat(FilterCategory.VideoInputDevice, out ListOfCameras);
            // A camera is reported when the variant supports one and at least one video input
            // device was listed.
            if (Supports(InstrumentCapability.Camera) && ListOfCameras != null && ListOfCameras.Count > 0)
                return true;
            // Otherwise it falls back to the selected microscope accessory; a missing accessory
            // gives null, and null compared with true gives false.
            return Accessories.GetSelectedAccessory(ArAccessoryType.Microscope)?.DeviceAvailable == true;
        }

        public bool SupportsInstrumentStartButton
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.InstrumentStartButton);
            }
        }

        public bool SupportsAsphaltFillDrain
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.AsphaltFillDrain);
            }
        }

        public bool SupportsCreepBraking
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.CreepBraking);
            }
        }

        public bool SupportsMultiwave
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.Multiwave);
            }
        }

        public bool SupportsBearingMode
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.BearingMode);
            }
        }

        public bool SupportsDirectFirmwareUpdate
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.DirectFirmwareUpdate);
            }
        }

        public bool SupportsCascadingRepeatedCreep
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.CascadingRepeatedCreep);
            }
        }

        public bool SupportsFastOscillation
        {
            get
            {
                return Supports(InstrumentCapability.FastOscillation);
            }
        }

        /// <summary>
        /// Supports upper temperature system - needed for trios controls.
        /// </summary>
        public bool SupportsUpperTemperatureSystem
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.UpperTemperatureSystem);
            }
        }

        public bool SupportsGapZeroSettingMode
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.GapZeroSettingMode);
            }
        }

        public bool SupportsLaser
        {
            get { return _variant != null && _variant.Supports(InstrumentCapability.Laser); }
        }

        public bool SupportsDmaBending
        {
            get
            {
                if (_variant != null)
                    return _variant.Supports(InstrumentCapability.Bending);
                return false;
            }
        }

        public bool DmaBendingEnabled
        {
            get
            {
                // Every branch requires bending in the variant; the instrument type then decides
                // which extra option check applies.
                bool isBendingInVariant = _variant != null && _variant.Supports(InstrumentCapability.Bending);

                switch (InstrumentType)
                {
                    case InstrumentType.HR1Classic:
                    case InstrumentType.HR2Classic:
                        // HR1Classic and HR2Classic: offline the variant flag is enough; online,
                        // CanRunOption must also pass.
                        return isBendingInVariant && (!IsOnline || CanRunOption(32768));
                    case InstrumentType.HR3Classic:
                        // HR3Classic depends only on the variant, with no option check.
                        return isBendingInVariant;
                    default:
                        // Every other type also needs IsOptionEnabled for the same option value,
                        // whether or not it is online.
                        return isBendingInVariant &&
                            IsOptionEnabled(32768);
                }
            }
        }

        public bool SupportPowderRheology
        {
            get
            {
                // True only for the three Classic types; every other type, including HRXTREME,
                // gets false.
                switch (InstrumentType)
                {
                    case InstrumentType.HR1Classic:
                    case InstrumentType.HR2Classic:
                    case InstrumentType.HR3Classic:
                        return true;
                    default:
                        return false;
                }
            }

        }

        public bool ContinuousOscillationEnabled
        {
            get
            {
                return Supports(InstrumentCapability.ContinuousOscillation);
            }
        }

        public bool SupportExtensional
        {
            get
            {
                return _variant != null && _variant.Supports(InstrumentCapability.Extensional);
            }
        }

        public bool AxialTestEnabled
        {
            get
            {
                // Any type other than HR1Classic is always enabled, and so is an offline
                // HR1Classic. An online HR1Classic depends on CanRunOption, so it is enabled only
                // if that option can run.
                return (InstrumentType != InstrumentType.HR1Classic || !IsOnline) || CanRunOption(8388608);
            }
        }

        #endregion IInstrumentDataSupport
        #region IInstrumentXmlExport

        #endregion IInstrumentXmlExport
        #region IInstrumentProcedureScalars

        public bool RheoGuideCompatible
        {
            // The && binds before the ||. HRXTREME is always compatible; any other type needs both
            // the Classic tier and the user setting. For example, an HR2Classic with RheoGuide
            // disabled gives false.
            get { return InstrumentType == InstrumentType.HRXTREME || RheoGuideTier == RheoGuideTier.Classic && RheoGuideEnabled; }
        }

        public bool RheoGuideEnabled
        {
            get
            {
                // Reads a user setting with default false, so a user who never set it gets false.
                // The result is cast to bool.
                return (bool)MainApp.App.Prefs.GetUserSetting("DcrSettingsKey", "HRx0RheoGuideEnabledKey", false);
            }
            set
            {
                // Writes to the same user-setting section and key that the getter reads, so the
                // change is stored per user rather than per instrument.
                MainApp.App.Prefs.SetUserSetting("DcrSettingsKey", "HRx0RheoGuideEnabledKey", value);
            }
        }

        public RheoGuideTier RheoGuideTier
        {
            get
            {
                // Maps the three Classic types to Classic and HRXTREME to XTREME; every other type
                // falls through to Generic.
                switch (InstrumentType)
                {
                    case InstrumentType.HR1Classic:
                    case InstrumentType.HR2Classic:
                    case InstrumentType.HR3Classic:
                        return RheoGuideTier.Classic;
                    case InstrumentType.HRXTREME:
                        return RheoGuideTier.XTREME;
                    default:
                        return RheoGuideTier.Generic;
                }
            }
        }

        public bool CanClampSpindle
        {
            get { return _variant != null && _variant.Supports(InstrumentCapability.CanClampSpindle); }
        }

        public bool HasNormalForceTransducer
        {
            get { return _variant != null && _variant.Supports(InstrumentCapability.HasNormalForceTransducer); }
        }


        #endregion IInstrumentProcedureScalars
        #region IInstrumentProcedureCheck

        #region Geometry Warning Checks

        /// <summary>
        /// Gets the geometry changed flag
        /// </summary>
        public bool GeometryChangedFlag
        {
            // The four calibration-check flags have private setters; code outside the class
            // changes them only through the matching Set methods below.
            get => _geometryChangedFlag;
            private set => _geometryChangedFlag = value;
        }

        /// <summary>
        /// Gets the inertia performed flag
        /// </summary>
        public bool GeometryInertiaCalibrationPerformedFlag
        {
            get => _inertiaCalibratedFlag;
            private set => _inertiaCalibratedFlag = value;
        }

        /// <summary>
        /// Gets the rotational calibration flag
        /// </summary>
        public bool GeometryRotationalMappingCalibrationPerformedFlag
        {
            get => _rotationalCalibratedFlag;
            private set => _rotationalCalibratedFlag = value;
        }

        /// <summary>
        /// Gets the friction calibration flag
        /// </summary>
        public bool GeometryFrictionCalibrationPerformedFlag
        {
            get => _frictionCalibratedFlag;
            private set => _frictionCalibratedFlag = value;
        }

        /// <summary>
        /// Set the geometry changed flag
        /// </summary>
        public void SetGeometryChangedFlag(bool newValue)
        {
            // Goes through the property, so the write lands in the volatile field and other
            // threads see it at once.
            GeometryChangedFlag = newValue;
        }

        /// <summary>
        /// Set the geometry changed flag
        /// </summary>
        public void SetGeometryInertiaCalibrationPerformedFlag(bool newValue)
        {
            GeometryInertiaCalibrationPerformedFlag = newValue;
        }

        /// <summary>
        /// Set the geometry changed flag
        /// </summary>
        public void SetGeometryRotationalMappingCalibrationPerformedFlag(bool newValue)
        {
            GeometryRotationalMappingCalibrationPerformedFlag = newValue;
        }

        /// <summary>
        /// Set the geometry changed flag
        /// </summary>
        public void SetGeometryFrictionCalibrationPerformedFlag(bool newValue)
        {
            GeometryFrictionCalibrationPerformedFlag = newValue;
        }

        #endregion

        #endregion IInstrumentProcedureCheck
        #region IInstrumentGeometry

        /// <summary>
        /// Get the current geometries gap
        /// </summary>
        public double GeometryGap
        {
            get
            {
                // Returns NaN instead of a number when no geometry is selected, so callers must
                // test with double.IsNaN, because NaN never equals itself.
                if (CurrentGeometry != null)
                    return CurrentGeometry.Gap;

                return double.NaN;
            }
        }

        /// <summary>
        /// Get the current geometries Trim Gap (if available)
        /// </summary>
        public double TrimGap
        {
            get
            {
                // NaN both when there is no geometry and when the current geometry does not
                // implement IRequiresTrimGap.
                if (CurrentGeometry is IRequiresTrimGap geo)
                    return geo.TrimGap;

                return double.NaN;
            }
        }

        /// <summary>
        /// Get the current geometries explicit gap, if it supports it
        /// </summary>
        public double BackoffDistance
        {
            get
            {
                if (CurrentGeometry != null)
                    return CurrentGeometry.BackoffDistance;

                return double.NaN;
            }
        }

        /// <summary>
        /// Get the current geometries Normal force factor
        /// </summary>
        public double NormalForceFactor
        {
            get
            {
                if (CurrentGeometry != null)
                    return CurrentGeometry.NormalForceFactor;

                return double.NaN;
            }
        }

        #endregion IInstrumentGeometry
        #region IInstrumentRun

        #endregion IInstrumentRun
        #region IArInstrumentGeometry

        /// <summary>
        /// Maximum allowed displacement for our AR instruments.
        /// </summary>
        public double WaveformDisplacementFactor
        {
            // Returns 0 when there is no variant, so callers cannot tell a missing variant from a
            // real factor of zero.
            get { return _variant != null ? _variant.WaveformDisplacementFactor : 0; }
        }

        public OscillatoryMapHandler OscillatoryMapHandlerInternal
        {
            get
            {
                // The handler is built once from the variant and cached. While the variant is null
                // this returns null and tries again on the next read.
                if (_oscillatoryMapHandler != null)
                    return _oscillatoryMapHandler;
                if (_variant != null)
                    _oscillatoryMapHandler = _variant.CreateOscillatoryMapHandler(this);

                return _oscillatoryMapHandler;
            }
        }

        /// <summary>
        /// Gets the oscillatory map handler.
        /// </summary>
        public IArOscillatoryMapHandler OscillatoryMapHandler
        {
            get { return OscillatoryMapHandlerInternal; }
        }

        #endregion IArInstrumentGeometry
        #region IArInstrumentControllers

        #endregion IArInstrumentControllers
        #region IArImageProvider

        #endregion IArImageProvider
        #region IImageProviderExtended

        #endregion IImageProviderExtended
        #region IRealTimeProviderExtended

        #endregion IRealTimeProviderExtended
        #region IDeviceChangeHandler

        #endregion IDeviceChangeHandler
        #region IInstrumentAutomation

        #endregion IInstrumentAutomation
        #region IArOptions

        public IPreferences Preferences { get { return _preferences; } }

        #endregion IArOptions
        #region IArInstrumentSettings

        /// <summary>
        /// Gets the default oscillatory map slot number.
        /// </summary>
        public int DefaultOscillatoryMapSlotNumber
        {
            // Like the displacement factor, this falls back to 0 when there is no variant.
            get { return _variant != null ? _variant.DefaultOscillatoryMapSlotNumber : 0; }
        }

        /// <summary>
        /// Gets or sets the oscillatory map slot number.
        /// </summary>
        public int OscillatoryMapSlotNumber
        {
            get
            {
                // Returns 0 when the settings object does not exist.
                if (_instrumentSettings != null)
                    return _instrumentSettings.OscillatoryMapSlotNumber;
                return 0;
            }
            set
            {
                // An unchanged value or missing settings does nothing, so no limit lookup or save
                // happens.
                if (_instrumentSettings != null && _instrumentSettings.OscillatoryMapSlotNumber != value)
                {
                    ScalarDefinition _scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(ARScalarIds.OscMapSlotNumber);
                    // The allowed range comes from the slot-number scalar definition's range id,
                    // using its low and high error limits.
                    Limits.GetLimit(_scalarDefinition.RangeId, LimitCheck.LoError, out double minSlotNum);
                    Limits.GetLimit(_scalarDefinition.RangeId, LimitCheck.HiError, out double maxSlotNum);
                    // Both limits are truncated to int. An out-of-range value is ignored without
                    // any error, so if the limits are 1 and 10, setting 11 keeps the old slot.
                    if (value >= (int)minSlotNum && value <= (int)maxSlotNum)
                    {
                        _instrumentSettings.OscillatoryMapSlotNumber = value;
                        // Only an accepted, changed value triggers SaveInstrumentSettings, so each
                        // successful change is written at once.
                        SaveInstrumentSettings();
                    }
                }
            }
        }
        #endregion IArInstrumentSettings
    }
}
