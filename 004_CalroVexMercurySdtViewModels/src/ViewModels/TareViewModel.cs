/*
 * Drives tare calibration of an SDT instrument from the tray view: the commands copy the tray's
 * pan selections onto the transducer's tare items, then start, stop or clear the tare. Change
 * events from the cortex and the transducer are handled in background tasks. A ProgressMode change
 * that shows a tare in progress starts a one-second timer, which counts EstimatedRemainingTime
 * down toward _timeToComplete. A TareCyclesRemaining change resets that target to one cycle more
 * than the remaining count, at 160 seconds per cycle. If there is no SDT instrument or no tray,
 * the constructor stops before wiring events or creating the timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Prism.Mvvm;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.VelroLio;
using CalroVex.InstrumentMercurySdt;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.Variables;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;

namespace CalroVex.MercurySdtViewModels.ViewModels
{
    internal class TareViewModel : TrayConfigViewModel, ITareViewModel
    {
        /// <summary>
        /// Reference to the public interface of the instrument notification service.
        /// </summary>
        private INotificationService _notificationService;
        /// <summary>
        /// Ticks every 1000 ms once started. The tick handler stops and restarts it on each tick
        /// while a tare runs.
        /// </summary>
        private Timer runTimerUpdate;

        /// <summary>
        /// Flag that indicates if timer's interval has already changed for the first time
        /// </summary>
        private bool _tickedOnce;
        
        //This value controls our estimating
        private const int EstimateCycleSeconds = 160;

        public ICommand TareSelectedCommand { get; set; }
        public ICommand ToggleAllSelectionsCommand { get; set; }
        public ICommand StopTareCommand { get; set; }
        public ICommand ClearAllTareCommand { get; set; }
        /// <summary>
        /// Is the instrument's Cortex cast to SDTCortexNode, or null when there is no SDT
        /// instrument. The null check in CanClearAll and CanStop relies on this.
        /// </summary>
        private readonly SDTCortexNode _sdtCortex;

        /// <summary>
        /// Enumerates every MercurySensorLocation value afresh on each read.
        /// </summary>
        public IEnumerable<MercurySensorLocation> TareTypeValues => 
            Enum.GetValues(typeof(MercurySensorLocation)).Cast<MercurySensorLocation>();

        /// <summary>
        /// Selected Pans collection
        /// </summary>
        public List<ITareablePan> SelectedPans
        {
            get
            {
                if (Model.Tray == null)
                    return null;

                // The estimate is recomputed only while no tare is running, so reading this list
                // never overwrites the live countdown kept by the timer.
                if (!SdtInstrument.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBTareInProgress))
                {
                    var now = DateTime.Now;
                    // Counts the transducer's tare items marked SelectForTare, not the tray pans
                    // filtered below. For example, 3 marked items give 3 × 160 = 480 s, which is 8
                    // minutes.
                    EstimatedRemainingTime = (now.AddSeconds(SdtInstrument.Transducer.TareItems.Where(pan => pan.SelectForTare).ToList().Count * EstimateCycleSeconds) - DateTime.Now);
                }

                // Tray entries that do not implement ITareablePan are dropped by OfType.
                return Model.Tray.OfType<ITareablePan>().Where(pan => pan.SelectedForTare).ToList();
            }
        }

        private SDTInstrument _sdtInstrument;
        public SDTInstrument SdtInstrument
        {
            get { return _sdtInstrument; }
            set
            {
                _sdtInstrument = value;
                RaisePropertyChanged("SdtInstrument");
            }
        }

        private TimeSpan _estimatedRemainingTime;
        public TimeSpan EstimatedRemainingTime
        {
            get { return _estimatedRemainingTime; }
            set
            {
                _estimatedRemainingTime = value;
                RaisePropertyChanged("EstimatedRemainingTime");
            }
        }

        /// <summary>
        /// constructor that automatically syncs w/ the selected instrument
        /// </summary>
        public TareViewModel()
        {
            // MaxValue marks "no completion time yet" until StartTimer or a TareCyclesRemaining
            // change sets a real time.
            _timeStarted = DateTime.MaxValue;
            _timeToComplete = DateTime.MaxValue;
            _notificationService = Resolve<INotificationService>();
            // The tare command and the toggle command share CanTare, so both are enabled only when
            // SdtInstrument.CanTare is true.
            TareSelectedCommand = new StrongDelegateCommand<object>(OnTareSelectedCommand, CanTare);
            ToggleAllSelectionsCommand = new StrongDelegateCommand<object>(OnToggleAllSelectionsCommand, CanTare);
            StopTareCommand = new StrongDelegateCommand<object>(OnStopCommand, CanStop);
            ClearAllTareCommand = new StrongDelegateCommand<object>(OnClearAllTareCommand, CanClearAll);
            //Initialize the SDT instrument
            SdtInstrument = Model.InstrumentService as SDTInstrument;
            // The null-conditional keeps _sdtCortex null when the `as` cast above gave no SDT
            // instrument.
            _sdtCortex = (SDTCortexNode)SdtInstrument?.Cortex;
            
            // The following startups the tare view functionality
            if (SdtInstrument == null || Model.Tray == null)
            {
                // Returning here leaves this instance with no event subscriptions and no timer.
                return;
            }
            
            _sdtCortex.PropertyChanged += SDTCortexOnPropertyChanged;
            SdtInstrument.Transducer.PropertyChanged += TransducerOnPropertyChanged;
            //register for changes to the tray so that we also may selectively raise changed
            Model.PropertyChanged += (sender, args) => Task.Factory.StartNew(() => {
                if (args.PropertyName == "Tray")
                {
                    RaisePropertyChanged("SelectedPans");
                    RaisePropertyChanged("ReferencePans");
                    RaisePropertyChanged("SamplePans");
                }
            });
            
            // The timer is only created and given its interval here. StartTimer is what starts it.
            runTimerUpdate = new Timer(1000);
            runTimerUpdate.Elapsed += runTimerUpdate_Tick;
            runTimerUpdate.Interval = 1000; //Start at 1 sec
        }

        private DateTime _timeStarted;
        private DateTime _timeToComplete;
        private void SDTCortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The handler's work is queued as a task rather than run inside the event raise.
            Task.Factory.StartNew(() => {
                if (propertyChangedEventArgs.PropertyName == "ProgressMode")
                {
                    //if we are starting a run
                    if (_sdtCortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBTareInProgress) &&
                        !runTimerUpdate.Enabled)
                    {
                        StartTimer();
                    }
                    AssertCanExecuteChanges();
                }

                if (propertyChangedEventArgs.PropertyName == "SamplingMode")
                {
                    // Refreshing SelectedPans also recomputes the estimate through its getter when
                    // no tare is running.
                    RaisePropertyChanged("SelectedPans");
                }
            });
        }

        private void TransducerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            Task.Factory.StartNew(() => {
                if (propertyChangedEventArgs.PropertyName == "TareCyclesRemaining")
                {
                    _timeStarted = DateTime.Now;
                    // Example: with TareCyclesRemaining = 2, the completion time is set to 2 × 160
                    // + 160 = 480 s from now.
                    _timeToComplete = _timeStarted.AddSeconds(SdtInstrument.Transducer.TareCyclesRemaining * EstimateCycleSeconds + EstimateCycleSeconds);
                }
            });
        }

        private void OnTareSelectedCommand(object arg)
        {
            // Does nothing while the instrument is offline.
            if (!SdtInstrument.IsOnline) 
                return;

            // First pass: copies each selected pan's type and sensor position onto the tare item
            // whose TrayLocation matches its PanNumber. The tray configuration is applied only
            // after this copy, and selections are marked afterwards.
            foreach (var trayPan in Model.Tray)
            {
                if ((trayPan as ITareablePan).SelectedForTare)
                {
                    var tarePan = SdtInstrument.Transducer.TareItems.Find(x => x.TrayLocation == trayPan.PanNumber);
                    tarePan.PanType = trayPan.PanType;
                    tarePan.SensorLocation = trayPan.SensorPosition;
                }
            }


            SdtInstrument.Transducer.ApplyTrayConfiguration();

            foreach (var trayPan in Model.Tray)
            {
                if ((trayPan as ITareablePan).SelectedForTare)
                {
                    var tarePan = SdtInstrument.Transducer.TareItems.Find(x => x.TrayLocation == trayPan.PanNumber);
                    // Only selected pans reach this line, so this always assigns true.
                    tarePan.SelectForTare = (trayPan as ITareablePan).SelectedForTare;
                }
            }

            SdtInstrument.Transducer.StartTareCalibration();
        }

        private void OnToggleAllSelectionsCommand(object arg)
        {
            // When offline, only the local tray pans are toggled. If every pan is selected, all
            // are cleared; otherwise all are selected. For example, 3 of 4 selected becomes 4 of 4
            // selected.
            if (!SdtInstrument.IsOnline)
            {
                if (Model.Tray.All(x => (x as ITareablePan).SelectedForTare))
                {
                    foreach (var trayPan in Model.Tray)
                    {
                        (trayPan as ITareablePan).SelectedForTare = false;
                    }
                }
                else
                {
                    foreach (var trayPan in Model.Tray)
                    {
                        (trayPan as ITareablePan).SelectedForTare = true;
                    }
                }

                return;
            }

            // When online, the same all-or-nothing toggle is applied to the transducer's tare
            // items instead of the tray.
            if (SdtInstrument.SdtTransducer.TareItems.All(x => x.SelectForTare))
            {
                SdtInstrument.SdtTransducer.UnSelectAllTarePans();
            }
            else
            {
                SdtInstrument.SdtTransducer.SelectAllTarePans();
            }
        }

        private void OnStopCommand(object arg)
        {
            if (!SdtInstrument.IsOnline) return;

            var sdtInstrument = Model.InstrumentService as SDTInstrument;
            sdtInstrument?.Transducer.StopTareCalibration();
        }

        private void OnClearAllTareCommand(object arg)
        {
            if (!SdtInstrument.IsOnline) return;

            var sdtInstrument = Model.InstrumentService as SDTInstrument;
            sdtInstrument?.Transducer.ClearTares();
            // Tare items are refreshed right after clearing, so the list reflects the cleared
            // state.
            sdtInstrument?.Transducer.RefreshTareItems();
        }

        private bool CanTare(object arg)
        {
            // The comparison with true turns a missing instrument into false.
            return SdtInstrument?.CanTare == true;
        }

        private bool CanClearAll(object arg)
        {
            // When _sdtCortex is null the comparison is false and && short-circuits, so
            // SdtInstrument.IsConnected is never read in that case.
            return _sdtCortex?.ProgressMode.isSet(MercuryProgressModeEnum.Idle) == true && SdtInstrument.IsConnected;
        }

        private bool CanStop(object arg)
        {
            return _sdtCortex?.ProgressMode.isSet(MercuryProgressModeEnum.kHBTareInProgress) == true && SdtInstrument.IsConnected;
        }

        private void StartTimer()
        {
            _timeStarted = DateTime.Now;
            _timeToComplete = _timeStarted.AddSeconds(SdtInstrument.Transducer.TareCyclesRemaining * EstimateCycleSeconds + EstimateCycleSeconds);
            // The displayed estimate is set only while the completion time still lies ahead. The
            // timer is started either way.
            if (_timeToComplete > DateTime.Now) //transd. might not get back RC's until RampSoak starts, wait a bit
                EstimatedRemainingTime = _timeToComplete - DateTime.Now;
            runTimerUpdate.Start();
        }

        private void runTimerUpdate_Tick(object sender, EventArgs e)
        {
            // While a tare runs, the timer is paused during the update and then restarted.
            if (SdtInstrument.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBTareInProgress))
            {
                runTimerUpdate.Stop();
                _tickedOnce = true;

                if (_timeToComplete > DateTime.Now)
                    EstimatedRemainingTime = _timeToComplete - DateTime.Now;
                else
                    _timeToComplete = DateTime.Now.AddSeconds(20);
                runTimerUpdate.Start();
            }
            else
            {
                // After a tare ends, only the first tick following an in-progress tick stops the
                // timer and zeroes the estimate. If no tick ran during the tare, the timer keeps
                // firing.
                if(_tickedOnce)
                {
                    runTimerUpdate.Stop();
                    EstimatedRemainingTime = TimeSpan.FromSeconds(0);
                    _tickedOnce = false;
                }
            }
        }

        private void AssertCanExecuteChanges()
        {
            // Each command is re-evaluated through the Dispatcher, because this is reached from
            // the background task in SDTCortexOnPropertyChanged.
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(TareSelectedCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ToggleAllSelectionsCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(StopTareCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ClearAllTareCommand, Dispatcher);
        }
    }
}
