/*
 * Drives an autosampler and furnace control panel. It exposes commands to load and unload sample
 * and reference pans, reset the autosampler, move the furnace, tare and open the tare, preweigh,
 * tray and options pages, plus bound properties read from the instrument model. The constructor
 * subscribes to property events on the Cortex, on the autosampler when it is an SDTASNode, and on
 * the PCU when one exists. Each handler runs on a new task and raises property changes or
 * re-evaluates the commands' enabled state. OnFurnace and FurnaceState share _lastMotionState to
 * choose a direction when the furnace is stopped at an unknown position, and Dispose removes the
 * subscriptions.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalResources;
using CalroVex.ThermalResources.Properties;
using Prism.Services;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonTestService;
using System.Globalization;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels
{
    class AutoSamplerViewModel : ViewModel<IMercuryInstrument>, IAutoSamplerViewModel
    {
        #region finals....
        /// <summary>
        /// Used only to open other screens: tray configuration, the autosampler options page and
        /// the tare or preweigh page.
        /// </summary>
        public IApplicationService ApplicationService { get; set; }
        #endregion

        #region private fields....
        private IValidatableProperty _requestedSampleLocation;
        private IValidatableProperty _requestedReferenceLocation;
        /// <summary>
        /// Remembers which way the furnace was moving when OnFurnace sent a stop, so a later press
        /// and the FurnaceState label can continue in that direction; any value other than Closing
        /// means open.
        /// </summary>
        private MercuryMotionState _lastMotionState;
        private SDTASNode _sdtAutoSampler;
        private INotificationService _notificationService;
        private ITestService _testService;
        /// <summary>
        /// Set by OnS before the unload starts and cleared in its completion callback; while true,
        /// CanS disables the command so the unload cannot be sent twice.
        /// </summary>
        private bool _unloadingSample;
        /// <summary>
        /// Reference counterpart of _unloadingSample, set by OnR and read by CanR.
        /// </summary>
        private bool _unloadingReference;
        private int _tarePanNumber;
        /// <summary>
        /// The handler delegates are kept in fields so Dispose can remove the same instances; a
        /// fresh lambda there would not match the subscribed one.
        /// </summary>
        private PropertyChangedEventHandler _cortexPropertyChanged;
        private PropertyChangedEventHandler _autoSamplerPropertyChanged;
        private PropertyChangedEventHandler _pcuPropertyChanged;
        private Action<object> _cortexModeChanged;

        #endregion

        #region constructor

        public AutoSamplerViewModel(IApplicationService applicationService, INotificationService notificationService, ITestService testService)
        {
            ApplicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            _testService = testService ?? throw new ArgumentNullException(nameof(testService));

            ResetCommand = new StrongDelegateCommand<object>(OnReset, CanReset);
            SCommand = new StrongDelegateCommand<object>(OnS, CanS);
            RCommand = new StrongDelegateCommand<object>(OnR, CanR);
            // Assigned through the property setter rather than the field, so
            // RequestedLocationOnErrorsChanged is hooked and validation changes re-evaluate the
            // load commands.
            LoadReferencePanNumber = new ValidatableProperty(0, 30, 1);
            LoadSamplePanNumber = new ValidatableProperty(0, 30, 1);
            LoadSamplePanNumberCommand = new StrongDelegateCommand<object>(OnLoadSamplePanNumber, CanLoadSamplePanNumber);
            LoadReferencePanNumberCommand = new StrongDelegateCommand<object>(OnLoadReferencePanNumber, CanLoadReferencePanNumber);
            FurnaceCommand = new StrongDelegateCommand<object>(OnFurnace, CanFurnace);
            SettingsCommand = new StrongDelegateCommand<object>(OnSettings, CanSettings);
            TarePageCommand = new StrongDelegateCommand<object>(OnTarePageCommand);
            PreweighPageCommand = new StrongDelegateCommand<object>(OnPreweighPageCommand);
            TareCommand = new StrongDelegateCommand<object>(OnTareCommand, CanTareCommand);
            TrayConfigCommand = new StrongDelegateCommand<object>(OnTrayConfigCommand);
            // Shares CanTareCommand with TareCommand, so both follow Model.CanTare.
            TareEmptyBeams = new StrongDelegateCommand<object>(OnTareEmptyBeams, CanTareCommand);

            // The assignment expression stores the handler and subscribes it in one step, and
            // every event is handled on a new task rather than on the raising thread.
            Model.Cortex.PropertyChanged += _cortexPropertyChanged = (sender, args) => Task.Factory.StartNew(() =>
            {
                if (args.PropertyName == nameof(Model.Cortex.InstrumentIsBusy))
                    AssertCanExecuteChanges();

                // Only the furnace command depends on temperature, through the 600 limit in
                // CanFurnace, so only it is re-evaluated here.
                if (args.PropertyName == nameof(Model.Cortex.CurrentControlTemperature))
                    StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FurnaceCommand, Dispatcher);
                // SamplingMode decides which resource text UnloadReferenceTooltip uses, so the
                // tooltip must be refreshed.
                if (args.PropertyName == nameof(ISDTCortex.SamplingMode))
                    RaisePropertyChanged(nameof(UnloadReferenceTooltip));
            });

            _sdtAutoSampler = Model.AutoSampler as SDTASNode;
            if (_sdtAutoSampler != null)
                _sdtAutoSampler.PropertyChanged += _autoSamplerPropertyChanged = (sender, args) => Task.Factory.StartNew(() =>
                {
                    // The named cases refresh the bound properties that read the return locations;
                    // after the switch, every autosampler property change re-evaluates the
                    // commands, so an IsAvailable change does it twice.
                    switch (args.PropertyName)
                    {
                        case nameof(SDTASNode.SampleReturnLocation):
                            RaisePropertyChanged(nameof(SamplePanLoaded));
                            RaisePropertyChanged(nameof(UnloadSampleTooltip));
                            break;
                        case nameof(SDTASNode.ReferenceReturnLocation):
                            RaisePropertyChanged(nameof(ReferencePanLoaded));
                            RaisePropertyChanged(nameof(UnloadReferenceTooltip));
                            break;
                        case nameof(SDTASNode.IsAvailable):
                            AssertCanExecuteChanges();
                            break;
                    }
                    AssertCanExecuteChanges();
                });

            // Both branches re-evaluate the commands, so any mode change from any sender has the
            // same effect.
            _cortexModeChanged = sender => Task.Factory.StartNew(() =>
            {
                if (sender is IMercuryNode node && node.IsExperimentActive)
                    AssertCanExecuteChanges();
                else
                    AssertCanExecuteChanges();
            });
            // Subscribed through a named method rather than a lambda so Dispose can remove it with
            // the same method group.
            Model.Cortex.ModeChanged += OnCortexModeChanged;

            // The PCU subscription is skipped when there is no PCU; CanFurnace treats a missing
            // PCU as offline.
            if (Model.PCU != null)
                Model.PCU.PropertyChanged += _pcuPropertyChanged = (sender, args) => Task.Factory.StartNew(() =>
                {
                    // FurnaceState is computed from both the position and the motion state, so a
                    // change in either refreshes the label and the furnace command.
                    if (args.PropertyName == nameof(Model.PCU.FurnacePositionState) || args.PropertyName == nameof(Model.PCU.FurnaceMotionState))
                    {
                        RaisePropertyChanged(nameof(FurnaceState));
                        AssertCanExecuteChanges();
                    }

                    if (args.PropertyName == nameof(Model.PCU.IsOnline))
                        AssertCanExecuteChanges();
                });
        }

        /// <summary>
        /// The cast throws InvalidCastException if the transducer is not an ISDTTransducer.
        /// </summary>
        private void OnTareEmptyBeams(object obj)
        {
            ((ISDTTransducer)Model.Transducer).ForceTare();
        }

        /// <summary>
        /// Forwards to the delegate built in the constructor; the null-conditional call does
        /// nothing if that delegate is unset.
        /// </summary>
        private void OnCortexModeChanged(object sender, EventArgs args)
        {
            _cortexModeChanged?.Invoke(sender);
        }

        #endregion

        #region TestService
        public ITestService TestService
        {
            get => _testService;
            protected set => RaisePropertyChanged(value, ref _testService, () => TestService);
        }

        #endregion

        #region commands...
        private void OnTrayConfigCommand(object arg)
        {
            ApplicationService.DisplayTrayConfig();
        }

        #region OnFurnace
        /// <summary>
        /// Toggles the furnace. When the position is unknown, a press stops a moving furnace, and a
        /// press after that resumes the interrupted direction. Example: position Unknown with
        /// motion Opening records Opening and sends a stop; the next press sees Stopped with a last
        /// motion that is not Closing, so it opens. The chosen button text is only used for the
        /// log.
        /// </summary>
        private void OnFurnace(object arg)
        {
            string button = "";

            // A PCU that is not an ISDTPCU returns here, before anything is logged.
            if (!(Model.PCU is ISDTPCU))
                return;

            switch ((Model.PCU as ISDTPCU).FurnacePositionState)
            {
                case MercuryFurnacePositionState.Open:
                    button = Resources.Close;
                    Model.PCU.CloseFurnace((b) => { });
                    break;

                case MercuryFurnacePositionState.Closed:
                    button = Resources.Open;
                    Model.PCU.OpenFurnace((b) => { });
                    break;

                // when position is unknown, use motions
                case MercuryFurnacePositionState.Unknown:
                    switch ((Model.PCU as ISDTPCU).FurnaceMotionState)
                    {
                        case MercuryMotionState.Closing:
                            _lastMotionState = MercuryMotionState.Closing;
                            button = Resources.stop;
                            Model.PCU.StopMotion(null);
                            break;

                        case MercuryMotionState.Opening:
                            button = Resources.stop;
                            _lastMotionState = MercuryMotionState.Opening;
                            Model.PCU.StopMotion(null);
                            break;

                        // when stationary, determine last motion that was sent
                        case MercuryMotionState.Stopped:
                            // Only a stop sent while Closing makes this press close; every other
                            // recorded value opens.
                            if (_lastMotionState == MercuryMotionState.Closing)
                            {
                                button = Resources.Close;
                                Model.PCU.CloseFurnace((b) => { });
                            }
                            else 
                            {
                                button = Resources.Open;
                                Model.PCU.OpenFurnace((b) => { });
                            }
                            break;
                    }

                    break;
            }

            //log it
            _notificationService.LogInfoMessage(3510, string.Format(Resources.MoveFurnacePressed, button));
        }

        /// <summary>
        /// A busy instrument normally disables the furnace button. When the busy state includes the
        /// furnace-in-motion progress flag, the button stays enabled so a moving furnace can still
        /// be stopped. After that, the PCU must exist and be online, and the control temperature
        /// must be strictly below 600: 599.9 enables the button, 600 disables it.
        /// </summary>
        private bool CanFurnace(object arg)
        {
            if (Model.Cortex.InstrumentIsBusy && !Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBFurnaceInMotion))
                return false;

            return Model.PCU != null && Model.PCU.IsOnline && Model.Cortex.CurrentControlTemperature < 600;
        }

        #endregion OnFurnace

        #region OnReset
        /// <summary>
        /// Re-evaluates before the reset so the commands reflect the new state at once, and again
        /// in the reset's completion callback.
        /// </summary>
        private void OnReset(object arg)
        {
            AssertCanExecuteChanges();
            _sdtAutoSampler.Reset(b => AssertCanExecuteChanges());
        }


        private bool CanReset(object arg)
        {
            return BaseCanLoadUnloadAutosampler();
        }
        #endregion OnReset

        #region 'S' Command

        /// <summary>
        /// The flag is set before re-evaluation so CanS already returns false when the buttons
        /// refresh; the callback clears it and re-evaluates once the unload completes.
        /// </summary>
        private void OnS(object arg)
        {
            _unloadingSample = true;

            AssertCanExecuteChanges();
            _notificationService.LogDebugButtonPressMessage(String.Format(Resources.UnloadSamplePan, _sdtAutoSampler.SampleReturnLocation));

            _sdtAutoSampler.UnloadSample(b =>
                {
                    _unloadingSample = false;
                    AssertCanExecuteChanges();
                }, true);
        }

        /// <summary>
        /// Disabled while an unload is in flight or while the sample return location is 0;
        /// otherwise the shared autosampler gate decides.
        /// </summary>
        private bool CanS(object arg)
        {
            if (_unloadingSample)
                return false;

            // just try for this node
            if (_sdtAutoSampler.SampleReturnLocation == 0)
                return false;

            return BaseCanLoadUnloadAutosampler();
        }

        #endregion 'S' Command

        #region 'R' Command

        /// <summary>
        /// Mirrors OnS for the reference pan, using _unloadingReference and
        /// ReferenceReturnLocation.
        /// </summary>
        private void OnR(object arg)
        {
            _unloadingReference = true;

            AssertCanExecuteChanges();
            _notificationService.LogDebugButtonPressMessage(String.Format(Resources.UnloadReferencePan, _sdtAutoSampler.ReferenceReturnLocation));

            _sdtAutoSampler.UnloadReference(b =>
            {
                _unloadingReference = false;
                AssertCanExecuteChanges();
            }, true);
        }

        private bool CanR(object arg)
        {
            if (_unloadingReference)
                return false;

            // just try for this node
            if (_sdtAutoSampler.ReferenceReturnLocation == 0)
                return false;

            return BaseCanLoadUnloadAutosampler();
        }

        #endregion 'R' Command

        #region OnSettings
        private void OnSettings(object arg)
        {
            ApplicationService.RequestOptions("OptionsAutoSampler");
        }

        private bool CanSettings(object arg)
        {
            return true;
        }
        #endregion OnSettings

        #region LoadSample
        /// <summary>
        /// The load runs on a new task with no completion callback, so the commands are
        /// re-evaluated afterwards only through the autosampler's property events. The cast
        /// truncates the value, so 3.7 would request pan 3.
        /// </summary>
        private void OnLoadSamplePanNumber(object arg)
        {
            AssertCanExecuteChanges();
            Task.Factory.StartNew(() => _sdtAutoSampler.LoadSample((int)LoadSamplePanNumber.DoubleValue));
        }

        /// <summary>
        /// HasErrors reflects the validation on LoadSamplePanNumber; ErrorsChanged triggers
        /// re-evaluation, so this check updates as the user edits the value.
        /// </summary>
        private bool CanLoadSamplePanNumber(object arg)
        {
            // Also, if error occured, don't allow!
            if (LoadSamplePanNumber.HasErrors)
                return false;

            return BaseCanLoadUnloadAutosampler();
        }
        #endregion LoadSample

        #region LoadReference
        private void OnLoadReferencePanNumber(object arg)
        {
            AssertCanExecuteChanges();
            Task.Factory.StartNew(() => _sdtAutoSampler.LoadReference((int)LoadReferencePanNumber.DoubleValue));
        }

        private bool CanLoadReferencePanNumber(object arg)
        {
            // Also, if error occured, don't allow!
            if (LoadReferencePanNumber.HasErrors)
                return false;

            return BaseCanLoadUnloadAutosampler();
        }
        #endregion LoadReference

        /// <summary>
        /// Gate shared by the reset, unload and load commands: the autosampler must be online and
        /// the instrument not busy.
        /// </summary>
        private bool BaseCanLoadUnloadAutosampler()
        {
            if (!Model.AutoSampler.IsOnline)
                return false;

            if (Model.Cortex.InstrumentIsBusy)
                return false;

            return true;
        }

        #region Tare
        private void OnTarePageCommand(object arg)
        {
            ApplicationService.MakeTarePreweighVisible(TarePreweigh.Tare);
        }

        private void OnPreweighPageCommand(object arg)
        {
            ApplicationService.MakeTarePreweighVisible(TarePreweigh.Preweigh);
        }

        private void OnTareCommand(object arg)
        {
        }

        /// <summary>
        /// Used by both TareCommand and TareEmptyBeams.
        /// </summary>
        private bool CanTareCommand(object arg)
        {
            return Model.CanTare;
        }

        #endregion Tare


        public ICommand ResetCommand { get; private set; }
        public ICommand SCommand { get; private set; }
        public ICommand FurnaceCommand { get; private set; }
        public ICommand RCommand { get; private set; }

        public ICommand SettingsCommand { get; private set; }
        public ICommand LoadSamplePanNumberCommand { get; private set; }
        public ICommand LoadReferencePanNumberCommand { get; private set; }
        public ICommand TareCommand { get; private set; }

        public ICommand TarePageCommand { get; private set; }
        public ICommand TrayConfigCommand { get; private set; }
        public ICommand PreweighPageCommand { get; private set; }

        public ICommand TareEmptyBeams { get; private set; }

        #endregion

        #region bound properties....

        /// <summary>
        /// Raised from the autosampler handler when SampleReturnLocation changes, so the bound
        /// value follows the node.
        /// </summary>
        public int SamplePanLoaded
        {
            get
            {
                return _sdtAutoSampler.SampleReturnLocation;
            }
        }

        public int ReferencePanLoaded
        {
            get
            {
                return _sdtAutoSampler.ReferenceReturnLocation;
            }
        }

        /// <summary>
        /// Only stored and returned; nothing else in this class reads or writes it.
        /// </summary>
        public int TarePanNumber
        {
            get
            {
                return _tarePanNumber;
            }

            set
            {
                _tarePanNumber = value;
            }
        }

        /// <summary>
        /// Gives the label for the action the furnace button will take, matching the branches of
        /// OnFurnace: Closed shows the open text, Open shows the close text, a moving furnace shows
        /// the stop text, and a stopped furnace at an unknown position follows _lastMotionState.
        /// Any other motion state shows FurnaceInMotion, any other position shows the Unknown
        /// resource, and a missing or non-SDT PCU returns the literal "Unknown".
        /// </summary>
        public string FurnaceState
        {
            get
            {
                var pcu = Model.PCU as ISDTPCU;

                if (pcu != null)
                {
                    switch (pcu.FurnacePositionState)
                    {
                        case MercuryFurnacePositionState.Closed:
                            return Resources.OpenTheFurnace;

                        case MercuryFurnacePositionState.Open:
                            return Resources.CloseTheFurnace;

                        case MercuryFurnacePositionState.Unknown:
                            switch ((Model.PCU as ISDTPCU).FurnaceMotionState)
                            {
                                case MercuryMotionState.Closing:
                                    return Resources.StopTheFurnace;

                                case MercuryMotionState.Opening:
                                    return Resources.StopTheFurnace;

                                case MercuryMotionState.Stopped:
                                    if (_lastMotionState == MercuryMotionState.Closing)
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
                            break;

                        default:
                            return Resources.Unknown;
                    }
                }

                return "Unknown";
            }
        }

        /// <summary>
        /// Sets the user requested Location.
        /// </summary>
        public IValidatableProperty LoadSamplePanNumber
        {
            get { return _requestedSampleLocation; }
            set
            {
                // The old property is unhooked and disposed before it is replaced, so a discarded
                // value can no longer trigger re-evaluation; null is accepted and simply leaves
                // nothing hooked.
                if (_requestedSampleLocation != null)
                {
                    _requestedSampleLocation.ErrorsChanged -= RequestedLocationOnErrorsChanged;
                    _requestedSampleLocation.Dispose();
                }
                _requestedSampleLocation = value;
                if (_requestedSampleLocation != null)
                {
                    _requestedSampleLocation.ErrorsChanged += RequestedLocationOnErrorsChanged;
                }
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Shared by both pan number properties, so a validation change on either one re-evaluates
        /// all the commands.
        /// </summary>
        private void RequestedLocationOnErrorsChanged(object sender, DataErrorsChangedEventArgs dataErrorsChangedEventArgs)
        {
            AssertCanExecuteChanges();
        }

        /// <summary>
        /// Sets the user requested Location.
        /// </summary>
        public IValidatableProperty LoadReferencePanNumber
        {
            get { return _requestedReferenceLocation; }
            set
            {
                if (_requestedReferenceLocation != null)
                {
                    _requestedReferenceLocation.ErrorsChanged -= RequestedLocationOnErrorsChanged;
                    _requestedReferenceLocation.Dispose();
                }
                _requestedReferenceLocation = value;
                if (_requestedReferenceLocation != null)
                {
                    _requestedReferenceLocation.ErrorsChanged += RequestedLocationOnErrorsChanged;
                }
                RaisePropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// The location is formatted with the invariant culture so the number does not vary with
        /// the UI culture.
        /// </summary>
        public string UnloadSampleTooltip => String.Format(Resources.UnloadSamplePan, _sdtAutoSampler.SampleReturnLocation.ToString(CultureInfo.InvariantCulture));
        /// <summary>
        /// The text switches between the reference and sample resource depending on the Cortex
        /// sampling mode, but the number shown is always ReferenceReturnLocation. The cast throws
        /// if the Cortex is not an ISDTCortex.
        /// </summary>
        public string UnloadReferenceTooltip => String.Format(((ISDTCortex)Model.Cortex).SamplingMode == SampleModeEnum.Reference ? Resources.UnloadReferencePan : Resources.UnloadSamplePan
                                                                                                                        , _sdtAutoSampler.ReferenceReturnLocation.ToString(CultureInfo.InvariantCulture));

        #region Private Methods
        /// <summary>
        /// Re-evaluates the seven commands whose enabled state depends on instrument or autosampler
        /// state, each handed to the helper with this view model's Dispatcher. Settings, tare and
        /// page commands are not included.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(FurnaceCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(SCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(RCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(LoadSamplePanNumberCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(LoadReferencePanNumberCommand, Dispatcher);

            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ResetCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(TareEmptyBeams, Dispatcher);
        }

        /// <summary>
        /// Only the unload and load commands are dropped here, and the event subscriptions made in
        /// the constructor are removed; the remaining commands are left as they are.
        /// </summary>
        public override void Dispose()
        {
            // Each removal uses the delegate stored in the constructor; the same null checks apply
            // because those handlers were only added when the autosampler or PCU was present.
            Model.Cortex.PropertyChanged -= _cortexPropertyChanged;
            Model.Cortex.ModeChanged -= OnCortexModeChanged;
            if (_sdtAutoSampler != null)
                _sdtAutoSampler.PropertyChanged -= _autoSamplerPropertyChanged;
            if (Model.PCU != null)
                Model.PCU.PropertyChanged -= _pcuPropertyChanged;

            base.Dispose();

            SCommand = null;
            RCommand = null;
            LoadSamplePanNumberCommand = null;
            LoadReferencePanNumberCommand = null;
        }

        #endregion
    }

}
