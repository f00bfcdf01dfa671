/*
 * Drives a weight calibration screen for a Mercury instrument. It exposes Start and Stop commands,
 * turns the FEP node's calibration state and step into localized status and step text, and reports
 * pass or fail results through the notification service. The constructor resolves services, builds
 * the commands and then wires listeners on the instrument's Cortex, the FEP node and its WeightCal
 * object. Changes there re-evaluate which commands can run and raise LocalizedStatus or
 * LocalizedStep changes, which this class's own PropertyChanged handler then reposts through
 * TANotificationCenter. Subclasses supply OnStart and may override CanStart and
 * AssertCanExecuteChanges.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonApplicationService;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal
{
    /// <summary>
    /// Base view model for the weight calibration screens; derived classes decide what Start does.
    /// </summary>
    internal abstract class BaseWeightCalModel :
        ViewModel<IMercuryInstrument>, IBaseWeightCalModel
    {
        /// <summary>
        /// Resolved in the constructor before the listeners are wired, because the listener tasks
        /// and OnStop log through it.
        /// </summary>
        protected readonly INotificationService NotificationService;
        protected readonly IMercurySAAFep FepNode;
        /// <summary>
        /// Static, so it is shared by every instance: it counts how many instances have wired
        /// listeners in this process, and only the first one gets the handler that logs pass and
        /// fail results.
        /// </summary>
        private static int _count;
        /// <summary>
        /// Volatile because it is set on the thread that raises the FEP event and is read and
        /// cleared inside thread-pool tasks. It records that a Verify state was seen, so a later
        /// Fail or Complete is reported with range errors.
        /// </summary>
        private volatile bool _verifySeen;
        /// <summary>
        /// Last low and high range percent errors read by UpdateLowHighVerValues; they keep their
        /// old values (0 at first) when a fetch returns no usable response.
        /// </summary>
        private float _lowError;
        private float _highError;
        private IApplicationService _applicationService;

        #region Properties
        /// <summary>
        /// Property for MercuryClient's Application Service
        /// </summary>
        public IApplicationService ApplicationService
        {
            get => _applicationService;
            set
            {
                _applicationService = value;
                RaisePropertyChanged(nameof(ApplicationService));
            }
        }

        /// <summary>
        /// Stop command ID
        /// </summary>
        public ICommand StopCommand { get; private set; }
        /// <summary>
        /// Start command ID
        /// </summary>
        public ICommand StartCommand { get; private set; }

        /// <summary>
        /// Localized string for the weight calibration form status
        /// </summary>
        public string LocalizedStatus
        {
            get
            {
                // Maps each calibration state to one resource string; any state not listed falls
                // to Unknown.
                switch (FepNode.CurrentCalibrationState)
                {
                    case WeightCalibrationStates.Ready:
                        return ThermalResources.Properties.Resources.StringReady;
                    case WeightCalibrationStates.Fail:
                        return ThermalResources.Properties.Resources.FailedWeightCal;
                    case WeightCalibrationStates.UserInput:
                        {
                            // In recalibration the prompt is always pan 1; the {1} inserts the
                            // integer 1, not a format argument.
                            if (FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.ReCalibration)
                            {
                                return $"{ThermalResources.Properties.Resources.LoadingPan} {1}";
                            }
                            // Outside recalibration the pan number comes from the auto weight
                            // parameters for the current step: Weight1 uses the empty location,
                            // Weight2 the low and Weight3 the high.
                            if (FepNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.Weight1)
                            {
                                return $"{ThermalResources.Properties.Resources.LoadingPan} {FepNode.WeightCal.AutoWeightParameters.AutoEmptyLocation}";
                            }
                            else if (FepNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.Weight2)
                            {
                                return $"{ThermalResources.Properties.Resources.LoadingPan} {FepNode.WeightCal.AutoWeightParameters.AutoLowLocation}";
                            }
                            else if (FepNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.Weight3)
                            {
                                return $"{ThermalResources.Properties.Resources.LoadingPan} {FepNode.WeightCal.AutoWeightParameters.AutoHighLocation}";
                            }
                            // Any other calibration point gives no prompt text in this state.
                            return "";
                        }
                    case WeightCalibrationStates.Calibrating:
                        return ThermalResources.Properties.Resources.WeightCalForm_GetStatusText_The_instrument_is_calibrating_the_weight_range___;
                    case WeightCalibrationStates.Stabilizing:
                        return ThermalResources.Properties.Resources.WeightStabilizing;
                    case WeightCalibrationStates.FurnaceOpening:
                        return ThermalResources.Properties.Resources.WeightCalForm_GetStatusText_Unloading_pan___;
                    case WeightCalibrationStates.WaitingForUser:
                        return ThermalResources.Properties.Resources.WaitingForUser;
                    case WeightCalibrationStates.FurnaceClosing:
                        return ThermalResources.Properties.Resources.FurnaceClosing;
                    case WeightCalibrationStates.Complete:
                        return ThermalResources.Properties.Resources.Complete;
                    case WeightCalibrationStates.StateCycleComplete:
                        return ThermalResources.Properties.Resources.CycleComplete;
                    case WeightCalibrationStates.FurnaceOpen:
                        return ThermalResources.Properties.Resources.FurnaceOpening;
                    case WeightCalibrationStates.Verify:
                        return ThermalResources.Properties.Resources.Verifying;
                    case WeightCalibrationStates.UserFirstStepInput:
                        return ThermalResources.Properties.Resources.PanNumberToFront;
                    case WeightCalibrationStates.CalibratingRange:
                        return ThermalResources.Properties.Resources.SettingWeightRange;
                    default:
                        return ThermalResources.Properties.Resources.Unknown;
                }
            }
        }

        /// <summary>
        /// Localized string for the weight calibration input location
        /// </summary>
        public string LocalizedStep
        {
            get
            {
                // Recalibration names the load by role: Weight1 is the empty pan, Weight2 the
                // lower weight, and any other point the upper weight.
                if (FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.ReCalibration)
                {
                    if (FepNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.Weight1)
                    {
                        return ThermalResources.Properties.Resources.EmptyPan;
                    }
                    else if (FepNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.Weight2)
                    {
                        return ThermalResources.Properties.Resources.Lower;
                    }
                    else
                    {
                        return ThermalResources.Properties.Resources.Upper;
                    }
                }
                // Normal calibration names the fixture instead, with the same Weight1, Weight2,
                // otherwise-third split.
                if (FepNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.Weight1)
                {
                    return ThermalResources.Properties.Resources.CalibrationFixture1;
                }
                else if (FepNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.Weight2)
                {
                    return ThermalResources.Properties.Resources.CalibrationFixture2;
                }
                else
                {
                    return ThermalResources.Properties.Resources.CalibrationFixture3;
                }
            }
        }
        #endregion
        #region Service Methods
        protected abstract void OnStart(object obj);
        /// <summary>
        /// Start is disabled while the Cortex reports the instrument busy; the Cortex listener
        /// re-evaluates this whenever InstrumentIsBusy changes.
        /// </summary>
        protected virtual bool CanStart(object arg)
        {
            if (Model.Cortex.InstrumentIsBusy)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Stop can always be pressed, so a calibration can be halted in any state.
        /// </summary>
        private bool CanStop(object arg)
        {
            return true;
        }
        private void OnStop(object obj)
        {
            // Logs the button press before asking the WeightCal node to stop.
            NotificationService.LogDebugButtonPressMessage("Stop Weight Cal");
            FepNode.WeightCal.StopWeightCal();
        }
        
        /// <summary>
        /// Posts a notification when the localized status or step changes.
        /// </summary>
        private void BaseWeightCalModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            // The case labels are string literals that must match the property names raised
            // through RaisePropertyChanged; renaming either property without updating them stops
            // the reposts.
            switch (propertyName)
            {
                case "LocalizedStatus":
                    // Reposts the current status text under the "value" key, reading the getter
                    // again at post time.
                    TANotificationCenter.NotificationCenter.Manager.post("LOCALIZED_STATUS", new TANotificationCenter.Notification
                    {
                        name = "LOCALIZED_STATUS",
                        sender = this,
                        info = new System.Collections.Generic.Dictionary<string, string> { { "value", LocalizedStatus } }
                    });
                    break;
                case "LocalizedStep":
                    TANotificationCenter.NotificationCenter.Manager.post("LOCALIZED_STEP", new TANotificationCenter.Notification
                    {
                        name = "LOCALIZED_STEP",
                        sender = this,
                        info = new System.Collections.Generic.Dictionary<string, string> { { "value", LocalizedStep } }
                    });
                    break;
            }
        }

        #endregion
        protected BaseWeightCalModel()
        {
            // Model, Resolve and Dispatcher come from the ViewModel base.
            NotificationService = Resolve<INotificationService>();
            // FepNode is null if the FEP is not an IMercurySAAFep. The listeners skip the FEP wiring in
            // that case, but the status and step getters and OnStop will still dereference it.
            FepNode = Model.FEP as IMercurySAAFep;
            // This setter raises PropertyChanged before the handler below is attached, and the
            // handler ignores this property name anyway.
            ApplicationService = Resolve<IApplicationService>();
            // The commands must exist before InitializeListeners runs, since the listeners call
            // AssertCanExecuteChanges, which re-evaluates both.
            StartCommand = new StrongDelegateCommand<object>((x) => OnStart(x), (x) => CanStart(x));
            StopCommand = new StrongDelegateCommand<object>((x) => OnStop(x), (x) => CanStop(x));
            InitializeListeners();
            // Attached last, so only the LocalizedStatus and LocalizedStep changes raised after
            // construction are reposted.
            PropertyChanged += BaseWeightCalModel_PropertyChanged;
        }

        #region On Data Changed Event Handlers and Helper methods.

        /// <summary>
        /// Initializes the event listener agents for property changed, and data changed.
        /// </summary>
        private void InitializeListeners()
        {
            // Incremented before the FEP branch, so the first instance sees 1 and takes the else
            // branch; every later instance sees 2 or more.
            _count++;

            // Keeps Start's enabled state in step with the instrument's busy flag.
            Model.Cortex.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(Model.Cortex.InstrumentIsBusy))
                {
                    AssertCanExecuteChanges();
                }
            };

            if (FepNode != null)
            {
                // Any WeightCal property change re-evaluates the commands, but step text is
                // refreshed only when the calibration point or the range changes; the range is
                // matched by a string literal.
                FepNode.WeightCal.PropertyChanged += (sender, args) =>
                {
                    AssertCanExecuteChanges();
                    if (args.PropertyName == nameof(FepNode.WeightCal.CurrentCalibrationPoint) ||
                    args.PropertyName == "CurrentCalibrationRange")
                    {
                        RaisePropertyChanged(nameof(LocalizedStep));
                    }
                };
                if (_count > 1)
                {
                    // Later instances only refresh commands and status text when the calibration
                    // state changes; they log no pass or fail results.
                    FepNode.PropertyChanged += (sender, args) =>
                    {
                        if (args.PropertyName == nameof(FepNode.CurrentCalibrationState))
                        {
                            AssertCanExecuteChanges();
                            RaisePropertyChanged(nameof(LocalizedStatus));
                        }
                    };
                }
                else
                {
                    FepNode.PropertyChanged += (sender, args) =>
                    {
                        // The state is read when the event is raised, and the thread-pool task
                        // uses that value.
                        var state = FepNode.CurrentCalibrationState;
                        // Flags entry into Verify so the Fail and Complete branches below can tell
                        // a verification run from a plain calibration.
                        if (args.PropertyName == nameof(FepNode.CurrentCalibrationState) && state == WeightCalibrationStates.Verify)
                        {
                            _verifySeen = true;
                        }
                        // A task is started for every FEP property change; the property name is
                        // checked inside the task, so unrelated changes start a task that does
                        // nothing.
                        Task.Factory.StartNew(() =>
                        {
                            if (args.PropertyName == nameof(FepNode.CurrentCalibrationState))
                            {
                                AssertCanExecuteChanges();
                                RaisePropertyChanged(nameof(LocalizedStatus));
                                NotificationService.LogDebugMessage($"CurrentCalState status seen: Value = {state}");
                                // Failure reporting runs in a further task because
                                // UpdateLowHighVerValues sends a command to the instrument and
                                // waits for its reply.
                                if (state == (WeightCalibrationStates.Fail))
                                {
                                    Task.Factory.StartNew(() =>
                                    {
                                        // Calibration and recalibration failures log error 4011
                                        // with the generic message and the flag set to true.
                                        if (FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.Calibration || FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.ReCalibration)
                                        {
                                            NotificationService.LogErrorMessage(4011, ThermalResources.Properties.Resources.WeightCalibrationError, true);
                                            NotificationService.LogDebugMessage("Weight Cal Failed: Weight Cal State returned Failed.");
                                            return;
                                        }
                                        if (FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.Verify)
                                        {
                                            // A verify-mode failure after the Verify state was
                                            // seen fetches the range errors and logs 4010. Without
                                            // that state, it logs 4011 with the flag false.
                                            if (_verifySeen)
                                            {
                                                _verifySeen = false;
                                                UpdateLowHighVerValues();
                                                // N4 gives four decimal places, so a low error of
                                                // 0.12345 is shown as 0.1235, with separators from
                                                // the current culture.
                                                NotificationService.LogErrorMessage(4010, string.Format(ThermalResources.Properties.Resources.VerificationFailedRange, _lowError.ToString("N4"), _highError.ToString("N4")), true);
                                                NotificationService.LogDebugMessage($"Weight Verification Failed: Weight Cal State returned Failed. Low Range Percent Error = {_lowError}, High Range Percent Error = {_highError}");
                                                return;
                                            }
                                            else
                                            {
                                                NotificationService.LogErrorMessage(4011, ThermalResources.Properties.Resources.WeightCalibrationError, false);
                                                NotificationService.LogDebugMessage("Weight Cal Failed: Weight Cal State returned Failed.");
                                                return;
                                            }
                                        }

                                        // Any other mode falls through to the verification failure
                                        // report with freshly fetched range errors, and the flag
                                        // is cleared first.
                                        _verifySeen = false;
                                        UpdateLowHighVerValues();
                                        NotificationService.LogErrorMessage(4010, string.Format(ThermalResources.Properties.Resources.VerificationFailedRange, _lowError.ToString("N4"), _highError.ToString("N4")), true);
                                        NotificationService.LogDebugMessage($"Weight Verification Failed: Weight Cal State returned Failed. Low Range Percent Error = {_lowError}, High Range Percent Error = {_highError}");
                                        return;
                                    });
                                }
                                // Complete is handled like Fail: 4013 for calibration,
                                // recalibration or verify without a seen Verify state, and 4012
                                // with range errors otherwise.
                                if (state == WeightCalibrationStates.Complete)
                                {
                                    Task.Factory.StartNew(() =>
                                    {
                                        if (FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.Calibration || FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.ReCalibration)
                                        {
                                            NotificationService.LogInfoMessage(4013, ThermalResources.Properties.Resources.WeightCalibrationHasSuccessfullyCompleted, true);
                                            NotificationService.LogDebugMessage("Weight Cal Success: Weight Cal State returned Finish.");
                                            return;
                                        }
                                        if (FepNode.WeightCal.CurrentCalMode == WeightCalibrationModes.Verify)
                                        {
                                            // Here the results are fetched before the flag is
                                            // cleared, the reverse of the Fail branch; both end
                                            // with the flag false.
                                            if (_verifySeen)
                                            {
                                                UpdateLowHighVerValues();
                                                _verifySeen = false;
                                                NotificationService.LogInfoMessage(4012, string.Format(ThermalResources.Properties.Resources.VerificationCompletedRange, _lowError.ToString("N4"), _highError.ToString("N4")), true);
                                                NotificationService.LogDebugMessage($"Weight Verification Success: Weight Cal State returned Finished. Low Range Percent Error = {_lowError}, High Range Percent Error = {_highError}");
                                                return;
                                            }
                                            else
                                            {
                                                NotificationService.LogInfoMessage(4013, ThermalResources.Properties.Resources.WeightCalibrationHasSuccessfullyCompleted, true);
                                                NotificationService.LogDebugMessage("Weight Cal Success: Weight Cal State returned Finish.");
                                                return;
                                            }
                                        }
                                        // Modes other than calibration, recalibration and verify
                                        // report a verification success with range errors.
                                        _verifySeen = false;
                                        UpdateLowHighVerValues();
                                        NotificationService.LogInfoMessage(4012, string.Format(ThermalResources.Properties.Resources.VerificationCompletedRange, _lowError.ToString("N4"), _highError.ToString("N4")), true);
                                        NotificationService.LogDebugMessage($"Weight Verification Success: Weight Cal State returned Finished. Low Range Percent Error = {_lowError}, High Range Percent Error = {_highError}");
                                    });
                                }
                            }
                        });
                    };
                }
            }
        }

        /// <summary>
        /// Updates the Low and High Range Percent Errors
        /// </summary>
        private void UpdateLowHighVerValues()
        {
            // Asks the instrument for the stored weight calibration results and waits for the
            // response through Model.SendCommand.
            MercuryTransducerGetWeightCalResultsCommand updateStatsCommand = new MercuryTransducerGetWeightCalResultsCommand();
            MercuryTransducerGetWeightCalResultsResponse response = Model.SendCommand(updateStatsCommand).Response as MercuryTransducerGetWeightCalResultsResponse;
            // A missing response or one of another type leaves the previous error values in place,
            // so the message that follows shows those values.
            if (response is null)
            {
                return;
            }
            _lowError = response.LowRangePercentError;
            _highError = response.HighRangePercentError;
        }

        /// <summary>
        /// Checks conditions for StrongDelegateCommand and performs ReEvaluation on them
        /// </summary>
        protected virtual void AssertCanExecuteChanges()
        {
            // Both commands are re-evaluated together, with the Dispatcher passed to the helper,
            // because this is called from event handlers and thread-pool tasks.
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(StopCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(StartCommand, Dispatcher);
        }
        #endregion
    }
}
