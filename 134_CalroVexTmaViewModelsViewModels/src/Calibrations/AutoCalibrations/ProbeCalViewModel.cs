/*
 * Drives a probe calibration screen. It turns the instrument node's control state into status
 * text, button visibility and auto-offset flags. It shows live force and dimension readings and
 * sends the start and continue calibration commands. The constructor wires four event sources: the
 * units service, Cortex real-time signals, FEP property changes and the Cortex busy flag. Each
 * handler queues its work with Task.Factory.StartNew, so the event source does not wait for the
 * bound properties to refresh. Start-button enablement is recomputed from the busy flag and the
 * auto-offset value's validation state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Statuses;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.ThermalResources.Properties;
using IInstrumentItemBinaryWritable = CalroVex.Common.MercuryDeviceSupport.IInstrumentItemBinaryWritable;
using MessageID = CalroVex.ThermalResources.NotificationNumber;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class ProbeCalViewModel : ViewModel<IMercuryInstrument>, IProbeCalViewModel
    {
        #region ivars

        /// <summary>
        /// Resolved from the container in the constructor and used for the success, error and debug
        /// log messages.
        /// </summary>
        private readonly INotificationService NotificationService;
        /// <summary>
        /// Model.FEP cast with `as`. The FEP handler and the start command read ControlStateEnum,
        /// Done, AutoOffset, FFGaugeBlockLength and ProbeType from it.
        /// </summary>
        private readonly TMAFEPNode fepNode;
        private IUnitsService _unitsService;
        /// <summary>
        /// Raises change notification on every set. The start command takes its probe type from
        /// fepNode.ProbeType, not from this property.
        /// </summary>
        public ProbeTypeEnum ProbeType
        {
            get { return _probeType; }
            set { _probeType = value; RaisePropertyChanged(nameof(ProbeType)); }
        }
        /// <summary>
        ///     Gets or sets the units service.
        /// </summary>
        public IUnitsService UnitsService
        {
            get { return _unitsService; }
            // Assignment and notification both go through the base class helper that takes the
            // backing field by reference.
            protected set { RaisePropertyChanged(value, ref _unitsService, () => UnitsService); }
        }

        #endregion

        #region Construction

        public ProbeCalViewModel(IApplicationService applicationService,
                                ISignalsService signalsService, ITestService testService, IUnitsService unitsService)
        {
            NotificationService = Resolve<INotificationService>();
            fepNode = Model.FEP as TMAFEPNode;
            CalibrateProbeCommand = new StrongDelegateCommand<object>(OnCalibrateProbeCommand);
            ContinueProbeCommand = new StrongDelegateCommand<object>(OnContinueProbeCommand);
            // Subscribing to the value's PropertyChanged lets AutoOffsetValueChanged re-evaluate
            // the Start button whenever the entered gauge block length changes.
            AutoOffsetValue = new ValidatableProperty(1.0, 10.0, 5.0, 2);
            AutoOffsetValue.PropertyChanged += AutoOffsetValueChanged;

            // Throws before any subscription is made, so a null units service never leaves
            // half-wired handlers behind.
            _unitsService = unitsService ?? throw new ArgumentNullException(nameof(unitsService));
            _unitsService.PropertyChanged += (sender, args) =>
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    // Only a VariablesHandler change re-raises the two reading properties, so
                    // bound views re-query ForceReading and DimensionReading.
                    if (args.PropertyName == nameof(_unitsService.VariablesHandler))
                    {
                        RaisePropertyChanged(nameof(ForceReading));
                        RaisePropertyChanged(nameof(DimensionReading));
                    }
                }));
            };

            // Every real-time signal status change, with no filtering, refreshes both readings.
            Model.Cortex.RealTimeSignalStatusChanged += (sender, args) =>
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    RaisePropertyChanged(nameof(ForceReading));
                    RaisePropertyChanged(nameof(DimensionReading));
                }));
            };

            Model.FEP.PropertyChanged += (sender, args) =>
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    // Notifications that arrive before the node reports itself initialized are
                    // dropped entirely, including state, done and auto-offset changes.
                    if (!Model.FEP.NodeInitialized) return;

                    if (args.PropertyName == nameof(fepNode.ControlStateEnum))
                    {
                        // Only Ready and ControlStop re-enable the auto-offset textbox. Ready also
                        // shows Start and hides Continue. ProbeInsertGaugeBlock does the reverse:
                        // Start is hidden and Continue shown, so the user inserts the block and
                        // presses Continue, which sends TmaCmdContinueProbeCal. ProbeMeasuring
                        // hides Continue again.
                        switch (fepNode.ControlStateEnum)
                        {
                            case ProbeControlStateEnum.Ready:
                                StartButtonVisibility = true;
                                ContinueButtonVisibility = false;
                                AutoOffsetTBEnable = true;
                                ProbeCalStatus = "Idle";
                                break;
                            case ProbeControlStateEnum.ProbeDown:
                                AutoOffsetTBEnable = false;
                                ProbeCalStatus = "Probe down";
                                break;
                            case ProbeControlStateEnum.ProbeUp:
                                AutoOffsetTBEnable = false;
                                ProbeCalStatus = "Probe up";
                                break;
                            case ProbeControlStateEnum.ProbeMeasuring:
                                AutoOffsetTBEnable = false;
                                ProbeCalStatus = "Measuring";
                                ContinueButtonVisibility = false;
                                break;
                            case ProbeControlStateEnum.ProbeZeroing:
                                AutoOffsetTBEnable = false;
                                ProbeCalStatus = "Zeroing";
                                break;
                            case ProbeControlStateEnum.ControlStop:
                                AutoOffsetTBEnable = true;
                                ProbeCalStatus = "Stop";
                                break;
                            case ProbeControlStateEnum.Calibrating:
                                AutoOffsetTBEnable = false;
                                ProbeCalStatus = "Calibrating";
                                break;
                            case ProbeControlStateEnum.ProbeUpLimitSwitch:
                                AutoOffsetTBEnable = false;
                                ProbeCalStatus = "Probe up limit switch";
                                break;
                            case ProbeControlStateEnum.ProbeDownLimitSwitch:
                                AutoOffsetTBEnable = false;
                                ProbeCalStatus = "Probe down limit switch";
                                break;
                            case ProbeControlStateEnum.ProbeInsertGaugeBlock:
                                AutoOffsetTBEnable = false;
                                StartButtonVisibility = false;
                                ContinueButtonVisibility = true;
                                ProbeCalStatus = "Insert gauge block";
                                break;
                            case ProbeControlStateEnum.Max:
                                AutoOffsetTBEnable = false;
                                ProbeCalStatus = "Max";
                                break;
                            // Unlisted states leave every flag and the status text as they were.
                            default:
                                break;
                        }
                    }

                    // Only a Passed done state logs the success message, with the dialog flag set.
                    // Other done states log nothing here.
                    if (args.PropertyName == nameof(fepNode.Done) && fepNode.Done == DoneStateEnum.Passed)
                    {
                        NotificationService.LogInfoMessage(MessageID.TMAProbeCalSuccess, Resources.TMAProbeCalSuccess, true);
                    }

                    if (args.PropertyName == nameof(fepNode.AutoOffset))
                    {
                        // Zero means auto offset is off. The AutoOffsetChecked setter already
                        // syncs AutoOffsetTBEnable and AutoOffsetText, so the following enable
                        // assignment matches what that setter does.
                        if (fepNode.AutoOffset == 0)
                        {
                            AutoOffsetChecked = false;
                            AutoOffsetTBEnable = false;
                        }
                        else
                        {
                            AutoOffsetChecked = true;
                            AutoOffsetTBEnable = true;
                        }
                    }

                    // Matched by literal string rather than nameof. It copies the node's
                    // FFGaugeBlockLength straight into the value, which in turn fires
                    // AutoOffsetValueChanged.
                    if (args.PropertyName == "AutoOffsetValue")
                    {
                        AutoOffsetValue.DoubleValue = fepNode.FFGaugeBlockLength;
                    }
                }));
            };

            // we need this to disable the Start Autocal button
            Model.Cortex.PropertyChanged += (sender, args) =>
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    if (!Model.Cortex.NodeInitialized) return;

                    if (args.PropertyName == nameof(Model.Cortex.InstrumentIsBusy))
                    {
                        // Writes the backing field and raises the notification itself, as
                        // AutoOffsetValueChanged does, instead of going through the
                        // StartButtonEnable setter.
                        _startButtonEnable = ValidateStartButton();
                        RaisePropertyChanged(nameof(StartButtonEnable));
                    }
                }));
            };
        }
        #endregion

        #region Properties

        /// <summary>
        /// Holds the gauge block length in millimetres. It is created in the constructor, and the
        /// start command converts it to micrometres.
        /// </summary>
        public IValidatableProperty AutoOffsetValue
        {
            get { return _autoOffsetValue; }
            set
            {
                _autoOffsetValue = value;

                RaisePropertyChanged(nameof(AutoOffsetValue));
            }
        }

        public ICommand CalibrateProbeCommand { get; set; }
        public ICommand ContinueProbeCommand { get; set; }

        public string ProbeCalStatus
        {
            get { return _probeCalStatus; }
            set
            {
                _probeCalStatus = value;
                RaisePropertyChanged(nameof(ProbeCalStatus));
            }
        }

        public string ProbeImageString
        {
            get { return _probeImageString; }
            set
            {
                _probeImageString = value;
                RaisePropertyChanged(nameof(ProbeImageString));
            }
        }

        /// <summary>
        /// Normally recomputed through ValidateStartButton on busy-flag and value changes. The
        /// public setter lets a direct assignment override that until the next recompute.
        /// </summary>
        public bool StartButtonEnable
        {
            get { return _startButtonEnable; }
            set
            {
                _startButtonEnable = value;
                RaisePropertyChanged(nameof(StartButtonEnable));
            }
        }

        public bool StartButtonVisibility
        {
            get { return _startButtonVisibility; }
            set
            {
                _startButtonVisibility = value;
                RaisePropertyChanged(nameof(StartButtonVisibility));
            }
        }

        public bool ContinueButtonVisibility
        {
            get { return _continueButtonVisibility; }
            set
            {
                _continueButtonVisibility = value;
                RaisePropertyChanged(nameof(ContinueButtonVisibility));
            }
        }

        public bool AutoOffsetTBEnable
        {
            get { return _autoOffsetTBEnable; }
            set
            {
                _autoOffsetTBEnable = value;
                RaisePropertyChanged(nameof(AutoOffsetTBEnable));
            }
        }

        /// <summary>
        /// A new list is built on every read. Each entry pairs the enum with "&lt;ProbeType
        /// label&gt; &lt;type label&gt;". Volumetric is left out for Tma_rh instruments, giving six
        /// entries instead of seven.
        /// </summary>
        public List<KeyValuePair<ProbeTypeEnum, string>> ProbeTypeList
        {
            get
            {
                var probeTypes = new List<KeyValuePair<ProbeTypeEnum, string>>();
                probeTypes.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Expansion,
                                                                    string.Format("{0} {1}", Resources.ProbeType, Resources.Expansion)));
                probeTypes.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Penetration,
                                                                    string.Format("{0} {1}", Resources.ProbeType, Resources.Penetration)));
                probeTypes.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Macroexpansion,
                                                                    string.Format("{0} {1}", Resources.ProbeType, Resources.Macroexpansion)));
                probeTypes.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Hemispherical,
                                                                    string.Format("{0} {1}", Resources.ProbeType, Resources.Hemispherical)));
                probeTypes.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Flexural,
                                                                    string.Format("{0} {1}", Resources.ProbeType, Resources.Flexural)));
                if (Model.GetInstrumentType != MercuryInstrumentTypes.Tma_rh)
                {
                    probeTypes.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.Volumetric,
                                                                        string.Format("{0} {1}", Resources.ProbeType, Resources.Volumetric)));
                }
                // Film or Fiber
                probeTypes.Add(new KeyValuePair<ProbeTypeEnum, string>(ProbeTypeEnum.FilmORFiber,
                                                                    string.Format("{0} {1}", Resources.ProbeType, Resources.FilmORFiber)));
                return probeTypes;
            }
        }
        /// <summary>
        /// Until real-time signal status exists, only the padded unit label is returned. Otherwise
        /// the current force uses the culture-aware N4 format, e.g. 1234.5 gives "1,234.5000" plus
        /// the Newton label in an en-US culture.
        /// </summary>
        public string ForceReading
        {
            get
            {
                var cortex = Model.Cortex as ITmaCortex;
                if (Model.Cortex.RealTimeSignalsStatus != null)
                {
                    return cortex.CurrentForce.ToString("N4") + " " + Resources.Newton;
                }

                return "  " + Resources.Newton;
            }
        }

        /// <summary>
        /// Same pattern as ForceReading but with three decimals, e.g. 12.3456 gives "12.346" plus
        /// the micrometre label.
        /// </summary>
        public string DimensionReading
        {
            get
            {
                var cortex = Model.Cortex as ITmaCortex;
                if (Model.Cortex.RealTimeSignalsStatus != null)
                {
                    return cortex.CurrentDimension.ToString("N3") + " " + Resources.MicroMeter;
                }

                return "  " + Resources.MicroMeter;
            }
        }

        public string AutoOffsetText
        {
            get { return _autoOffsetText; }
            set
            {
                _autoOffsetText = value;
                RaisePropertyChanged(nameof(AutoOffsetText));
            }
        }

        /// <summary>
        /// Change notification for the flag is raised only on an actual change. The textbox enable
        /// and the ON/OFF text are reapplied on every set, so assigning the same value still
        /// resyncs them.
        /// </summary>
        public bool AutoOffsetChecked
        {
            get { return _autoOffsetChecked; }
            set
            {
                if (_autoOffsetChecked != value)
                {
                    _autoOffsetChecked = value;
                    RaisePropertyChanged(nameof(AutoOffsetChecked));
                }
                if (value)
                {
                    AutoOffsetTBEnable = true;
                    AutoOffsetText = "Auto offset is ON";
                }
                else
                {
                    AutoOffsetTBEnable = false;
                    AutoOffsetText = "Auto offset is OFF";
                }
            }
        }

        #endregion

        #region Event Handlers

        protected void AutoOffsetValueChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only the wrapped value's "Value" notification counts. Any other property
            // notification from the validatable property is ignored.
            if (propertyChangedEventArgs.PropertyName != nameof(_autoOffsetValue.Value)) return;

            _startButtonEnable = ValidateStartButton();
            RaisePropertyChanged(nameof(StartButtonEnable));
        }

        /// <summary>
        /// Start is allowed only when the instrument is not busy and the gauge block length passes
        /// its validation.
        /// </summary>
        private bool ValidateStartButton()
        {
            return !Model.Cortex.InstrumentIsBusy && !_autoOffsetValue.HasErrors;
        }

        /// <summary>
        /// Builds the start command from the node's probe type. With auto offset on,
        /// DoAutoOffsetCalculation is 1 and the length is converted from mm to µm, e.g. 5.0 mm
        /// becomes 5000. With it off, the flag is 0 and a fixed 5000 is sent.
        /// </summary>
        private void OnCalibrateProbeCommand(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Probe Calibration Start button pressed", showDialog: false);
            var fepProbeCalStart = new TmaCmdStartProbeCal();
            fepProbeCalStart.ProbeType = (int)fepNode.ProbeType;


            if (AutoOffsetChecked)
            {
                fepProbeCalStart.DoAutoOffsetCalculation = 1;
                fepProbeCalStart.FFGaugeBlockLength = AutoOffsetValue.DoubleValue * 1000; // Diplay value is in mm
                NotificationService.LogDebugMessage("Gauge block length: " + fepProbeCalStart.FFGaugeBlockLength + "µm", false);
            }
            else
            {
                fepProbeCalStart.DoAutoOffsetCalculation = 0;
                fepProbeCalStart.FFGaugeBlockLength = 5000;
            }

            // SendCommand's result is inspected right away. A successful send logs nothing here,
            // and later progress is reported through the FEP state notifications.
            var cmd = Model.SendCommand(fepProbeCalStart);
            if (cmd.Result != InstrumentCommandResult.Success)
            {
                // Error code 301 gets its own TMAProbeCalWithoutForceCal message. Every other
                // failure logs TMAProbeCalFailed plus a debug line carrying the result.
                if (cmd.ErrorCode == 301)
                {
                    NotificationService.LogErrorMessage(MessageID.TMAProbeCalWithoutForceCal, Resources.TMAProbeCalWithoutForceCal);
                }
                else
                {
                    NotificationService.LogErrorMessage(MessageID.TMAProbeCalFailed, Resources.TMAProbeCalFailed);
                    NotificationService.LogDebugMessage("Probe calibration failed: " + cmd.Result, false);
                }
            }
        }

        /// <summary>
        /// Sent when the Continue button appears in the ProbeInsertGaugeBlock state. The command
        /// carries no payload, and failures are mapped the same way as for the start command.
        /// </summary>
        private void OnContinueProbeCommand(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Probe Calibration Continue button pressed", false);
            var fepProbeCalContinue = new TmaCmdContinueProbeCal();
            var cmd = Model.SendCommand(fepProbeCalContinue);
            if (cmd.Result != InstrumentCommandResult.Success)
            {
                if (cmd.ErrorCode == 301)
                {
                    NotificationService.LogErrorMessage(MessageID.TMAProbeCalWithoutForceCal, Resources.TMAProbeCalWithoutForceCal);
                }
                else
                {
                    NotificationService.LogErrorMessage(MessageID.TMAProbeCalFailed, Resources.TMAProbeCalFailed);
                    NotificationService.LogDebugMessage("Probe calibration failed: " + cmd.Result, false);
                }
            }
        }

        #endregion

        /// <summary>
        /// Initial screen state: Expansion probe, auto offset on, "Idle" status, Start enabled and
        /// visible, Continue hidden. The state handler later overwrites these from the node.
        /// </summary>
        private ProbeTypeEnum _probeType = ProbeTypeEnum.Expansion;
        private bool _autoOffsetChecked = true;
        private string _autoOffsetText = "Auto offset is ON";
        private IValidatableProperty _autoOffsetValue;
        private string _probeCalStatus = "Idle";
        private string _probeImageString = "";
        private bool _startButtonEnable = true;
        private bool _startButtonVisibility = true;
        private bool _continueButtonVisibility = false;
        private bool _autoOffsetTBEnable = true;
    }
}
