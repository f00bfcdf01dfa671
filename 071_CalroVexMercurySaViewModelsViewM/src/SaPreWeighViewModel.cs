/*
 * Drives the pre-weigh (tare) tray screen of the autosampler. It mirrors the instrument's
 * pre-weigh pans into a progress tray control and turns tray clicks into pan selections and start
 * or stop requests. The constructor builds the tray for the autosampler's tray type, copies the
 * pan selections, resolves services and subscribes to tray, pre-weigh, FEP, autosampler and Cortex
 * events; Dispose removes those subscriptions and the run timer. Most handlers queue their work
 * through the Dispatcher. Pan state is addressed as Pans[TrayNumber - 1], and a current pan number
 * of 0 means no pan. While a sequence is active, a one-second timer estimates progress and time
 * remaining, and it resets the pans when the sequence ends.
 */
namespace CalroVex.MercurySaViewModels.ViewModels
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Windows.Input;
    using ICommand = System.Windows.Input.ICommand;
    using System.Drawing;

    using MercuryCommonApplicationService;

    using Prism.Regions;

    using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
    using CalroVex.InstrumentMercurySa;
    using CalroVex.InstrumentMercurySa.Nodes;
    using CalroVex.MercuryCommonViewModels.ViewModel;
    using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
    using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.Utils;

    using CalroVex.ThermalResources.Properties;

    internal class SaPreWeighViewModel : TrayConfigViewModel, ISaPreWeighViewModel
    {
        #region Private Fields

        /// <summary>
        /// Resolved in the constructor only when the FEP is an SA FEP; the check and visibility
        /// handlers log through it.
        /// </summary>
        private INotificationService _notificationService;

        private readonly IApplicationService _applicationService;

        private readonly IMercurySAAFep _saFep;
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// Both stay at MaxValue until StartTrayControlProgress stamps a sequence start; the tick
        /// handler measures progress between these two times.
        /// </summary>
        private DateTime _timeStarted = DateTime.MaxValue;
        private DateTime _timeToComplete = DateTime.MaxValue;

        /// <summary>
        /// Estimated seconds per pan, multiplied by the checked pan count for both the completion
        /// estimate and the time shown, e.g. 3 pans give 480 s.
        /// </summary>
        private const int EstmateCycleSeconds = 160;

        /// <summary>
        /// Created on the first start and reused after that; Dispose disposes it and sets it to
        /// null, and the tick handler returns when it finds null.
        /// </summary>
        private Timer _runTimerUpdate;

        /// <summary>
        /// Set by a tick that saw the sequence active, so the end-of-sequence reset in the tick
        /// runs once per sequence and not on ticks before activity began.
        /// </summary>
        private bool _tickedOnce;

        /// <summary>
        /// The autosampler node, whose tray type decides both the tray layout and which pan numbers
        /// map onto it.
        /// </summary>
        private SAASNode asNode;

        #endregion

        #region Construction and Destructions

        /// <summary>
        /// Order matters here: the tray control must exist before SubscribeToEvents hooks its
        /// events, and the FEP must be known before pan states are copied from it.
        /// </summary>
        public SaPreWeighViewModel(IRegionManager regionManager)
        {
            SaInstrument = Model.InstrumentService as SAInstrument;
            // asNode is dereferenced on the next lines, so the instrument service must be an
            // SAInstrument whose autosampler is an SAASNode.
            asNode = SaInstrument.AutoSampler as SAASNode;
            _regionManager = regionManager ?? throw new ArgumentNullException("regionManager");

            // Create the required tray
            TrayProgressControl = new ProgressTrayControl(asNode.TrayType) { BackColor = Color.Transparent, Progress = 0 };

            _saFep = Model.InstrumentService.FEP as IMercurySAAFep;
            if (_saFep != null)
            {
                // set the pans to be selected
                foreach (IPreWeighPan item in _saFep.PreWeigh.PreWeighPans.Where(pan => pan.IsSelected))
                {
                    // Selection maps a pan by its position in the PreWeighPans list, not by its
                    // TrayNumber.
                    TrayProgressControl.Tray.Pans[_saFep.PreWeigh.PreWeighPans.IndexOf(item)].SelectedState = PanState.Selectedstate.Selected;
                }

                _notificationService = Resolve<INotificationService>();
                _applicationService = Resolve<IApplicationService>();
                SubscribeToEvents();

                // This is a 1-based pan number; 0 means that no pan is being weighed.
                int currentPanPreWeighing = _saFep.PreWeigh.CurrentPanPreWeighing;
                // When a sequence is already running as the view is built, the current pan is
                // shown as Taring; e.g. current pan 4 marks Pans[3].
                if (_saFep.PreWeigh.PreWeighActive && currentPanPreWeighing != 0
                    && TrayProgressControl.Tray.Pans[currentPanPreWeighing - 1].ActionState != PanState.Actionstate.Taring)
                {
                    TrayProgressControl.Tray.Pans[currentPanPreWeighing - 1].SelectedState = PanState.Selectedstate.UnSelected;
                    TrayProgressControl.Tray.Pans[currentPanPreWeighing - 1].ActionState = PanState.Actionstate.Taring;
                }
            }

            // Starts progress tracking at once if a sequence is already active, then sets the
            // button from the current mode and selections.
            OnTareSeqStateChanged();
            UpdateButtonState();
        }
        #endregion

        #region Properties

        public SAInstrument SaInstrument
        {
            get { return _saInstrument; }
            set
            {
                _saInstrument = value;
                RaisePropertyChanged("SaInstrument");
            }
        }

        private SAInstrument _saInstrument;

        public ProgressTrayControl TrayProgressControl { get { return _trayProgressControl; }
            set {
                _trayProgressControl = value;
                RaisePropertyChanged("TrayProgressControl");
            }
        }
        private ProgressTrayControl _trayProgressControl;
        #endregion

        #region Methods

        /// <summary>
        /// Validates the pan tray type and if its valid then it returns true
        /// </summary>
        /// <param name="pan"></param>
        /// <returns></returns>
        private bool ValidatePanTrayType(IPreWeighPan pan)
        {
            // Without the autosampler node no pan can be mapped, so every pan is rejected.
            if (asNode == null)
            {
                return false;
            }

            // A 10-position tray holds indices 0 to 9 only, so pan 11 would index past it and is
            // rejected.
            if (asNode.TrayType == TrayTypeEnum.Position10 && pan.TrayNumber > 10)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Visible changed
        /// </summary>
        /// <param name="visible"></param>
        public void VisibleChanged(bool visible)
        {
            // The refresh is queued on the dispatcher, so it runs on the UI thread after the
            // caller returns.
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    // While disconnected, only the Factory user level goes on to refresh the pans.
                    if (!Model.InstrumentService.IsConnected)
                    {
                        if (_applicationService.UserLevel != ApplicationUserLevel.Factory)
                        {
                            return;
                        }
                    }

                    if (visible)
                    {
                        // Zero is not a valid pan number. 
                        if (_saFep.PreWeigh.PreWeighPans.Any(x => x.TrayNumber == 0))
                        {
                            // Pan number 0 would map to Pans[-1], so the whole refresh is
                            // abandoned after logging.
                            _notificationService.LogErrorMessage(9999, "CANNOT UPDATE THE TARE UI: FOUND A PAN WITH THE NUMBER 0!");
                            return;
                        }

                        foreach (IPreWeighPan i in _saFep.PreWeigh.PreWeighPans)
                        {
                            // The pan being weighed is skipped so that the Taring state set by
                            // pre-weigh events is not overwritten.
                            if (!ValidatePanTrayType(i) || _saFep.PreWeigh.CurrentPanPreWeighing == i.TrayNumber)
                            {
                                continue;
                            }

                            TrayProgressControl.Tray.Pans[i.TrayNumber - 1].ActionState = i.Available ?            // the action state
                                                               PanState.Actionstate.Ready :        // if available, then make it ready
                                                               PanState.Actionstate.NotAvailable;            // if not available, mark it as not available
                        }

                        // Starts the progress timer if a sequence became active while the view was
                        // hidden, then refreshes the button.
                        OnTareSeqStateChanged();
                        UpdateButtonState();
                    }
                }));
        }
        #endregion

        #region Commands

        #region UIState Commands

        #region ClearAllPreWeigh

        /// <summary>
        /// Gets or sets clear all pre weigh command.
        /// </summary>
        public ICommand ClearAllPreWeighCommand { get; set; }
        #endregion

        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// Subscribes to events
        /// </summary>
        private void SubscribeToEvents()
        {
            // Tray items
            TrayProgressControl.Tray.CenterButtonPressed += OnStartStopFromTray;
            // Selection changes are written back to the FEP pans in these handlers.
            TrayProgressControl.Tray.ItemCheckStateChanged += Tray_ItemCheckStateChanged;
            TrayProgressControl.Tray.SelectAllStateChanged += TraySelectAllStateChanged;

            // Pre-weigh events move the Taring and Tared marks across the pans.
            _saFep.PreWeigh.PropertyChanged += PreWeighOnPropertyChanged;

            Model.InstrumentService.FEP.PropertyChanged += FepOnPropertyChanged;
            asNode.PropertyChanged += ASOnPropertyChanged;
            Model.InstrumentService.Cortex.PropertyChanged += CortexOnPropertyChanged;
        }

        /// <summary>
        /// Starts the tray control progress
        /// </summary>
        private void StartTrayControlProgress()
        {
            // to simulate status of the pans
            if (_runTimerUpdate == null)
            {
                // This is a Windows Forms timer, so Tick is raised on the UI thread; it fires once
                // per second.
                _runTimerUpdate = new Timer();
                
                _runTimerUpdate.Tick += runTimerUpdate_Tick;
                _runTimerUpdate.Interval = 1000;
            }

            _timeStarted = DateTime.Now;
            // Example: 2 checked pans put completion 320 s after start. With none checked,
            // completion equals start, and the first active tick moves it 20 s ahead.
            _timeToComplete = _timeStarted.AddSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);
            _runTimerUpdate.Start();

            //set the button state to the stop button state now that we have started the sequence
            TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Stop;
        }

        private void ASOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a tray type change needs a rebuild; other autosampler properties are ignored.
            if (propertyChangedEventArgs.PropertyName != nameof(asNode.TrayType))
            {
                return;
            }

            // A new control is built for the new tray type. The handlers are removed from the old
            // control first, and the view is disposed and re-subscribed below.
            TrayProgressControl.Tray.CenterButtonPressed -= OnStartStopFromTray;
            TrayProgressControl.Tray.ItemCheckStateChanged -= Tray_ItemCheckStateChanged;
            TrayProgressControl.Tray.SelectAllStateChanged -= TraySelectAllStateChanged;
            // The setter raises a property change, so a bound view picks up the new control.
            TrayProgressControl = new ProgressTrayControl(asNode.TrayType);
            TrayProgressControl.Refresh();

            //refresh region
            object view = _regionManager.Regions["PreweighRegion"].ActiveViews.FirstOrDefault();
            // The region refresh and re-subscription happen only when the region has an active
            // view.
            if (view != null)
            {
                // Dispose drops the handlers from the instrument nodes and stops the run timer.
                // They are added back on the dispatcher after the region reactivates the view, so
                // events are not handled twice.
                this.Dispose();
                
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Deactivating and then activating the view makes the region show it again
                    // with the new control.
                    _regionManager.Regions["PreweighRegion"].Deactivate(view);
                    _regionManager.Regions["PreweighRegion"].Activate(view);

                    // Hooks the new control's tray events and the instrument nodes again, then
                    // resumes progress tracking if a sequence is active.
                    SubscribeToEvents();
                    OnTareSeqStateChanged();
                }));
            }
        }

        private void CortexOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Mirrors the busy flag onto the tray and recalculates the button, since a busy
            // instrument blocks a start.
            if (propertyChangedEventArgs.PropertyName.Equals(nameof(Model.InstrumentService.Cortex.InstrumentIsBusy)))
            {
                TrayProgressControl.Tray.InstrumentIsBusy = Model.InstrumentService.Cortex.InstrumentIsBusy;
                UpdateButtonState();
            }
        }

        private void FepOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Online state and active errors are two of the start conditions, so the button is
            // recalculated when either changes.
            if (propertyChangedEventArgs.PropertyName.Equals(nameof(_saFep.IsOnline)) || propertyChangedEventArgs.PropertyName.Equals(nameof(_saFep.HasActiveErrors)))
            {
                UpdateButtonState();
            }
        }

        private void PreWeighOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The handler runs through the dispatcher, so the pan state changes below run on the
            // UI thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                //Tare the pan when the state is true
                if (propertyChangedEventArgs.PropertyName.Equals(nameof(_saFep.PreWeigh.PreWeighActive)))
                {
                    OnTareSeqStateChanged();
                }

                //when the pre weigh state reports 'Taring', then mark the current pan as tared
                if (propertyChangedEventArgs.PropertyName.Equals(nameof(_saFep.PreWeigh.PreWeighState)))
                {
                    int currentPanPreWeighing = _saFep.PreWeigh.CurrentPanPreWeighing;
                    // With no current pan there is no pan to mark.
                    if (currentPanPreWeighing == 0)
                    {
                        return;
                    }

                    // Example: when the state becomes Taring with pan 7 current, Pans[6] is
                    // unselected and shown as Tared.
                    if (_saFep.PreWeigh.PreWeighState == PreWeightState.Taring &&
                       _saFep.PreWeigh.PreWeighActive && currentPanPreWeighing != 0)
                    {
                        TrayProgressControl.Tray.Pans[currentPanPreWeighing - 1].SelectedState = PanState.Selectedstate.UnSelected;
                        TrayProgressControl.Tray.Pans[currentPanPreWeighing - 1].ActionState = PanState.Actionstate.Tared;
                    }
                }

                if (propertyChangedEventArgs.PropertyName.Equals(nameof(_saFep.PreWeigh.CurrentPanPreWeighing)))
                {
                    // A pan still shown as Taring is the previous pan. It goes back to Ready or
                    // NotAvailable from the FEP's availability, read as PreWeighPans[TrayNumber -
                    // 1], so that list's order must follow tray numbers.
                    var uA = TrayProgressControl.Tray.Pans.Where(x => x.ActionState == PanState.Actionstate.Taring).ToList();
                    if (uA.Count != 0)
                    {

                        foreach (PanState item in uA)
                        {
                            item.ActionState = _saFep.PreWeigh.PreWeighPans[item.TrayNumber - 1].Available
                                                   ? PanState.Actionstate.Ready
                                                   : PanState.Actionstate.NotAvailable;
                        }
                    }

                    // Example: moving from pan 3 to pan 4 turns Pans[2] back to Ready and shows
                    // Pans[3] as Taring.
                    if (_saFep.PreWeigh.CurrentPanPreWeighing != 0)
                    {
                        TrayProgressControl.Tray.Pans[_saFep.PreWeigh.CurrentPanPreWeighing - 1].SelectedState = PanState.Selectedstate.UnSelected;
                        TrayProgressControl.Tray.Pans[_saFep.PreWeigh.CurrentPanPreWeighing - 1].ActionState = PanState.Actionstate.Taring;
                    }
                }
            }));
        }
        #endregion

        #region Nested classes

        #region runTimerUpdate_Tick

        /// <summary>
        /// Run timer update
        /// </summary>
        /// <param name="sender">
        /// sender
        /// </param>
        /// <param name="e">
        /// event args
        /// </param>
        private void runTimerUpdate_Tick(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Covers ticks queued on the dispatcher before Dispose cleared the timer.
                    if (_runTimerUpdate == null)
                    {
                        return;
                    }

                    // Sequence still on going, keep the state to do some activity..
                    if (_saFep.PreWeigh.PreWeighActive)
                    {
                        // The timer is paused while the tick's work runs and is restarted on each
                        // exit from the active branch.
                        _runTimerUpdate.Stop();
                        _tickedOnce = true;

                        //update the progress bar..
                        TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Stop;

                        int currentPanPreWeighing = _saFep.PreWeigh.CurrentPanPreWeighing;
                        // A current pan outside 1 to 25 skips the progress update but keeps the
                        // timer running.
                        if (currentPanPreWeighing < 1 || currentPanPreWeighing > 25)
                        {
                            _runTimerUpdate.Start();
                            return;
                        }

                        // The remaining time is shown until the estimate passes; after that,
                        // completion is pushed 20 s ahead on each tick.
                        if (_timeToComplete > DateTime.Now)
                        {
                            TrayProgressControl.Tray.TimeRemaining = _timeToComplete - DateTime.Now;
                        }
                        else
                        {
                            _timeToComplete = DateTime.Now.AddSeconds(20);
                        }
                        // Example: started with 3 pans (480 s), at 120 s progress is 120*100/480 =
                        // 25. At 500 s the estimate has passed, completion becomes 520 s, and
                        // progress is 96. The cap keeps it at or below 99 while the sequence is
                        // active.
                        TrayProgressControl.Progress =
                            (int)Math.Min(99, ((DateTime.Now.Ticks - _timeStarted.Ticks) * 100) / (_timeToComplete.Ticks - _timeStarted.Ticks));
                        TrayProgressControl.Refresh();

                        _runTimerUpdate.Start();
                    }
                    else
                    {
                        // The reset runs only after a tick has seen the sequence active.
                        if (_tickedOnce)
                        {
                            _runTimerUpdate.Stop();

                            //reset the pans..
                            TrayProgressControl.Tray.SelectAll(false, false);

                            //reset the button state now that the sequence has finished
                            TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Reset;

                            // Any progress of 100 or more, such as this value, is set back to 0 by
                            // the check handlers on the next selection change.
                            TrayProgressControl.Progress = 500;
                            TrayProgressControl.Tray.TimeRemaining = TimeSpan.FromSeconds(0.0d);

                            //reset all the pans..
                            foreach (IPreWeighPan i in _saFep.PreWeigh.PreWeighPans)
                            {
                                if (!ValidatePanTrayType(i))
                                {
                                    continue;
                                }

                                // Pans tared in this sequence keep their Tared state; all other
                                // mapped pans return to Ready or NotAvailable.
                                if(TrayProgressControl.Tray.Pans[i.TrayNumber - 1].ActionState == PanState.Actionstate.Tared)
                                {
                                    continue;
                                }

                                TrayProgressControl.Tray.Pans[i.TrayNumber - 1].ActionState = i.Available ?            // the action state
                                                                   PanState.Actionstate.Ready :        // if available, then make it ready
                                                                   PanState.Actionstate.NotAvailable;            // if not available, mark it as not available
                            }

                            TrayProgressControl.Refresh();
                            _tickedOnce = false;
                        }
                    }
                }));
        }
        #endregion

        #region Tray Events

        /// <summary>
        /// On start stop from tray
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnStartStopFromTray(object sender, EventArgs e)
        {
            if (TrayProgressControl.Tray.ButtonState == TrayControl.StartButtonState.Stop)
            {
                // In Stop mode the click only asks the FEP to stop, and only when a sequence is
                // active on a connected instrument.
                if (_saFep.PreWeigh.PreWeighActive && Model.InstrumentService.IsConnected)
                {
                    _saFep.PreWeigh.StopPreWeigh();
                }
            }
            else if (!Model.InstrumentService.Cortex.InstrumentIsBusy && _saFep.IsOnline && !_saFep.HasActiveErrors)  //ready to start??
            {
                // When the start conditions hold but the instrument is disconnected, the click
                // does nothing.
                if (Model.InstrumentService.IsConnected)
                {
                    _saFep.PreWeigh.StartPreWeigh();
                }
            }
            else
            {
                // The warning shows the current Cortex progress mode as its text.
                TAMessageBox.Show(Model.InstrumentService.Cortex.ProgressMode.ToString(), Resources.InstrumentNotReadyTitle,
                    MessageBoxIcon.Warning, Resources.InstrumentNotReadyNote);
            }
        }

        /// <summary>
        /// Tray_ItemCheckStateChanged event handler
        /// </summary>
        /// <param name="sender">
        /// The sender of the event
        /// </param>
        /// <param name="e">
        /// The event arguments
        /// </param>
        private void Tray_ItemCheckStateChanged(object sender, TrayCheckChangedArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Example: 3 checked pans show 480 s, or 8 minutes.
                TrayProgressControl.Tray.TimeRemaining = TimeSpan.FromSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);

                var str = new StringBuilder();
                str.Append("Selected Pre Weigh Pans changed, Selections: ");
                foreach (IPreWeighPan i in _saFep.PreWeigh.PreWeighPans)
                {
                    // The tray's SelectedItems holds zero-based indices, so pan N is looked up as
                    // N - 1.
                    i.IsSelected = TrayProgressControl.Tray.SelectedItems.Contains(i.TrayNumber - 1);
                    if (i.IsSelected)
                    {
                        // Example: with pans 2 and 5 selected the log reads "...Selections: 2, 5,
                        // ".
                        str.Append(i.TrayNumber.ToString() + ", ");
                    }
                }
                _notificationService.LogDebugMessage(str.ToString());

                // Clears a finished sequence's progress once the selection changes.
                if (TrayProgressControl.Progress >= 100)
                {
                    TrayProgressControl.Progress = 0;
                }

                // Comes after the selection sync because the button depends on the pans'
                // IsSelected flags.
                UpdateButtonState();
            }));
        }

        /// <summary>
        /// TraySelectAllStateChanged event handler
        /// </summary>
        /// <param name="sender">
        /// The sender of the event
        /// </param>
        private void TraySelectAllStateChanged(object sender)
        {
            // Same sync as the item handler, without the debug log.
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    TrayProgressControl.Tray.TimeRemaining = TimeSpan.FromSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);

                    foreach (IPreWeighPan i in _saFep.PreWeigh.PreWeighPans)
                    {
                        i.IsSelected = TrayProgressControl.Tray.SelectedItems.Contains(i.TrayNumber - 1);
                    }

                    if (TrayProgressControl.Progress >= 100)
                    {
                        TrayProgressControl.Progress = 0;
                    }

                    UpdateButtonState();
                }));
        }

        private void OnTareSeqStateChanged()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // This only starts tracking; the end of a sequence is handled by the timer tick.
                if (_saFep.PreWeigh.PreWeighActive)
                {
                    StartTrayControlProgress();
                }
            }));
        }

        private void UpdateButtonState()
        {
            // Decision table: when CanTare is false the button is Disabled in any mode. When Idle,
            // it is Start with pans selected and Reset with none. During a procedure it is Stop.
            // In any other mode it is Disabled with pans selected and Reset with none.
            if (!Model.InstrumentService.CanTare)
            {
                TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Disabled;  //Command not valid from current Mode
            }
            else if (Model.InstrumentService.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.Idle))
            {
                if (_saFep.PreWeigh.PreWeighPans.Any(x => x.IsSelected))  //active tray positions selected?
                {
                    TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Start;            //Button To Start
                }
                else
                {
                    TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Reset;            //Button To Reset
                }
            }
            else if (Model.InstrumentService.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBProcedureInProgress))
            {
                TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Stop;               //Button To Stop
            }
            else
            {
                if (_saFep.PreWeigh.PreWeighPans.Any(x => x.IsSelected))  //active tray positions selected?
                {
                    TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Disabled;   //Button Disabled
                }
                else
                {
                    TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Reset;            //Button To Reset
                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Performs the clean up
        /// </summary>
        public override void Dispose()
        {
            //unregister...
            TrayProgressControl.Tray.CenterButtonPressed -= OnStartStopFromTray;
            // The tray handlers are removed from the current control, so Dispose must run before
            // that control is replaced.
            TrayProgressControl.Tray.ItemCheckStateChanged -= Tray_ItemCheckStateChanged;
            TrayProgressControl.Tray.SelectAllStateChanged -= TraySelectAllStateChanged;

            _saFep.PreWeigh.PropertyChanged -= PreWeighOnPropertyChanged;

            Model.InstrumentService.FEP.PropertyChanged -= FepOnPropertyChanged;
            Model.InstrumentService.AutoSampler.PropertyChanged -= ASOnPropertyChanged;
            Model.InstrumentService.Cortex.PropertyChanged -= CortexOnPropertyChanged;

            // The timer is stopped, unhooked, disposed and set to null, so queued ticks return
            // early and a later start builds a new timer.
            if (_runTimerUpdate != null)
            {
                _runTimerUpdate.Stop();
                _runTimerUpdate.Tick -= runTimerUpdate_Tick;
                _runTimerUpdate.Dispose();
                _runTimerUpdate = null;
            }

            // The base cleanup runs last, after every handler of this class has been removed.
            base.Dispose();
        }
        #endregion
        #endregion
    }
}
