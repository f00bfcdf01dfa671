/*
 * Builds the Control Panel status display from instrument events: status icon, status text,
 * current segment text, temperature reading, remaining time and a progress bar. Real-time signal
 * status changes from the Cortex and motion changes on the autosampler both queue
 * UpdateUponSignalStatusChange on the dispatcher. That method refreshes the temperature, re-raises
 * RemainingTime, and picks the icon and texts from the busy flag, pending motion, progress mode
 * and run status. Reading RemainingTime also updates Progress, so the bar moves when bound views
 * reread it. Dispose detaches the two handlers that the constructor attaches.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.Misc.CustomControls;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PrismUtility;
using System.Linq.Expressions;
using CalroVex.MercuryCommonExecutionService;
using System.Threading.Tasks;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    /// <summary>
    /// Class providing view model for Status view displayed by Control Panel.
    /// Status provides information on current status of the running procedure that
    /// is animated when that procedure is running.
    /// </summary>
    public class StatusViewModel : ViewModel<IMercuryInstrument>, IStatusViewModel
    {
        //Backing store for additional bound properties
        private readonly IVariableDisplay _temperatureVariable;
        private IUnitsService _unitsService;
        private string _temperatureReading;
        private IExecutionService _executionService;
        private MercuryProcedureRunStatus _procStatus;
        private BitmapImage _statusImage;
        /// <summary>
        /// Its Value is set from the RemainingTime getter rather than from the update method.
        /// </summary>
        private FancyProgressBar _progress = new FancyProgressBar { Value = 0 };
        private string _statusText;
        private string _segmentText;

        /// <summary>
        /// Constructor of Status ViewModel
        /// </summary>
        public StatusViewModel(IUnitsService unitsService, IExecutionService executionService)
        {
            // Both services are required, and a null argument throws before any event subscription
            // is made. The display starts with the idle icon, the idle text and no segment until
            // the first update.
            _unitsService = unitsService ?? throw new Exception("argument unitsService cannot be null");
            _executionService = executionService ?? throw new Exception("argument executionService cannot be null");
            StatusImage = new BitmapImage(new Uri("/CalroVex;component/Resources/StatusIdle.png", UriKind.RelativeOrAbsolute));
            StatusText = Resources.Idle;
            SegmentText = Resources.NoSegment;
            _temperatureVariable = AppVariablesHelper.VariablesHandler.GetVariable(VariableConstants.Temperature);
            Model.Cortex.RealTimeSignalStatusChanged += CortexOnRealTimeSignalStatusChanged;
            // The autosampler is only watched when it implements INotifyPropertyChanged; Dispose
            // uses the same test to detach.
            var sampler = Model.AutoSampler as INotifyPropertyChanged;
            if (sampler != null)
                sampler.PropertyChanged += AutoSamplerOnPropertyChanged;
            
        }

        private void AutoSamplerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
            // Only these two motion properties trigger a refresh; other autosampler changes are
            // ignored.
            if (e.PropertyName == nameof(MercuryAutoSamplerNode.IsAuxiliaryUiMotionPending) ||
                e.PropertyName == nameof(MercuryAutoSamplerNode.IsInMotion))
            {
                Task.Factory.StartNew(() => 
                {

                    //Change signal status on main thread
                    Dispatcher.BeginInvoke(new Action(UpdateUponSignalStatusChange));
                });

            }
        }




        //Update stuff after a signal status change has occurred
        private void CortexOnRealTimeSignalStatusChanged(object sender, EventArgs eventArgs)
        {
            // The update is queued with BeginInvoke, so the bound properties are set on the
            // dispatcher thread and the event sender is not blocked.
            Task.Factory.StartNew(() =>
            {
                //Change signal status on main thread
                Dispatcher.BeginInvoke(new Action(UpdateUponSignalStatusChange));
            });
        }

        private void UpdateUponSignalStatusChange()
        {
            // The temperature is only read when a signal status is present, since UpdateReadings
            // dereferences it.
            if (Model.Cortex.RealTimeSignalsStatus != null)
            {
                UpdateReadings();
            }

            // RemainingTime is raised on every update, so bound views recompute the time and,
            // through its getter, the progress bar.
            RaisePropertyChanged(nameof(RemainingTime));

            //Update status image and text
            Uri nextStatusImageSource;


            var sampler = Model.AutoSampler as MercuryAutoSamplerNode;
            // Pending motion counts as activity only for a MercuryAutoSamplerNode; any other
            // sampler type gives false.
            bool motionPending = sampler != null && sampler.IsAuxiliaryUiMotionPending;

            // The running icon is chosen while the instrument is busy or an autosampler motion is
            // pending; only the texts depend on the checks that follow.
            if (Model.Cortex.InstrumentIsBusy || motionPending)
            {
                //If the instrument is still acting, set icon to running icon
                nextStatusImageSource = new Uri("/CalroVex;component/Resources/StatusRunning.png", UriKind.RelativeOrAbsolute);

                // Motion without instrument activity shows Moving with no segment and returns
                // early, skipping the progress-mode checks; the running icon is still pushed
                // before returning.
                if (motionPending && Model.Cortex.InstrumentIsBusy == false)
                {
                    SegmentText = Resources.NoSegment;
                    StatusText = Resources.Moving;
                    StatusImage = new BitmapImage(nextStatusImageSource);
                    return;
                }


                //Determine whats going on based on the progress mode
                if (Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.HEATING_TO_FIXED_POINT))
                {
                    // Without a current segment, the previous segment text is kept.
                    if (ExecutionService.CurrentSegment != null)
                    {
                        SegmentText = ExecutionService.CurrentSegment.ToString();
                    }

                    // The Drying text is set whether or not a segment is known.
                    StatusText = Resources.Drying;
                }
                else if (Model.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.STARTING_METHOD))
                {
                    // Only these four run statuses change the texts; any other status leaves the
                    // previous ones in place.
                    switch (Model.Cortex.ProcedureRunStatus)
                    {
                        case MercuryProcedureRunStatus.ProcedureStatusIdle:
                            {
                                SegmentText = Resources.NoSegment;
                                // An idle run status during method start shows no segment and
                                // either the idle or the idle-reading text.
                                StatusText = _executionService.IsReading ? Resources.IdleReading : Resources.Idle;
                            }
                            break;
                        case MercuryProcedureRunStatus.ProcedureStatusRunning:
                        {
                            StatusText = Resources.Running;
                            if (ExecutionService.CurrentSegment != null)
                            {
                                SegmentText = ExecutionService.CurrentSegment.ToString();
                            }
                        }
                        break;
                        case MercuryProcedureRunStatus.ProcedureStatusPreTest:
                        {
                            SegmentText = Resources.NoSegment;
                            StatusText = Resources.PreTest;
                        }
                        break;
                        case MercuryProcedureRunStatus.ProcedureStatusPostTest:
                        {
                            SegmentText = Resources.NoSegment;
                            StatusText = Resources.PostTest;
                        }
                        break;
                    }
                }
                else
                {
                    // Any other progress mode is shown by its own single-value text.
                    StatusText = Model.Cortex.ProgressMode.ToStringSingleValue();
                    SegmentText = Resources.NoSegment;
                }
            }
            else
            {
                //Otherwise, set icon to stopped icon
                nextStatusImageSource = new Uri("/CalroVex;component/Resources/StatusIdle.png", UriKind.RelativeOrAbsolute);
                SegmentText = Resources.NoSegment;
                // When idle, the text tells whether the execution service is still reading.
                StatusText = _executionService.IsReading ? Resources.IdleReading : Resources.Idle;
            }

            //Push status image
            StatusImage = new BitmapImage(nextStatusImageSource);
        }


        protected virtual void UpdateReadings()
        {
            // The temperature enum value is taken as one-based, so a value of 3 reads
            // SignalList[2]. That signal is converted to display units and suffixed with the unit
            // text. The cast assumes the signal status is a MercuryRealTimeSignalsStatus.
            TemperatureReading = _unitsService.ConvertToDisplay(
                _temperatureVariable,
                (Model.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus).SignalList[Model.GetTemperatureEnum() - 1])
                + " " + _unitsService.GetDisplayUnits(_temperatureVariable);
        }



        /// <summary>
        /// The unit convertion service.
        /// </summary>
        public IUnitsService UnitsService
        {
            get => _unitsService;
            protected set => RaisePropertyChanged(value, ref _unitsService, () => UnitsService);
        }



        public FancyProgressBar Progress
        {
            get => _progress;
            protected set => RaisePropertyChanged(value, ref _progress, () => Progress);
        }

        public string RemainingTime
        {
            get
            {
                // Stays zero unless a procedure is running with a current test, so idle and other
                // states show 00:00:00.
                var timeLeft = TimeSpan.Zero;

                if (Model.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.ProcedureStatusRunning
                    && ExecutionService.CurrentTest != null)
                {
                    if (ExecutionService.CurrentTest.Procedure != null && ExecutionService.CurrentSegment != null)
                    {
                        // A paused GeneralVariable segment shows the waiting text instead of a
                        // time and leaves the progress bar unchanged. Such segments must implement
                        // IPausableSegment, or the cast throws.
                        if (ExecutionService.CurrentSegment.Type == MercuryCommonTestService.Enums.SegmentType.GeneralVariable
                            && ((MercuryCommonTestService.IPausableSegment)ExecutionService.CurrentSegment).IsPaused)
                            return Resources.WaitingForUser;
                        
                        timeLeft = ExecutionService.CurrentTest.Procedure.RemainingTime;
                    }

                    // Negative remaining time is clamped to zero, which also skips the progress
                    // update below.
                    if (timeLeft.Ticks < 0)
                        timeLeft = TimeSpan.Zero;
                }

                if (timeLeft != TimeSpan.Zero)
                {
                    // Progress is elapsed time over elapsed plus remaining time: 30 minutes
                    // elapsed and 10 left give (1 - 10/40) * 100 = 75.
                    double numOfMinutesElapsed = DateTime.Now.Subtract(ExecutionService.CurrentTest.Procedure.StartTime).TotalMinutes;
                    double numOfMinutesLeft = timeLeft.TotalMinutes;
                    double numOfMinutesTotal = numOfMinutesElapsed + numOfMinutesLeft;
                    if (Model.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.ProcedureStatusRunning)
                        Progress.Value = 0;
                    else if (numOfMinutesLeft < 0)
                        Progress.Value = 100;
                    else
                        Progress.Value = Convert.ToInt32((1 - (numOfMinutesLeft / numOfMinutesTotal)) * 100);
                }

                // Each component is padded to two digits, so 1 h 5 min 9 s gives 01:05:09.
                return string.Format("{0}:{1}:{2}", timeLeft.Hours.ToString("#00"), timeLeft.Minutes.ToString("#00"), timeLeft.Seconds.ToString("#00"));
            }
        }

        public IExecutionService ExecutionService
        {
            get => _executionService;
            protected set => RaisePropertyChanged(value, ref _executionService, () => ExecutionService);
        }

        public MercuryProcedureRunStatus ProcedureStatus
        {
            get => _procStatus;
            protected set => RaisePropertyChanged(value, ref _procStatus, () => ProcedureStatus);
        }

        /// <summary>
        /// The status image (changes based on the status of the test.
        /// </summary>
        public BitmapImage StatusImage
        {
            get { return _statusImage; }
            protected set
            {
                if (_statusImage != null && _statusImage.Equals(value))
                {
                    return;
                }
                RaisePropertyChanged(value, ref _statusImage, () => StatusImage);
            }
        }

        public string StatusText
        {
            get { return _statusText; }
            protected set
            {
                // Equal strings raise no notification, so repeated updates with the same status do
                // not refresh bindings.
                if (_statusText == value) return;

                RaisePropertyChanged(value, ref _statusText, () => StatusText);
            }
        }

        public string SegmentText
        {
            get { return _segmentText; }
            protected set
            {
                if (_segmentText == value) return;

                RaisePropertyChanged(value, ref _segmentText, () => SegmentText);
            }
        }

        public string TemperatureReading
        {
            get => _temperatureReading;
            protected set
            {
                if (_temperatureReading == value) return;
                RaisePropertyChanged(value, ref _temperatureReading, () => TemperatureReading);
            }
        }




        /// <summary>
        /// Cleanup method that unregisters from event handlers.
        /// </summary>
        public override void Dispose()
        {
            // Detaches the same handlers the constructor attached, guarded against a null model.
            base.Dispose();
            if (Model != null)
            {
                Model.Cortex.RealTimeSignalStatusChanged -= CortexOnRealTimeSignalStatusChanged;
                var sampler = Model.AutoSampler as INotifyPropertyChanged;
                if (sampler != null)
                    sampler.PropertyChanged -= AutoSamplerOnPropertyChanged;
            }

        }
    }
}
