/*
 * Runs the auto-sampler and furnace controls of a control panel over an instrument model's Cortex,
 * Transducer and PCU. The constructor builds each command from an execute method and, for most, a
 * can-execute predicate. It then subscribes handlers to model change events, and every handler
 * moves its work onto a thread-pool task before re-evaluating command availability or raising
 * FurnaceState or UnloadSampleTooltip. Load, unload and reset set a busy flag, re-evaluate the
 * commands, and clear the flag in the completion callback. OnFurnace records the last motion
 * direction, and FurnaceState reads it back to pick its label. Dispose detaches the same delegate
 * instances the constructor stored in fields.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using Prism.Mvvm;

namespace CalroVex.MercuryTgaViewModels.ViewModels
{
    internal class AutoSamplerViewModel : ViewModel<IMercuryInstrument>, IAutoSamplerViewModel
    {
        public IApplicationService ApplicationService { get; set; }
        /// <summary>
        /// Cached copy of Cortex.ProcedureRunStatus. While it is null, CanFurnace enables the
        /// furnace command before checking anything else.
        /// </summary>
        private MercuryProcedureRunStatus? _procedureStatus;
        /// <summary>
        /// Set only when OnFurnace stops a moving furnace. Once the furnace is idle in an Unknown
        /// position, both OnFurnace and FurnaceState use it: Opening means close next, and any
        /// other value means open next.
        /// </summary>
        private MercuryMotionState _lastMotionState;
        /// <summary>
        /// Null when the PCU is not a TGAPCUNode. CanS, SamplePanLoaded and UnloadSampleTooltip
        /// guard against that case.
        /// </summary>
        private TGAPCUNode _tgaAutoSampler;
        private INotificationService _notificationService;
        private ITestService _testService;
        private int _requestedSampleLocation = 1;
        private int _panToFrontNumber = 1;
        private int _tarePanNumber = 1;
        /// <summary>
        /// The handlers are kept in fields because anonymous delegates can only be unsubscribed
        /// through the same instance, which Dispose needs.
        /// </summary>
        private PropertyChangedEventHandler _cortexPropertyChanged;
        private PropertyChangedEventHandler _transducerPropertyChanged;
        private PropertyChangedEventHandler _autoSamplerPropertyChanged;
        private EventHandler _cortexModeChanged;
        private PropertyChangedEventHandler _pcuPropertyChanged;
        #region constructor

        public AutoSamplerViewModel(IApplicationService applicationService, INotificationService notificationService, ITestService testService)
        {
            ApplicationService = applicationService ?? throw new ArgumentNullException("applicationService");
            _notificationService = notificationService ?? throw new ArgumentNullException("notificationService");
            _testService = testService ?? throw new ArgumentNullException("testService");
            // Snapshot taken before any change event arrives, so CanFurnace has a status value
            // from the start.
            _procedureStatus = base.Model.Cortex.ProcedureRunStatus;
            this.ResetCommand = new StrongDelegateCommand<object>(this.OnReset, this.CanReset);
            this.SCommand = new StrongDelegateCommand<object>(this.OnS, this.CanS);
            this.LoadSamplePanNumberCommand = new StrongDelegateCommand<object>(this.OnLoadSamplePanNumber, this.CanLoadSamplePanNumber);
            this.FurnaceCommand = new StrongDelegateCommand<object>(this.OnFurnace, this.CanFurnace);
            this.SettingsCommand = new StrongDelegateCommand<object>(this.OnSettings, this.CanSettings);
            // The tare page, preweigh page and tray configuration commands have no predicate, and
            // AssertCanExecuteChanges never re-evaluates them.
            TarePageCommand = new StrongDelegateCommand<object>(this.OnTarePageCommand);
            PreweighPageCommand = new StrongDelegateCommand<object>(this.OnPreweighPageCommand);
            TareCommand = new StrongDelegateCommand<object>(this.OnTareCommand, this.CanTareCommand);
            TrayConfigCommand = new StrongDelegateCommand<object>(this.OnTrayConfigCommand);
            PanToFrontCommand = new StrongDelegateCommand<object>(this.OnPanToFrontCommand, this.CanPanToFrontCommand);
            // The assignment inside += stores the handler in its field and subscribes it in a
            // single expression.
            base.Model.Cortex.PropertyChanged += _cortexPropertyChanged = delegate (object sender, PropertyChangedEventArgs args)
            {
                Task.Factory.StartNew(delegate ()
                {
                    if (args.PropertyName == "ProcedureRunStatus")
                    {
                        // The cache is updated before re-evaluation so that CanFurnace reads the
                        // new status.
                        this._procedureStatus = base.Model.Cortex.ProcedureRunStatus;
                        this.AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == "InstrumentIsBusy")
                    {
                        this.AssertCanExecuteChanges();
                    }
                    if (args.PropertyName == "CurrentControlTemperature")
                    {
                        // Temperature only feeds the 500-degree limit in CanFurnace, so only the
                        // furnace command is re-evaluated.
                        StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(this.FurnaceCommand, base.Dispatcher);
                    }
                });
            };
            base.Model.Transducer.PropertyChanged += _transducerPropertyChanged = delegate (object sender, PropertyChangedEventArgs args)
            {
                Task.Factory.StartNew(delegate ()
                {
                    if (args.PropertyName == "CurrentCalibrationState")
                    {
                        this.AssertCanExecuteChanges();
                    }
                });
            };
            // The `as` cast yields null for any other PCU type, and in that case no auto-sampler
            // handler is attached.
            this._tgaAutoSampler = (base.Model.PCU as TGAPCUNode);
            if (this._tgaAutoSampler != null)
            {
                this._tgaAutoSampler.PropertyChanged += _autoSamplerPropertyChanged = delegate (object sender, PropertyChangedEventArgs args)
                {
                    Task.Factory.StartNew(delegate ()
                    {
                        string propertyName = args.PropertyName;
                        // A change of return location alters the tooltip text and CanS, since a
                        // location of zero disables unloading.
                        if (propertyName == "SampleReturnLocation")
                        {
                            this.RaisePropertyChanged("UnloadSampleTooltip");
                            this.AssertCanExecuteChanges();
                            return;
                        }
                        // Apart from SampleReturnLocation, only IsAvailable and
                        // AutoSamplerIsMoving lead to re-evaluation; every other property is
                        // ignored.
                        if (propertyName != "IsAvailable" && propertyName != "AutoSamplerIsMoving")
                        {
                            return;
                        }
                        this.AssertCanExecuteChanges();
                    });
                };
            }
            base.Model.Cortex.ModeChanged += _cortexModeChanged = delegate (object sender, EventArgs args)
            {
                Task.Factory.StartNew(new Action(this.AssertCanExecuteChanges));
            };
            if (base.Model.PCU != null)
            {
                base.Model.PCU.PropertyChanged += _pcuPropertyChanged = delegate (object sender, PropertyChangedEventArgs args)
                {
                    Task.Factory.StartNew(delegate ()
                    {
                        // Any furnace position or motion change re-raises FurnaceState, so the
                        // button label is recomputed.
                        if (args.PropertyName == "FurnacePositionState" || args.PropertyName == "FurnaceMotionState" || args.PropertyName == "IsInMotion")
                        {
                            this.RaisePropertyChanged("FurnaceState");
                        }
                        if (args.PropertyName == "IsOnline")
                        {
                            this.AssertCanExecuteChanges();
                        }
                    });
                };
            }
        }

        /// <summary>
        /// Mirrors the constructor's null checks, so that only handlers that were actually attached
        /// are removed, before the base class disposes.
        /// </summary>
        public override void Dispose()
        {
            base.Model.Cortex.PropertyChanged -= _cortexPropertyChanged;
            base.Model.Transducer.PropertyChanged -= _transducerPropertyChanged;
            if (this._tgaAutoSampler != null)
            {
                this._tgaAutoSampler.PropertyChanged -= _autoSamplerPropertyChanged;
            }
            base.Model.Cortex.ModeChanged -= _cortexModeChanged;
            if (base.Model.PCU != null)
            {
                base.Model.PCU.PropertyChanged -= _pcuPropertyChanged;
            }
            base.Dispose();
        }
        #endregion Constructor

        #region Properties        
        private bool _isResetting;
        private bool _unloadingSample;
        private bool _loadingSample;
        public ITestService TestService
        {
            get => _testService;
            protected set => RaisePropertyChanged(value, ref _testService, () => TestService);
        }
        /// <summary>
        /// Chooses its action from the current furnace state: Open closes, Closed opens, a moving
        /// Unknown stops and records the direction, and an idle Unknown reverses that direction.
        /// For example, a press while Opening calls StopMotion and stores Opening, and a second
        /// press once Idle calls CloseFurnace. Completion results are ignored. For any other
        /// position nothing is sent and the logged action stays empty.
        /// </summary>
        private void OnFurnace(object arg)
        {
            string operatorAction = "";
            // When the PCU is not an ITGAPCU, the method returns without sending a command or
            // logging.
            if (!(base.Model.PCU is ITGAPCU))
            {
                return;
            }
            switch (((IMercuryPCU)(base.Model.PCU as ITGAPCU)).FurnacePositionState)
            {
                case MercuryFurnacePositionState.Open:
                    operatorAction = Resources.Close;
                    base.Model.PCU.CloseFurnace(delegate (bool b) { });
                    break;
                case MercuryFurnacePositionState.Closed:
                    operatorAction = Resources.Open;
                    base.Model.PCU.OpenFurnace(delegate (bool b) { });
                    break;
                case MercuryFurnacePositionState.Unknown:
                    switch (((IMercuryPCU)(base.Model.PCU as ITGAPCU)).FurnaceMotionState)
                    {
                        case MercuryMotionState.Opening:
                            this._lastMotionState = MercuryMotionState.Opening;
                            operatorAction = Resources.stop;
                            base.Model.PCU.StopMotion(null);

                            break;
                        case MercuryMotionState.Closing:
                            operatorAction = Resources.stop;
                            this._lastMotionState = MercuryMotionState.Closing;
                            base.Model.PCU.StopMotion(null);

                            break;
                        case MercuryMotionState.Idle:
                            if (this._lastMotionState == MercuryMotionState.Opening)
                            {
                                operatorAction = Resources.Close;
                                base.Model.PCU.CloseFurnace(delegate (bool b) { });
                            }
                            else
                            {
                                operatorAction = Resources.Open;
                                base.Model.PCU.OpenFurnace(delegate (bool b) { });
                            }
                            break;
                    }
                    break;
            }
            _notificationService.LogDebugButtonPressMessage("Furnace toggled to: " + operatorAction + " from control panel general view",false, null);
        }
        /// <summary>
        /// Raises FurnaceState on every evaluation, so the label refreshes whenever availability is
        /// rechecked. The checks run in order: a null status enables; an offline PCU disables; a
        /// busy instrument disables unless it is in HardStandbyWarmup; an Open furnace enables.
        /// Finally, a non-Zirconium furnace above 500 disables. For example, a Closed non-Zirconium
        /// furnace at 520 returns false, at 480 returns true, and the same furnace Open at 520
        /// returns true.
        /// </summary>
        private bool CanFurnace(object arg)
        {
            RaisePropertyChanged("FurnaceState");
            if (!_procedureStatus.HasValue)
            {
                return true;
            }
            if (!base.Model.PCU.IsOnline)
            {
                return false;
            }

            if (base.Model.Cortex.InstrumentIsBusy && base.Model.Cortex.InstrumentIsBusy && !(base.Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.HardStandbyWarmup)))
            {
                return false;
            }
            if (base.Model.PCU.FurnacePositionState == MercuryFurnacePositionState.Open)
            {
                return true;
            }
            if (base.Model.PCU is ITGAPCU pcuNode && pcuNode.FurnaceType != TgaFurnaceTypes.Zirconium && base.Model.Cortex.CurrentControlTemperature > 500)
            {
                return false;
            }
            return true;
        }
        private void OnTrayConfigCommand(object arg)
        {
            ApplicationService.DisplayTrayConfig();
        }
        /// <summary>
        /// The flag disables Reset at once through re-evaluation. The callback clears it whatever
        /// the result flag b is.
        /// </summary>
        private void OnReset(object arg)
        {
            this._isResetting = true;
            this.AssertCanExecuteChanges();
            this._tgaAutoSampler.Reset(delegate (bool b)
            {
                this._isResetting = false;
                this.AssertCanExecuteChanges();
            });
        }
        private bool CanReset(object arg)
        {
            return !this._isResetting && BaseCanMoveAutosampler();
        }
        /// <summary>
        /// Unloads the sample through the auto-sampler, logging the return location first. The busy
        /// flag follows the same set, re-evaluate and clear pattern as reset.
        /// </summary>
        private void OnS(object arg)
        {
            this._unloadingSample = true;
            this.AssertCanExecuteChanges();
            _notificationService.LogDebugButtonPressMessage(string.Format(Resources.UnloadSamplePan, this._tgaAutoSampler.SampleReturnLocation),false, null);
            this._tgaAutoSampler.UnloadSample(delegate (bool b)
            {
                this._unloadingSample = false;
                this.AssertCanExecuteChanges();
            }, true);
        }
        /// <summary>
        /// Disabled while an unload is running, when there is no auto-sampler, or when
        /// SampleReturnLocation is zero. SamplePanLoaded reports that same zero.
        /// </summary>
        private bool CanS(object arg)
        {
            if (this._unloadingSample)
            {
                return false;
            }
            if (this._tgaAutoSampler == null || this._tgaAutoSampler.SampleReturnLocation == 0)
            {
                return false;
            }
            return BaseCanMoveAutosampler();
        }
        private void OnSettings(object arg)
        {
            ApplicationService.RequestOptions("OptionsAutoSampler");
        }
        private bool CanSettings(object arg)
        {
            return true;
        }
        /// <summary>
        /// Loads the pan numbered by LoadSamplePanNumber, which starts at 1 and is set through its
        /// property.
        /// </summary>
        private void OnLoadSamplePanNumber(object arg)
        {
            this._loadingSample = true;
            this.AssertCanExecuteChanges();
            this._tgaAutoSampler.LoadSample(this.LoadSamplePanNumber, delegate (bool b)
            {
                this._loadingSample = false;
                this.AssertCanExecuteChanges();
            });
        }
        private bool CanLoadSamplePanNumber(object arg)
        {
            if (this._loadingSample)
            {
                return false;
            }
            return BaseCanMoveAutosampler();
        }
        /// <summary>
        /// The shared gate for reset, unload, load, tare and pan-to-front; only a busy instrument
        /// blocks them.
        /// </summary>
        private bool BaseCanMoveAutosampler()
        {
            return !base.Model.Cortex.InstrumentIsBusy ;
        }
        private void OnTarePageCommand(object arg)
        {
            ApplicationService.MakeTarePreweighVisible(TarePreweigh.Tare);
        }
        private void OnPreweighPageCommand(object arg)
        {
            ApplicationService.MakeTarePreweighVisible(TarePreweigh.Preweigh);
        }
        public ICommand ResetCommand { get; private set; }
        public ICommand SCommand { get; private set; }
        public ICommand FurnaceCommand { get; private set; }
        public ICommand SettingsCommand { get; private set; }
        public ICommand LoadSamplePanNumberCommand { get; private set; }
        public ICommand TareCommand { get; private set; }
        public ICommand TarePageCommand { get; private set; }
        public ICommand TrayConfigCommand { get; private set; }
        public ICommand PreweighPageCommand { get; private set; }
        /// <summary>
        /// Reports 0 when there is no auto-sampler.
        /// </summary>
        public int SamplePanLoaded => this._tgaAutoSampler?.SampleReturnLocation ?? 0;
        /// <summary>
        /// While the instrument is busy, the label is FurnaceInMotion during HardStandbyWarmup and
        /// otherwise the progress mode's ToString. When idle, it names the action OnFurnace would
        /// take for the same state. If the PCU is not an ITGAPCU, the label is the literal
        /// "Unknown" rather than the resource text.
        /// </summary>
        public string FurnaceState 
        {
            get
            {
                if(base.Model.Cortex.InstrumentIsBusy)
                {
                    if(base.Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.HardStandbyWarmup))
                    {
                        return Resources.FurnaceInMotion;
                    }

                    return (base.Model.Cortex.ProgressMode).ToString();
                }
                else
                {
                    if(base.Model.PCU is ITGAPCU pcuNode )
                    {
                        switch (((IMercuryPCU)pcuNode).FurnacePositionState)
                        {
                            case MercuryFurnacePositionState.Closed:
                                return Resources.OpenTheFurnace;
                            case MercuryFurnacePositionState.Open:
                                return Resources.CloseTheFurnace;
                            case MercuryFurnacePositionState.Unknown:
                                switch (((IMercuryPCU)(base.Model.PCU as ITGAPCU)).FurnaceMotionState)
                                {
                                    case MercuryMotionState.Opening:
                                        return Resources.StopTheFurnace;
                                    case MercuryMotionState.Closing:
                                        return Resources.StopTheFurnace;
                                    case MercuryMotionState.Idle:
                                        if (this._lastMotionState == MercuryMotionState.Opening)
                                        {
                                            return Resources.CloseTheFurnace;
                                        }
                                        return Resources.OpenTheFurnace;
                                    default:
                                        return Resources.FurnaceInMotion;
                                }
                            default:
                                return Resources.Unknown;
                        }
                    }                 
                    return "Unknown";
                }
                
            }
        } 
        /// <summary>
        /// This setter, like those of PanToFrontNumber and TarePanNumber, raises no change
        /// notification.
        /// </summary>
        public int LoadSamplePanNumber
        {
            get => this._requestedSampleLocation;
            set => this._requestedSampleLocation = value;
        }

        public int PanToFrontNumber 
        {
            get => this._panToFrontNumber;
            set => this._panToFrontNumber = value;
        }
        public int TarePanNumber
        {
            get => this._tarePanNumber;
            set => this._tarePanNumber = value;
        }
        /// <summary>
        /// The location is formatted with the invariant culture and shows 0 without an
        /// auto-sampler. It is re-raised whenever SampleReturnLocation changes.
        /// </summary>
        public string UnloadSampleTooltip
        {
            get
            {
                return string.Format(Resources.UnloadSamplePan, (this._tgaAutoSampler?.SampleReturnLocation ?? 0).ToString(CultureInfo.InvariantCulture));
            }
        }
        #endregion Properties
        #region Functions

        /// <summary>
        /// The log entry is written even when Transducer is null and no tare is sent.
        /// </summary>
        private void OnTareCommand(object arg)
        {
            _notificationService.LogDebugButtonPressMessage("Tare pan " + TarePanNumber.ToString() + " pressed from control panel", false, null);
            base.Model.Transducer?.TareSinglePan(TarePanNumber);
        }

        private bool CanTareCommand(object arg)
        {
            return BaseCanMoveAutosampler();
        }

        /// <summary>
        /// Sends nothing when the PCU is not a TGAPCUNode, and passes no completion callback.
        /// </summary>
        private void OnPanToFrontCommand(object arg)
        {
            _notificationService.LogDebugButtonPressMessage( "Pan to front pressed from control panel", false, null);
            (base.Model.PCU as TGAPCUNode)?.PanToFront(PanToFrontNumber, null);
        }
        private bool CanPanToFrontCommand(object arg)
        {
            return BaseCanMoveAutosampler();
        }
        public ICommand PanToFrontCommand { get; private set; }
        /// <summary>
        /// Re-evaluates the six commands that have state-dependent predicates. Re-evaluating
        /// FurnaceCommand also raises FurnaceState through CanFurnace.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(SCommand, base.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FurnaceCommand, base.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(LoadSamplePanNumberCommand, base.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ResetCommand, base.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(PanToFrontCommand, base.Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(TareCommand, base.Dispatcher);
        }

        #endregion Functions
    }
}
