using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Prism.Mvvm;
using System.Windows.Input;
using CalroVex.Common.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Statuses;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.InstrumentMercuryTmaRH.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalCommon;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViewModels.ViewModels
{
    /// <summary>
    /// View model for the general control panel. The instrument event handlers below run their work
    /// on thread-pool tasks, so property notifications can arrive off the UI thread. Command
    /// availability is therefore re-evaluated through the Dispatcher in AssertCanExecuteChanges.
    /// </summary>
    internal class GeneralViewModel : ViewModel<IMercuryInstrument>, IGeneralViewModel
    {
        /// <summary>
        /// This is state of Fan
        /// It is necessary to see if fan is off or on in order to show Mouse Over correctly
        /// </summary>
        private MercurySolenoidState _lastState;

        /// <summary>
        /// Stores the last procedure run status
        /// </summary>
        private MercuryProcedureRunStatus? _procedureStatus;

        /// <summary>
        /// THe Notification Service
        /// </summary>
        private readonly INotificationService _notificationService;

        /// <summary>
        /// The Application Service
        /// </summary>
        private IApplicationService _applicationService;

        /// <summary>
        /// The FEP
        /// </summary>
        private readonly TMAFEPNode _tmaFepNode;


        /// <summary>
        /// The Signals Service
        /// </summary>
        private readonly ISignalsService _signalsService;

        /// <summary>
        /// The TmaCortex
        /// </summary>
        private readonly ITmaCortex _tmaCortexNode;

        /// <summary>
        /// The Humidity Analyzer
        /// </summary>
        private readonly IMercuryTmaHA _tmaHANode;

        /// <summary>
        /// The Humidity Variable
        /// </summary>
        private readonly IMercuryVariable _humidityVariable;

        /// <summary>
        /// The Convert per minute to per second multiplier
        /// </summary>
        private const double ConvertPerMinToPerS = 0.0166667;

        /// <summary>
        /// The flow rate variable
        /// </summary>
        private readonly IMercuryVariable _mercuryVariable;

        /// <summary>
        /// The temperature variable
        /// </summary>
        private readonly IMercuryVariable _temperatureVariable;

        /// <summary>
        /// The force variable
        /// </summary>
        private readonly IMercuryVariable _forceVariable;

        /// <summary>
        /// The initial length variable
        /// </summary>
        private readonly IMercuryVariable _initialLengthVariable;

        /// <summary>
        /// The test service
        /// </summary>
        private ITestService _testService;

        /// <summary>
        /// The units service
        /// </summary>
        private IUnitsService _unitsService;

        /// <summary>
        /// The Standby Humidity wrapper
        /// </summary>
        private IValidatableProperty _standbyHumidity;

        /// <summary>
        /// The Standby Temperature wrapper
        /// </summary>
        private IValidatableProperty _standbyTemperature;

        /// <summary>
        /// The PreLoad Force wrapper
        /// </summary>
        private IValidatableVariableProperty _preload;

        /// <summary>
        /// The Flowrate wrapper
        /// </summary>
        private IValidatableVariableProperty _gdmFlowControlInput;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralViewModel"/> class.
        /// </summary>
        public GeneralViewModel(IApplicationService applicationService, INotificationService notificationService,
                                ISignalsService signalsService, ITestService testService, IUnitsService unitsService)
        {
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            _signalsService = signalsService ?? throw new ArgumentNullException(nameof(signalsService));
            _testService = testService ?? throw new ArgumentNullException(nameof(testService));
            _unitsService = unitsService ?? throw new ArgumentNullException(nameof(unitsService));
            // These as-casts yield null when the model holds a different node type. The HA node is
            // only expected on a humidity instrument.
            _tmaFepNode = Model.FEP as TMAFEPNode;
            _tmaCortexNode = Model.Cortex as ITmaCortex;
            _tmaHANode = Model.HA as IMercuryTmaHA;
            PreLoadForce = new StrongDelegateCommand<object>(OnPreLoadForce);
            // All variables are created from the application's variables handler. Their display
            // ids drive the units and formatting used by the wrappers and readings.
            _forceVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler, VariableConstants.Force, "", "", null);
            _temperatureVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler, VariableConstants.Temperature, "", "", null);
            _initialLengthVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler, ThermalVariableConstants.IdFepInitialLength_um, "", "", null);
            _mercuryVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler, ThermalVariableConstants.mLPerMinOnly, "", "", null);
            _humidityVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler, ThermalVariableConstants.Humidity, "", "", null);
            // The standby temperature range depends on the hardware. A humidity instrument allows
            // 0..120, a TMF38 cooler allows 0..100, and anything else allows 0..60. All three
            // start at 25 and show 2 decimals.
            if (Model.GetInstrumentType == MercuryInstrumentTypes.MercuryInstrumentTma_Humidity)
            {
                // The humidity range is 0..100 and starts from the HA node's current standby
                // humidity, shown with the variable's own precision (-1).
                StandbyHumidity = new ValidatableVariableProperty(0, 100, _tmaHANode.StandbyHumidity, _humidityVariable.VariableDisplay.Id, false, -1);
                StandbyTemperature = new ValidatableVariableProperty(0, 120, 25, _temperatureVariable.VariableDisplay.Id, false, 2);
            }
            else if (_tmaFepNode.CoolerType == MercuryTMACoolerTypeEnum.TMF38)
            {
                StandbyTemperature = new ValidatableVariableProperty(0, 100, 25, _temperatureVariable.VariableDisplay.Id, false, 2);
            }
            else
            {
                StandbyTemperature = new ValidatableVariableProperty(0, 60, 25, _temperatureVariable.VariableDisplay.Id, false, 2);
            }
            // The preload force is limited to -1.2..1.2, shown with 4 decimals, and starts from
            // the FEP's stored UI value.
            PreLoadForceInput = new ValidatableVariableProperty(-1.2, 1.2, _tmaFepNode.PreLoadForceUI, _forceVariable.VariableDisplay.Id, true, 4);
            // The flow setpoint is limited to 0..200 and starts at 50.
            GDMFlowControlInput = new ValidatableVariableProperty(0, 200, 50, _mercuryVariable.VariableDisplay.Id, false, -1);
            VariablesManager.Instance.FindVariable(VariableConstants.TempRateCperMin);
            StandbyTemperatureSetCommand = new StrongDelegateCommand<object>(OnStandbyTemperatureSet, CanStandbyTemperatureSet);
            PreLoadForceSetCommand = new StrongDelegateCommand<object>(OnPreLoadForceInputSet, CanStandbyTemperatureSet);
            FlowrateSetCommand = new StrongDelegateCommand<object>(OnFlowrateSet, CanFlowrateSet);
            EventCommand = new StrongDelegateCommand<object>(OnClock, CanClock);
            AirCoolCommand = new StrongDelegateCommand<object>(OnAirCool, CanFan);
            ProbeUp = new StrongDelegateCommand<object>(OnProbeUp, CanProbeUp);
            ProbeDown = new StrongDelegateCommand<object>(OnProbeDown, CanProbeDown);
            ToggleFurnace = new StrongDelegateCommand<object>(OnToggleFurnace, CanToggleFurnace);
            MeasureLength = new StrongDelegateCommand<object>(OnMeasureLength, CanMeasureLength);
            ZeroLength = new StrongDelegateCommand<object>(OnZeroLength, CanZeroLength);
            CoolerToggleCommand = new StrongDelegateCommand<object>(OnCoolerToggle, CanCoolerToggle);
            SettingsCommand = new StrongDelegateCommand<object>(OnSettings, CanSettings);
            if (Model.GetInstrumentType == MercuryInstrumentTypes.MercuryInstrumentTma_Humidity)
            {
                // Only humidity instruments get this command. Elsewhere it stays null.
                StandbyHumiditySetCommand = new StrongDelegateCommand<object>(OnStandbyHumiditySet, CanStandbyHumiditySet);
            }

            ((INotifyPropertyChanged)_unitsService).PropertyChanged += OperatorPreferencesPropertyChanged;
            // The live readings and all command states are refreshed on every real-time signal
            // update from the Cortex.
            Model.Cortex.RealTimeSignalStatusChanged += CortexRealTimeSignalStatusChanged;
            ((INotifyPropertyChanged)Model.Cortex).PropertyChanged += CortexPropertyChanged;
            if (Model.GDM != null)
            {
                ((INotifyPropertyChanged)Model.GDM).PropertyChanged += GDMPropertyChanged;
            }
            // The HA block below runs after this one. When both nodes exist, the HA standby
            // temperature overwrites the value loaded here. On a humidity instrument this line
            // first writes 0 and the HA value then replaces it.
            if (Model.FEP != null)
            {
                StandbyTemperature.DoubleValue = Model.GetInstrumentType == MercuryInstrumentTypes.MercuryInstrumentTma_Humidity ? 0f : Model.FEP.StandbyTemperature;
                PreLoadForceInput.DoubleValue = _tmaFepNode.PreLoadForceUI;
                ((INotifyPropertyChanged)Model.FEP).PropertyChanged += FepPropertyChanged;
            }
            if (Model.HA != null)
            {
                StandbyTemperature.DoubleValue = _tmaHANode.StandbyTemperature;
                ((INotifyPropertyChanged)Model.HA).PropertyChanged += HaPropertyChanged;
            }
        }

        /// <summary>
        /// Gets or Sets the Probe Type Action command
        /// </summary>
        public ICommand ProbeTypeAction { get; set; }

        /// <summary>
        /// Gets or Sets the Validatable wrapper for the Standby Humidity value
        /// </summary>
        public IValidatableProperty StandbyHumidity
        {
            get { return _standbyHumidity; }
            set
            {
                _standbyHumidity = value;
                RaisePropertyChanged(nameof(StandbyHumidity));
            }
        }

       
        /// <summary>
        /// Gets or Sets the Validatable wrapper for the Standby Temperature value
        /// </summary>
        public IValidatableProperty StandbyTemperature
        {
            get { return _standbyTemperature; }
            set
            {
                _standbyTemperature = value;
                RaisePropertyChanged(nameof(StandbyTemperature));
            }
        }

        /// <summary>
        /// Gets or Sets the Validatable wrapper for the PreLoad Force input value
        /// </summary>
        public IValidatableVariableProperty PreLoadForceInput
        {
            get { return _preload; }
            set
            {
                _preload = value;
                RaisePropertyChanged(nameof(PreLoadForceInput));
            }
        }

        


        /// <summary>
        /// Gets or Sets the Preset Force Command
        /// </summary>
        public ICommand PreLoadForce { get; set; }

        /// <summary>
        /// Gets the ToolTip for the Event 2
        /// </summary>
        public string Event2ToolTip { get { return !Model.Cortex.Event2On ? Resources.String_Open_shutter : Resources.String_Close_shutter; } }

        /// <summary>
        /// Gets or Sets the Validatable wrapper for the Flowrate input value
        /// </summary>
        public IValidatableVariableProperty GDMFlowControlInput
        {
            get { return _gdmFlowControlInput; }
            private set
            {
                _gdmFlowControlInput = value;
                RaisePropertyChanged(nameof(GDMFlowControlInput));
            }
        }

        /// <summary>
        /// Gets the Gas Label
        /// </summary>
        public string GasLabel => Model.GDM != null ? string.Format("{0} {1} {2}:", Resources.Gas, Model.GDM.SampleGasInputState == MercurySampleGasInputState.Port1 ? 1 : 2, Model.GDM.SampleGasInputState == MercurySampleGasInputState.Port1
                                       ? Model.GDM.Gas1Type
                                       : Model.GDM.Gas2Type) : Resources.None;
        

        /// <summary>
        /// Gets the Gas Flow
        /// </summary>
        public string GasFlow => Model.GDM != null ? _signalsService.Formatter.Format(_applicationService.VariablesHandler.VariablePreferences,
                                                     _mercuryVariable, Model.GDM.SampleFlowRateReading) + " " + _mercuryVariable.Units : Resources.None;

        /// <summary>
        /// The list of dangerous temperature reading values
        /// </summary>
        private List<float> _badValues = new List<float>()
        {
            1.000E37f,
            1.010E37f,
            1.020E37f,
            1.030E37f,
            Single.NaN,
            Single.NegativeInfinity,
            Single.PositiveInfinity
        };

        /// <summary>
        /// Gets the Temperature Reading
        /// </summary>
        /// <remarks>Ignores any obviously wrong values</remarks>
        public string TemperatureReading =>
            Model.Cortex.RealTimeSignalsStatus != null &&
            !_badValues.Contains(((MercuryRealTimeSignalsStatus)(Model.Cortex.RealTimeSignalsStatus)).SignalList[Model.GetTemperatureEnum() - 1])
                ? _unitsService.ConvertToDisplay(_temperatureVariable.VariableDisplay.Id,
                      Model.Cortex.CurrentTemperature, false) + " " +
                  _unitsService.GetDisplayUnits(_temperatureVariable.VariableDisplay.Id)
                : "  " + _unitsService.GetDisplayUnits(_temperatureVariable.VariableDisplay.Id); /* no valid temperature data */

        /// <summary>
        /// Gets the Initial Length Reading
        /// </summary>
        public string InitialLengthReading
        {
            get
            {
                var tmaCortexNode = Model.Cortex as ITmaCortex;
                return Model.Cortex.RealTimeSignalsStatus != null
                 ? _unitsService.ConvertToDisplay(_initialLengthVariable.VariableDisplay.Id,
                       tmaCortexNode.CurrentForce, false) + " " +
                       _unitsService.GetDisplayUnits(_initialLengthVariable.VariableDisplay.Id)
                 : "  " + _unitsService.GetDisplayUnits(_initialLengthVariable.VariableDisplay.Id);
            }
        } 

        /// <summary>
        /// Gets the state of the Air cool
        /// </summary>
        private string _airCoolStatetip;

        /// <summary>
        /// Gets the state of the Air cool
        /// </summary>
        public string AirCoolStateToolTip
        {
            get { return _airCoolStatetip; }
            private set
            {
                // The tooltip setters only raise a change when the text differs. The Can* checks
                // assign them on every evaluation, so this keeps notifications to real changes.
                if (AirCoolStateToolTip != value)
                {
                    _airCoolStatetip = value;
                    RaisePropertyChanged("AirCoolStateToolTip");
                }
            }
        }

        /// <summary>
        /// Gets the Probe Up Command
        /// </summary>
        public ICommand ProbeUp { get; private set; }

        /// <summary>
        /// Gets the Probe Down Command
        /// </summary>
        public ICommand ProbeDown { get; private set; }

        /// <summary>
        /// gets the Probe Up command tool tip
        /// </summary>
        private string _probeUpToolTip;

        /// <summary>
        /// gets the Probe Up command tool tip
        /// </summary>
        public string ProbeUpToolTip
        {
            get { return _probeUpToolTip; }
            private set
            {
                if (ProbeUpToolTip != value)
                {
                    _probeUpToolTip = value;
                    RaisePropertyChanged("ProbeUpToolTip");
                }
            }
        }

        /// <summary>
        /// Gets the Probe Down Command Tool Tip
        /// </summary>
        private string _probeDownToolTip;

        /// <summary>
        /// Gets the Probe Down Command Tool Tip
        /// </summary>
        public string ProbeDownToolTip
        {
            get { return _probeDownToolTip; }
            private set
            {
                if (ProbeDownToolTip != value)
                {
                    _probeDownToolTip = value;
                    RaisePropertyChanged("ProbeDownToolTip");
                }
            }
        }

        /// <summary>
        /// Gets the Zero Length Tool Tip
        /// </summary>
        private string _zeroToolTip;

        /// <summary>
        /// Gets the Zero Length Tool Tip
        /// </summary>
        public string ZeroToolTip
        {
            get { return _zeroToolTip; }
            private set
            {
                if (ZeroToolTip != value)
                {
                    _zeroToolTip = value;
                    RaisePropertyChanged("ZeroToolTip");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Toggle Fuenace Command
        /// </summary>
        public ICommand ToggleFurnace { get; private set; }

        /// <summary>
        /// Gets or Sets the Measure Length Command
        /// </summary>
        public ICommand MeasureLength { get; private set; }

        /// <summary>
        /// Gets or Sets the Zero Length Command
        /// </summary>
        public ICommand ZeroLength { get; private set; }

        /// <summary>
        /// Gets the Measure Command Tool Tip
        /// </summary>
        private string _measureToolTip;

        /// <summary>
        /// Gets the Measure Command Tool Tip
        /// </summary>
        public string MeasureToolTip
        {
            get { return _measureToolTip; }
            private set
            {
                if (MeasureToolTip != value)
                {
                    _measureToolTip = value;
                    RaisePropertyChanged("MeasureToolTip");
                }
            }
        }

        /// <summary>
        /// Gets the state of the cooler
        /// </summary>
        public string CoolerState => _tmaCortexNode.CoolerOn ? Resources.ON : Resources.OFF;

        /// <summary>
        /// Gets the Event tool tip
        /// </summary>
        public string EventToolTip => !Model.Cortex.Event1On
                                          ? Resources.String_Enable_Event
                                          : Resources.StringDisable_Event;

        /// <summary>
        /// Gets the cooler tooltip
        /// </summary>
        public string CoolerToolTip => !_tmaCortexNode.CoolerOn
                                           ? Resources.TurnOnCooler
                                           : Resources.TurnOffCooler;

        /// <summary>
        /// Gets or sets the test service
        /// </summary>
        public ITestService TestService
        {
            get { return _testService; }
            protected set
            {
                // The helper stores the value and raises the change for TestService.
                RaisePropertyChanged(value, ref _testService, () => TestService);
            }
        }

        /// <summary>
        /// Gets or sets the units service
        /// </summary>
        public IUnitsService UnitsService
        {
            get { return _unitsService; }
            protected set
            {
                RaisePropertyChanged(value, ref _unitsService, () => UnitsService);
            }
        }

        /// <summary>
        /// Gets or sets the Application Service
        /// </summary>
        public IApplicationService ApplicationService
        {
            get { return _applicationService; }
            set
            {
                RaisePropertyChanged(value, ref _applicationService, () => ApplicationService);
            }
        }

        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ShutterCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(AirCoolCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(StandbyTemperatureSetCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(PreLoadForceSetCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(EventCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(LidCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(CoolerToggleCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FlowrateSetCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(SettingsCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ToggleFurnace, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ProbeUp, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ProbeDown, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(MeasureLength, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ZeroLength, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(StandbyHumiditySetCommand, Dispatcher);
        }

        /// <summary>
        /// Processes the logic for setting the standby temperature
        /// </summary>
        /// <param name="arg"></param>
        private void OnStandbyTemperatureSet(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Standby pressed From control panel general view with value of: " + StandbyTemperature.DoubleValue.ToString(), false);
            if (Model.GetInstrumentType == MercuryInstrumentTypes.MercuryInstrumentTma_Humidity)
            {
                // A humidity instrument keeps its standby temperature on the HA node. Other
                // instruments keep it on the FEP.
                _tmaHANode.StandbyTemperature = (float)StandbyTemperature.DoubleValue;
            }
            else
            {
                ((IMercuryTMAFEP)Model.FEP).GotoStandbyTemperatureWhenIdle = true;
                // Each FEP standby set also turns on go-to-standby-when-idle. The FEP change event
                // then refreshes the ApplyStandbyWhenIdle checkbox.
                Model.FEP.StandbyTemperature = (float)StandbyTemperature.DoubleValue;
            }
        }


        /// <summary>
        /// Processes the logic for setting the PreLoad Force input
        /// </summary>
        /// <param name="arg"></param>
        private void OnPreLoadForceInputSet(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("PreLoad Force pressed From control panel general view with value of: " + PreLoadForceInput.DoubleValue.ToString(), false);
            // OnPreLoadForce takes no value, so the entered force is stored on the node first for
            // the node to apply.
            _tmaFepNode.PreLoadForceUI = (float)PreLoadForceInput.DoubleValue;
            _tmaFepNode.OnPreLoadForce();
        }

        /// <summary>
        /// Determines if the Standby temperature can be set based on the instrument state.
        /// </summary>
        private bool CanStandbyTemperatureSet(object arg)
        {
            // && binds tighter than ||, so this reads "no status yet, or (Idle and FEP online)".
            // Before the first ProcedureRunStatus change arrives, the command is enabled no matter
            // whether the FEP is online. The preload force set command shares this guard.
            return _procedureStatus == null ||
                   _procedureStatus == MercuryProcedureRunStatus.Idle &&
                   Model.FEP.IsOnline;
        }

        /// <summary>
        /// Processes the logic for setting the Flowrate
        /// </summary>
        /// <param name="arg"></param>
        private void OnFlowrateSet(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Flow rate pressed From control panel general view with value of: " + GDMFlowControlInput.DoubleValue.ToString(), false);
            if (Model.GDM != null)
                Model.GDM.SampleFlowRateSetting = (float)GDMFlowControlInput.DoubleValue;
        }

        /// <summary>
        /// Determines if the Flowrate can be set based on the instrument state.
        /// </summary>
        private bool CanFlowrateSet(object obj)
        {
            bool isGdmNodeOnline = true;

            // A null status returns true before the GDM online state is read. A missing GDM counts
            // as online.
            if (_procedureStatus == null)
            {
                return true;
            }
            if (Model.GDM != null)
                isGdmNodeOnline = Model.GDM.IsOnline;
            return _procedureStatus == MercuryProcedureRunStatus.Idle && isGdmNodeOnline;
        }

        /// <summary>
        /// Processes the logic for toggling the specified clock
        /// </summary>
        /// <param name="arg"></param>
        private void OnClock(object arg)
        {
            // The command parameter must be a string, because a non-string argument makes this
            // cast throw. Any value other than "1", including "2", toggles event 2.
            var clock = (string)arg;
            if (clock == null)
            {
                _notificationService.LogDebugButtonPressMessage("Invalid Argument sent to Event method From control panel general view", false);
                return;
            }
            // The log text is computed before the toggle, so it names the state the event is about
            // to switch to.
            _notificationService.LogDebugButtonPressMessage("Event " + clock + " toggled to " + (clock == "1"
                  ? Model.Cortex.Event1On ? "Off" : "On"
                  : Model.Cortex.Event2On ? "Off" : "On") + " From control panel general view", false);
            if (clock == "1")
                Model.Cortex.Event1On = Model.Cortex.Event1On ? false : true;
            else
                Model.Cortex.Event2On = Model.Cortex.Event2On ? false : true;
        }

        /// <summary>
        /// Determines if the Clocks can be toggled based on the instrument state.
        /// </summary>
        private bool CanClock(object arg)
        {
            // Events only need the Cortex online. They stay available while a procedure runs.
            return Model.Cortex.IsOnline;
        }

        /// <summary>
        /// Processes the logic for toggling the air cool
        /// </summary>
        /// <param name="arg"></param>
        private void OnAirCool(object arg)
        {
            // The tooltip reads TurnOnAirCool while air cool is Off. The message therefore reports
            // the state it is switching to, as long as CanFan has refreshed the tooltip.
            _notificationService.LogDebugButtonPressMessage("Air cool toggled to:  " + (AirCoolStateToolTip == Resources.TurnOnAirCool ? "On" : "Off") + " From control panel general view", false);
            if (Model.GDM != null)
                Model.GDM.AirCool = Model.GDM.AirCool == MercurySolenoidState.Off ? MercurySolenoidState.On : MercurySolenoidState.Off;
        }

        /// <summary>
        /// Processes the logic for toggling the cooler
        /// </summary>
        /// <param name="arg"></param>
        private void OnCoolerToggle(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Cooler toggled to " + (_tmaCortexNode.CoolerOn
                ? "Off" : "On") + " From control panel general view", false);
            _tmaCortexNode.CoolerOn = !_tmaCortexNode.CoolerOn;
        }

        /// <summary>
        /// Determines if Cooler can be toggled based on the instrument state.
        /// </summary>
        private bool CanCoolerToggle(object arg)
        {
            // The cooler does not depend on the cached procedure status. It is allowed whenever
            // the Cortex is online and no procedure is running, including before the first status
            // event.
            return _tmaCortexNode.IsOnline
                   && _tmaCortexNode.ProcedureRunStatus != MercuryProcedureRunStatus.Running;
        }

        /// <summary>
        /// Processes the logic for raising the probe
        /// </summary>
        /// <param name="arg"></param>
        private void OnProbeUp(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Probe up pressed from control panel general view",
                                                            false);
            _tmaFepNode.OnProbeUp();
        }

        /// <summary>
        /// Determines if the Probe can be raised based on the instrument state.
        /// </summary>
        private bool CanProbeUp(object arg)
        {
            if (_procedureStatus == null)
            {
                return true;
            }
            // The checks run in a fixed order, and the first failure sets the tooltip text: FEP
            // offline, instrument busy, probe moving. Probe down, measure and zero use the same
            // order.
            if (!Model.FEP.IsOnline)
            {
                ProbeUpToolTip = Resources.FEPOffline;
                return false;
            }
            if (Model.Cortex.InstrumentIsBusy)
            {
                ProbeUpToolTip = Resources.InstrumentNotIdle;
                return false;
            }
            if (_tmaFepNode.PositionStateEnum == ProbePositionStateEnum.Moving)
            {
                ProbeUpToolTip = Resources.Moving;
                return false;
            }
            ProbeUpToolTip = Resources.ProbeUp;
            return true;
        }

        /// <summary>
        /// Processes the logic for lowering the probe
        /// </summary>
        /// <param name="arg"></param>
        private void OnProbeDown(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Probe Down pressed from control panel general view",
                                                            false);
            _tmaFepNode.OnProbeDown();
        }

        /// <summary>
        /// Determines if the probe can be lowered based on the instrument state.
        /// </summary>
        private bool CanProbeDown(object arg)
        {
            if (_procedureStatus == null)
            {
                return true;
            }
            if (!Model.FEP.IsOnline)
            {
                ProbeDownToolTip = Resources.FEPOffline;
                return false;
            }
            if (Model.Cortex.InstrumentIsBusy)
            {
                ProbeDownToolTip = Resources.InstrumentNotIdle;
                return false;
            }
            if (_tmaFepNode.PositionStateEnum == ProbePositionStateEnum.Moving)
            {
                ProbeDownToolTip = Resources.Moving;
                return false;
            }
            ProbeDownToolTip = Resources.ProbeDown;
            return true;
        }

        /// <summary>
        /// Processes the logic for toggling the furnace
        /// </summary>
        /// <param name="arg"></param>
        private void OnToggleFurnace(object arg)
        {
            var open = "";

            // Any FEP that is not a TMA FEP makes this command a no-op, with nothing logged.
            if (!(Model.FEP is IMercuryTMAFEP))
            {
                return;
            }

            var state = (Model.FEP as IMercuryTMAFEP).FurnacePositionState;
            // Furnace positions other than Open and Closed send no command and log an empty
            // target.
            switch (state)
            {
                case FurnaceDownStateEnum.Open:
                    {
                        open = Resources.Close;
                        _tmaFepNode.OnFurnaceClose();
                    }
                    break;
                case FurnaceDownStateEnum.Closed:
                    {
                        open = Resources.Open;
                        _tmaFepNode.OnFurnaceOpen();
                    }
                    break;
            }
            _notificationService.LogDebugButtonPressMessage("Furnace toggled to: " + open + " from control panel general view",
                                                            false);
        }

        /// <summary>
        /// Determines if the Furnace can be toggled based on built-in logic
        /// </summary>
        private bool CanToggleFurnace(object arg)
        {
            // The button label is refreshed on every can-execute evaluation, so the label follows
            // the furnace motion state whenever the commands are re-evaluated.
            RaisePropertyChanged(nameof(ToggleFurnaceText));

            if (_procedureStatus == null)
            {
                return true;
            }
            if (!Model.FEP.IsOnline)
            {
                return false;
            }
            // The sample-loading check comes before the busy check. While a sample is being loaded
            // the furnace can still be toggled even though the instrument reports busy, so keep
            // this order.
            if (Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.MercuryProgressMode_LoadingSample))
            {
                return true;
            }
            if (Model.Cortex.InstrumentIsBusy)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Processes the logic for initializing the sample length.
        /// </summary>
        /// <param name="arg"></param>
        private void OnMeasureLength(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Measure length pressed from control panel general view",
                                                            false);

            // The measure command is sent on a background task so the button press does not wait
            // for the instrument's reply. The result is only logged and is not shown to the
            // operator.
            Task.Factory.StartNew(() =>
            {
                var results = Model.SendCommand(new TmaCmdMeasureSampleLength(), null);
                if (results.Result == InstrumentCommandResult.eNoErr)
                {
                    _notificationService.LogDebugMessage("Measure sample length command sent successfully", false);
                }
                else
                {
                    _notificationService.LogDebugMessage("Measure sample length command failed", false);
                    var err = results.ErrorCode;
                }
            });
        }

        /// <summary>
        /// Determines if the Measure can be executed based on the instrument state.
        /// </summary>
        private bool CanMeasureLength(object arg)
        {
            if (_procedureStatus == null)
            {
                return true;
            }

            if (!Model.FEP.IsOnline)
            {
                MeasureToolTip = Resources.FEPOffline;
                return false;
            }
            if (Model.Cortex.InstrumentIsBusy)
            {
                MeasureToolTip = Resources.InstrumentNotIdle;
                return false;
            }
            if (_tmaFepNode.PositionStateEnum == ProbePositionStateEnum.Moving)
            {
                MeasureToolTip = Resources.Moving;
                return false;
            }
            MeasureToolTip = Resources.MeasureLength;
            return true;
        }

        /// <summary>
        /// Determines if the zero length process can execute based on the instrument state.
        /// </summary>
        private bool CanZeroLength(object arg)
        {
            if (_procedureStatus == null)
            {
                return true;
            }
            if (!Model.FEP.IsOnline)
            {
                ZeroToolTip = Resources.FEPOffline;
                return false;
            }
            if (Model.Cortex.InstrumentIsBusy)
            {
                ZeroToolTip = Resources.InstrumentNotIdle;
                return false;
            }
            if (_tmaFepNode.PositionStateEnum == ProbePositionStateEnum.Moving)
            {
                ZeroToolTip = Resources.Moving;
                return false;
            }
            ZeroToolTip = Resources.ZeroLength;
            return true;
        }


        /// <summary>
        /// Processes the logic for setting the standby Humidity
        /// </summary>
        /// <param name="arg"></param>
        private void OnStandbyHumiditySet(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Standby Humidity pressed From control panel general view with value of: " + StandbyHumidity.DoubleValue.ToString(), false);
            _tmaHANode.StandbyHumidity = (float)StandbyHumidity.DoubleValue;
        }

        /// <summary>
        /// Determines if the Standby Humidity can be set based on the instrument state.
        /// </summary>
        private bool CanStandbyHumiditySet(object arg)
        {
            if (_procedureStatus == null)
            {
                return true;
            }
            // The validation errors are only consulted once a procedure status is known. Before
            // that, an out-of-range humidity can still be applied.
            if (StandbyHumidity.HasErrors)
            {
                return false;
            }
            // The humidity setpoint is blocked during a progress-mode transition as well as when
            // the instrument is not idle or the FEP is offline.
            return (_procedureStatus == MercuryProcedureRunStatus.Idle
                    && Model.FEP.IsOnline
                    && !Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.MercuryProgressMode_Transition));
        }

        /// <summary>
        /// Processes the logic for initializing the sample length.
        /// </summary>
        /// <param name="arg"></param>
        private void OnZeroLength(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Zero length pressed from control panel general view",
                                                           false);
            // Zeroing the length calls the FEP's probe-length operation.
            _tmaFepNode.OnProbeLength();
        }

        /// <summary>
        /// Processes the logic for setting the furnace gas options
        /// </summary>
        /// <param name="arg"></param>
        private void OnSettings(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Settings pressed From control panel general view",
                                                            false);
            // Opens the global options page under the "OptionsGlobal" key.
            _testService.ApplicationService.RequestOptions("OptionsGlobal");
        }


        /// <summary>
        /// Determines if the Furnace gas options can be executed based on the instrument state.
        /// </summary>
        private bool CanSettings(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets the command to apply the standby when idle.
        /// </summary>
        /// <value>
        /// The apply standby when idle.
        /// </value>
        public bool ApplyStandbyWhenIdle
        {
            get
            {
                return _tmaFepNode.GotoStandbyTemperatureWhenIdle;
            }
            set
            {
                if (value != _tmaFepNode.GotoStandbyTemperatureWhenIdle)
                {
                    _tmaFepNode.GotoStandbyTemperatureWhenIdle = value;
                    // The parameterless overload raises the change for the calling property's
                    // name.
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the humidity analyzer applies the standby when idle.
        /// </summary>
        public bool ApplyStandbyWhenIdleRH
        {
            get
            {
                if (_tmaHANode == null)
                {
                    return false;
                }
                return _tmaHANode.GotoStandbyTemperatureWhenIdle;
            }
            set
            {
                // Without an HA node the setter does nothing and the getter reports false.
                if (_tmaHANode != null && value != _tmaHANode.GotoStandbyTemperatureWhenIdle)
                {
                    _tmaHANode.GotoStandbyTemperatureWhenIdle = value;
                    RaisePropertyChanged(nameof(ApplyStandbyWhenIdleRH));
                }
            }
        }

        /// <summary>
        /// Gets or sets the standby humidity command.
        /// </summary>
        /// <value>
        /// The standby humidity command.
        /// </value>
        public ICommand StandbyHumiditySetCommand { get; private set; }

        /// <summary>
        /// Gets or sets the command to toggle the cooler.
        /// </summary>
        /// <value>
        /// The cooler toggle command.
        /// </value>
        public ICommand CoolerToggleCommand { get; private set; }

        /// <summary>
        /// Gets or sets the command to set the standby temperature.
        /// </summary>
        /// <value>
        /// The standby temperature set command.
        /// </value>
        public ICommand StandbyTemperatureSetCommand { get; private set; }

        /// <summary>
        /// Gets or sets the command to apply the preload force 
        /// </summary>
        /// <value>
        /// The PreLoad force.
        /// </value>
        public ICommand PreLoadForceSetCommand { get; private set; }

        /// <summary>
        /// Gets or sets the flow rate set command.
        /// </summary>
        /// <value>
        /// The flow rate set command.
        /// </value>
        public ICommand FlowrateSetCommand { get; private set; }

        /// <summary>
        /// Gets or sets the lid command.
        /// </summary>
        /// <value>
        /// The lid command.
        /// </value>
        public ICommand LidCommand { get; private set; }

        /// <summary>
        /// Gets or sets the event command.
        /// </summary>
        /// <value>
        /// The event command.
        /// </value>
        public ICommand EventCommand { get; private set; }

        /// <summary>
        /// Gets or sets the air cool command.
        /// </summary>
        /// <value>
        /// The air cool command.
        /// </value>
        public ICommand AirCoolCommand { get; private set; }

        /// <summary>
        /// Gets or sets the furnace gas options command.
        /// </summary>
        /// <value>
        /// The furnace gas options command.
        /// </value>
        public ICommand SettingsCommand { get; private set; }

        /// <summary>
        /// Gets or sets the shutter command.
        /// </summary>
        /// <value>
        /// The shutter command.
        /// </value>
        public ICommand ShutterCommand { get; private set; }

        /// <summary>
        /// Gets or sets the fill LNP command.
        /// </summary>
        /// <value>
        /// The fill LNP command.
        /// </value>
        public ICommand FillLnpCommand { get; private set; }

        /// <summary>
        /// Gets or sets the selected gas input
        /// </summary>
        public MercurySampleGasInputState SelectedGas
        {
            get
            {
                // Without a GDM the selection reads as the enum default.
                return Model.GDM != null ? Model.GDM.SampleGasInputState : default(MercurySampleGasInputState);
            }
            set
            {
                Model.GDM.SampleGasInputState = value;
            }
        }

        /// <summary>
        /// Processes the logic for applying the preload force
        /// </summary>
        /// <param name="obj"></param>
        private void OnPreLoadForce(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Preload Force pressed from control panel general view",
                                                            false);
            _tmaFepNode.OnPreLoadForce();
        }

        /// <summary>
        /// Determines if the Air Cool can be toggled based on the instrument state.
        /// </summary>
        private bool CanFan(object arg)
        {
            if (_procedureStatus == null)
            {
                return true;
            }

            // A missing GDM does not block this command. Only a GDM that is present and offline
            // does.
            if (Model.GDM != null && !Model.GDM.IsOnline)
            {
                AirCoolStateToolTip = Resources.GDMOffline;
                return false;
            }
            if (Model.Cortex.InstrumentIsBusy)
            {
                AirCoolStateToolTip = Resources.InstrumentNotIdle;
                return false;
            }

            // The checks run in a fixed order, and the first failing one decides the tooltip. That
            // order is: GDM offline, instrument busy, MCA70 cooler, furnace closed. An MCA70
            // cooler never allows air cool once a procedure status is known.
            if (_tmaFepNode.CoolerType == MercuryTMACoolerTypeEnum.MCA70)
            {
                AirCoolStateToolTip = Resources.MCA70DoesNotSupportAirCool;
                return false;
            }

            if (_tmaFepNode.FurnacePositionState == FurnaceDownStateEnum.Closed)
            {
                AirCoolStateToolTip = Resources.FurnaceNotOpen;
                return false;
            }

            // Without a GDM the tooltip keeps its previous text, but the command is still reported
            // as executable.
            if (Model.GDM != null)
            {
                switch (Model.GDM.AirCool)
                {
                    case MercurySolenoidState.Off:
                        AirCoolStateToolTip = Resources.TurnOnAirCool;
                        break;
                    case MercurySolenoidState.On:
                        AirCoolStateToolTip = Resources.TurnOffAirCool;
                        break;
                    default:
                        AirCoolStateToolTip = Resources.Unknown;
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// The list of available gas sources for the GDM gas
        /// </summary>
        public List<KeyValuePair<MercurySampleGasInputState, string>> GdmList
        {
            get
            {
                // A fresh list is built on every read. It is empty when there is no GDM, and port
                // 1 comes before port 2.
                return Model.GDM != null ? new List<KeyValuePair<MercurySampleGasInputState, string>>
                {
                    new KeyValuePair<MercurySampleGasInputState, string>(
                        MercurySampleGasInputState.Port1,
                        Resources.Gas + " 1: " + LocalizedEnums.GasSourceTypeToUserString(Model.GDM.Gas1Type)),
                    new KeyValuePair<MercurySampleGasInputState, string>(
                        MercurySampleGasInputState.Port2,
                        Resources.Gas + " 2: " + LocalizedEnums.GasSourceTypeToUserString(Model.GDM.Gas2Type))

                } : new List<KeyValuePair<MercurySampleGasInputState, string>>();
            }
        }


        

        /// <summary>
        /// The list of available probe types
        /// </summary>
        public List<KeyValuePair<ProbeTypeEnum, string>> ProbeTypeList
        {
            get
            {
                List<KeyValuePair<ProbeTypeEnum, string>> _list = new List<KeyValuePair<ProbeTypeEnum, string>>();
                _list.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Expansion, Resources.ProbeType + " " + Resources.Expansion));
                _list.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Penetration, Resources.ProbeType + " " + Resources.Penetration));
                _list.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Macroexpansion, Resources.ProbeType + " " + Resources.Macroexpansion));
                _list.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Hemispherical, Resources.ProbeType + " " + Resources.Hemispherical));
                _list.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Flexural, Resources.ProbeType + " " + Resources.Flexural));
                // The volumetric probe is not offered on humidity instruments.
                if (Model.GetInstrumentType != MercuryInstrumentTypes.MercuryInstrumentTma_Humidity)
                {
                    _list.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Volumetric, Resources.ProbeType + " " + Resources.Volumetric));
                }
                _list.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.FilmORFiber, Resources.ProbeType + " " + Resources.FilmORFiber));
                return _list;
            }
        }
            

        /// <summary>
        /// Gets the Toggle Furnace Text
        /// </summary>
        public string ToggleFurnaceText
        {
            get
            {
                var furnace = Model.FEP as IMercuryTMAFEP;

                if (furnace != null)
                {
                    // The label names the next action. While the furnace moves down the label
                    // offers to open it, and while it moves up it offers to close it.
                    switch (furnace.FurnaceState)
                    {
                        case FurnaceMotionStateEnum.MovingDown:
                            {
                                return Resources.OpenTheFurnace;
                            }
                        case FurnaceMotionStateEnum.MovingUp:
                            {
                                return Resources.CloseTheFurnace;
                            }
                        case FurnaceMotionStateEnum.SlippingUp:
                        case FurnaceMotionStateEnum.SlippingDown:
                            return Resources.FurnaceInMotion;

                        // When the motion state is timed out or unknown, the label falls back to
                        // the last known position. A closed furnace offers "open", and any other
                        // position offers "close".
                        case FurnaceMotionStateEnum.TimedOut:
                        case FurnaceMotionStateEnum.Unknown:
                            {
                                return _tmaFepNode.FurnacePositionState == FurnaceDownStateEnum.Closed
                                    ? Resources.OpenTheFurnace
                                    : Resources.CloseTheFurnace;
                            }

                        default:
                            return Resources.Unknown;
                    }
                }
                // This is reached when the FEP is not a TMA FEP node.
                return "Unknown";
            }
        }

        /// <summary>
        /// Releases the validatable wrappers
        /// </summary>
        public override void Dispose()
        {
            // The event handlers are removed first, then the base is disposed, and then each
            // wrapper that was created. StandbyHumidity exists only on humidity instruments.
            ((INotifyPropertyChanged)_unitsService).PropertyChanged -= OperatorPreferencesPropertyChanged;
            Model.Cortex.RealTimeSignalStatusChanged -= CortexRealTimeSignalStatusChanged;
            ((INotifyPropertyChanged)Model.Cortex).PropertyChanged -= CortexPropertyChanged;
            if (Model.GDM != null)
            {
                ((INotifyPropertyChanged)Model.GDM).PropertyChanged -= GDMPropertyChanged;
            }
            if (Model.FEP != null)
            {
                ((INotifyPropertyChanged)Model.FEP).PropertyChanged -= FepPropertyChanged;
            }
            if (Model.HA != null)
            {
                ((INotifyPropertyChanged)Model.HA).PropertyChanged -= HaPropertyChanged;
            }
            base.Dispose();
            if (StandbyTemperature != null)
            {
                ((IDisposable)StandbyTemperature).Dispose();
            }
            if (PreLoadForceInput != null)
            {
                ((IDisposable)PreLoadForceInput).Dispose();
            }
            if (GDMFlowControlInput != null)
            {
                ((IDisposable)GDMFlowControlInput).Dispose();
            }
            if (StandbyHumidity != null)
            {
                ((IDisposable)StandbyHumidity).Dispose();
            }
        }

        private void FepPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Each notification runs on its own task. Two notifications arriving close together
            // are not guaranteed to be processed in arrival order.
            Task.Factory.StartNew(() =>
            {
                if (args.PropertyName == nameof(TMAFEPNode.CoolerType))
                {
                    AssertCanExecuteChanges();
                    RaisePropertyChanged(nameof(CoolerState));
                    // The standby temperature wrapper is rebuilt when the cooler type changes,
                    // because its range is fixed at construction. The current value is carried
                    // over. For example, 80 stays 80 under the new 0..60 range and is then
                    // validated against that range.
                    var previousStandbyTemperature = StandbyTemperature;
                    if (Model.GetInstrumentType == MercuryInstrumentTypes.MercuryInstrumentTma_Humidity)
                    {
                        StandbyTemperature = new ValidatableVariableProperty(0, 120,
                            StandbyTemperature.DoubleValue, _temperatureVariable.VariableDisplay.Id, false, 2);
                    }
                    else if (_tmaFepNode.CoolerType == MercuryTMACoolerTypeEnum.TMF38)
                    {
                        StandbyTemperature = new ValidatableVariableProperty(0, 100,
                            StandbyTemperature.DoubleValue, _temperatureVariable.VariableDisplay.Id, false, 2);
                    }
                    else
                    {
                        StandbyTemperature = new ValidatableVariableProperty(0, 60,
                            StandbyTemperature.DoubleValue, _temperatureVariable.VariableDisplay.Id, false, 2);
                    }
                    (previousStandbyTemperature as IDisposable)?.Dispose();
                }

                if (args.PropertyName == nameof(IMercuryTMAFEP.IsOnline))
                {
                    AssertCanExecuteChanges();
                }

                if (args.PropertyName == nameof(IMercuryTMAFEP.StandbyTemperature))
                {
                    // Changes made on the instrument side are copied back into the input box,
                    // overwriting anything typed but not yet applied.
                    StandbyTemperature.DoubleValue = Model.FEP.StandbyTemperature;
                }



                if (args.PropertyName == nameof(TMAFEPNode.PreLoadForceUI))
                {
                    // The preload input follows the node's stored UI value, so a value set
                    // elsewhere shows up here.
                    PreLoadForceInput.DoubleValue = _tmaFepNode.PreLoadForceUI;
                }


                if (args.PropertyName == nameof(IMercuryTMAFEP.GotoStandbyTemperatureWhenIdle))
                {
                    RaisePropertyChanged(nameof(ApplyStandbyWhenIdle));
                }
            });
        }

        private void HaPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                // nameof only yields the bare name "IsOnline", which matches the HA node's
                // property name even though the FEP interface is named here.
                if (args.PropertyName == nameof(IMercuryTMAFEP.IsOnline))
                {
                    AssertCanExecuteChanges();
                }

                // The HA standby temperature feeds the same wrapper as the FEP one. On an
                // instrument with both nodes, the last event received wins.
                if (args.PropertyName == nameof(IMercuryTmaHA.StandbyTemperature))
                {
                    StandbyTemperature.DoubleValue = _tmaHANode.StandbyTemperature;
                }

                if (args.PropertyName == nameof(IMercuryTmaHA.GotoStandbyTemperatureWhenIdle))
                {
                    RaisePropertyChanged(nameof(ApplyStandbyWhenIdleRH));
                }

                if (args.PropertyName == nameof(IMercuryTmaHA.StandbyHumidity))
                {
                    // A humidity change can clear or raise validation errors, so the commands are
                    // re-evaluated afterwards.
                    StandbyHumidity.DoubleValue = _tmaHANode.StandbyHumidity;
                    AssertCanExecuteChanges();
                }
            });

        }


        /// <summary>
        /// variable changed event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OperatorPreferencesPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                // Reformats the displayed readings after the operator's unit preferences change.
                if (args.PropertyName == "VariablesHandler")
                {
                    RaisePropertyChanged("TemperatureReading");
                    RaisePropertyChanged(nameof(InitialLengthReading));
                    RaisePropertyChanged("GasFlow");
                    RaisePropertyChanged("BasePurgeFlow");
                    RaisePropertyChanged("FlangeTemperature");
                }
            });
        }

        /// <summary>
        /// real time signal changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CortexRealTimeSignalStatusChanged(object sender, EventArgs args)
        {
            // Readings are raised on every signal update, and command availability is re-checked
            // at the same time.
            Task.Factory.StartNew(() =>
            {
                RaisePropertyChanged(nameof(TemperatureReading));
                RaisePropertyChanged(nameof(InitialLengthReading));
                RaisePropertyChanged("BasePurgeFlow");
                RaisePropertyChanged(nameof(GasFlow));
                RaisePropertyChanged("FlangeTemperature");
                AssertCanExecuteChanges();
            });
        }

        /// <summary>
        /// cortex property changed 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CortexPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                // The cooler state and cooler tooltip are refreshed on the event 1 notification,
                // in addition to the event tooltip.
                if (args.PropertyName == nameof(ITmaCortex.Event1On))
                {
                    RaisePropertyChanged(nameof(CoolerState));
                    RaisePropertyChanged(nameof(CoolerToolTip));
                    RaisePropertyChanged(nameof(EventToolTip));
                    RaisePropertyChanged(".ctor");
                    AssertCanExecuteChanges();
                }

                if (args.PropertyName == nameof(ITmaCortex.Event2On))
                {
                    RaisePropertyChanged(nameof(Event2ToolTip));
                    AssertCanExecuteChanges();
                }


                if (args.PropertyName == nameof(ITmaCortex.ProcedureRunStatus))
                {
                    // This cached status is only ever written here, from the Cortex
                    // ProcedureRunStatus change. Until that event fires it stays null, and every
                    // Can* check that tests it for null returns true early. In that state the
                    // tooltips are also not updated.
                    _procedureStatus = Model.Cortex.ProcedureRunStatus;
                    AssertCanExecuteChanges();
                }
            });
        }

        /// <summary>
        /// gdm property changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void GDMPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                // A change of gas type rebuilds the gas list and label. A port change only needs
                // the label and selection.
                switch (args.PropertyName)
                {
                    case nameof(IMercuryGDM.Gas2Type):
                        {
                            RaisePropertyChanged(nameof(GdmList));
                            RaisePropertyChanged(nameof(SelectedGas));
                            RaisePropertyChanged(nameof(GasLabel));
                            break;
                        }
                    case nameof(IMercuryGDM.Gas1Type):
                        {
                            RaisePropertyChanged(nameof(GdmList));
                            RaisePropertyChanged(nameof(SelectedGas));
                            RaisePropertyChanged(nameof(GasLabel));
                            break;
                        }
                    case nameof(IMercuryGDM.SampleGasInputState):
                        {
                            RaisePropertyChanged(nameof(GasLabel));
                            RaisePropertyChanged(nameof(SelectedGas));
                            break;
                        }
                    case nameof(IMercuryGDM.AirCool):
                        {
                            // Air cool notifications that repeat the last seen state do not
                            // refresh the tooltip. The cached state starts at the enum's default
                            // value.
                            if (Model.GDM.AirCool != _lastState)
                            {
                                RaisePropertyChanged(nameof(AirCoolStateToolTip));
                            }
                            _lastState = Model.GDM.AirCool;
                            break;
                        }
                    case "IsOnline":
                        AssertCanExecuteChanges();
                        RaisePropertyChanged("AirCoolState");
                        RaisePropertyChanged(nameof(GasLabel));
                        RaisePropertyChanged(nameof(SelectedGas));
                        RaisePropertyChanged(nameof(GdmList));
                        break;
                }
            });
        }
    }
}
