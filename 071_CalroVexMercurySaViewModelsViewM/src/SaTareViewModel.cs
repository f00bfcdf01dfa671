/*
 * Drives a tare screen for a sample tray. It mirrors the instrument's per-pan tare items onto a
 * ProgressTrayControl, and turns tray clicks back into tare selections and start, stop or clear
 * requests on the FEP node. Handlers for instrument property changes and tare item events queue
 * their UI work through Dispatcher.BeginInvoke, then recompute the center button from CanTare, the
 * Cortex progress mode and whether any pan is selected. While a tare sequence is in progress, a
 * one-second WinForms timer updates the current pan, the time remaining and a percentage. Handlers
 * attached in SubscribeToEvents are detached in Dispose, and a tray type change rebuilds the
 * control and runs that pair again.
 */
using Prism.Regions;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercurySa;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using MessageBox = System.Windows.Forms.MessageBox;

namespace CalroVex.MercurySaViewModels.ViewModels
{
    internal class SaTareViewModel : TrayConfigViewModel, ISaTareViewModel
    {
        INotificationService _notificationService;
        IApplicationService _applicationService;

        #region private const
        /// <summary>
        /// Estimated seconds to tare one pan. Time remaining is the checked pan count times this,
        /// so 3 checked pans show 480 seconds.
        /// </summary>
        const int EstmateCycleSeconds = 160;
        #endregion

        #region private fields
        SAFepNode fepNode;
        SAASNode asNode;
        Timer _runTimerUpdate;
        /// <summary>
        /// Set on the first tick seen while the sequence is in progress, so that the first tick
        /// after the sequence leaves that state runs the finish step once. It is cleared there.
        /// </summary>
        bool _tickedOnce;
        /// <summary>
        /// Both stay at DateTime.MaxValue until StartTrayControlProgress sets the start time and
        /// the estimated finish that the progress percentage is measured against.
        /// </summary>
        DateTime _timeStarted = DateTime.MaxValue;
        DateTime _timeToComplete = DateTime.MaxValue;
        /// <summary>
        /// One-based tray location of the pan last seen taring, with 0 meaning none yet. It is used
        /// to tell when the sequence has moved on to the next pan.
        /// </summary>
        int _lastTaredPan;
     
        readonly IRegionManager _regionManager;
        private SAInstrument _saInstrument;
        ProgressTrayControl _trayProgressControl;
        #endregion

        /// <summary>
        /// The instrument service must be an SAInstrument whose FEP and AutoSampler are the SA node
        /// types, because the nodes are dereferenced straight away. The tray is built for the
        /// autosampler's current tray type before any pan state is copied onto it.
        /// </summary>
        public SaTareViewModel(IRegionManager regionManager)
        {
            SaInstrument = Model.InstrumentService as SAInstrument;
            fepNode = SaInstrument.FEP as SAFepNode;
            asNode = SaInstrument.AutoSampler as SAASNode;
            _regionManager = regionManager ?? throw new ArgumentNullException("regionManager");

            TrayProgressControl = new ProgressTrayControl(asNode.TrayType)
            {
                BackColor = Color.Transparent,
                Progress = 0
            };

            foreach (var panItem in fepNode.TareItems)
            {
                SetTrayControlPanState(panItem);
                if (panItem.SelectForTare && ValidatePanTrayType(panItem))
                {

                    // Here the pan is found by the item's position in TareItems, while the other
                    // methods use TrayLocation minus one.
                    TrayProgressControl.Tray.Pans[fepNode.TareItems.IndexOf(panItem)].SelectedState =
                        PanState.Selectedstate.Selected;
                }
            }

            _notificationService = Resolve<INotificationService>();
            _applicationService = Resolve<IApplicationService>();

            SubscribeToEvents();

            ClearAllTareCommand = new StrongDelegateCommand<object>(OnClearAllTareCommand, CanClearAll);
            // Both commands use CanClearAll, so each is available only while the Cortex reports
            // that the instrument is not busy.
            StartTaringCommand = new StrongDelegateCommand<object>(OnStartTaringCommand, CanClearAll);
            // Picks up a sequence that was already in progress when the view model was created,
            // starting the progress timer.
            OnTareSeqStateChanged();
            UpdateButtonState();
        }

        /// <summary>
        /// Attaches every handler that Dispose detaches. The two must stay in step, because
        /// ASOnPropertyChanged calls Dispose and then this method again after rebuilding the tray.
        /// The loop also re-applies each pan's selection and action state to the current control.
        /// </summary>
        private void SubscribeToEvents()
        {
            TrayProgressControl.Tray.CenterButtonPressed += OnStartStopFromTray;
            TrayProgressControl.Tray.ItemCheckStateChanged += Tray_ItemCheckStateChanged;
            TrayProgressControl.Tray.SelectAllStateChanged += TraySelectAllStateChanged;
            fepNode.TareItemChanged += TareItemChanged;
            Model.InstrumentService.FEP.PropertyChanged += FepOnPropertyChanged;
            Model.InstrumentService.AutoSampler.PropertyChanged += ASOnPropertyChanged;
            Model.InstrumentService.Cortex.PropertyChanged += CortexOnPropertyChanged;

            foreach (var panItem in fepNode.TareItems)
            {
                SetTraySelection(panItem);
                SetTrayControlPanState(panItem);
            }
        }

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The check runs on a pool task and the tray update is queued on the dispatcher, so
            // the busy flag and the button state are applied on the dispatcher's thread.
            Task.Factory.StartNew(() =>
            {
                if (propertyChangedEventArgs.PropertyName == nameof(Model.InstrumentService.Cortex.InstrumentIsBusy))
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TrayProgressControl.Tray.InstrumentIsBusy = Model.InstrumentService.Cortex.InstrumentIsBusy;
                        UpdateButtonState();
                    }));
                }

            });
        }

        private void FepOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            Task.Factory.StartNew(() =>
            {
                // Online and error changes can change CanTare, so the button state is recomputed.
                // A sequence state change goes to OnTareSeqStateChanged, which starts progress
                // only when the state is InProgress.
                if (propertyChangedEventArgs.PropertyName == nameof(Model.InstrumentService.FEP.IsOnline) ||
                    propertyChangedEventArgs.PropertyName == nameof(Model.InstrumentService.FEP.HasActiveErrors))
                {
                    UpdateButtonState();
                }

                if (propertyChangedEventArgs.PropertyName == nameof(fepNode.TareSequenceState))
                {
                    OnTareSeqStateChanged();
                }
            });
        }

        private void ASOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            //rebuild tray only when tray type changes
            if (propertyChangedEventArgs.PropertyName == nameof(SAASNode.TrayType))
            {
                // Replacing the control loses its pan states and selections. They are restored
                // when SubscribeToEvents runs again below.
                TrayProgressControl = new ProgressTrayControl(asNode.TrayType);

                TrayProgressControl.Refresh();
                var currentView = _regionManager.Regions["TareRegion"].ActiveViews.FirstOrDefault();
                if (currentView != null)
                {
                    // Dispose detaches the handlers and stops the timer. The queued action
                    // deactivates and reactivates the region's view so it shows the new control,
                    // subscribes again, and restarts the timer if a sequence is running or had
                    // already ticked.
                    Dispose();
                    Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            _regionManager.Regions["TareRegion"].Deactivate(currentView);
                            _regionManager.Regions["TareRegion"].Activate(currentView);
                            SubscribeToEvents();
                            if (fepNode.TareSequenceState == MercuryTareSequenceState.InProgress || _tickedOnce)
                            {
                                _runTimerUpdate?.Start();
                            }
                        }),
                        new object[] { });
                }
            }
        }

        /// <summary>
        /// Starts the tray progress display only when the FEP reports InProgress. Other states are
        /// left to the timer tick, which resets the tray after a sequence it has seen.
        /// </summary>
        private void OnTareSeqStateChanged()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (fepNode.TareSequenceState == MercuryTareSequenceState.InProgress)
                {
                    StartTrayControlProgress();
                }
            }));
        }

        private void StartTrayControlProgress()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The timer is created once and reused for later sequences, so its Tick handler is
                // attached only once.
                if (_runTimerUpdate == null)
                {
                    _runTimerUpdate = new Timer();
                    _runTimerUpdate.Tick += runTimerUpdate_Tick;
                    _runTimerUpdate.Interval = 1000;
                }
                _timeStarted = DateTime.Now;
                _lastTaredPan = 0;
                // The finish estimate is the checked pan count times the per-pan constant. For
                // example, a start time T with 2 pans checked gives T plus 320 seconds.
                _timeToComplete = _timeStarted.AddSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);
                _runTimerUpdate.Start();
                TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.inprocess;
            }));
        }

        /// <summary>
        /// Each tick stops the timer, does its work on the dispatcher and restarts it, so a slow
        /// update cannot overlap the next tick. After the sequence ends, a tick runs the finish
        /// step only if _tickedOnce shows the sequence was seen running, and then leaves the timer
        /// stopped.
        /// </summary>
        private void runTimerUpdate_Tick(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (fepNode.TareSequenceState == MercuryTareSequenceState.InProgress)
                {
                    _runTimerUpdate.Stop();
                    _tickedOnce = true;
                    TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.inprocess;
                    // A TrayLocation of 0 means no pan is being tared yet. When the location
                    // differs from _lastTaredPan, the earlier pan is unselected and redrawn from
                    // its tare state before the current pan is marked.
                    if (fepNode.CurrentSamplePanTaring != null && fepNode.CurrentSamplePanTaring.TrayLocation != 0)
                    {
                        if (_lastTaredPan == 0)
                        {
                            _lastTaredPan = (int)fepNode.CurrentSamplePanTaring.TrayLocation;
                        }
                        if (_lastTaredPan != (int)fepNode.CurrentSamplePanTaring.TrayLocation)
                        {
                            TrayProgressControl.Tray.Pans[_lastTaredPan - 1].SelectedState =
                                PanState.Selectedstate.UnSelected;
                            SetTrayControlPanState(fepNode.TareItems[_lastTaredPan - 1]);
                            _lastTaredPan = (int)fepNode.CurrentSamplePanTaring.TrayLocation;
                        }
                        SetTrayControlPanState(
                            fepNode.TareItems[(int)fepNode.CurrentSamplePanTaring.TrayLocation - 1]);
                    }
                    // Once the estimate has passed, the finish is pushed 20 seconds ahead of now
                    // rather than showing negative time. This also keeps the divisor below
                    // positive.
                    if (_timeToComplete > DateTime.Now)
                    {
                        TrayProgressControl.Tray.TimeRemaining = _timeToComplete - DateTime.Now;
                    }
                    else
                    {
                        _timeToComplete = DateTime.Now.AddSeconds(20);
                    }
                    // Elapsed time over estimated duration as a percentage, capped at 99 so the
                    // bar does not show complete while running. For example, 120 seconds into a
                    // 480-second estimate gives 25.
                    TrayProgressControl.Progress = (int)Math.Min(99L, ((DateTime.Now.Ticks - _timeStarted.Ticks) * 100) /
                                                        (_timeToComplete.Ticks - _timeStarted.Ticks));
                    TrayProgressControl.Refresh();
                    _runTimerUpdate.Start();
                }
                else if (_tickedOnce)
                {
                    _runTimerUpdate.Stop();
                    // The finish step clears the tray selection, hides the button, zeroes the time
                    // remaining and reloads the tare items so every pan shows its final tare
                    // state. _lastTaredPan is reset for the next sequence.
                    TrayProgressControl.Tray.SelectAll(false, false);
                    TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.hide;
                    TrayProgressControl.Progress = 500;
                    TrayProgressControl.Tray.TimeRemaining = TimeSpan.FromSeconds(0);
                    fepNode.RefreshTareItems();
                    foreach (var panItem in fepNode.TareItems)
                    {
                        SetTrayControlPanState(panItem);
                    }
                    TrayProgressControl.Refresh();
                    _tickedOnce = false;
                    _lastTaredPan = 0;
                }
            }));
        }

        /// <summary>
        /// The button is disabled whenever the instrument cannot tare. When idle it shows start if
        /// any pan is selected, during a tare it shows in-process, and in any other mode it is
        /// disabled if a pan is selected. Outside a tare, with no pan selected, it is hidden.
        /// </summary>
        private void UpdateButtonState()
        {
            if (!Model.InstrumentService.CanTare)
            {
                TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.disabled;
                return;
            }
            if (Model.InstrumentService.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.Idle))
            {
                TrayProgressControl.Tray.ButtonState =
                    fepNode.TareItems.Any(x => x.SelectForTare) ? TrayControl.StartButtonState.start : TrayControl.StartButtonState.hide;
            }
            else if (Model.InstrumentService.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBTareInProgress))
            {
                TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.inprocess;
            }
            else
            {
                TrayProgressControl.Tray.ButtonState =
                    fepNode.TareItems.Any(x => x.SelectForTare) ? TrayControl.StartButtonState.disabled : TrayControl.StartButtonState.hide;
            }
        }

        /// <summary>
        /// Copies one item's SelectForTare onto its pan, whose TrayLocation is one-based, and
        /// refreshes the time remaining from the tray's checked count. Pans hidden by the tray type
        /// are skipped.
        /// </summary>
        private void SetTraySelection(MercuryTareStatusItem pan)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ValidatePanTrayType(pan))
                {
                    TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].SelectedState =
                        pan.SelectForTare
                            ? PanState.Selectedstate.Selected
                            : PanState.Selectedstate.UnSelected;
                    TrayProgressControl.Tray.TimeRemaining =
                        TimeSpan.FromSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);
                }
            }));
        }
        #region events

        /// <summary>
        /// The center button acts by its current state. Disabled does nothing, in-process stops a
        /// running sequence, and start or hide apply the current selection to the instrument and
        /// start tare calibration.
        /// </summary>
        private void OnStartStopFromTray(object sender, EventArgs e)
        {
            if (TrayProgressControl.Tray.ButtonState == TrayControl.StartButtonState.disabled)
            {
                return;
            }
            if (TrayProgressControl.Tray.ButtonState == TrayControl.StartButtonState.inprocess)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (fepNode.TareSequenceState == MercuryTareSequenceState.InProgress)
                    {
                        // The stop request is sent only while connected, but the tray selection is
                        // cleared either way.
                        if (Model.InstrumentService.IsConnected)
                        {
                            fepNode.StopTareCalibration(null);
                        }

                        foreach (var panItem in fepNode.TareItems)
                        {
                            if (ValidatePanTrayType(panItem))
                            {
                                TrayProgressControl.Tray.Pans[(int)panItem.TrayLocation - 1].SelectedState =
                                    PanState.Selectedstate.UnSelected;
                                SetTrayControlPanState(panItem);
                            }
                        }
                    }
                }));
            }
            else
            {
                // The configuration is applied before starting, so the instrument tares the pans
                // currently selected.
                fepNode.ApplyTrayConfiguration(null);

                if (Model.InstrumentService.IsConnected)
                {
                    fepNode.StartTareCalibration(null);
                }
            }
        }

        /// <summary>
        /// SelectedItems holds zero-based pan indices, so an item is selected when its TrayLocation
        /// minus one is in that list. The new selection is applied to the instrument, and a
        /// progress value of 100 or more left from a finished run is reset to 0.
        /// </summary>
        void Tray_ItemCheckStateChanged(object sender, TrayCheckChangedArgs e)
        {
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                TrayProgressControl.Tray.TimeRemaining =
                    TimeSpan.FromSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);
                foreach (MercuryTareStatusItem panItem in fepNode.TareItems)
                {
                    panItem.SelectForTare =
                        TrayProgressControl.Tray.SelectedItems.Contains((int)panItem.TrayLocation - 1);
                }

                fepNode.ApplyTrayConfiguration(null);

                if (TrayProgressControl.Progress >= 100)
                {
                    TrayProgressControl.Progress = 0;
                }
                UpdateButtonState();
            }), new object[] { });
        }

        /// <summary>
        /// Follows the same path as a single check change, run once after the tray selects or
        /// clears all pans.
        /// </summary>
        void TraySelectAllStateChanged(object sender)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                TrayProgressControl.Tray.TimeRemaining =
                    TimeSpan.FromSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);
                var sel = TrayProgressControl.Tray.SelectedItems;

                foreach (MercuryTareStatusItem panItem in fepNode.TareItems)
                {
                    panItem.SelectForTare =
                        sel.Contains((int)panItem.TrayLocation - 1);
                }

                fepNode.ApplyTrayConfiguration(null);

                if (TrayProgressControl.Progress >= 100)
                {
                    TrayProgressControl.Progress = 0;
                }
                UpdateButtonState();
            }));
        }

        /// <summary>
        /// The sender must be a MercuryTareStatusItem. Its selection and action state are redrawn,
        /// and the button state is recomputed.
        /// </summary>
        private void TareItemChanged(object sender, EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                var panItem = (MercuryTareStatusItem)sender;
                SetTraySelection(panItem);
                SetTrayControlPanState(panItem);
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    TrayProgressControl.Refresh();
                }));
                UpdateButtonState();
            });
        }
        #endregion

        #region public properties
        public SAInstrument SaInstrument
        {
            get { return _saInstrument; }
            set
            {
                _saInstrument = value;
                RaisePropertyChanged(nameof(SaInstrument));
            }
        }

        public ProgressTrayControl TrayProgressControl
        {
            get { return _trayProgressControl; }
            set
            {
                _trayProgressControl = value;
                RaisePropertyChanged(nameof(TrayProgressControl));
            }
        }
        #endregion

        /// <summary>
        /// Only becoming visible triggers work; hiding does nothing.
        /// </summary>
        public void VisibleChanged(bool visible)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (visible)
                {
                    UpdateButtonState();
                }
            }));
        }

        #region ICommands

        public ICommand ClearAllTareCommand { get; set; }
        public ICommand StartTaringCommand { get; set; }

        #endregion

        #region private methods
        /// <summary>
        /// Returns false when there is no autosampler node, so every pan-drawing method does
        /// nothing in that case.
        /// </summary>
        bool ValidatePanTrayType(MercuryTareStatusItem pan)
        {
            if (asNode == null)
            {
                return false;
            }

            //do not display extra pans when samplepans
            return !(asNode.TrayType == TrayTypeEnum.Position10 && pan.TrayLocation > 10);
        }


        /// <summary>
        /// Clears all tares on the instrument, reloads the items and redraws every pan. Nothing
        /// happens when SaInstrument is null.
        /// </summary>
        void OnClearAllTareCommand(object arg)
        {
            if (SaInstrument != null)
            {
                fepNode.ClearTares(null);
                fepNode.RefreshTareItems();
                foreach (var panItem in fepNode.TareItems)
                {
                    SetTrayControlPanState(panItem);
                }

                TrayProgressControl.Refresh();
            }
        }

        /// <summary>
        /// Calls StartWeightTare directly, without the tray configuration step that the center
        /// button performs first.
        /// </summary>
        void OnStartTaringCommand(object arg)
        {
            if (SaInstrument != null)
            {
                fepNode.StartWeightTare();
            }
        }

        /// <summary>
        /// SaInstrument must be set, since it is dereferenced here without a check.
        /// </summary>
        bool CanClearAll(object arg)
        {
            return !SaInstrument.Cortex.InstrumentIsBusy;
        }

        /// <summary>
        /// A pan being tared during an in-progress sequence shows InCycle whatever its tare state.
        /// Otherwise the tare state picks the action state, and Cleared also unselects the pan.
        /// Tare states not listed leave the pan unchanged.
        /// </summary>
        private void SetTrayControlPanState(MercuryTareStatusItem pan)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!ValidatePanTrayType(pan))
                {
                    return;
                }

                if (fepNode.CurrentSamplePanTaring != null)
                {
                    var tareItem = fepNode.CurrentSamplePanTaring;
                    if (tareItem != null && fepNode.TareSequenceState == MercuryTareSequenceState.InProgress &&
                        tareItem.TrayLocation == pan.TrayLocation)
                    {
                        TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState =
                            PanState.Actionstate.InCycle;
                        return;
                    }
                }

                switch (pan.TareState)
                {
                    case MercuryTareState.NotTared:
                    case MercuryTareState.MarkedForClear:
                        TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState =
                            PanState.Actionstate.Done;
                        break;
                    case MercuryTareState.MarkedForTare:
                        TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState =
                            PanState.Actionstate.WaitingToStart;
                        break;
                    case MercuryTareState.Tared:
                        TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState =
                            PanState.Actionstate.InCycle;
                        break;
                    case MercuryTareState.InProgress:
                        TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState =
                            PanState.Actionstate.Error;
                        break;
                    case MercuryTareState.Cleared:
                        TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState =
                            PanState.Actionstate.Done;
                        TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].SelectedState =
                            PanState.Selectedstate.UnSelected;
                        break;
                }

            }));
        }


        #endregion

        /// <summary>
        /// Detaches every handler attached in SubscribeToEvents and stops the timer without
        /// releasing it, so a later SubscribeToEvents and timer Start can resume.
        /// </summary>
        public override void Dispose()
        {
            TrayProgressControl.Tray.CenterButtonPressed -= OnStartStopFromTray;
            TrayProgressControl.Tray.ItemCheckStateChanged -= Tray_ItemCheckStateChanged;
            TrayProgressControl.Tray.SelectAllStateChanged -= TraySelectAllStateChanged;
            fepNode.TareItemChanged -= TareItemChanged;
            Model.InstrumentService.FEP.PropertyChanged -= FepOnPropertyChanged;
            Model.InstrumentService.AutoSampler.PropertyChanged -= ASOnPropertyChanged;
            Model.InstrumentService.Cortex.PropertyChanged -= CortexOnPropertyChanged;
            _runTimerUpdate?.Stop();

            base.Dispose();
        }
    }
}
