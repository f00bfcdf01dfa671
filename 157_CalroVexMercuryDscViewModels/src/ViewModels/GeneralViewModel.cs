/*
 * Binds a DSC instrument's general control panel to the instrument's nodes: the Cortex, FEP, GDM,
 * autosampler, LNP and PCA. The constructor checks and stores its services, builds the two
 * editable inputs, creates the commands, and subscribes to each node's change events; from those
 * it re-raises property notifications for display strings and re-evaluates command enablement.
 * Command handlers write straight to node properties or call node methods, and the display
 * properties read node state on every get. The constructor also registers the instance with the
 * request center, so HandleRequest can drive flow rate, event 1, gas source and lid from outside
 * the UI. Dispose releases the two editable inputs after the base class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Windows.Forms;
using Prism.Mvvm;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels;
using CalroVex.MercuryDscViewModels.ViewModels;
using CalroVex.ThermalCommon;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Utils;
using ThermalResources = CalroVex.ThermalResources;
using RequestCenter;
using ICommand = System.Windows.Input.ICommand;


namespace CalroVex.MercuryDscViewModels.ViewModels
{
    /// <summary>
    /// Uses the instrument as its model and reads its nodes through it; several members cast the
    /// model to DSCInstrument to reach the PCA and LNP nodes.
    /// </summary>
    internal class GeneralViewModel : ViewModel<IMercuryInstrument>, IGeneralViewModel, IRequestHandler
    {
        #region Declarations
        /// <summary>
        /// Holds the last procedure status read from the Cortex. It stays null until the Cortex
        /// raises a ProcedureRunStatus change, and several can-execute checks return true while it
        /// is null.
        /// </summary>
        private MercuryProcedureRunStatus? _procedureStatus;
        private readonly INotificationService _notificationService;
        private readonly IApplicationService _applicationService;
        private readonly IDSCAutoSampler _dscAutosampler;
        private readonly DSCFEPNode _dscFepNode;
        private readonly DscLnpNode _dscLnpNode;
        private readonly ISignalsService _signalsService;
        private readonly IDSCCortexNode _dscCortexNode;
        private readonly IMercuryVariable _mercuryVariable;
        private readonly IMercuryVariable _temperatureVariable;
        private ITestService _testService;
        private IUnitsService _unitsService;
        /// <summary>
        /// Cached copy of the FEP cooler type, set when the FEP is present and on each CoolerType
        /// change; CurrentCooler reads this copy and not the live node.
        /// </summary>
        private MercuryCoolerTypeEnum _lastKnownCoolerType;
        /// <summary>
        /// Last air-cool solenoid state seen, used to raise the air-cool tooltip notification only
        /// when the state actually changes; it starts at the enum's default value.
        /// </summary>
        private MercurySolenoidState _lastState;
        private IValidatableProperty _standbyTemperature;
        private IValidatableProperty _gdmFlowControlInput;
        /// <summary>
        /// Readings equal to any of these values, or NaN or an infinity, are treated by
        /// TemperatureReading as not displayable.
        /// </summary>
        private List<float> _badValues;

        [SuppressMessage("Microsoft.Reliability", "CA2000: Dispose objects before losing scope")]
        public GeneralViewModel(
            IApplicationService applicationService,
            INotificationService notificationService,
            ISignalsService signalsService,
            ITestService testService,
            IUnitsService unitsService)
        {
            // The list is built before the null checks, so it exists even if a later check throws.
            _badValues = new List<float>
            {
                1e+37f,
                1.01e+37f,
                1.02e+37f,
                1.03e+37f,
                float.NaN,
                float.NegativeInfinity,
                float.PositiveInfinity
            };
            // Each service argument is checked in turn; the first null one throws
            // ArgumentNullException with its parameter name, and nothing after it is assigned.
            if(applicationService == null)
                throw new ArgumentNullException("applicationService");
            else
                _applicationService = applicationService;

            if(notificationService == null)
                throw new ArgumentNullException("notificationService");
            else
                _notificationService = notificationService;

            if(signalsService == null)
                throw new ArgumentNullException("signalsService");
            else
                _signalsService = signalsService;

            if(testService == null)
                throw new ArgumentNullException("testService");
            else
                _testService = testService;

            if(unitsService == null)
                throw new ArgumentNullException("unitsService");
            else
                _unitsService = unitsService;

            // Typed views of the model's nodes. These use "as", so a node of another type leaves
            // its field null, and members that use the field then fail at that point.
            _dscAutosampler = Model.AutoSampler as IDSCAutoSampler;
            _dscFepNode = Model.FEP as DSCFEPNode;
            // Direct cast: the model must be a DSCInstrument or construction throws
            // InvalidCastException here.
            _dscLnpNode = ((DSCInstrument)Model).LNP as DscLnpNode;
            _dscCortexNode = Model.Cortex as IDSCCortexNode;
            // Both variables come from the signals factory with the application's variables
            // handler; their display ids later drive unit lookup and conversion for temperature
            // and flow.
            _temperatureVariable = _signalsService.Factory.Create
                                        (_applicationService.VariablesHandler, 
                                            VariableConstants.Temperature,
                                            String.Empty, String.Empty);
            _mercuryVariable = _signalsService.Factory.Create
                                        (_applicationService.VariablesHandler, 
                                            ThermalVariableConstants.mLPerMinOnly, 
                                            String.Empty, String.Empty);

            // The first argument depends on the user level: 10 for levels above Operator, 0
            // otherwise. The remaining numbers are passed as fixed values.
            StandbyTemperature = new ValidatableVariableProperty(
                (_applicationService.UserLevel > ApplicationUserLevel.Operator) ? 10 : 0,
                100, 
                50, 
                _temperatureVariable.VariableDisplay.Id);
            // The flow input is built the same way, with fixed numbers and the flow variable's
            // display id, and is updated from the GDM both by the flow button and by FLOW_RATE
            // requests.
            GDMFlowControlInput = new ValidatableVariableProperty(
                0, 
                300, 
                50, 
                _mercuryVariable.VariableDisplay.Id);
            var variable = VariablesManager.Instance.FindVariable(
                                    VariableConstants.TempRateCperMin);

            // Each command pairs an action with a can-execute predicate; AssertCanExecuteChanges
            // asks the helper to re-evaluate these predicates when node state changes.
            CoolerToggleCommand = new StrongDelegateCommand<object>(OnCoolerToggle, CanCoolerToggle);
            StandbyTemperatureSetCommand = new StrongDelegateCommand<object>(OnStandbyTemperatureSet, CanStandbyTemperatureSet);
            FlowrateSetCommand = new StrongDelegateCommand<object>(OnFlowrateSet, CanFlowrateSet);
            LidCommand = new StrongDelegateCommand<object>(OnLid, CanLid);
            EventCommand = new StrongDelegateCommand<object>(OnClock, CanClock);
            AirCoolCommand = new StrongDelegateCommand<object>(OnAirCool, CanFan);
            SettingsCommand = new StrongDelegateCommand<object>(OnSettings, CanSettings);
            ShutterCommand = new StrongDelegateCommand<object>(OnShutter, CanShutter);
            // Built without a can-execute predicate, and it is not among the commands re-evaluated
            // in AssertCanExecuteChanges.
            FillLnpCommand = new StrongDelegateCommand<object>(OnFillLn2p);
            HeatPowerCommand = new StrongDelegateCommand<object>(OnHeaterPower, CanHeaterPower);


            // A change of VariablesHandler may change units, so every display string that includes
            // a converted value or unit text is re-raised.
            UnitsService.PropertyChanged += (sender, args) =>
                {
                    // Each handler in the constructor moves its work onto a task from
                    // Task.Factory.StartNew, so the notifications are raised outside the node's
                    // event call.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        if (args.PropertyName == "VariablesHandler")
                        {
                            RaisePropertyChanged("TemperatureReading");
                            RaisePropertyChanged("GasFlow");
                            RaisePropertyChanged("BasePurgeFlow");
                            RaisePropertyChanged("FlowRateUnits");
                            RaisePropertyChanged("StandByUnits");
                            RaisePropertyChanged("FlangeTemperature");
                        }
                    });
                };

            // Every real-time signal update re-raises the live readings, so TemperatureReading,
            // GasFlow, BasePurgeFlow and FlangeTemperature are re-read on each update.
            Model.Cortex.RealTimeSignalStatusChanged += (sender, args) =>
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        RaisePropertyChanged("TemperatureReading");
                        RaisePropertyChanged("BasePurgeFlow");
                        RaisePropertyChanged("GasFlow");
                        RaisePropertyChanged("FlangeTemperature");
                    });
            };

            // Cortex changes are matched by property name; one change can set off several
            // notifications plus a re-evaluation of all commands.
            Model.Cortex.PropertyChanged += (sender, args) => 
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    if (args.PropertyName == "Event1On")
                    {
                        RaisePropertyChanged("CoolerState");
                        RaisePropertyChanged("CoolerToolTip");
                        RaisePropertyChanged("EventToolTip");
                        // Called with no name from inside a lambda, so the name it raises depends
                        // on the base class helper and not on a property of this class.
                        RaisePropertyChanged();
                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == "Event2On")
                    {
                        RaisePropertyChanged("Event2ToolTip");
                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == "IsOnline")
                    {
                        // When the Cortex comes online while the PCA is still offline, the PCA is
                        // initialized by hand here; nothing else in this class starts it.
                        if (Model.Cortex.IsOnline && !((DSCInstrument)Model).PCA.IsOnline)
                            ((DSCInstrument)Model).PCA.ManuallyInitialize();

                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == "ProcedureRunStatus")
                    {
                        // Copies the status so the can-execute checks read the value last reported
                        // by the Cortex and not a live property.
                        _procedureStatus = Model.Cortex.ProcedureRunStatus;
                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == "ProgressMode")
                    {
                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == "InstrumentIsBusy")
                    {
                        AssertCanExecuteChanges();
                    }
                });
            };
            // Maps GDM property names to the display properties that depend on them; names not
            // listed are ignored.
            Model.GDM.PropertyChanged += (sender, args) =>
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        switch(args.PropertyName)
                        {
                            case"Gas2Type":
                                RaisePropertyChanged("GdmList");
                                RaisePropertyChanged("SelectedGas");
                                RaisePropertyChanged("GasLabel");
                                break;
                            case "SampleGasInputState":
                                RaisePropertyChanged("GasLabel");
                                RaisePropertyChanged("SelectedGas");
                                break;
                            case "AirCool":
                                // Only the tooltip notification depends on the comparison; the new
                                // state is stored every time, so the next change is compared with
                                // it.
                                if (Model.GDM.AirCool != _lastState)
                                RaisePropertyChanged("AirCoolStateToolTip");
                                _lastState = Model.GDM.AirCool;
                                break;
                            // Going online or offline changes command enablement and all
                            // GDM-derived strings. SelectedGas is raised twice in this case.
                            case "IsOnline":
                                AssertCanExecuteChanges();
                                RaisePropertyChanged("AirCoolState");
                                RaisePropertyChanged("GasLabel");
                                RaisePropertyChanged("SelectedGas");
                                RaisePropertyChanged("GdmList");
                                RaisePropertyChanged("SelectedGas");
                                break;
                        }
                    });
                    
                };
            // Lid text depends on lid status, availability and motion, so all three re-raise
            // LidState; availability and motion also change whether the lid command can run.
            Model.AutoSampler.PropertyChanged += (sender, args) =>
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        switch(args.PropertyName)
                        {
                            case "LidStatus":
                                RaisePropertyChanged("LidState");
                                break;
                            case "IsAvailable":
                            case "IsInMotion":
                                AssertCanExecuteChanges();
                                RaisePropertyChanged("LidState");
                                break;
                        }
                    });
                    
                };
            ((DSCInstrument)Model).PCA.PropertyChanged += (sender, args) =>
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        // Any of these four PCA changes can alter both the shutter tooltip and
                        // whether the shutter command can run.
                        if (   args.PropertyName == "IsOnline" 
                            || args.PropertyName == "IsEnabled" 
                            || args.PropertyName == "IsShutterOpen"
                            || args.PropertyName == "UseThirdPartyPCA")
                        {
                            RaisePropertyChanged("ShutterToolTip");
                            RaisePropertyChanged("Event2ToolTip");
                            AssertCanExecuteChanges();
                        }
                    });
                    
                };

            // The FEP setup runs only when the model has an FEP node. Its first standby value and
            // its change subscription are set up on a separate task, so they may happen after the
            // constructor returns.
            if(Model.FEP != null)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    if (_dscFepNode != null)
                    {
                        _lastKnownCoolerType = _dscFepNode.CoolerType;
                    }
                    StandbyTemperature.DoubleValue = Model.FEP.StandbyTemperature;
                    // Unlike the other handlers, this one runs its work directly in the event call
                    // and does not start a new task.
                    Model.FEP.PropertyChanged += (sender, args) =>
                    {
                        if (args.PropertyName == "CoolerType")
                        {
                            // Reads through the typed FEP field, so this branch relies on the FEP
                            // being a DSCFEPNode.
                            _lastKnownCoolerType = _dscFepNode.CoolerType;
                            AssertCanExecuteChanges();
                            RaisePropertyChanged("CurrentCooler");
                            RaisePropertyChanged("CoolerButtonText");
                            RaisePropertyChanged("CoolerState");
                        }
                        if (args.PropertyName == "IsOnline")
                        {
                            AssertCanExecuteChanges();
                        }
                        if (args.PropertyName == "StandbyTemperature")
                        {
                            // Keeps the editable standby field in step with the device value
                            // whenever the device reports a new one.
                            StandbyTemperature.DoubleValue = Model.FEP.StandbyTemperature;
                        }
                    };
                });

            }
            
            (_dscLnpNode).PropertyChanged += (sender, args) =>
                {
                    // The fill tooltip follows PumpFilling and the cooler status text follows
                    // PumpOn, matching what Ln2pFillToolTip and CoolerState read.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        if (args.PropertyName == "PumpFilling")
                        {
                            RaisePropertyChanged("Ln2pFillToolTip");
                        }
                        if (args.PropertyName == "PumpOn")
                        {
                            RaisePropertyChanged("CoolerState");
                        }
                    });
                };
            // Registers last, after every field and subscription is set, so requests reach a fully
            // built instance.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }
        #endregion Declarations

        #region Methods
        /// <summary>
        /// Handles only requests whose Facility is "ControlPanel"; unknown commands or values fall
        /// through with no effect. The result stays false on every path.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            bool result = false;
            if (request.Facility == "ControlPanel")
            {
                switch (request.Command) {
                    case "FLOW_RATE":
                        // InfoEx["RATE"] is unboxed to float, so the stored object must be a boxed
                        // float or the cast throws InvalidCastException.
                        this.Model.GDM.SampleFlowRateSetting = (float)request.InfoEx["RATE"];
                        // Writes the same rate to the input field so the panel shows the value the
                        // request set.
                        GDMFlowControlInput.DoubleValue = (float) request.InfoEx["RATE"];
                        break;
                    case "EVENT_STATE":
                        switch (request.Info["STATE"]) {
                            case "ON":
                                this.Model.Cortex.Event1On = true;
                                // The write is repeated once if the Cortex does not read back the
                                // requested state.
                                if (!Model.Cortex.Event1On)
                                {
                                    Model.Cortex.Event1On = true;
                                }
                                break;
                            case "OFF":
                                Model.Cortex.Event1On = false;
                                if (Model.Cortex.Event1On)
                                {
                                    Model.Cortex.Event1On = false;
                                }
                                break;
                        }
                        break;
                    // "ONE" and "TWO" pick the two GDM outputs through the SelectedGas setter; any
                    // other source is ignored.
                    case "SELECTED_GAS":
                        switch (request.Info["SOURCE"]) {
                            case "ONE":
                                SelectedGas = MercurySampleGasInputState.EPC_OUT1;
                                break;
                            case "TWO":
                                SelectedGas = MercurySampleGasInputState.EPC_OUT2;
                                break;
                        }
                        break;
                    case "LID_CONTROL":
                        // CURRENT_LID_POSITION is written back into the request and reports the
                        // position before any move. For example, an "OPEN" request with the lid
                        // closed writes "CLOSE" and then calls OnLid, which may still stop at a
                        // confirmation prompt.
                        switch (request.Info["LID_POSITION"])
                        {
                            case "OPEN":
                                // Any status other than Open, including an unknown one, counts as
                                // needing a move; OnLid then switches it to Open.
                                if (_dscAutosampler.LidStatus != MercuryMoveLidState.Open)
                                {
                                    request.Info["CURRENT_LID_POSITION"] = "CLOSE";
                                    OnLid(null);
                                }
                                else
                                {
                                    request.Info["CURRENT_LID_POSITION"] = "OPEN";
                                }
                                break;
                            case "CLOSE":
                                // Any status other than Close counts as needing a move; OnLid sets
                                // Close only when the current status is Open.
                                if (_dscAutosampler.LidStatus != MercuryMoveLidState.Close)
                                {
                                    request.Info["CURRENT_LID_POSITION"] = "OPEN";
                                    OnLid(null);
                                }
                                else
                                {
                                    request.Info["CURRENT_LID_POSITION"] = "CLOSE";
                                }
                                break;
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Heater power can be turned off unless the Cortex progress mode has the
        /// ConfigurationOnlySafety flag set.
        /// </summary>
        private bool CanHeaterPower(object arg)
        {
            return !this.Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.ConfigurationOnlySafety);
        }
        private void OnHeaterPower(object obj)
        {
            // The default-result provider passed to each message box comes from the modal-dialog
            // locator and is chosen per prompt.
            if (TAMessageBox.ShowYesNOMessageBox(
                  ThermalResources.Properties.Resources.Warning,
                  ThermalResources.Properties.Resources.DisableHeaterPower,
                  () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>().MercuryDscViewModels_ViewModel_GeneralViewModel_PromptDisableHeaterPower()))
            {
                // The heater is turned off only after the user answers Yes; the FEP cast requires
                // a DSCFEPNode.
                _notificationService.LogDebugButtonPressMessage("Heater Power disable pressed from the control panel", false, null);
                ((DSCFEPNode)this.Model.FEP).TurnOffHeaterControl();
            }
        }

        /// <summary>
        /// Exposes the test service given to the constructor; the protected setter stores it
        /// through the base class helper that takes the backing field.
        /// </summary>
        public ITestService TestService
        {
            get { return _testService; }
            protected set { RaisePropertyChanged(value, ref _testService, () => TestService); }
        }

        public IUnitsService UnitsService
        {
            get { return _unitsService; }
            protected set { RaisePropertyChanged(value, ref _unitsService, () => UnitsService); }
        }

        /// <summary>
        /// Re-evaluates nine commands with the view model's Dispatcher; FillLnpCommand is not
        /// included.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ShutterCommand, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(AirCoolCommand, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(StandbyTemperatureSetCommand, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(EventCommand, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(LidCommand, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(CoolerToggleCommand, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FlowrateSetCommand, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(SettingsCommand, this.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(HeatPowerCommand,this.Dispatcher);
        }

        /// <summary>
        /// The log text is worked out from the Cortex cooler flag before the toggle, so it names
        /// the opposite of the current flag.
        /// </summary>
        private void OnCoolerToggle(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Cooler toggled to " + (_dscCortexNode.CoolerOn ? "Off" : "On") + " From control panel general view");
            // An LN2P cooler is switched through the LNP pump; every other cooler type flips the
            // Cortex cooler flag.
            if (_dscFepNode.CoolerType != MercuryCoolerTypeEnum.Ln2p)
                _dscCortexNode.CoolerOn = !_dscCortexNode.CoolerOn;
            else
                _dscLnpNode.TurnOnOffPump(!_dscLnpNode.PumpOn);
        }

        /// <summary>
        /// The cooler can be toggled only while the Cortex is online and no procedure is running.
        /// </summary>
        private bool CanCoolerToggle(object arg)
        {
            return Model.Cortex.IsOnline && Model.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Running;
        }

        /// <summary>
        /// The new standby value is written to the FEP before GotoStandby is called, so the standby
        /// move uses the edited value.
        /// </summary>
        private void OnStandbyTemperatureSet(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Standby pressed From control panel general view with value of: " +
                StandbyTemperature.DoubleValue);
            Model.FEP.StandbyTemperature = (float)StandbyTemperature.DoubleValue;
            Model.FEP.GotoStandby();
        }

        /// <summary>
        /// With no status yet reported this returns true. Otherwise the procedure status must be
        /// None, the FEP online and the ConfigurationOnlySafety flag clear.
        /// </summary>
        private bool CanStandbyTemperatureSet(object arg)
        {
            return (_procedureStatus == null) || ((_procedureStatus == MercuryProcedureRunStatus.None) &&
                   Model.FEP.IsOnline && !Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.ConfigurationOnlySafety));
        }

        /// <summary>
        /// Writes the edited rate to the GDM as a float; the input field keeps its value.
        /// </summary>
        private void OnFlowrateSet(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Flow rate pressed From control panel general view with value of: " +
                GDMFlowControlInput.DoubleValue);
            Model.GDM.SampleFlowRateSetting = (float)GDMFlowControlInput.DoubleValue;
            
        }

        /// <summary>
        /// Same null rule as standby: true until a status arrives, then only with status None and
        /// the GDM online.
        /// </summary>
        private bool CanFlowrateSet(object arg)
        {
            return (_procedureStatus == null) || ((_procedureStatus == MercuryProcedureRunStatus.None) &&
                 Model.GDM.IsOnline);
        }

        /// <summary>
        /// Only opening a closed lid can prompt. The checks run in order: below 15, then at or
        /// above 400, then a running procedure, so at most one prompt appears. Answering No returns
        /// before the lid moves.
        /// </summary>
        private void OnLid(object arg)
        {
            if (_dscAutosampler.LidStatus == MercuryMoveLidState.Close)
            {
                if (Model.Cortex.CurrentControlTemperature < 15f)
                {
                    if (TAMessageBox.Show(
                        ThermalResources.Properties.Resources.String_Open_Lid,
                        ThermalResources.Properties.Resources.LidBelowAmbient,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>().MercuryDscViewModels_ViewModel_GeneralViewModel_PromptLidBelowAmbient()) == DialogResult.No)
                        return;
                    // The lid status and temperature are checked again after the dialog closes,
                    // and a warning is logged only if both still hold.
                    if ((_dscAutosampler.LidStatus == MercuryMoveLidState.Close) && (Model.Cortex.CurrentControlTemperature < 15f))
                        _notificationService.LogWarningMessage((ushort) TestMessages.OpenTheAutoSamplerLidIgnored, string.Format(ThermalResources.Properties.Resources.LidOpenPressedBelowAmbient), false);
                }
                else if (Model.Cortex.CurrentControlTemperature >= 400f)
                {
                    // When the user confirms at or above 400, the warning is logged every time,
                    // with no recheck.
                    if (TAMessageBox.Show(
                        ThermalResources.Properties.Resources.String_Open_Lid,
                        ThermalResources.Properties.Resources.LidAbove400C,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>().MercuryDscViewModels_ViewModel_GeneralViewModel_PromptLidAbove400C()) == DialogResult.No)
                        return;
                    _notificationService.LogWarningMessage((ushort) TestMessages.OpenTheAutoSamplerLidWhileControlling400c, string.Format(ThermalResources.Properties.Resources.LidOpenPressedAbove400C), false);
                }
                else if (Model.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Running)
                {
                    if (TAMessageBox.Show(
                        ThermalResources.Properties.Resources.String_Open_Lid,
                        ThermalResources.Properties.Resources.LidOpenWhileRunning,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>().MercuryDscViewModels_ViewModel_GeneralViewModel_PromptLidOpenWhileRunning()) == DialogResult.No)
                        return;
                }
                
            }
            // Open becomes Close; any other status, including an unknown one, becomes Open.
            _dscAutosampler.LidStatus = _dscAutosampler.LidStatus == MercuryMoveLidState.Open ?
                MercuryMoveLidState.Close : MercuryMoveLidState.Open;

            // The log reads the status after the write, so it names the new target position.
            _notificationService.LogDebugButtonPressMessage(string.Format("Lid {0} pressed from general view of control panel",
                (_dscAutosampler.LidStatus == MercuryMoveLidState.Open) ?
                ThermalResources.Properties.Resources.Open : ThermalResources.Properties.Resources.Closed));
        }

        /// <summary>
        /// False when the autosampler is unavailable or in motion, or when ConfigurationOnlySafety
        /// is set; true otherwise.
        /// </summary>
        private bool CanLid(object arg)
        {
            bool result = (!Model.AutoSampler.IsAvailable) || Model.AutoSampler.IsInMotion ? false : true;
            if (Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.ConfigurationOnlySafety))
                result = false;
            return result;
        }

        /// <summary>
        /// The command parameter picks the event: "1" toggles event 1 and any other non-null string
        /// toggles event 2. A null parameter is logged and ignored; a parameter that is not a
        /// string makes the cast throw.
        /// </summary>
        private void OnClock(object arg)
        {
            string eventNumber = (string)arg;
            if (eventNumber == null)
            {
                _notificationService.LogDebugButtonPressMessage("Invalid Argument sent to Event method From control panel general view");
                return;
            }
            // The log names the state the chosen event will move to, worked out before the toggle.
            _notificationService.LogDebugButtonPressMessage("Event " + eventNumber + " toggled to " + 
                (eventNumber == "1" ? Model.Cortex.Event1On ? "Off" : "On" :
                                      Model.Cortex.Event2On ? "Off" : "On") +
                " From control panel general view");
            if (eventNumber == "1")
                Model.Cortex.Event1On = !Model.Cortex.Event1On;
            else
                Model.Cortex.Event2On = !Model.Cortex.Event2On;
        }

        /// <summary>
        /// Events can be toggled only while the Cortex is online and not busy.
        /// </summary>
        private bool CanClock(object arg)
        {
            return Model.Cortex.IsOnline && !Model.Cortex.InstrumentIsBusy;
        }

        /// <summary>
        /// The log text comes from the tooltip: if it reads the "turn on" text, the toggle is
        /// logged as On.
        /// </summary>
        private void OnAirCool(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Air cool toggled to:  " 
                + (AirCoolStateToolTip == ThermalResources.Properties.Resources.TurnOnAirCool ? "On" : "Off") +
                " From control panel general view");
            // Closed becomes Open; any other solenoid state becomes Closed.
            Model.GDM.AirCool = Model.GDM.AirCool == MercurySolenoidState.Closed ?
                MercurySolenoidState.Open : MercurySolenoidState.Closed;
            

        }

        /// <summary>
        /// True until a procedure status has been reported. After that, air cool needs the GDM
        /// online, a finned air cooler and a Cortex that is not busy.
        /// </summary>
        private bool CanFan(object arg)
        {
            if (_procedureStatus == null)
            {
                return true;
            }

            if (!Model.GDM.IsOnline)
                return false;
            if (_dscFepNode.CoolerType != MercuryCoolerTypeEnum.FinnedAirCooler)
                return false;
            if (Model.Cortex.InstrumentIsBusy)
                return false;
            return true;
        }

        /// <summary>
        /// Opens the global options through the test service's application service.
        /// </summary>
        private void OnSettings(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Settings pressed From control panel general view");
            _testService.ApplicationService.RequestOptions("OptionsGlobal");
        }

        private bool CanSettings(object arg)
        {
            return true;
        }

        /// <summary>
        /// The log names the opposite of the current shutter state, and the PCA node then toggles
        /// it.
        /// </summary>
        private void OnShutter(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Shutter toggled to " + (((DSCInstrument)Model).PCA.IsShutterOpen ? "Closed" : "Open") +
                " From control panel general view");
            ((DSCInstrument)Model).PCA.ToggleShutter();
        }

        /// <summary>
        /// The shutter can be used only when the PCA is both enabled and online.
        /// </summary>
        private bool CanShutter(object arg)
        {
            var pca = ((DSCInstrument)Model).PCA;
            return pca.IsEnabled && pca.IsOnline;
        }

        /// <summary>
        /// Flips the fill state and raises the tooltip at once, as well as when the LNP reports
        /// PumpFilling.
        /// </summary>
        private void OnFillLn2p(object obj)
        {
            _dscLnpNode.SetPumpFill(!_dscLnpNode.PumpFilling);
            RaisePropertyChanged("Ln2pFillToolTip");
        }

        #endregion Methods

        #region Properties
        /// <summary>
        /// Each command is assigned once in the constructor; the private setters keep the bindings
        /// fixed.
        /// </summary>
        public ICommand CoolerToggleCommand { get; private set; }
        public ICommand StandbyTemperatureSetCommand { get; private set; }
        public ICommand FlowrateSetCommand { get; private set; }
        public ICommand LidCommand { get; private set; }
        public ICommand EventCommand { get; private set; }
        public ICommand AirCoolCommand { get; private set; }
        public ICommand SettingsCommand { get; private set; }
        public ICommand ShutterCommand { get; private set; }
        public ICommand FillLnpCommand { get; private set; }
        public ICommand HeatPowerCommand { get; private set; }

        /// <summary>
        /// Reads and writes the GDM input state directly, with no local copy; GDM change handlers
        /// raise its notification.
        /// </summary>
        public MercurySampleGasInputState SelectedGas
        {
            get { return Model.GDM.SampleGasInputState; }
            set { Model.GDM.SampleGasInputState = value; }
        }       

        /// <summary>
        /// A new two-entry list is built on each get. Gas 1 is always labelled as nitrogen, and gas
        /// 2 uses the GDM's current Gas2Type.
        /// </summary>
        public List<KeyValuePair<MercurySampleGasInputState, string>> GdmList 
        { 
            get 
            {
                return new List<KeyValuePair<MercurySampleGasInputState, string>>
                {
                    new KeyValuePair<MercurySampleGasInputState, string>(MercurySampleGasInputState.EPC_OUT1,
                                    ThermalResources.Properties.Resources.Gas + " 1: "
                                    + LocalizedEnums.GasSourceTypeToUserString(MercurySourceTwoGasType.Nitrogen)),
                                           
                    new KeyValuePair<MercurySampleGasInputState, string>(MercurySampleGasInputState.EPC_OUT2,
                            ThermalResources.Properties.Resources.Gas + " 2: "
                            + LocalizedEnums.GasSourceTypeToUserString(Model.GDM.Gas2Type))
                };
            } 
        }

        /// <summary>
        /// Reassigning the input raises a notification; changes to its value do not pass through
        /// this setter.
        /// </summary>
        public IValidatableProperty StandbyTemperature
        {
            get { return _standbyTemperature; }
            set
            {
                _standbyTemperature = value;
                RaisePropertyChanged("StandbyTemperature");
            }
        }

        /// <summary>
        /// Units text for the temperature variable, looked up through the units service on each
        /// get.
        /// </summary>
        public string StandByUnits
        {
            get { return _unitsService.GetDisplayUnits(_temperatureVariable.VariableDisplay.Id); }
        }

        /// <summary>
        /// Converts the FEP flange temperature to display units and appends the units text, for
        /// example a value followed by a space and the temperature unit.
        /// </summary>
        public string FlangeTemperature
        {
            get
            {
                return _unitsService.ConvertToDisplay(_temperatureVariable.VariableDisplay.Id,
                    _dscFepNode.FlangeTemperature) + " " +
                    _unitsService.GetDisplayUnits(_temperatureVariable.VariableDisplay.Id);
            }
        }

        /// <summary>
        /// Switches text on the Cortex event 2 flag, using the shutter close and open strings.
        /// </summary>
        public string Event2ToolTip
        {
            get 
            { 
                return Model.Cortex.Event2On ? ThermalResources.Properties.Resources.String_Close_shutter : ThermalResources.Properties.Resources.String_Open_shutter;
            }
        }

        /// <summary>
        /// Set only in the constructor; the private setter still raises a notification.
        /// </summary>
        public IValidatableProperty GDMFlowControlInput
        {
            get { return _gdmFlowControlInput; }
            private set
            {
                _gdmFlowControlInput = value;
                RaisePropertyChanged("GDMFlowControlInput");
            }
        }
        /// <summary>
        /// Reads the signal at index GetTemperatureEnum() minus 1; for example, a value of 3 checks
        /// SignalList[2]. If that signal is in the list of values not to display, or there is no
        /// status yet, the result is two spaces followed by the units.
        /// </summary>
        public string TemperatureReading
        {
            get 
            {
                // Casts the status object to MercuryRealTimeSignalsStatus, so a status of another
                // type throws here.
                if (Model.Cortex.RealTimeSignalsStatus != null && !_badValues.Contains
                    (((MercuryRealTimeSignalsStatus)Model.Cortex.RealTimeSignalsStatus).SignalList[Model.GetTemperatureEnum() - 1]))
                {
                    // The displayed value is the Cortex CurrentTemperature and not the signal that
                    // was checked.
                    return _unitsService.ConvertToDisplay(_temperatureVariable.VariableDisplay.Id,
                        Model.Cortex.CurrentTemperature) + " " +
                        _unitsService.GetDisplayUnits(_temperatureVariable.VariableDisplay.Id);
                }
                return "  " +
                        _unitsService.GetDisplayUnits(_temperatureVariable.VariableDisplay.Id);
            }
        }
        /// <summary>
        /// Builds "&lt;gas text&gt; &lt;n&gt; &lt;gas type&gt;:"; for example, with EPC_OUT1
        /// selected the number is 1 and the type is Nitrogen. Any other input state shows 2 and the
        /// GDM's Gas2Type, written with the enum's name.
        /// </summary>
        public string GasLabel
        {
            get 
            {
                return string.Format("{0} {1} {2}:", ThermalResources.Properties.Resources.Gas,
                    Model.GDM.SampleGasInputState == MercurySampleGasInputState.EPC_OUT1 ? 1 : 2,
                    Model.GDM.SampleGasInputState == MercurySampleGasInputState.EPC_OUT1 ?
                    MercurySourceTwoGasType.Nitrogen : Model.GDM.Gas2Type);
                    
            }
        }
        /// <summary>
        /// Formats the GDM sample flow reading with the application's variable preferences and
        /// appends the flow variable's units.
        /// </summary>
        public string GasFlow
        {
            get { 
                return _signalsService.Formatter.Format(_applicationService.VariablesHandler.VariablePreferences, 
                    _mercuryVariable, Model.GDM.SampleFlowRateReading) + " " + _mercuryVariable.Units;
            }
        }
        /// <summary>
        /// Same formatting as GasFlow, applied to the base purge reading.
        /// </summary>
        public string BasePurgeFlow
        {
            get
            {
                return _signalsService.Formatter.Format(_applicationService.VariablesHandler.VariablePreferences,
                    _mercuryVariable, Model.GDM.BasePurgeFlowReading) + " " + _mercuryVariable.Units;
            }
        }
        public string FlowRateUnits { get { return _mercuryVariable.Units; } }

        /// <summary>
        /// Motion takes priority, then an online but disabled autosampler. Otherwise the text names
        /// the action to take: an open lid shows the close text and a closed lid shows the open
        /// text.
        /// </summary>
        public string LidState
        {
            get 
            {
                if (Model.AutoSampler.IsInMotion)
                    return ThermalResources.Properties.Resources.AutoSamplerInMotion;
                if (Model.AutoSampler.IsOnline && !Model.AutoSampler.IsEnabled)
                    return ThermalResources.Properties.Resources.AutoSamplerDisabled;
                switch (_dscAutosampler.LidStatus)
                {
                    case MercuryMoveLidState.Open:
                        return ThermalResources.Properties.Resources.CloseTheLid;
                    case MercuryMoveLidState.Close:
                        return ThermalResources.Properties.Resources.OpenTheLid;
                }
                return ThermalResources.Properties.Resources.Unknown;
            }
        }

        /// <summary>
        /// The tooltip names the action to take: Closed offers turn on, Open offers turn off, and
        /// any other state gives the unknown text.
        /// </summary>
        public string AirCoolStateToolTip
        {
            get
            {
                switch (Model.GDM.AirCool)
                {
                    case MercurySolenoidState.Closed:
                        return ThermalResources.Properties.Resources.TurnOnAirCool;
                    case MercurySolenoidState.Open:
                        return ThermalResources.Properties.Resources.TurnOffAirCool;
                }
                return ThermalResources.Properties.Resources.Unknown;
            }                 
        }
        /// <summary>
        /// LN2P coolers report the LNP pump state; every other cooler type reports the Cortex
        /// cooler flag.
        /// </summary>
        public string CoolerState
        {
            get
            {
                switch (_dscFepNode.CoolerType)
                {
                    case MercuryCoolerTypeEnum.Ln2p:
                        return _dscLnpNode.PumpOn ? ThermalResources.Properties.Resources.ON : ThermalResources.Properties.Resources.OFF;
                    default:
                        return !_dscCortexNode.CoolerOn ? ThermalResources.Properties.Resources.OFF : ThermalResources.Properties.Resources.ON;
                }
            }
        }

        /// <summary>
        /// Uses the cached cooler type, so it changes only after a CoolerType notification. Types
        /// not listed, including Invalid, give the unknown text.
        /// </summary>
        public string CurrentCooler
        {
            get
            {
                switch  (_lastKnownCoolerType)
                {
                    case MercuryCoolerTypeEnum.FinnedAirCooler:
                        return ThermalResources.Properties.Resources.FinnedAirCooler;
                    case MercuryCoolerTypeEnum.Ln2p:
                        return ThermalResources.Properties.Resources.LN2PCooler;
                    case MercuryCoolerTypeEnum.QuenchCoolingAssembly:
                        return ThermalResources.Properties.Resources.QuenchCooler;
                    case MercuryCoolerTypeEnum.RefrigeratedCoolingSystem40:
                        return ThermalResources.Properties.Resources.RCS40Cooler;
                    case MercuryCoolerTypeEnum.RefrigeratedCoolingSystem90:
                        return ThermalResources.Properties.Resources.RCS90Cooler;
                    case MercuryCoolerTypeEnum.RefrigeratedCoolingSystem120:
                        return ThermalResources.Properties.Resources.RCS120;
                    case MercuryCoolerTypeEnum.RefriferatedCoolingSystem80L:
                        return ThermalResources.Properties.Resources.RCS_80L;
                    case MercuryCoolerTypeEnum.ChillerCoolingAssemblyFlex:
                        return ThermalResources.Properties.Resources.CC_FAC;
                }
                return ThermalResources.Properties.Resources.Unknown;
            }
        }
        /// <summary>
        /// Names the action opposite to the Cortex cooler flag, whatever the cooler type.
        /// </summary>
        public string CoolerToolTip
        {
            get
            {
                return _dscCortexNode.CoolerOn ?
                ThermalResources.Properties.Resources.TurnOffCooler : ThermalResources.Properties.Resources.TurnOnCooler;
            }
        }
        public string EventToolTip
        {
            get
            {
                return Model.Cortex.Event1On ?
                ThermalResources.Properties.Resources.StringDisable_Event : ThermalResources.Properties.Resources.String_Enable_Event;
            }
        }
        /// <summary>
        /// Offline is checked before disabled, so an offline PCA always shows the offline text
        /// whatever its enabled state.
        /// </summary>
        public string ShutterToolTip
        {
            get
            {
                IDscPcaNode pca = ((DSCInstrument)Model).PCA;
                if (!pca.IsOnline)
                    return ThermalResources.Properties.Resources.Offline;
                if (!pca.IsEnabled)
                    return ThermalResources.Properties.Resources.PCADisabled;
                return pca.IsShutterOpen ? ThermalResources.Properties.Resources.CloseShutter : ThermalResources.Properties.Resources.OpenShutter;
            }
        }
        /// <summary>
        /// Names the action opposite to the current LNP filling state.
        /// </summary>
        public string Ln2pFillToolTip
        {
            get
            {
                return _dscLnpNode.PumpFilling ?
                ThermalResources.Properties.Resources.StopFillingLn2p : ThermalResources.Properties.Resources.FillLn2p;
            }
        }

        /// <summary>
        /// Reads the live FEP cooler type each time, unlike CurrentCooler, which uses the cached
        /// value.
        /// </summary>
        public string CoolerButtonText
        {
            get 
            {
                return LocalizedStringToCoolerType();
            }
        }
        public IApplicationService ApplicationService { get { return _applicationService; } }
        #endregion Properties

        #region private
        /// <summary>
        /// Maps the FEP cooler type to a short label; the cast requires the FEP to be a DSCFEPNode.
        /// Invalid has its own text here, unlike in CurrentCooler.
        /// </summary>
        private string LocalizedStringToCoolerType()
        {
            switch (((DSCFEPNode)Model.FEP).CoolerType)
            {

                case (MercuryCoolerTypeEnum.FinnedAirCooler):
                    return ThermalResources.Properties.Resources.FinnedAirCooler;
                case MercuryCoolerTypeEnum.Invalid:
                    return ThermalResources.Properties.Resources.string_Invalid_;
                case (MercuryCoolerTypeEnum.Ln2p):
                    return ThermalResources.Properties.Resources.LN2P;
                case (MercuryCoolerTypeEnum.QuenchCoolingAssembly):
                    return ThermalResources.Properties.Resources.QuenchCooler;
                case (MercuryCoolerTypeEnum.RefrigeratedCoolingSystem120):
                    return ThermalResources.Properties.Resources.RCS120;
                case (MercuryCoolerTypeEnum.RefrigeratedCoolingSystem40):
                    return ThermalResources.Properties.Resources.RCS40;
                case (MercuryCoolerTypeEnum.RefrigeratedCoolingSystem90):
                    return ThermalResources.Properties.Resources.RCS90;
                case (MercuryCoolerTypeEnum.RefriferatedCoolingSystem80L):
                    return ThermalResources.Properties.Resources.RCS_80L;
                case (MercuryCoolerTypeEnum.ChillerCoolingAssemblyFlex):
                    return ThermalResources.Properties.Resources.CC_FAC;
                // Any unlisted type gives the unknown text joined to the cooler-type text by a
                // space.
                default:
                    return string.Format("{0} {1}", ThermalResources.Properties.Resources.Unknown,
                         ThermalResources.Properties.Resources.CoolerType);
            }
        }
        #endregion private

        #region IDisposable Members
        /// <summary>
        /// Base cleanup runs first, then each editable input is disposed if it was created.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (StandbyTemperature != null)
                StandbyTemperature.Dispose();
            if (GDMFlowControlInput != null)
                GDMFlowControlInput.Dispose();
        }
        #endregion IDisposable Members
    }
}
