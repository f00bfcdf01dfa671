/*
 * Drives a tray control for the TGA pre-weigh sequence: it mirrors the instrument's pre-weigh pan
 * selections, current pan and progress onto a ProgressTrayControl, and turns tray clicks back into
 * pan selections and start or stop requests. The constructor wires the tray's events, the
 * pre-weigh node's PropertyChanged and the PCU and Cortex PropertyChanged to handlers, most of
 * which post their work through Dispatcher.BeginInvoke. When pre-weigh becomes active,
 * StartTrayControlProgress arms a one-second timer whose tick estimates time remaining and
 * progress, and once the run ends the tick resets the tray a single time. UpdateButtonState
 * recomputes the tray's start button and is called after each change that can affect it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using Prism.Commands;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.MercuryTgaViewModels.ViewModels
{
    internal class TgaPreWeighViewModel : TrayConfigViewModel, ITgaPreWeighViewModel
    {
        #region Variables
        /// <summary>
        /// Assigned only when the transducer node is present; used for the selection debug log and
        /// the pan-number error.
        /// </summary>
        private INotificationService _notificationService;
        private readonly IApplicationService _applicationService;

        /// <summary>
        /// Null when the instrument's transducer is not an ITGATransducer, in which case the
        /// constructor skips every subscription and initial tray update.
        /// </summary>
        private readonly ITGATransducer _transducerNode;
        /// <summary>
        /// Estimated seconds per selected pan; with 3 pans checked, both the time remaining shown
        /// and the progress target are 3 × 160 = 480 s.
        /// </summary>
        private const int EstmateCycleSeconds = 160;


        private Timer _runTimerUpdate;
        /// <summary>
        /// Set by each tick that sees pre-weigh active, so the end-of-run reset in the tick runs
        /// once after a run rather than on every idle tick.
        /// </summary>
        private bool _tickedOnce;
        private TGAInstrument _tgaInstrument;
        private ProgressTrayControl _trayProgressControl;
        /// <summary>
        /// Both start at DateTime.MaxValue and are set by StartTrayControlProgress; their
        /// difference is the denominator of the progress percentage in the tick.
        /// </summary>
        private DateTime _timeStarted = DateTime.MaxValue;
        private DateTime _timeToComplete = DateTime.MaxValue;
        #endregion

        #region Constructor
        public TgaPreWeighViewModel()
        {
            TgaInstrument = Model.InstrumentService as TGAInstrument;
            TrayProgressControl = new ProgressTrayControl(TrayTypeEnum.Tga)
            {
                BackColor = Color.Transparent,
                Progress = 0,
            };

            _transducerNode = Model.InstrumentService.Transducer as ITGATransducer;
            if (_transducerNode != null)
            {
                // Restores the tray's ticks from the node's selections; the pan at list index i
                // marks tray Pans[i], the tray being zero-based.
                foreach(var pan in _transducerNode.PreWeigh.PreWeighPans.Where(pan=>pan.IsSelected))
                {
                    TrayProgressControl.Tray.Pans[_transducerNode.PreWeigh.PreWeighPans.IndexOf(pan)].SelectedState = PanState.Selectedstate.Selected;
                }
                TrayProgressControl.Tray.CenterButtonPressed += OnStartStopFromTray;
                TrayProgressControl.Tray.ItemCheckStateChanged += Tray_ItemCheckStateChanged;
                TrayProgressControl.Tray.SelectAllStateChanged += TraySelectAllStateChanged;

                _notificationService = Resolve<INotificationService>();
                _applicationService = Resolve<IApplicationService>();

                // One handler serves three property names and runs on the thread that raises the
                // event, updating the tray directly rather than through the Dispatcher.
                _transducerNode.PreWeigh.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == "PreWeighActive")  { OnTareSeqStateChanged(); }
                    if (args.PropertyName == "PreWeighStatus")
                    {
                        // CurrentPanPreWeighing is a one-based tray number with 0 meaning no pan,
                        // so pan 4 maps to Pans[3].
                        var completedPanNumber = _transducerNode.PreWeigh.CurrentPanPreWeighing;
                        if (completedPanNumber == 0) { return ; }

                        ////Will Wake up if it fails, will be IDLE after success
                        if (_transducerNode.PreWeigh.PreWeighState != PreWeightState.PreWgtStateFailed ||
                            !_transducerNode.PreWeigh.PreWeighActive || completedPanNumber == 0)
                        {
                            return;
                        }

                        // Reached only for a failed state while pre-weigh is still active; the pan
                        // is unticked and shown as PreWeighFail, a state the end-of-run reset in
                        // the tick keeps.
                        TrayProgressControl.Tray.Pans[completedPanNumber-1].SelectedState = PanState.Selectedstate.UnSelected;
                        TrayProgressControl.Tray.Pans[completedPanNumber-1].ActionState = PanState.Actionstate.PreWeighFail;
                    }

                    if (args.PropertyName == "CurrentPanPreWeighing")
                    {
                        //Lets wake up any stragler pans that may not have gotten their actionstate cleared on error
                        var pansToClear = TrayProgressControl.Tray.Pans.Where(x => x.ActionState == PanState.Actionstate.PreWeighing).ToList();
                        // Every pan still shown as PreWeighing is reset before the new current pan
                        // is marked, so at most one pan shows PreWeighing when this branch
                        // finishes; an available pan becomes Empty, otherwise None.
                        if (pansToClear.Count!= 0)
                        {
                            foreach (var panState in pansToClear)
                            {
                                // Looks up the node's pan at TrayNumber - 1, so this relies on
                                // PreWeighPans being ordered by tray number starting at 1.
                                panState.ActionState   = this._transducerNode.PreWeigh.PreWeighPans[panState.TrayNumber-1].Available? PanState.Actionstate.Empty : PanState.Actionstate.None ;
                            }
                        }
                        if (_transducerNode.PreWeigh.CurrentPanPreWeighing !=0)
                        {
                            TrayProgressControl.Tray.Pans[_transducerNode.PreWeigh.CurrentPanPreWeighing - 1].SelectedState = PanState.Selectedstate.UnSelected;
                            TrayProgressControl.Tray.Pans[_transducerNode.PreWeigh.CurrentPanPreWeighing - 1].ActionState = PanState.Actionstate.PreWeighing;
                        }
                    }
                };


                // Covers a run already in progress when the view model is built: the current pan
                // is marked PreWeighing unless the tray already shows it so.
                var iCurrentPanTare = _transducerNode.PreWeigh.CurrentPanPreWeighing;
                if (_transducerNode.PreWeigh.PreWeighActive && iCurrentPanTare != 0 && TrayProgressControl.Tray.Pans[iCurrentPanTare - 1].ActionState != PanState.Actionstate.PreWeighing)
                {
                    TrayProgressControl.Tray.Pans[iCurrentPanTare - 1].SelectedState = PanState.Selectedstate.UnSelected;
                    TrayProgressControl.Tray.Pans[iCurrentPanTare - 1].ActionState = PanState.Actionstate.PreWeighing;
                }

                // Busy, online and error changes feed UpdateButtonState, so the start button
                // tracks instrument readiness without user action.
                Model.InstrumentService.PCU.PropertyChanged += PcuOnPropertyChanged;
                Model.InstrumentService.Cortex.PropertyChanged += CortexOnPropertyChanged;
                // Starts the progress timer at once if pre-weigh is already active, then sets the
                // button from current state.
                OnTareSeqStateChanged();
                UpdateButtonState();
            }
        }
        #endregion

        #region Windows Forms Event Handlers
        /// <summary>
        /// The center button stops a running pre-weigh or starts a new one; a stop is sent only
        /// when active and connected, and a start is refused with a warning box when the Cortex is
        /// busy or the PCU is offline or reports errors.
        /// </summary>
        private void OnStartStopFromTray(object sender, EventArgs e)
        {
            if (TrayProgressControl.Tray.ButtonState == TrayControl.StartButtonState.Running)
            {
                if (_transducerNode.PreWeigh.PreWeighActive && ((IMercuryInstrumentBase)Model.InstrumentService).IsConnected)
                {
                    _transducerNode.PreWeigh.StopPreWeigh();
                 }
            }
            else
            {
                if (Model.InstrumentService.Cortex.InstrumentIsBusy ||
                    !Model.InstrumentService.PCU.IsOnline || Model.InstrumentService.PCU.HasActiveErrors)
                {
                    // The message body is the current Cortex progress mode, showing why the
                    // instrument is not ready.
                    TAMessageBox.Show(Model.InstrumentService.Cortex.ProgressMode.ToString(),
                        ThermalResources.Properties.Resources.InstrumentNotReadyTitle, MessageBoxIcon.Warning,
                        ThermalResources.Properties.Resources.InstrumentNotReadyNote);
                    return;
                }
                if (((IMercuryInstrumentBase)Model.InstrumentService).IsConnected)
                {
                    // The button is not changed here; it turns to Running once the node reports
                    // PreWeighActive and OnTareSeqStateChanged starts the timer.
                    _transducerNode.PreWeigh.StartPreWeigh();
                }
            }
        }

        /// <summary>
        /// Rewrites every node pan's IsSelected from the tray's zero-based SelectedItems (tray
        /// number 5 is item 4), logs the selected numbers and re-estimates time remaining as
        /// checked pans × 160 s.
        /// </summary>
        private void Tray_ItemCheckStateChanged(object sender, TrayCheckChangedArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                TrayProgressControl.Tray.TimeRemaining = TimeSpan.FromSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);
                var prweighString = new System.Text.StringBuilder();
                prweighString.Append("Selected Pre Weigh Pans changed, Selections: ");
                foreach (var pan in _transducerNode.PreWeigh.PreWeighPans)
                {
                    pan.IsSelected = TrayProgressControl.Tray.SelectedItems.Contains(pan.TrayNumber - 1);
                    if (pan.IsSelected) {prweighString.Append(pan.TrayNumber.ToString() + ", "); }
                }
                _notificationService.LogDebugMessage(prweighString.ToString());
                // Progress of 100 or more is left over from a finished run, including the 500 set
                // by the end-of-run reset, and is cleared once selections change.
                if (TrayProgressControl.Progress >= 100) { TrayProgressControl.Progress = 0; }
                UpdateButtonState();
            }));
        }
        /// <summary>
        /// Same selection sync as single-item changes, but without the log or the time estimate.
        /// </summary>
        private void TraySelectAllStateChanged(object sender)
        {

            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Every pan's selection is rewritten from the tray, so pans that the select-all
                // change unticked are cleared as well.
                var selectedItems = TrayProgressControl.Tray.SelectedItems;
                foreach (var oPreWeighPan in _transducerNode.PreWeigh.PreWeighPans)
                {
                    oPreWeighPan.IsSelected = selectedItems.Contains(oPreWeighPan.TrayNumber - 1);
                }

                if (TrayProgressControl.Progress >= 100) { TrayProgressControl.Progress = 0; }
                UpdateButtonState();
            }));
        }

        #endregion

        #region OnTareSeqStateChanged  
        /// <summary>
        /// Acts only when PreWeighActive is true; the end of a run is handled by the timer tick
        /// finding PreWeighActive false.
        /// </summary>
        private void OnTareSeqStateChanged( )
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_transducerNode.PreWeigh.PreWeighActive)
                {
                    StartTrayControlProgress();
                }
            }));
        }

        private void runTimerUpdate_Tick(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_transducerNode.PreWeigh.PreWeighActive)
                {
                    // The timer is stopped while the tray is updated and restarted at the end, so
                    // the next tick is counted from the end of this update.
                    _runTimerUpdate.Stop();

                    _tickedOnce = true;
                    TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Running;
                    var iCurrentPanTare = _transducerNode.PreWeigh.CurrentPanPreWeighing;

                    // Outside 1 to 25 the tray is left untouched and the timer is rearmed to try
                    // again a second later.
                    if (iCurrentPanTare < 1 || iCurrentPanTare > 25)    //This is only here to ensure safety
                    {
                        _runTimerUpdate.Start();
                        return;
                    }

                    //for some reason its taking the pans longer to get to their target, so the estimated time left keeps decreasing; it should increase
                    if (_timeToComplete > DateTime.Now)
                    { TrayProgressControl.Tray.TimeRemaining = _timeToComplete - DateTime.Now; }
                    else
                    { _timeToComplete = DateTime.Now.AddSeconds(20 ); }

                    // With a 480 s estimate, 120 s in gives 120 × 100 / 480 = 25; once the
                    // estimate has passed it is pushed 20 s past now, so after 500 s the target is
                    // 520 s and progress is 96, and Math.Min holds it at 99 until the run ends.
                    TrayProgressControl.Progress = (int)Math.Min(99, (DateTime.Now.Ticks - _timeStarted.Ticks) * 100 / (_timeToComplete.Ticks - _timeStarted.Ticks));
                    TrayProgressControl.Refresh();
                    _runTimerUpdate.Start();
                }
                else
                {
                    // End-of-run reset: clears all ticks, disables the button, sets progress to
                    // 500 and time remaining to zero, and returns pans to Empty or None except
                    // those marked PreWeighFail.
                    if (_tickedOnce)
                    {
                        _runTimerUpdate.Stop();
                        TrayProgressControl.Tray.SelectAll(false, false);
                        TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Disabled;
                        TrayProgressControl.Progress = 500;
                        TrayProgressControl.Tray.TimeRemaining = TimeSpan.FromSeconds(0);
                        foreach (var pan in _transducerNode.PreWeigh.PreWeighPans)
                        {
                            if (TrayProgressControl.Tray.Pans[pan.TrayNumber - 1].ActionState != PanState.Actionstate.PreWeighFail)
                            {
                                TrayProgressControl.Tray.Pans[pan.TrayNumber - 1].ActionState = pan.Available ? PanState.Actionstate.Empty : PanState.Actionstate.None;
                            }
                        }
                        TrayProgressControl.Refresh();
                        _tickedOnce = false;
                    }
                }
            }));
        }

        #endregion

        #region Properties
        public TGAInstrument TgaInstrument
        {
            get { return _tgaInstrument; }
            set
            {
                _tgaInstrument = value;
                RaisePropertyChanged(nameof(TgaInstrument));
            }
        }

        /// <summary>
        /// The setter only stores and notifies; the tray event subscriptions are made on the
        /// instance created in the constructor.
        /// </summary>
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
        /// Acts only when the view becomes visible, and returns early when disconnected and the
        /// user level is not Operator; pans other than the current one are reset to Empty or None
        /// by availability, then the timer and button are refreshed.
        /// </summary>
        public void VisibleChanged(bool visible)
        {

            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!((IMercuryInstrumentBase)Model.InstrumentService).IsConnected && _applicationService.UserLevel != ApplicationUserLevel.Operator) { return ;}
                if (visible)
                {
                    ////This is a sanity check---If this fails someone has forgotten to label the pans correctly; There is no need for a test to run on it since it will just freeze
                    if (_transducerNode.PreWeigh.PreWeighPans.Any(x => x.TrayNumber == 0))
                    { _notificationService.LogErrorMessage(9999, "CANNOT UPDATE THE TARE UI: FOUND A PAN WITH THE NUMBER 0!"); return;  }

                    // A pan numbered 0 would index Pans[-1], which the check above rules out
                    // before this loop.
                    foreach (var pan in _transducerNode.PreWeigh.PreWeighPans)
                    {
                        if (_transducerNode.PreWeigh.CurrentPanPreWeighing != pan.TrayNumber)
                        {
                            TrayProgressControl.Tray.Pans[pan.TrayNumber - 1].ActionState = pan.Available ? PanState.Actionstate.Empty : PanState.Actionstate.None;
                        }
                    }
                    OnTareSeqStateChanged();
                    UpdateButtonState();
                }
            }));
        }

        public ICommand ClearAllPreWeighCommand { get; set; }

        /// <summary>
        /// The timer is created on first use and reused after; each call restarts the estimate from
        /// now using checked pans × 160 s and a 1000 ms interval.
        /// </summary>
        private void StartTrayControlProgress()
        {
            if (_runTimerUpdate == null)
            {
                _runTimerUpdate = new Timer();
                _runTimerUpdate.Tick += runTimerUpdate_Tick;
                _runTimerUpdate.Interval = 1000; //1s
            }

            _timeStarted = DateTime.Now;
            _timeToComplete = _timeStarted.AddSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);
            _runTimerUpdate.Start();
            TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Running;
        }

        /// <summary>
        /// Mirrors the Cortex busy flag onto the tray and rechecks the button; other property names
        /// are ignored.
        /// </summary>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "InstrumentIsBusy")
            {
                TrayProgressControl.Tray.InstrumentIsBusy = Model.InstrumentService.Cortex.InstrumentIsBusy;
                UpdateButtonState();
            }
        }
        /// <summary>
        /// Only online and error changes matter, since those two flags also gate the start request
        /// in OnStartStopFromTray.
        /// </summary>
        private void PcuOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "IsOnline" || propertyChangedEventArgs.PropertyName == "HasActiveErrors")
            {
                UpdateButtonState();
            }
        }

        /// <summary>
        /// Precedence: CanTare false shows InstrumentIsBusy; otherwise progress mode None gives
        /// Start when any pan is selected, else Disabled; a pre-weigh in progress gives Running;
        /// any other mode shows InstrumentIsBusy when pans are selected, else Disabled.
        /// </summary>
        private void UpdateButtonState()
        {
            if (!Model.InstrumentService.CanTare)
            {
                TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.InstrumentIsBusy;
                return;
            }

            if (Model.InstrumentService.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.None))
            {
                TrayProgressControl.Tray.ButtonState = _transducerNode.PreWeigh.PreWeighPans.Any(x=>x.IsSelected) ? TrayControl.StartButtonState.Start : TrayControl.StartButtonState.Disabled;
            }
            else if (Model.InstrumentService.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBPreWeighInProgress))
            {
                TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.Running;
            }else
            {
                TrayProgressControl.Tray.ButtonState = _transducerNode.PreWeigh.PreWeighPans.Any(x => x.IsSelected) ? TrayControl.StartButtonState.InstrumentIsBusy : TrayControl.StartButtonState.Disabled;
            }  
        }
    }
}
