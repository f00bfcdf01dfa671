/*
 * Base view model for the weight-calibration screens of a TGA instrument: it builds Start and Stop
 * commands, turns the transducer's calibration state and step into localized texts, and answers
 * automation requests. The constructor resolves the notification and application services, takes
 * the transducer node from Model, creates the commands, hooks listeners on the instrument core and
 * the transducer, and registers with the request center. Listener events re-evaluate the commands
 * and raise LocalizedStatus or LocalizedStep, and BaseWeightCalModel_PropertyChanged then posts
 * those texts to the notification center. Only the first instance built in the process also logs
 * outcomes on background tasks, and for verification results it queries the instrument for percent
 * errors. The nested WeightCalibrationAutomation forwards Prompt, Start and Stop requests to a
 * model's OnStart and OnStop.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using static CalroVex.Utils.MainApp;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal
{
    /// <summary>
    ///     Class BaseWeightCalModel.
    ///     Implements the <see cref="Common.PublicInterfaces.PrismUtility.IViewModel{IMercuryInstrument}" />
    ///     Implements the <see cref="IBaseWeightCalModel" />
    /// </summary>
    /// <seealso cref="Common.PublicInterfaces.PrismUtility.IViewModel{IMercuryInstrument}" />
    /// <seealso cref="IBaseWeightCalModel" />
    abstract class BaseWeightCalModel : ViewModel<IMercuryInstrument>, IBaseWeightCalModel, RequestCenter.IRequestHandler
    {
        #region Local Variables

        //==========================================================================
        // VARIABLES
        //==========================================================================

        private static int _count;
        /// <summary>
        /// Null when Model.Transducer is not a TGATransducerNode; InitializeListeners checks for
        /// that, while OnStop and the two localized properties use it directly.
        /// </summary>
        protected readonly TGATransducerNode TransducerNode;
        /// <summary>
        /// Set on the thread that raises the Verify state and cleared by the background tasks that
        /// report the outcome, so it is volatile to keep those threads in step.
        /// </summary>
        private volatile bool _verifySeen;
        /// <summary>
        /// Low and high range percent errors from the last successful results query; both stay at
        /// zero until UpdateLowHighVerValues first gets a response.
        /// </summary>
        private float _lowError;
        private float _highError;
        /// <summary>
        ///     The notification service
        /// </summary>
        protected readonly INotificationService NotificationService;
        /// <summary>
        /// Backing field for ApplicationService, assigned once in the constructor.
        /// </summary>
        private IApplicationService _applicationService;

        #endregion
        #region DelegateCommands
        public ICommand StopCommand { get; private set; }

        public ICommand StartCommand { get; private set; }
        #endregion
        /// <summary>
        ///     Initializes a new instance of the <see cref="BaseWeightCalModel" /> class.
        /// </summary>
        protected BaseWeightCalModel()
        {
            #region initialize services
            // Services and TransducerNode are set before InitializeListeners runs, because the
            // handlers it adds use both.
            NotificationService = Resolve<INotificationService>();

            TransducerNode = Model.Transducer as TGATransducerNode;
            ApplicationService = Resolve<IApplicationService>();
            #endregion
            #region DelegateCommands

            // Both commands must exist before InitializeListeners, since every listener calls
            // AssertCanExecuteChanges, which re-evaluates these two.
            StartCommand = new StrongDelegateCommand<object>(OnStart, CanStart);
            StopCommand = new StrongDelegateCommand<object>(OnStop, CanStop);

            #endregion
            InitializeListeners();
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
            // Attached last, so the ApplicationService change raised a few lines up is never
            // mirrored; this handler ignores that name anyway.
            PropertyChanged += BaseWeightCalModel_PropertyChanged;
        }

        /// <summary>
        /// Mirrors the localized texts onto the TANotificationCenter notification center so listeners outside
        /// this view model see the same status and step the screen shows.
        /// </summary>
        public virtual void BaseWeightCalModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A status change posts both the status and the step text, because the step may have
            // moved with the state; a step change posts only the step. Each notification carries
            // its text under the key "value".
            switch (e.PropertyName)
            {
                case nameof(LocalizedStatus):
                    TANotificationCenter.NotificationCenter.Manager.post("LOCALIZED_STATUS", new TANotificationCenter.Notification
                    {
                        name = "LOCALIZED_STATUS",
                        sender = this,
                        info = new Dictionary<string, string> { { "value", LocalizedStatus } }
                    });

                    TANotificationCenter.NotificationCenter.Manager.post("LOCALIZED_STEP", new TANotificationCenter.Notification
                    {
                        name = "LOCALIZED_STEP",
                        sender = this,
                        info = new Dictionary<string, string> { { "value", LocalizedStep } }
                    });

                    break;
                case nameof(LocalizedStep):
                    TANotificationCenter.NotificationCenter.Manager.post("LOCALIZED_STEP", new TANotificationCenter.Notification
                    {
                        name = "LOCALIZED_STEP",
                        sender = this,
                        info = new Dictionary<string, string> { { "value", LocalizedStep } }
                    });
                    break;
            }
        }
        /// <summary>
        /// Claims only requests whose Facility is "WeightCalibrationAutomation"; for any other
        /// facility it returns false at once so other registered handlers can take the request.
        /// </summary>
        public virtual bool HandleRequest(RequestCenter.IRequest request)
        {
            if (!request.Facility.Equals("WeightCalibrationAutomation"))
            { return false; }

            bool handled = false;

            // The command switch runs through App.InvokeForUI, and the result is read from handled
            // after that call returns.
            App.InvokeForUI(new NoArgumentDelgate(() =>
            {
                // Got to be a better way
                switch (request.Command)
                {
                    // "OnStart" is recognised but runs nothing and reports false; starting by
                    // request goes through the nested automation handler's "Start" command.
                    case "OnStart":
                        {
                            handled = false;
                        }
                        break;
                    // "OnStop" stops the calibration the same way the Stop button does and reports
                    // the request as handled.
                    case "OnStop":
                        {
                            OnStop(null);
                            handled = true;
                        }
                        break;
                    default:
                        break;
                }
            }));

            return handled;
        }
        #region Action Methods


        /// <summary>
        /// Start is offered only while the instrument core is not busy; the Cortex listener
        /// re-evaluates this each time InstrumentIsBusy changes.
        /// </summary>
        protected virtual bool CanStart(object arg)
        {
            return !Model.Cortex.InstrumentIsBusy;
        }

        /// <summary>
        /// Derived screens supply the start sequence; the automation Start method also calls it,
        /// passing null.
        /// </summary>
        protected abstract void OnStart(object obj);

        /// <summary>
        /// Stop can always be pressed, even when nothing is running.
        /// </summary>
        private bool CanStop(object arg)
        {
            return true;
        }

        private void OnStop(object obj)
        {
            // Logs the press, asks the transducer's weight calibration to stop, then posts
            // "WeightCalibrationStop" with no notification payload for other listeners.
            NotificationService.LogDebugButtonPressMessage("Stop Weight Cal", false);
            TransducerNode.WeightCal.StopWeightCal();
            TANotificationCenter.NotificationCenter.Manager.post("WeightCalibrationStop", null);
        }
        #endregion
        #region Properties
        public IApplicationService ApplicationService
        {
            get => _applicationService;
            set { _applicationService = value; RaisePropertyChanged(nameof(ApplicationService)); }
        }

        /// <summary>
        /// Built on each read from the transducer's current state, so it changes only when a
        /// listener raises its name. Unlisted states give the Unknown text.
        /// </summary>
        public string LocalizedStatus
        {
            get
            {
                // Return the appropriate status
                switch (TransducerNode.CurrentCalibrationState)
                {
                    case WeightCalibrationStates.Ready: // Start
                        return Resources.StringReady;
                    case WeightCalibrationStates.Failed:
                        return Resources.FailedWeightCal;
                    case WeightCalibrationStates.LoadPan:
                        // In LoadPan, manual mode names no location, while the automatic modes
                        // name the pan location set for the current point: BOTTOM uses the empty
                        // location, MIDDLE the low and TOP the high.
                        if (TransducerNode.WeightCal.CurrentCalMode == WeightCalibrationModes.Manual)
                        {
                            // The interpolated {1} is the literal number 1, so the text is always
                            // the LoadingPan string followed by " 1".
                            return $"{Resources.LoadingPan} {1}";
                        }
                        else if (TransducerNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.BOTTOM)
                        {
                            return $"{Resources.LoadingPan} {TransducerNode.WeightCal.AutoWeightParameters.AutoEmptyLocation}";
                        }
                        else if (TransducerNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.MIDDLE)
                        {
                            return $"{Resources.LoadingPan} {TransducerNode.WeightCal.AutoWeightParameters.AutoLowLocation}";
                        }
                        else if (TransducerNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.TOP)
                        {
                            return $"{Resources.LoadingPan} {TransducerNode.WeightCal.AutoWeightParameters.AutoHighLocation}";
                        }
                        else
                        {
                            // A calibration point other than the three known steps yields an empty
                            // status instead of a location.
                            return "";
                        }
                    case WeightCalibrationStates.WeightRangeStabilize:
                        return Resources.WeightCalForm_GetStatusText_The_instrument_is_calibrating_the_weight_range___;
                    case WeightCalibrationStates.WeightStabilize:
                        return Resources.WeightStabilizing;
                    case WeightCalibrationStates.UnLoadPan:
                        return Resources.WeightCalForm_GetStatusText_Unloading_pan___;
                    case WeightCalibrationStates.WaitingForUser:
                        return Resources.WaitingForUser;
                    case WeightCalibrationStates.FurnaceClosing:
                        return Resources.FurnaceClosing;
                    case WeightCalibrationStates.Finished:
                        return Resources.Complete;
                    case WeightCalibrationStates.CycleComplete:
                        return Resources.CycleComplete;
                    case WeightCalibrationStates.FurnaceOpening:
                        return Resources.FurnaceOpening;
                    case WeightCalibrationStates.Verify:
                        return Resources.Verifying;
                    case WeightCalibrationStates.NoPan:
                        return Resources.PanNumberToFront;
                    case WeightCalibrationStates.RangeType:
                        return Resources.SettingWeightRange;
                    default:
                        return Resources.Unknown;
                }
            }
        }

        /// <summary>
        /// Manual mode names the pan load for each point (empty, lower, upper); every other mode
        /// names calibration fixture 1, 2 or 3. Any point that is not BOTTOM or MIDDLE falls to the
        /// third text.
        /// </summary>
        public string LocalizedStep
        {
            get
            {
                if (TransducerNode.WeightCal.CurrentCalMode == WeightCalibrationModes.Manual)
                {
                    if (TransducerNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.BOTTOM)
                    {
                        return Resources.EmptyPan;
                    }
                    else if (TransducerNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.MIDDLE)
                    {
                        return Resources.Lower;
                    }
                    else
                    {
                        return Resources.Upper;
                    }
                }
                else
                {
                    if (TransducerNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.BOTTOM)
                    {
                        return Resources.CalibrationFixture1;
                    }
                    else if (TransducerNode.WeightCal.CurrentCalibrationPoint == WeightCalStep.MIDDLE)
                    {
                        return Resources.CalibrationFixture2;
                    }
                    else
                    {
                        return Resources.CalibrationFixture3;
                    }
                }
            }
        }
        #endregion
        #region Helper Local Methods

        /// <summary>
        /// Adds the event handlers that keep the commands and the localized texts current. The
        /// handlers are never removed in this code.
        /// </summary>
        private void InitializeListeners()
        {
            // The counter is static and shared by all instances, so after this increment only the
            // first instance built in the process sees a count of 1.
            _count++;
            Model.Cortex.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args)
            {
                // Start depends on InstrumentIsBusy, so only that property triggers a
                // re-evaluation.
                if (args.PropertyName == nameof(Model.Cortex.InstrumentIsBusy)) AssertCanExecuteChanges();
            };

            if (TransducerNode != null)
            {
                // Any WeightCal change re-evaluates both commands; only a point or range change
                // alters the step text.
                TransducerNode.WeightCal.PropertyChanged += (sender, args) =>
                {
                    AssertCanExecuteChanges();
                    // "CurrentCalibrationRange" is matched as a plain string because nameof is
                    // used only for the point property.
                    if (args.PropertyName == nameof(TransducerNode.WeightCal.CurrentCalibrationPoint) || args.PropertyName == "CurrentCalibrationRange")
                    {
                        RaisePropertyChanged(nameof(LocalizedStep));
                    }
                };

                // Later instances only refresh their commands and texts; the logging handler below
                // is attached by the first instance alone, so each outcome is logged once, not
                // once per open view model.
                if (_count > 1)
                {
                    TransducerNode.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args)
                    {
                        if (args.PropertyName == nameof(TransducerNode.CurrentCalibrationState))
                        {
                            AssertCanExecuteChanges();
                            // Raises the transducer's property name on this view model as well,
                            // for bindings that listen for it here.
                            RaisePropertyChanged(nameof(TransducerNode.CurrentCalibrationState));
                            RaisePropertyChanged(nameof(LocalizedStatus));
                        }
                    };

                }
                else
                {
                    TransducerNode.PropertyChanged += (sender, args) =>
                    {

                        // The first instance handles the change on a task so the raising thread is
                        // not held up by logging and by the result query. The state is read when
                        // the change is raised, and the task uses that value.
                        var state = TransducerNode.CurrentCalibrationState;
                        // The state is read on the raising thread for every property change, but
                        // the flag is set only when the state change itself reports Verify; this
                        // marks that verification ran before the next Finished or Failed.
                        if (args.PropertyName == nameof(TransducerNode.CurrentCalibrationState) && state == WeightCalibrationStates.Verify)
                        {
                            _verifySeen = true;
                        }
                        // The outer task uses the state captured above, not a fresh read, so a
                        // quick later change does not alter what this task logs.
                        Task.Factory.StartNew(() =>
                        {
                            if (args.PropertyName == nameof(TransducerNode.CurrentCalibrationState))
                            {

                                AssertCanExecuteChanges();
                                RaisePropertyChanged(nameof(LocalizedStatus));
                                NotificationService.LogDebugMessage("CurrentCalState status seen: Value = " + state.ToString());

                                // On failure, the mode is read again inside a new task at run
                                // time. Advanced and Manual log the calibration error.
                                // WeightVerification reports the percent errors only when Verify
                                // was seen. Any other mode always queries and reports the
                                // verification failure.
                                if (state == WeightCalibrationStates.Failed)
                                {
                                    // Advanced Mode:Failed
                                    // Manual Mode:Failed
                                    Task.Factory.StartNew(() =>
                                    {
                                        if (TransducerNode.WeightCal.CurrentCalMode == WeightCalibrationModes.Advanced ||
                                            TransducerNode.WeightCal.CurrentCalMode == WeightCalibrationModes.Manual)
                                        {
                                            NotificationService.LogErrorMessage(4011, Resources.WeightCalibrationError, true);
                                            NotificationService.LogDebugMessage("Weight Cal Failed: Weight Cal State returned Failed.");
                                        }
                                        else if (TransducerNode.WeightCal.CurrentCalMode == WeightCalibrationModes.WeightVerification)
                                        {
                                            // The flag is cleared before the results query, so a
                                            // second Failed or Finished without a new Verify takes
                                            // the plain calibration branch.
                                            if (_verifySeen)
                                            {
                                                _verifySeen = false;
                                                UpdateLowHighVerValues();
                                                // Each error uses the N4 format, which gives four
                                                // decimals: a low error of 1.5 is shown as "1.5000".
                                                NotificationService.LogErrorMessage(4010, string.Format(Resources.VerificationFailedRange, _lowError.ToString("N4"), _highError.ToString("N4")), true);
                                                NotificationService.LogDebugMessage("Weight Verification Failed: Weight Cal State returned Failed. Low Range Percent Error = " + _lowError + ", High Range Percent Error = " + _highError);
                                            }
                                            else
                                            {
                                                // Verify was never seen, so no results are queried;
                                                // this call passes false for the last argument,
                                                // where the other error branches pass true.
                                                NotificationService.LogErrorMessage(4011, Resources.WeightCalibrationError, false);
                                                NotificationService.LogDebugMessage("Weight Cal Failed: Weight Cal State returned Failed.");
                                            }
                                        }
                                        else
                                        {
                                            _verifySeen = false;
                                            UpdateLowHighVerValues();
                                            NotificationService.LogErrorMessage(4010, string.Format(Resources.VerificationFailedRange, _lowError.ToString("N4"), _highError.ToString("N4")), true);
                                            NotificationService.LogDebugMessage("Weight Verification Failed: Weight Cal State returned Failed. Low Range Percent Error = " + _lowError + ", High Range Percent Error = " + _highError);
                                        }
                                    });
                                }
                                // Finished mirrors the Failed branch: calibration modes log
                                // success, verification with Verify seen reports the percent
                                // errors, and any other mode always queries and reports the
                                // verification success.
                                if (state == WeightCalibrationStates.Finished)
                                {
                                    // Advanced Mode:Finished
                                    // Manual Mode:Finished
                                    Task.Factory.StartNew(() =>
                                   {
                                       if (TransducerNode.WeightCal.CurrentCalMode == WeightCalibrationModes.Advanced ||
                                           TransducerNode.WeightCal.CurrentCalMode == WeightCalibrationModes.Manual)
                                       {
                                           NotificationService.LogInfoMessage(4013, Resources.WeightCalibrationHasSuccessfullyCompleted, true);
                                           NotificationService.LogDebugMessage("Weight Cal Success: Weight Cal State returned Finish.");
                                       }
                                       else if (TransducerNode.WeightCal.CurrentCalMode == WeightCalibrationModes.WeightVerification)
                                       {
                                           // The results are queried before the flag is cleared,
                                           // the reverse of the Failed branch; both orders leave
                                           // the flag false once the message is logged.
                                           if (_verifySeen)
                                           {
                                               UpdateLowHighVerValues();
                                               _verifySeen = false;
                                               NotificationService.LogInfoMessage(4012, string.Format(Resources.VerificationCompletedRange, _lowError.ToString("N4"), _highError.ToString("N4")), true);
                                               NotificationService.LogDebugMessage("Weight Verification Success: Weight Cal State returned Finished. Low Range Percent Error = " + _lowError + ", High Range Percent Error = " + _highError);
                                           }
                                           else
                                           {
                                               NotificationService.LogInfoMessage(4013, Resources.WeightCalibrationHasSuccessfullyCompleted, true);
                                               NotificationService.LogDebugMessage("Weight Cal Success: Weight Cal State returned Finish.");
                                           }
                                       }
                                       else
                                       {
                                           _verifySeen = false;
                                           UpdateLowHighVerValues();
                                           NotificationService.LogInfoMessage(4012, string.Format(Resources.VerificationCompletedRange, _lowError.ToString("N4"), _highError.ToString("N4")), true);
                                           NotificationService.LogDebugMessage("Weight Verification Success: Weight Cal State returned Finished. Low Range Percent Error = " + _lowError + ", High Range Percent Error = " + _highError);
                                       }
                                   });
                                }
                            }
                        });
                    };
                }
            }
        }

        /// <summary>
        /// Sends the get-results command and blocks on its response, so it is called only from
        /// background tasks.
        /// </summary>
        private void UpdateLowHighVerValues()
        {
            var res = Model.SendCommand(new MercuryTransducerGetWeightCalResultsCommand(), null).Response as MercuryTransducerGetWeightCalResultsResponse;
            // If the response is missing or of another type, the fields keep their previous
            // values, and the message that follows shows those older numbers.
            if (res == null)
            { return; }

            _lowError = res.LowRangePercentError;
            _highError = res.HighRangePercentError;
        }

        /// <summary>
        /// Called from listeners and background tasks; the view model's Dispatcher is handed to the
        /// helper along with each command.
        /// </summary>
        protected virtual void AssertCanExecuteChanges()
        {
            // Stop is refreshed first, then Start; only Start has a condition that changes.
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(StopCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(StartCommand, Dispatcher);
        }

        #endregion

        #region Weight Calibration Automation
        /// <summary>
        /// THIS CANNOT be a LOCAL VARIABLE because it has to remain persistent otherwise its methods are not called.
        /// </summary>
        public class WeightCalibrationAutomation : RequestCenter.IRequestHandler
        {
            /// <summary>
            /// The model whose OnStart and OnStop run for automation requests; it is held for the
            /// object's whole lifetime.
            /// </summary>
            BaseWeightCalModel _model;
            public WeightCalibrationAutomation(BaseWeightCalModel model)
            {
                _model = model;
                // Registers itself on construction, so it answers requests as soon as it exists.
                RequestCenter.RequestCenter.Manager.RegisterHandler(this);
            }
            /// <summary>
            /// Uses the same facility as the model's own handler but different command names:
            /// "Prompt", "Start" and "Stop" are handled here, and anything else returns false.
            /// </summary>
            public bool HandleRequest(RequestCenter.IRequest request)
            {
                if (!request.Facility.Equals("WeightCalibrationAutomation"))
                { return false; }

                bool handled = false;

                App.InvokeForUI(new NoArgumentDelgate(() =>
                {
                    // Got to be a better way !!
                    switch (request.Command)
                    {
                        case "Prompt":
                            {
                                Prompt();
                                handled = true;
                            }
                            break;
                        case "Start":
                            {
                                Start();
                                handled = true;
                            }
                            break;
                        case "Stop":
                            {
                                Stop();
                                handled = true;
                            }
                            break;
                        default:
                            break;
                    }
                }));

                return handled;
            }
            /// <summary>
            /// Prompts this instance.
            /// </summary>
            public virtual void Prompt()
            {
                // The message box runs on its own thread, so the UI thread is not blocked while it
                // waits for OK.
                System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    System.Windows.Forms.MessageBox.Show("Set desired weight ranges and press OK", "Semi-Auto Weight Calibration777", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    // Start runs on this thread once the box is closed, so OnStart is called off
                    // the UI thread in this path.
                    Start();
                });
                thread.Start();
            }
            /// <summary>
            /// Starts this instance.
            /// </summary>
            public void Start()
            {
                // Can reach the protected abstract OnStart because the class is nested inside
                // BaseWeightCalModel, and the call goes to the derived screen's start sequence.
                _model.OnStart(null);
            }
            /// <summary>
            /// Stops this instance.
            /// </summary>
            public void Stop()
            {
                // Calls the model's private OnStop, which nesting also allows, so an automated
                // stop behaves like the Stop button.
                _model.OnStop(null);
            }
            /// <summary>
            /// Parameterless delegate type used to wrap the lambda given to App.InvokeForUI in
            /// HandleRequest.
            /// </summary>
            private delegate void NoArgumentDelgate();
        }
        /// <summary>
        /// Same delegate shape for the outer class's HandleRequest, declared separately from the
        /// nested class's copy.
        /// </summary>
        private delegate void NoArgumentDelgate();
        #endregion
    }
}
