/*
 * Maintains the state behind a TGA instrument's general control panel: it exposes commands for the
 * furnace, events, air cool, heat exchanger, settings, sample load/unload, tare and autosampler
 * reset, plus display strings for their buttons and tooltips. The constructor wires every command
 * to its handler and can-execute predicate, then subscribes to property changes on the
 * instrument's Cortex, GDM, blending GDM, AutoSampler, PCU and Transducer nodes. Each node handler
 * runs on a new task, raises the matching display-property notifications and calls
 * AssertCanExecuteChanges, which asks every command to re-check its predicate through the
 * Dispatcher. GDM online changes switch the "GdmRegion" region between the blending and balance
 * views on the Dispatcher. The instance also registers itself with the request center, so
 * HandleRequest can flip Event 1 from external "ControlPanel" requests.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using RequestCenter;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using Resources = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.MercuryTgaViewModels.ViewModels
{
    /// <summary>
    /// Model is the IMercuryInstrument supplied by the ViewModel base class; every predicate and
    /// display property reads the instrument nodes through it.
    /// </summary>
    internal class GeneralViewModel : ViewModel<IMercuryInstrument>, IGeneralViewModel, IRequestHandler
    {
        /// <summary>
        /// Stays null until the first ProcedureRunStatus change arrives from the Cortex, and
        /// CanFurnace enables the furnace button for as long as it is null.
        /// </summary>
        private MercuryProcedureRunStatus? _procedureStatus;
        private INotificationService _notificationService;
        /// <summary>
        /// Set from Model.PCU through an "as" cast, so it is null when the PCU does not implement
        /// ITGAASNode; OnLoad, OnUnload, OnReset and CanUnload all call through it.
        /// </summary>
        private ITGAASNode _tgaAutoSampler;
        private ISignalsService _signalsService;
        private readonly IApplicationService _applicationService;
        private readonly IRegionManager _regionManager;
        /// <summary>
        /// Created once in the constructor; its display id selects the units shown in
        /// FlowRateUnits.
        /// </summary>
        private readonly IMercuryVariable _mercuryVariable;
        /// <summary>
        /// Created once in the constructor; its display id drives both the conversion and the unit
        /// label in TemperatureReading.
        /// </summary>
        private readonly IMercuryVariable _temperatureVariable;
        private ITestService _testService;
        private IUnitsService _unitsService;

        #region Constructor
        /// <summary>
        /// Each service must be non-null or an ArgumentNullException names it. The variables,
        /// commands and subscriptions follow in that order because the later steps rely on the
        /// earlier ones.
        /// </summary>
        public GeneralViewModel(IApplicationService applicationService, INotificationService notificationService,
            IRegionManager regionManager, ISignalsService signalsService, ITestService testService, IUnitsService unitsService)
        {
            // Argument validation
            _applicationService = applicationService ?? throw new ArgumentNullException("applicationService");
            _notificationService = notificationService ?? throw new ArgumentNullException("notificationService");
            _regionManager = regionManager ?? throw new ArgumentNullException("regionManager");
            _signalsService = signalsService ?? throw new ArgumentNullException("signalsService");
            _testService = testService ?? throw new ArgumentNullException("testService");
            _unitsService = unitsService ?? throw new ArgumentNullException("unitsService");

            // Both variables are built from the application's VariablesHandler and keep the
            // display ids used later by the units service.
            _temperatureVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler, VariableConstants.Temperature);
            _mercuryVariable = _signalsService.Factory.Create(_applicationService.VariablesHandler, ThermalVariableConstants.mLPerMinOnly);

            // Set up commands
            FurnaceCommand = new StrongDelegateCommand<object>(OnFurnace, CanFurnace);
            EventCommand = new StrongDelegateCommand<object>(OnClock, CanClock);
            Event2Command = new StrongDelegateCommand<object>(OnEvent2, CanClock);
            AirCoolCommand = new StrongDelegateCommand<object>(OnAirCool, CanFan);
            SettingsCommand = new StrongDelegateCommand<object>(OnSettings);
            HeatExchangerCommand = new StrongDelegateCommand<object>(OnHeatExchanger, CanHeatExchanger);

            LoadCommand = new StrongDelegateCommand<object>(OnLoad, CanMove);
            UnloadCommand = new StrongDelegateCommand<object>(OnUnload, CanUnload);
            TareCommand = new StrongDelegateCommand<object>(OnTare, CanTare);
            ResetCommand = new StrongDelegateCommand<object>(OnReset, CanMove);

            // Navigation is queued on the Dispatcher rather than run inline, so the initial GDM
            // view is chosen after the constructor has returned.
            Dispatcher.BeginInvoke(new MethodInvoker(InitializeGas), null);

            // Real-time signal updates refresh the flow and temperature readings and re-check
            // every command; AirCoolState is re-raised after AssertCanExecuteChanges, so its value
            // includes the text that CanFan writes.
            Model.Cortex.RealTimeSignalStatusChanged += (sender, args) =>
            {
                Task.Factory.StartNew(() =>
                {
                    RaisePropertyChanged("GasFlow");
                    RaisePropertyChanged("BalanceFlow");
                    RaisePropertyChanged(nameof(TemperatureReading));
                    AssertCanExecuteChanges();
                    RaisePropertyChanged(nameof(AirCoolState));
                });
            };

            // One handler serves every Cortex property. It compares the property name against
            // several values, and only the matching branches run.
            Model.Cortex.PropertyChanged += (sender, args) =>
            {
                Task.Factory.StartNew(() =>
                {
                    if (args.PropertyName == nameof(Model.Cortex.ProcedureRunStatus))
                    {
                        // The cached copy lets CanFurnace tell "no status received yet" (null)
                        // apart from a real status.
                        _procedureStatus = Model.Cortex.ProcedureRunStatus;
                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == nameof(TGACortexNode.HeatExchangerOn))
                    {
                        RaisePropertyChanged(nameof(HeatExchangerLocalizedState));
                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == nameof(Model.Cortex.Event1On))
                    {
                        RaisePropertyChanged(nameof(EventToolTip));
                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == nameof(Model.Cortex.Event2On))
                    {
                        RaisePropertyChanged(nameof(Event2ToolTip));
                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == nameof(Model.Cortex.InstrumentIsBusy))
                    {
                        AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == nameof(Model.Cortex.HasActiveErrors))
                    {
                        AssertCanExecuteChanges();
                    }
                    // Only the furnace command depends on the control temperature, so only that
                    // command is re-checked here and not the full set.
                    if (args.PropertyName == nameof(Model.Cortex.CurrentControlTemperature))
                    {
                        FurnaceCommand.ReEvaluateCanExecuteCommand(Dispatcher);
                    }
                });
            };

            // Three GDM properties (two gas types and the sample gas input state) all refresh the
            // same GasLabel binding.
            Model.GDM.PropertyChanged += (sender, args) =>
            {
                Task.Factory.StartNew(() =>
                {
                    switch (args.PropertyName)
                    {
                        case nameof(Model.GDM.Gas1Type):
                            RaisePropertyChanged("GasLabel");
                            break;
                        case nameof(Model.GDM.Gas2Type):
                            RaisePropertyChanged("GasLabel");
                            break;
                        case nameof(Model.GDM.SampleGasInputState):
                            RaisePropertyChanged("GasLabel");
                            break;
                        case nameof(Model.GDM.AirCool):
                            RaisePropertyChanged(nameof(AirCoolState));
                            break;
                        // GDM online changes refresh the air-cool and gas labels, then re-pick the
                        // GDM region view. The blending view is chosen only when a blending GDM
                        // exists and is online, and the balance view is used otherwise.
                        case nameof(Model.GDM.IsOnline):
                            RaisePropertyChanged(nameof(AirCoolState));
                            RaisePropertyChanged("GasLabel");
                            if (Model.BlendingGdm != null && Model.BlendingGdm.IsOnline)
                            {
                                // RequestNavigate is posted to the Dispatcher because this code
                                // runs on a task thread.
                                Dispatcher.BeginInvoke(new MethodInvoker(() =>
                                {
                                    _regionManager.RequestNavigate("GdmRegion", "BlendingGdmView");
                                }));
                            }
                            else
                            {
                                Dispatcher.BeginInvoke(new MethodInvoker(() =>
                                {
                                    _regionManager.RequestNavigate("GdmRegion", "BalanceGdmView");
                                }));
                            }
                            break;
                        default:
                            break;
                    }
                });
            };

            // This "if" guards only the subscription statement that follows. A blending GDM that
            // is absent at construction is never subscribed to, and its view is then chosen only
            // through the GDM handler or InitializeGas.
            if (Model.BlendingGdm != null)
            Model.BlendingGdm.PropertyChanged += (sender, args) =>
           {
               Task.Factory.StartNew(() =>
               {
                   if (args.PropertyName == nameof(Model.BlendingGdm.IsOnline))
                   {
                       // The null check is repeated because Model.BlendingGdm is read again when
                       // the task runs.
                       if (Model.BlendingGdm != null && Model.BlendingGdm.IsOnline)
                       {
                           Dispatcher.BeginInvoke(new MethodInvoker(() =>
                           {
                               _regionManager.RequestNavigate("GdmRegion", "BlendingGdmView");
                           }));
                       }
                       else
                       {
                           Dispatcher.BeginInvoke(new MethodInvoker(() =>
                           {
                               _regionManager.RequestNavigate("GdmRegion", "BalanceGdmView");
                           }));
                       }
                   }
               });
           };

            // Availability, return location and motion feed CanUnload and CanMove, so those
            // changes re-check the commands; an option change only affects ResetToolTip.
            Model.AutoSampler.PropertyChanged += (sender, args) =>
            {
                Task.Factory.StartNew(() =>
                {
                    switch (args.PropertyName)
                    {
                        case nameof(Model.AutoSampler.IsAvailable):
                        case nameof(Model.AutoSampler.SampleReturnLocation):
                        case nameof(Model.AutoSampler.IsInMotion):
                            AssertCanExecuteChanges();
                            break;
                        case nameof(ITGAASNode.SelectedAutoSamplerOption):
                            RaisePropertyChanged(nameof(ResetToolTip));
                            break;
                        default:
                            break;
                    }
                });
            };
            // If the PCU is not an autosampler node this stays null.
            _tgaAutoSampler = Model.PCU as ITGAASNode;

            // Furnace position or motion changes update the FurnaceState text and the enabled
            // states; online and error changes feed CanMove, CanUnload, CanFurnace and CanFan.
            if (Model.PCU != null)
            {
                Model.PCU.PropertyChanged += (sender, args) =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        if (args.PropertyName == nameof(Model.PCU.FurnacePositionState)
                        || args.PropertyName == nameof(Model.PCU.FurnaceMotionState))
                        {
                            RaisePropertyChanged(nameof(FurnaceState));
                            AssertCanExecuteChanges();
                        }
                        if (args.PropertyName == nameof(Model.PCU.IsOnline) || args.PropertyName == nameof(Model.PCU.HasActiveErrors))
                        {
                            AssertCanExecuteChanges();
                        }
                    });
                };
            }

            // Calibration and tare sequence changes re-check the commands because CanTare depends
            // on Model.CanTare.
            if (Model.Transducer != null)
            {
                Model.Transducer.PropertyChanged += (sender, args) =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        if (args.PropertyName == nameof(Model.Transducer.CurrentCalibrationState)
                        || args.PropertyName == nameof(Model.Transducer.TareSequenceState))
                        {
                            AssertCanExecuteChanges();
                        }
                    });
                };
                // The pre-weigh subscription exists only for the concrete TGATransducerNode type,
                // because PreWeigh is reached through that type.
                TGATransducerNode transducer = Model.Transducer as TGATransducerNode;
                if (transducer != null)
                {
                    transducer.PreWeigh.PropertyChanged += (sender, args) =>
                    {
                        Task.Factory.StartNew(() =>
                        {
                            if (args.PropertyName == nameof(transducer.PreWeigh.PreWeighActive))
                            {
                                AssertCanExecuteChanges();
                            }
                        });
                    };
                }
            }

            // Unlike the node handlers, this runs synchronously on the thread that raised the
            // units change.
            _unitsService.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(_unitsService.VariablesHandler))
                {
                    RaisePropertyChanged(nameof(FlowRateUnits));
                }
            };

            // After this call the request center can route requests to HandleRequest for the
            // lifetime of the manager.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }

        /// <summary>
        /// Only the "ControlPanel" facility is acted on. "EVENT_STATE" with STATE "ON" or "OFF"
        /// sets Event1On, and any other STATE value leaves it untouched. "FLOW_RATE" and
        /// "SELECTED_GAS" change nothing, and because ret is never assigned the method returns
        /// false for every request.
        /// </summary>
        public bool HandleRequest(IRequest request)
        {
            bool ret = false;

            if (request.Facility == "ControlPanel")
            {
                switch (request.Command)
                {
                    case "FLOW_RATE":
                        break;
                    case "EVENT_STATE":
                        {
                            string request_state = request.Info["STATE"];
                            switch (request_state)
                            {
                                case "ON":
                                    // The value is read back after writing, and the write is
                                    // repeated if the Cortex did not keep it.
                                    Model.Cortex.Event1On = true;
                                    if (Model.Cortex.Event1On != true)
                                    {
                                        Model.Cortex.Event1On = true;
                                    }
                                    break;
                                case "OFF":
                                    Model.Cortex.Event1On = false;
                                    if (Model.Cortex.Event1On != false)
                                    {
                                        Model.Cortex.Event1On = false;
                                    }
                                    break;
                            }
                        }
                        break;
                    case "SELECTED_GAS":
                        {
                            // Both SOURCE values are matched, but neither branch changes any
                            // state.
                            string request_source = request.Info["SOURCE"];
                            switch (request_source)
                            {
                                case "ONE":
                                    break;
                                case "TWO":
                                    break;
                            }
                        }
                        break;
                }
            }
            return ret;
        }
        #endregion Constructor

        #region ViewModels
        /// <summary>
        /// The protected setter uses the base class helper, which is expected to store the value
        /// and raise the TestService notification.
        /// </summary>
        public ITestService TestService
        {
            get => _testService;
            protected set => RaisePropertyChanged(value, ref _testService, () => TestService);
        }
        public IUnitsService UnitsService
        {
            get => _unitsService;
            protected set => RaisePropertyChanged(value, ref _unitsService, () => UnitsService);
        }
        #endregion ViewModels

        #region Private Methods

        /// <summary>
        /// Every command is re-checked together, because most predicates read several nodes and a
        /// single change can affect more than one button.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            FurnaceCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            EventCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            Event2Command.ReEvaluateCanExecuteCommand(Dispatcher);
            AirCoolCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            SettingsCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            HeatExchangerCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            LoadCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            UnloadCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            ResetCommand.ReEvaluateCanExecuteCommand(Dispatcher);
            TareCommand.ReEvaluateCanExecuteCommand(Dispatcher);
        }
        #endregion Private Methods

        #region Commands        

        public ICommand FurnaceCommand { get; private set; }
        /// <summary>
        /// The action depends on the current furnace position. Open closes the furnace, Closed
        /// opens it, and Moving uses the motion state; the callbacks passed to Open/CloseFurnace
        /// ignore completion.
        /// </summary>
        private void OnFurnace(object arg)
        {
            string message = "";

            // Pattern matching exits early when the PCU is not a TGA PCU, so nothing is moved or
            // logged.
            if (!(Model.PCU is ITGAPCU pcu))
            {
                return;
            }

            switch (pcu.FurnacePositionState)
            {
                case MercuryFurnacePositionState.Open:
                    message = Resources.Close;
                    Model.PCU.CloseFurnace((bool completed) => { });
                    break;
                case MercuryFurnacePositionState.Closed:
                    message = Resources.Open;
                    Model.PCU.OpenFurnace((bool completed) => { });
                    break;
                // While moving, a COOL or HEAT motion is stopped and remembered in
                // _lastMotionState. A later press with motion IDLE then resumes that way: a
                // remembered COOL closes the furnace, and any other remembered value opens it.
                case MercuryFurnacePositionState.Moving:
                    switch (pcu.FurnaceMotionState)
                    {
                        case MercuryMotionState.COOL:
                            _lastMotionState = MercuryMotionState.COOL;
                            message = Resources.stop;
                            Model.PCU.StopMotion();
                            break;
                        case MercuryMotionState.HEAT:
                            message = Resources.stop;
                            _lastMotionState = MercuryMotionState.HEAT;
                            Model.PCU.StopMotion();
                            break;
                        case MercuryMotionState.IDLE:
                            if (_lastMotionState == MercuryMotionState.COOL)
                            {
                                message = Resources.Close;
                                Model.PCU.CloseFurnace((bool completed) => { });
                            }
                            else
                            {
                                message = Resources.Open;
                                Model.PCU.OpenFurnace((bool completed) => { });
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            // If no branch matched, message stays empty and the log line still records the press.
            _notificationService.LogDebugButtonPressMessage("Furnace toggled to: " + message + " from control panel general view");
        }

        /// <summary>
        /// The check order matters. While no procedure status has arrived the button is enabled.
        /// After that, an offline PCU or a busy instrument disables it (a busy instrument is
        /// allowed only while INITMAN_CAL is set), an open furnace is always allowed, and a closed
        /// or moving non-RC furnace is blocked above 500.
        /// </summary>
        private bool CanFurnace(object arg)
        {
            // Every evaluation also refreshes the FurnaceState label, so the text stays in step
            // whenever the commands are re-checked.
            RaisePropertyChanged("FurnaceState");
            if (_procedureStatus == null)
            {
                return true;
            }

            if (!Model.PCU.IsOnline)
            {
                return false;
            }

            if (Model.Cortex.InstrumentIsBusy && !Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.INITMAN_CAL))
            {
                return false;
            }

            // Returning here skips the temperature check, so closing an open furnace is never
            // blocked by heat.
            if (Model.PCU.FurnacePositionState == MercuryFurnacePositionState.Open)
            {
                return true;
            }

            // Example: a non-RC_FURN furnace that is closed, with control temperature 620, gives
            // 620 > 500 and the command is disabled. An RC_FURN furnace at the same temperature
            // stays enabled.
            if (Model.PCU is ITGAPCU tgapcu && tgapcu.FurnaceType != TgaFurnaceTypes.RC_FURN && Model.Cortex.CurrentControlTemperature > 500f)
            {
                return false;
            }
            return true;
        }

        public ICommand EventCommand { get; private set; }
        /// <summary>
        /// The log is written before the toggle, so the ternary names the state being switched to:
        /// Event1On true logs "Off".
        /// </summary>
        private void OnClock(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Event 1 toggled to " + (Model.Cortex.Event1On ? "Off" : "On") + " From control panel general view");
            Model.Cortex.Event1On = !Model.Cortex.Event1On;
        }

        public ICommand Event2Command { get; private set; }
        private void OnEvent2(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Event 2 toggled to " + (Model.Cortex.Event2On ? "Off" : "On") + " from control panel general view");
            Model.Cortex.Event2On = !Model.Cortex.Event2On;
        }

        /// <summary>
        /// Shared by both event commands; it depends only on whether the Cortex is online.
        /// </summary>
        private bool CanClock(object arg)
        {
            if (Model.Cortex.IsOnline)
            {
                return true;
            }
            return false;
        }

        public ICommand AirCoolCommand { get; private set; }
        /// <summary>
        /// Model and GDM are null-checked here, although CanFan dereferences both without checks.
        /// </summary>
        private void OnAirCool(object arg)
        {
            if (Model != null && Model.GDM != null)
            {
                // Only Off maps to On; On and any other solenoid state are switched to Off.
                MercurySolenoidState toggleAirCool = Model.GDM.AirCool == MercurySolenoidState.Off ? MercurySolenoidState.On : MercurySolenoidState.Off;
                _notificationService.LogDebugButtonPressMessage("Air Cool toggle pressed from control panel general view. Toggled to: " + toggleAirCool.ToString());
                Model.GDM.AirCool = toggleAirCool;
                
            }
        }

        /// <summary>
        /// Besides returning enablement, every path writes AirCoolState, so the button text
        /// explains the first failing condition. The checks run in order: busy, furnace motion, GDM
        /// offline, furnace not open (RC and SDT only), then temperature.
        /// </summary>
        private bool CanFan(object arg)
        {
            if (Model.Cortex.InstrumentIsBusy)
            {
                AirCoolState = Resources.InstrumentNotIdle;
                return false;
            }
            if (Model.PCU.FurnaceMotionState != MercuryMotionState.IDLE)
            {
                AirCoolState = Resources.FurnaceInMotion;
                return false;
            }
            if (!Model.GDM.IsOnline)
            {
                AirCoolState = Resources.GDMOffline;
                return false;
            }
            // A direct cast is used here, so this predicate expects the PCU to be an ITGAPCU.
            ITGAPCU pcu = (ITGAPCU)Model.PCU;
            if (pcu.FurnaceType == TgaFurnaceTypes.RC_FURN || pcu.FurnaceType == TgaFurnaceTypes.SDT_FURN)
            {
                if (Model.PCU.FurnacePositionState != MercuryFurnacePositionState.Open)
                {
                    AirCoolState = Resources.FurnaceNotOpen;
                    return false;
                }
            }
            // The limit depends on the furnace type: RC_FURN allows up to 1000 and every other
            // type up to 500. Example: a non-RC furnace at 620 sets the text to TemperatureOverX
            // formatted with 500 and disables the button, while an RC furnace at 620 passes.
            if (pcu.FurnaceType == TgaFurnaceTypes.RC_FURN)
            {
                if (Model.Cortex.CurrentTemperature > 1000)
                {
                    AirCoolState = string.Format(Resources.TemperatureOverX, 1000);
                    return false;
                }
            }
            else if (Model.Cortex.CurrentTemperature > 500)
            {
                AirCoolState = string.Format(Resources.TemperatureOverX, 500);
                return false;
            }

            // When every check passes, the text names the action a press will take, based on the
            // current solenoid state.
            switch (Model.GDM.AirCool)
            {
                case MercurySolenoidState.Off:
                    AirCoolState = Resources.TurnOnAirCool;
                    break;
                case MercurySolenoidState.On:
                    AirCoolState = Resources.TurnOffAirCool;
                    break;
                default:
                    AirCoolState = Resources.Unknown;
                    break;
            }
            return true;
        }

        public ICommand SettingsCommand { get; private set; }
        private void OnSettings(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Settings button pressed from control panel general view");
            // The options request goes through the test service's ApplicationService, not the
            // injected _applicationService field.
            _testService.ApplicationService.RequestOptions("OptionsGlobal");
        }

        public ICommand HeatExchangerCommand { get; private set; }
        /// <summary>
        /// The heat exchanger can be toggled whenever the Cortex is online and no procedure is
        /// running.
        /// </summary>
        private bool CanHeatExchanger(object arg)
        {
            if (Model.Cortex.IsOnline)
            {
                return Model.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Running;
            }
            return false;
        }
        /// <summary>
        /// Only a TGACortexNode exposes HeatExchangerOn; with any other Cortex type the press does
        /// nothing and is not logged.
        /// </summary>
        private void OnHeatExchanger(object obj)
        {
            TGACortexNode tgaCortexNode = Model.Cortex as TGACortexNode;

            if (tgaCortexNode == null)
            {
                return;
            }

            _notificationService.LogDebugButtonPressMessage("Heat Exchanger toggled to " + (tgaCortexNode.HeatExchangerOn ? "Off" : "On") + " From control panel general view");
            tgaCortexNode.HeatExchangerOn = !tgaCortexNode.HeatExchangerOn;
        }
        /// <summary>
        /// Shows the action a press would take: disable when the exchanger is on, and enable when
        /// it is off or the Cortex is not a TGACortexNode.
        /// </summary>
        public string HeatExchangerLocalizedState
        {
            get
            {
                TGACortexNode tgaCortexNode = Model.Cortex as TGACortexNode;
                return (tgaCortexNode != null && tgaCortexNode.HeatExchangerOn) ? Resources.StringDisable_Heat_Exchanger : Resources.StringEnable_Heat_Exchanger;
            }
        }

        public string EventToolTip
        {
            get
            {
                // Like the heat exchanger label, this text names the action opposite to the
                // current event state.
                return Model.Cortex.Event1On ? Resources.Disable_Disable_Event : Resources.String_Enable_Event;
            }
        }

        public string Event2ToolTip
        {
            get
            {
                return Model.Cortex.Event2On ? "Disable Event 2" : "Enable Event 2";
            }
        }

        public ICommand LoadCommand { get; private set; }
        /// <summary>
        /// Loads position 1; enablement comes from CanMove, which does not look at the autosampler
        /// itself.
        /// </summary>
        private void OnLoad(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Load Sample pressed from General Control Panel view");
            _tgaAutoSampler.LoadSample(1);
        }

        public ICommand UnloadCommand { get; private set; }
        private void OnUnload(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Unload Sample pressed from General Control Panel view");
            _tgaAutoSampler.UnloadSample();
        }

        public ICommand TareCommand { get; private set; }
        private void OnTare(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Tare Sample pressed from General Control Panel view");
            // Tares pan 1 of the transducer; enablement comes from Model.CanTare.
            Model.Transducer.TareSinglePan(1);
        }

        public ICommand ResetCommand { get; private set; }
        private void OnReset(object obj)
        {
            _notificationService.LogDebugButtonPressMessage("Reset Autosampler pressed from General Control Panel view");
            // The completion callback ignores its result.
            _tgaAutoSampler.Reset(_ => { });
        }


        /// <summary>
        /// This predicate needs an idle instrument and an online PCU with no active errors.
        /// </summary>
        private bool CanMove(object arg)
        {
            return !Model.Cortex.InstrumentIsBusy
                && Model.PCU.IsOnline
                && !Model.PCU.HasActiveErrors;
        }

        private bool CanTare(object arg)
        {
            return Model.CanTare;
        }

        /// <summary>
        /// Same conditions as CanMove, plus the autosampler's SampleReturnLocation must equal 1,
        /// the position OnLoad uses.
        /// </summary>
        private bool CanUnload(object arg)
        {
            return !Model.Cortex.InstrumentIsBusy
                && _tgaAutoSampler.SampleReturnLocation == 1
                && Model.PCU.IsOnline
                && !Model.PCU.HasActiveErrors;
        }
        #endregion Commands

        #region Properties
        /// <summary>
        /// Re-raised when the units service swaps its VariablesHandler, so the label follows unit
        /// changes.
        /// </summary>
        public string FlowRateUnits
        {
            get
            {
                return _unitsService.GetDisplayUnits(_mercuryVariable.VariableDisplay.Id);
            }
        }

        public string TemperatureReading
        {
            // Converts the Cortex's current temperature into display units and appends the unit
            // label, separated by a space.
            get { return _unitsService.ConvertToDisplay(_temperatureVariable.VariableDisplay.Id, Model.Cortex.CurrentTemperature) + " " + _unitsService.GetDisplayUnits(_temperatureVariable.VariableDisplay.Id); }
        }

        /// <summary>
        /// Written only by OnFurnace when it stops a COOL or HEAT motion; FurnaceState reads it so
        /// the label matches what the next press will do.
        /// </summary>
        private MercuryMotionState _lastMotionState;
        /// <summary>
        /// A busy instrument takes priority: it shows FurnaceInMotion during INITMAN_CAL and
        /// otherwise the raw ProgressMode text. Otherwise the label mirrors the OnFurnace branches,
        /// naming the action the next press performs.
        /// </summary>
        public string FurnaceState
        {
            get
            {
                if (Model.Cortex.InstrumentIsBusy)
                {
                    if (Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.INITMAN_CAL))
                    {
                        return Resources.FurnaceInMotion;
                    }
                    else
                    {
                        return Model.Cortex.ProgressMode.ToString();
                    }
                }
                if (Model.PCU is ITGAPCU tgaPCU)
                {
                    switch (tgaPCU.FurnacePositionState)
                    {
                        case MercuryFurnacePositionState.Closed:
                            return Resources.OpenTheFurnace;
                        case MercuryFurnacePositionState.Open:
                            return Resources.CloseTheFurnace;
                        case MercuryFurnacePositionState.Moving:
                            switch (((ITGAPCU)Model.PCU).FurnaceMotionState)
                            {
                                case MercuryMotionState.COOL:
                                    return Resources.StopTheFurnace;
                                case MercuryMotionState.HEAT:
                                    return Resources.StopTheFurnace;
                                case MercuryMotionState.IDLE:
                                    if (_lastMotionState == MercuryMotionState.COOL)
                                    {
                                        return Resources.CloseTheFurnace;
                                    }
                                    else
                                    {
                                        return Resources.OpenTheFurnace;
                                    }
                                default:
                                    return Resources.FurnaceInMotion;
                            }
                        default:
                            return Resources.Unknown;
                    }
                }
                // This literal is returned only when the PCU is not a TGA PCU.
                return "Unknown";
            }
        }

        private string _airCoolState;
        public string AirCoolState
        {
            get { return _airCoolState; }
            // The private setter is used only by CanFan; it raises a notification only when the
            // text actually changes.
            private set
            {
                if (AirCoolState == value)
                {
                    return;
                }
                _airCoolState = value;
                RaisePropertyChanged(nameof(AirCoolState));
            }
        }
        /// <summary>
        /// The tooltip reads the AutoSampler node through a direct ITGAASNode cast and names the
        /// autoloader only for that option.
        /// </summary>
        public string ResetToolTip
        {
            get
            {
                return ((ITGAASNode)Model.AutoSampler).SelectedAutoSamplerOption != TGAAutoSamplerOption.AutoLoader
                    ? Resources.ResetAutosampler
                    : Resources.ResetAutoloader;
            }
        }
        public IApplicationService ApplicationService
        {
            get { return _applicationService; }
        }

        #endregion Properties

        /// <summary>
        /// This is the same view choice as the GDM online handlers, made once at startup from the
        /// blending GDM's current state.
        /// </summary>
        private void InitializeGas()
        {
            _regionManager.RequestNavigate("GdmRegion", Model.BlendingGdm != null && Model.BlendingGdm.IsOnline ? "BlendingGdmView" : "BalanceGdmView");
        }
    }
}
