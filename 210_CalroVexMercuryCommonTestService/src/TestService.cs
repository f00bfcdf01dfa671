namespace CalroVex.MercuryCommonTestService.Model
{
    using MercuryCommonApplicationService;
    using MercuryCommonCalibrationService;
    using System.Collections.Generic;
    using MercuryCommonUnitsService;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using System.Collections.ObjectModel;
    using Common.PublicInterfaces;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using RequestCenter;
    using MercuryCommonSignalsService;
    using Prism.Events;
    using Common.Variables;
    using Common.MercuryDeviceSupport;
    using Common.PrismUtility;
    using System.Linq;
    using Common.PublicInterfaces.MercuryCommonNotificationService;

    /// Concrete base-class for all test service-type classes.
    public abstract partial class TestService : SelfService<ITestService>, ITestService, IRequestHandler
    {
        /// internal read-write access to tests
        private ObservableCollection<ITest> _tests;
        
        /// Exposed as a Read-Only collection to protect from updates.  Supports PropertyChanged
        private ReadOnlyObservableCollection<ITest> _readOnlyTests;

        /// Any/all tests that access units go through this class.  Passed up to every test.
        protected IUnitsService UnitsService;

        /// A currently available test id, incrementing with every new test.
        private uint _testId = 0;

        /// <summary>
        /// The injected notification service
        /// </summary>
        private INotificationService _notificationService;

        /// The injected instrument service being used.
        private IMercuryInstrument _instrumentService;

        /// Calibration service to keep track of required calibrations
        private ICalibrationService _calibrationService;

        /// The application service
        private IApplicationService _applicationService;

        /// Is this test service currently editing segments?
        private bool _isEditingSegments = false;

        /// Source of the _segments
        private ObservableCollection<ISegment> _segmentSource;

        /// List of temperature standards
        private List<MercuryTemperatureKCellStandard> _temperatureStandardList;

        /// List of standard CTEs
        private List<MercuryCTEStandard> _standardCTEList;

        /// List of standard humidity verifications
        private List<MercuryHumidityStandard> _standardHumidityVerificationList;

        // List of standard Heats
        private List<MercuryHeatCpStandard> _heatCpStandardList;

        /// Exposes current test
        private ITest _current;

        /// List of part which are available to each test
        private List<IThermalPan> _tray = new List<IThermalPan>();

        /// Version number for procedures
        private const int ProcedureSavingLoadingVersion = 6;
        
        /// Used for locking Tests updates
        protected object TestListLock = new object();

        /// Control debounced write back to device
        private bool _updateCurrent = true; // control debounced write back to device
        /// <summary>
        /// Guards reads and writes of _updateCurrent, which can be touched from more than one
        /// thread.
        /// </summary>
        private object _readLock = new object(); // lock for the _updateCurrent

        private bool _isEditingRunningSegments = false;
        private ITest _running;
        private Enums.FilterType _filterType;
        private ISignalsService _signalService;
        protected bool _disposing = false;

        #region Abstract Methods
        /// <summary>
        /// Abstract tray size - implemented by specific classes (Ex. STA/Tzero)
        /// </summary>
        public abstract int PanNumberMax { get; }

        /// <summary>
        /// Create a new test based on the specific instrument
        /// </summary>
        /// <param name="status">optional status - defaults to "Design"</param>
        /// <returns></returns>
        public abstract ITest CreateTest(MercuryTestStatus status = MercuryTestStatus.Design);
        #endregion

        #region Property Changed Notifications

        /// The message filter
        private FilterDelegate Filter { get; set; }
        #endregion

        /// <summary>
        /// Properties common to every test, keyed by name, with their descriptions
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, string>> TestProperties
        {
            get
            {
                // Builds a new dictionary on every get, so callers may modify the result without
                // affecting other callers or later reads; overrides can add instrument-specific
                // properties.
                return new Dictionary<string, Dictionary<string, string>>
                {
                    { "SampleName", new Dictionary<string, string> { { "description", "Sample Name" } } },
                    { "Operator", new Dictionary<string, string> { { "description", "Operator" } } },
                    { "Comments", new Dictionary<string, string> { { "description", "Comments" } } }
                };
            }
        }

        #region Constructor

        /// <summary>
        /// Contructor for TestService.  There are pieces and parts instantiated in each test but no call to the hardware is allowed at this time.
        /// </summary>
        protected TestService(IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService appService, INotificationService notificationService, ISignalsService signalService)
        {
            _tests = new ObservableCollection<ITest>();
            // The read-only wrapper tracks _tests directly, so every later add, remove or move on
            // _tests is seen through it and raises its change events without any re-wrapping.
            _readOnlyTests = new ReadOnlyObservableCollection<ITest>(_tests);
            var container = Container;           

            InstrumentService = instrumentService;
            var debug = InstrumentService;

            UnitsService = unitsService;
            var debug2 = UnitsService;

            // Chosen once at construction from the connection state: a connected instrument starts
            // the service on the scheduled queue, otherwise on the design queue.
            FilterType = InstrumentService.IsConnected ? Enums.FilterType.Scheduled : Enums.FilterType.Design;
            ApplicationService = appService;
            // ApplicationService is dereferenced here, so a null appService throws during
            // construction.
            ApplicationService.PropertyChanged += ApplicationServiceOnPropertyChanged;
            
            #region Creating Commands
            
            // Each command pairs an execute handler with a can-execute check; MoveCommand and
            // EditTrayConfigurationCommand have no check and are always executable.
            AppendCommand = new StrongDelegateCommand<object>(this.OnAppend, this.CanAppend);
            InsertCommand = new StrongDelegateCommand<object>(this.OnInsert, this.CanInsert);
            DeleteCommand = new StrongDelegateCommand<object>(this.OnDelete, this.CanDelete);
            MoveUpCommand = new StrongDelegateCommand<object>(this.OnMoveUp, this.CanMoveUp);
            MoveDownCommand = new StrongDelegateCommand<object>(this.OnMoveDown, this.CanMoveDown);
            MoveCommand = new StrongDelegateCommand<object>(this.OnMove);
            CopyCommand = new StrongDelegateCommand<object>(this.OnCopy, this.CanCopy);
            EditTrayConfigurationCommand = new StrongDelegateCommand<object>(OnEditTrayConfigurationCommand);
            #endregion
            
            #region Hook into Instrument-Level Property Changed Events
            
            // InstrumentService is used without a null check here and above, so a null
            // instrumentService fails construction before any handler is attached.
            InstrumentService.PropertyChanged += InstrumentServiceOnPropertyChanged;

            // Limits, GDM, Cortex and BlendingGdm are optional; a handler is attached only when
            // the object exists at construction, so one that appears later is not followed.
            if (InstrumentService.Limits != null)
            {
                InstrumentService.Limits.PropertyChanged += LimitsOnPropertyChanged;
            }

            // Subscribing during construction means the first GDM change after startup is already
            // observed.
            if (InstrumentService.GDM != null) // doing this here ensures the very first time, it's warmed up.
            {
                InstrumentService.GDM.PropertyChanged += GdmOnPropertyChanged;
            }
            
            if (InstrumentService.Cortex != null)
            {
                // Cortex raises both real-time signal status changes and ordinary property
                // changes, and each needs its own handler.
                InstrumentService.Cortex.RealTimeSignalStatusChanged += CortexOnRealTimeSignalStatusChanged;
                InstrumentService.Cortex.PropertyChanged += CortexOnPropertyChanged;
            }
            
            #endregion

            #region Saving as a Shared service as CreateTest Methods need it
            
            // Set before any test is created, because CreateTest implementations read the
            // notification and signal services from this service.
            NotificationService = notificationService;
            SignalService = signalService;
            #endregion

            #region My properties

            // Attached after the commands and instrument hooks exist, so TestsOnCollectionChanged
            // can rely on them; _tests is still empty here, so no change event has been missed.
            this._tests.CollectionChanged += this.TestsOnCollectionChanged;
            
            #endregion
            
            // Same reasoning as for the GDM subscription above; the blending GDM is optional and
            // hooked only if present.
            if (InstrumentService.BlendingGdm != null) // doing this here ensures the very first time, it's warmed up.
            {
                InstrumentService.BlendingGdm.PropertyChanged += BlendingGdmOnPropertyChanged;
            }
            
            // listen on the request center
            RequestCenter.Manager.RegisterHandler(this);
        }
        #endregion
    }
}
