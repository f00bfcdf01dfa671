/*
 * Runs a pre-weigh on an SDT instrument through three commands: weigh the selected pans, weigh all
 * pans, and stop. The two start commands are gated by the instrument's tare flag, and stop is
 * gated by progress mode. It listens to the cortex node and to the transducer's pre-weigh object.
 * From these it refreshes the selected-pan list, recomputes a projected finish time when cycles
 * remaining change, and deselects reference pans whenever the sampling mode is TGA. A one-second
 * timer, started once a pre-weigh shows as in progress, counts the estimated remaining time down
 * and sets it to zero after the run ends. Event handlers do their work on background tasks, while
 * command availability is re-raised through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesSdt.Statuses;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Timer = System.Timers.Timer;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.MercurySdtViewModels.ViewModels
{
    class PreWeighViewModel : TrayConfigViewModel, IPreWeighViewModel
    {
        private readonly INotificationService _notificationService;
        private Timer runTimerUpdate;
        /// <summary>
        /// Set by each tick during a run, so only the first tick after the run ends zeroes the
        /// estimate; ticks before any run change nothing.
        /// </summary>
        private bool _tickedOnce;
        private DateTime _timeStarted;
        /// <summary>
        /// Projected finish time; it stays at MaxValue from the constructor until a run starts or
        /// the cycles remaining change.
        /// </summary>
        private DateTime _timeToComplete;
        /// <summary>
        /// Assumed length of one pan cycle, used in every estimate; for example, three selected
        /// pans give 3 × 160 = 480 seconds.
        /// </summary>
        private const int EstimateCycleSeconds = 160;

        private readonly SDTCortexNode _sdtCortex;
        private readonly SDTTransducerNode _sdtTransducer;
        private SDTInstrument _sdtInstrument;
        private TimeSpan _estimatedRemainingTime;

        public ICommand PreWeighSelectedCommand { get; set; }
        public ICommand PreWeighAllCommand { get; set; }
        public ICommand StopPreWeighCommand { get; set; }

        public List<IPreWeighPan> SelectedPans
        {
            get
            {
                // Only while no pre-weigh is running does reading this list also reset the
                // estimate to the selected count times the cycle time; during a run the timer owns
                // the estimate.
                if (!SdtInstrument.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBPreWeighInProgress))
                {
                    var now = DateTime.Now;
                    EstimatedRemainingTime =
                        now.AddSeconds(
                            _sdtTransducer.PreWeigh.PreWeighPans.Where(pan => pan.IsSelected).ToList().Count *
                            EstimateCycleSeconds) - DateTime.Now;
                }

                // Builds a new list on each read, so callers get a snapshot of the selection.
                return
                    _sdtTransducer.PreWeigh.PreWeighPans.Where(x => x.IsSelected).ToList();
            }
        }

        public SDTInstrument SdtInstrument
        {
            get { return _sdtInstrument; }
            set
            {
                _sdtInstrument = value;
                RaisePropertyChanged("SdtInstrument");
            }
        }

        public TimeSpan EstimatedRemainingTime
        {
            get { return _estimatedRemainingTime; }
            set
            {
                _estimatedRemainingTime = value;
                RaisePropertyChanged("EstimatedRemainingTime");
            }
        }

        public PreWeighViewModel()
        {
            _timeStarted = DateTime.MaxValue;
            _timeToComplete = DateTime.MaxValue;
            _notificationService = Resolve<INotificationService>();
            PreWeighSelectedCommand = new StrongDelegateCommand<Object>(OnPreweighSelectedCommand, CanTareCommand);
            PreWeighAllCommand = new StrongDelegateCommand<Object>(OnPreWeighAllCommand, CanTareCommand);
            StopPreWeighCommand = new StrongDelegateCommand<Object>(OnStopCommand, CanStop);

            // Model.InstrumentService must be an SDTInstrument with SDT cortex and transducer
            // nodes; with anything else the casts or dereferences below throw.
            SdtInstrument = Model.InstrumentService as SDTInstrument;
            _sdtCortex = (SDTCortexNode)SdtInstrument.Cortex;
            _sdtTransducer = (SDTTransducerNode)SdtInstrument.Transducer;

            _sdtCortex.PropertyChanged += SDTCortexOnPropertyChanged;
            // A PreWeighPans change re-notifies SelectedPans, which also refreshes the idle
            // estimate. A CyclesRemaining change re-projects the finish as cycles × 160 + 160
            // seconds from now, so 2 remaining gives 480 s, the extra cycle covering the pan in
            // progress.
            PropertyChangedEventHandler handler = (sender, args) =>
            {
                Task.Factory.StartNew(() =>
                {
                    if (args.PropertyName == "PreWeighPans")
                    {
                        this.RaisePropertyChanged("SelectedPans");
                    }

                    if (args.PropertyName == "CyclesRemaining")
                    {
                        _timeStarted = DateTime.Now;
                        _timeToComplete =
                            _timeStarted.AddSeconds(_sdtTransducer.PreWeigh.CyclesRemaining * EstimateCycleSeconds +
                                                    EstimateCycleSeconds);
                    }
                });
            };

            _sdtTransducer.PreWeigh.PropertyChanged += handler;

            // The timer is created stopped and is started only by StartTimer.
            runTimerUpdate = new Timer(1000);
            runTimerUpdate.Elapsed += runTimerUpdate_Tick;
            runTimerUpdate.Interval = 1000;

            // The sampling-mode handler only sees later changes, so a TGA mode already set at
            // construction is applied here.
            if (_sdtCortex.SamplingMode == SampleModeEnum.TGA)
            {
                //TGA can't have a reference pan selected!
                UnSelectReferencePans();
            }

            // While disconnected, each pre-weigh pan copies its sensor position from the tray
            // entry at TrayNumber + 1, and copies it again whenever Model reports a Tray change.
            if (!SdtInstrument.IsConnected)
            {
                foreach (var pan in _sdtTransducer.PreWeigh.PreWeighPans)
                {
                    pan.SensorPosition = Model.Tray[pan.TrayNumber + 1].SensorPosition;
                }

                Model.PropertyChanged += (sender, args) =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        if (args.PropertyName == "Tray")
                        {
                            foreach (var pan in _sdtTransducer.PreWeigh.PreWeighPans)
                            {
                                pan.SensorPosition = Model.Tray[pan.TrayNumber + 1].SensorPosition;
                            }
                        }
                    });
                };
            }
        }

        private void SDTCortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            Task.Factory.StartNew(() =>
            {
                // The Enabled check keeps repeated progress notifications from restarting the
                // timer and resetting the projection mid-run.
                if (propertyChangedEventArgs.PropertyName == "ProgressMode" && _sdtCortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBPreWeighInProgress))
                {
                    if (!runTimerUpdate.Enabled)
                    {
                        StartTimer();
                    }
                }

                if (propertyChangedEventArgs.PropertyName == "SamplingMode")
                {
                    if (_sdtCortex.SamplingMode == SampleModeEnum.TGA) //TGA can't have a reference pan selected!
                    {
                        UnSelectReferencePans();
                    }
                }

                // Any cortex property change re-evaluates CanExecute for all three commands.
                AssertCanExecuteChanges();
            });
        }

        private void UnSelectReferencePans()
        {
            // Tray entries at TwoB are matched to pre-weigh pans by PanNumber equal to TrayNumber
            // and deselected; entries with no matching pan are skipped.
            foreach (var pan in Model.Tray)
            {
                if (pan.SensorPosition == MercurySensorLocation.TwoB)
                {
                    var selectedPreWeighPan =
                        _sdtTransducer.PreWeigh.PreWeighPans.FirstOrDefault(x => x.TrayNumber == pan.PanNumber);
                    if (selectedPreWeighPan != null)
                    {
                        if (selectedPreWeighPan.IsSelected)
                        {
                            selectedPreWeighPan.IsSelected = false;
                        }
                    }

                }
            }
        }

        private void StartTimer()
        {
            _timeStarted = DateTime.Now;
            // Uses the same cycles × 160 + 160 projection as the CyclesRemaining handler.
            _timeToComplete = _timeStarted.AddSeconds(((SDTTransducerNode)SdtInstrument.Transducer).PreWeigh.CyclesRemaining * EstimateCycleSeconds + EstimateCycleSeconds);

            // The estimate is updated only for a future finish time, so it never goes negative.
            if (_timeToComplete > DateTime.Now) EstimatedRemainingTime = _timeToComplete - DateTime.Now;

            runTimerUpdate.Start();
        }

        private void runTimerUpdate_Tick(object sender, EventArgs e)
        {
            if (SdtInstrument.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBPreWeighInProgress))
            {
                // The timer is stopped while the estimate is updated and restarted afterwards, for
                // as long as the run is in progress.
                runTimerUpdate.Stop();
                _tickedOnce = true;
                if (_timeToComplete > DateTime.Now)
                {
                    EstimatedRemainingTime = _timeToComplete - DateTime.Now;
                }
                else
                {
                    // When the projection has passed but the run continues, the finish is pushed
                    // 20 seconds ahead; the shown estimate is unchanged on this tick and counts
                    // down from about 20 s on the next.
                    _timeToComplete = DateTime.Now.AddSeconds(20);
                }

                runTimerUpdate.Start();
            }
            else
            {
                // After the run ends, the first tick stops the timer and zeroes the estimate;
                // later ticks find the flag cleared.
                if (_tickedOnce)
                {
                    runTimerUpdate.Stop();
                    EstimatedRemainingTime = TimeSpan.FromSeconds(0);
                    _tickedOnce = false;
                }
            }
        }

        private void AssertCanExecuteChanges()
        {
            // Callers run on background tasks, so CanExecuteChanged is raised on the dispatcher's
            // thread.
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                if (PreWeighSelectedCommand is StrongDelegateCommand<object> castPreWeigh)
                {
                    castPreWeigh.RaiseCanExecuteChanged();
                }

                if (PreWeighAllCommand is StrongDelegateCommand<object> castPreWeighAll)
                {
                    castPreWeighAll.RaiseCanExecuteChanged();
                }

                if (StopPreWeighCommand is StrongDelegateCommand<object> castStopPreweigh)
                {
                    castStopPreweigh.RaiseCanExecuteChanged();
                }
            }));
        }

        void OnPreweighSelectedCommand(Object arg)
        {
            // Does nothing while the instrument is offline, even if CanTare enables the command.
            if (!SdtInstrument.IsOnline) return;
            _sdtTransducer.PreWeigh.StartPreWeigh();
        }

        void OnPreWeighAllCommand(Object arg)
        {
            if (!SdtInstrument.IsOnline) return;
            // Selects every pan, except reference pans in TGA mode, before starting.
            foreach (var pan in _sdtTransducer.PreWeigh.PreWeighPans)
            {
                pan.IsSelected = true;
            }
            if (_sdtCortex.SamplingMode == SampleModeEnum.TGA)
            {
                //TGA can't have a reference pan selected!
                UnSelectReferencePans();
            }
            // Starting after the deselection keeps reference pans out of a TGA pre-weigh.
            _sdtTransducer.PreWeigh.StartPreWeigh();
        }

        void OnStopCommand(Object arg)
        {
            // Sends stop directly; availability is left to CanStop through the command.
            _sdtTransducer.PreWeigh.StopPreWeigh();
        }

        bool CanTareCommand(Object arg)
        {
            // Both start commands share this tare check.
            return SdtInstrument.CanTare;
        }

        bool CanClearAll(Object arg)
        {
            return _sdtCortex.ProgressMode.isSet(MercuryProgressModeEnum.None) && SdtInstrument.IsConnected;
        }

        bool CanStop(Object arg)
        {
            // Stop is enabled only while a pre-weigh is in progress and the instrument is
            // connected.
            return _sdtCortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBPreWeighInProgress) && SdtInstrument.IsConnected;
        }
    }
}
