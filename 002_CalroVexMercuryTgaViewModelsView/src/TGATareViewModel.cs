/*
 * Drives the tare page of a TGA instrument. A tray control shows which pans are selected for tare
 * and the tare result of each pan, and its centre button starts or stops the instrument's tare
 * calibration. Tray check changes are written back to each tare item's SelectForTare flag and
 * applied to the transducer. Instrument events from the transducer, PCU and Cortex are handled on
 * thread-pool tasks, and tray updates are pushed through the Dispatcher. While the tare sequence
 * is Processing with the taring-tray autosampler option, a one-second timer estimates progress and
 * remaining time and follows the pan being tared. When the sequence ends, the tray is reset and
 * every pan is redrawn from refreshed tare items.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Prism.Commands;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercuryTga;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryTgaViewModels.ViewModels
{
    /// <summary>
    /// ViewModel for the View used in the Tare page
    /// </summary>
    class TGATareViewModel : TrayConfigViewModel, ITGATareViewModel
    {
        #region Member Variables

        private INotificationService _notificationService;
        private IApplicationService _applicationService;
        /// <summary>
        /// Estimated seconds to tare one pan. Every remaining-time figure is this value times the
        /// number of checked pans; for example, 3 checked pans give 480 seconds.
        /// </summary>
        private const int EstmateCycleSeconds = 160;
        private Timer _runTimerUpdate;
        /// <summary>
        /// Set once a timer tick has seen the sequence Processing. Only then does a later
        /// non-Processing tick count as the end of a run and reset the tray.
        /// </summary>
        private bool _tickedOnce = false;
        /// <summary>
        /// Tray location of the pan last seen being tared. Zero means no pan has been seen yet in
        /// this run, because tray locations start at 1 (they are used as location minus one).
        /// </summary>
        private int _lastTaredPan = 0;
        /// <summary>
        /// Start and estimated end of the current run. Progress is the elapsed share of the span
        /// between them. Both hold MaxValue until StartTrayControlProgress sets them.
        /// </summary>
        private DateTime _timeStarted = DateTime.MaxValue;
        private DateTime _timeToComplete = DateTime.MaxValue;
        private TGAInstrument _tgaInstrument;
        private ProgressTrayControl _trayProgressControl;

        #endregion Member Variables

        #region Public Properties

        /// <summary>
        /// TGA instrument object
        /// </summary>
        public TGAInstrument TgaInstrument
        {
            get { return _tgaInstrument; }
            set
            {
                _tgaInstrument = value;
                RaisePropertyChanged("TgaInstrument");
            }
        }

        /// <summary>
        /// Tray progresss controller, shared between main form and tare form
        /// </summary>
        public ProgressTrayControl TrayProgressControl
        {
            get => _trayProgressControl;

            set
            {
                _trayProgressControl = value;
                RaisePropertyChanged("TrayProgressControl");
            }
        }

        /// <summary>
        /// Refreshes the start/stop button each time the view becomes visible. Hiding the view does
        /// nothing.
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

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TGATareViewModel"/> class.
        /// </summary>
        public TGATareViewModel()
        {
            // The cast yields null when the instrument service is not a TGAInstrument.
            // OnClearAllTareCommand checks for that null.
            TgaInstrument = Model.InstrumentService as TGAInstrument;

            // Progress starts at 0. The check handlers reset any value of 100 or more back to 0.
            TrayProgressControl = new ProgressTrayControl(TrayTypeEnum.NactPans)
            {
                BackColor = System.Drawing.Color.Transparent,
                Progress = 0
            };        

            // Seeds the tray from the current tare items. The checked state is addressed here by
            // the item's position in TareItems, while later code addresses pans by TrayLocation
            // minus one.
            foreach (MercuryTareStatusItem pan in Model.InstrumentService.Transducer.TareItems)
            {
                SetTrayControlPanState(pan);

                if (pan.SelectForTare)
                {
                    TrayProgressControl.Tray.Pans[Model.InstrumentService.Transducer.TareItems.IndexOf(pan)].SelectedState = PanState.Selectedstate.Checked;
                }
            }

            TrayProgressControl.Tray.CenterButtonPressed += OnStartStopFromTray;
            TrayProgressControl.Tray.ItemCheckStateChanged += Tray_ItemCheckStateChanged;
            TrayProgressControl.Tray.SelectAllStateChanged += TraySelectAllStateChanged;

            _notificationService = Resolve<INotificationService>();
            _applicationService = Resolve<IApplicationService>();

            // Transducer property changes are handled on a pool task. Only TareSequenceState
            // matters here, and it may start the progress timer.
            Model.InstrumentService.Transducer.PropertyChanged += (sender, args) =>
            {
#pragma warning disable CS4014
                System.Threading.Tasks.Task.Factory.StartNew( ()=>

#pragma warning restore CS4014
                {
                    if (args.PropertyName == "TareSequenceState")
                    {
                        OnTareSeqStateChanged();
                    }
                }//end of excution work-code.

                );//end of thread.

            };
            // A changed tare item updates its pan's check mark and result icon, then queues a
            // redraw. The sender must be a MercuryTareStatusItem or the cast throws.
            Model.InstrumentService.Transducer.TareItemChanged += (sender, args) =>
            {
#pragma warning disable CS4014
                System.Threading.Tasks.Task.Factory.StartNew(() =>

#pragma warning restore CS4014
                {
                    MercuryTareStatusItem pan = (MercuryTareStatusItem)sender;
                    SetTraySelection(pan);
                    SetTrayControlPanState(pan);
                    Dispatcher.BeginInvoke(new Action(() => TrayProgressControl.Refresh()));
                }//end of execution  work-code

                );//end of Thread

            };
            Model.InstrumentService.PCU.PropertyChanged += PcuOnPropertyChanged;
            Model.InstrumentService.Cortex.PropertyChanged += CortexOnPropertyChanged;           

            // The Clear All command is available only while the Cortex reports that the instrument
            // is not busy.
            ClearAllTareCommand = new StrongDelegateCommand<object>(OnClearAllTareCommand, CanClearAll);

            // Catches a tare run that is already Processing when the view model is built, and sets
            // the initial button state.
            OnTareSeqStateChanged();
            UpdateButtonState();
        }

        /// <summary>
        /// Mirrors the Cortex busy flag onto the tray and recomputes the button. Both changes are
        /// made on the Dispatcher because they touch the control.
        /// </summary>
        private void CortexOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
#pragma warning disable CS4014
            System.Threading.Tasks.Task.Factory.StartNew(()=>

#pragma warning restore CS4014
            {
                if (propertyChangedEventArgs.PropertyName == "InstrumentIsBusy")
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        TrayProgressControl.Tray.InstrumentIsBusy = Model.InstrumentService.Cortex.InstrumentIsBusy;
                        UpdateButtonState();
                    }));
                }
            }//end of execution work-code.

            );//end of thread
        }

        /// <summary>
        /// The PCU being online or having active errors can change CanTare, so the button state is
        /// recomputed when either property changes.
        /// </summary>
        private void PcuOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
#pragma warning disable CS4014
            System.Threading.Tasks.Task.Factory.StartNew(()=>

#pragma warning restore CS4014
            {
                if (propertyChangedEventArgs.PropertyName == "IsOnline" || propertyChangedEventArgs.PropertyName == "HasActiveErrors")
                {
                    UpdateButtonState();
                }
            }//end of execution work-code

            );//end of thread
        }

        /// <summary>
        /// Chooses the tray button. If tare is not possible, the button is a disabled Stop. When
        /// idle, Start is enabled if at least one pan is selected. While a tare is in progress,
        /// Stop is enabled.
        /// </summary>
        private void UpdateButtonState()
        {
            if (!Model.InstrumentService.CanTare)
            {
                TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.StopDisabled;
                return;
            }

            if (Model.InstrumentService.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.Idle))
            {
                TrayProgressControl.Tray.ButtonState = Model.InstrumentService.Transducer.TareItems.Any(x => x.SelectForTare) ? TrayControl.StartButtonState.StartEnabled : TrayControl.StartButtonState.StartDisabled;
            }
            else
            {
                if (Model.InstrumentService.Cortex.ProgressMode.isSet(MercuryProgressModeEnum.kHBTareInProgress))
                {
                    TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.StopEnabled;
                }
                else
                {
                    // Busy with something other than tare: shows a disabled Stop when pans are
                    // selected, otherwise a disabled Start.
                    TrayProgressControl.Tray.ButtonState = Model.InstrumentService.Transducer.TareItems.Any(x => x.SelectForTare) ? TrayControl.StartButtonState.StopDisabled : TrayControl.StartButtonState.StartDisabled;
                }
            }
        }

        /// <summary>
        /// Copies one item's SelectForTare onto its pan. It then recomputes the time estimate from
        /// the tray's checked count, for example 2 checked pans give 320 seconds.
        /// </summary>
        private void SetTraySelection(MercuryTareStatusItem pan)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].SelectedState = pan.SelectForTare ? PanState.Selectedstate.Checked : PanState.Selectedstate.Unchecked;
                TrayProgressControl.Tray.TimeRemaining = TimeSpan.FromSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);

            }));
        }

        /// <summary>
        /// Start or Stop, chosen by the button state already set by UpdateButtonState or the timer.
        /// </summary>
        private void OnStartStopFromTray(object sender, EventArgs e)
        {
            // A disabled stop or a disabled start ignores the press.
            if (TrayProgressControl.Tray.ButtonState == TrayControl.StartButtonState.StopDisabled ||
                TrayProgressControl.Tray.ButtonState == TrayControl.StartButtonState.StartDisabled)
            {
                return;
            }

            // Stop acts only if the sequence is still Processing when the queued action runs. It
            // then stops calibration (if connected), unchecks every pan, and redraws each pan's
            // state.
            if (TrayProgressControl.Tray.ButtonState == TrayControl.StartButtonState.StopEnabled)
            {
                Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        if (Model.InstrumentService.Transducer.TareSequenceState == MercuryTareSequenceState.Processing)
                        {
                            if (Model.InstrumentService.IsConnected)
                            {
                                Model.InstrumentService.Transducer.StopTareCalibration();
                            }

                            foreach (MercuryTareStatusItem pan in Model.InstrumentService.Transducer.TareItems)
                            {
                                TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].SelectedState = PanState.Selectedstate.Unchecked;
                                SetTrayControlPanState(pan);

                            }
                        }
                    }));
            }
            else
            {
                // The tray selection is applied to the transducer before calibration starts, so
                // the run uses the current checked pans. The configuration is applied even when
                // disconnected, but calibration starts only when connected.
                Model.InstrumentService.Transducer.ApplyTrayConfiguration();
                if (Model.InstrumentService.IsConnected)
                {
                    Model.InstrumentService.Transducer.StartTareCalibration();
                }
            }
        }

        /// <summary>
        /// Writes the tray selection back into the tare items and applies it to the transducer. A
        /// tare item is selected when the tray's zero-based SelectedItems contains its TrayLocation
        /// minus one.
        /// </summary>
        private void Tray_ItemCheckStateChanged(object sender, TrayCheckChangedArgs e)
        {
            Dispatcher.BeginInvoke(new MethodInvoker(() =>
            {
                TrayProgressControl.Tray.TimeRemaining = TimeSpan.FromSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);

                foreach (var tareItem in Model.InstrumentService.Transducer.TareItems)
                {
                    tareItem.SelectForTare = TrayProgressControl.Tray.SelectedItems.Contains((int)tareItem.TrayLocation - 1);
                }

                Model.InstrumentService.Transducer.ApplyTrayConfiguration();

                // A finished run leaves Progress at 100 or more. Changing the selection clears it
                // so the bar starts empty.
                if (TrayProgressControl.Progress >= 100)
                {
                    TrayProgressControl.Progress = 0;
                }

                UpdateButtonState();
            }));
        }

        /// <summary>
        /// Does the same as Tray_ItemCheckStateChanged for a select-all or clear-all on the tray,
        /// reading SelectedItems once before the loop.
        /// </summary>
        private void TraySelectAllStateChanged(object sender)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                TrayProgressControl.Tray.TimeRemaining = TimeSpan.FromSeconds(TrayProgressControl.Tray.CheckedItems * EstmateCycleSeconds);

                var selectedItems = TrayProgressControl.Tray.SelectedItems;

                foreach (var tareItem in Model.InstrumentService.Transducer.TareItems)
                {
                    tareItem.SelectForTare = selectedItems.Contains((int)tareItem.TrayLocation - 1);
                }

                Model.InstrumentService.Transducer.ApplyTrayConfiguration();

                if (TrayProgressControl.Progress >= 100)
                {
                    TrayProgressControl.Progress = 0;
                }

                UpdateButtonState();

            }));
        }

        /// <summary>
        /// Starts the progress timer only when the sequence is Processing and the PCU's autosampler
        /// option is the taring tray. The PCU must implement ITGAASNode or the cast throws.
        /// </summary>
        private void OnTareSeqStateChanged()
        {
            Dispatcher.BeginInvoke(new Action(() =>
                                              {
                                                  if (Model.InstrumentService.Transducer.TareSequenceState == MercuryTareSequenceState.Processing &&
                                                      ((InstrumentMercuryTga.Nodes.ITGAASNode)Model.InstrumentService.PCU).SelectedAutoSamplerOption ==
                                                      TGAAutoSamplerOption.TGATaringTray)
                                                  {
                                                      StartTrayControlProgress();
                                                  }
                                              }));
        }

        public ICommand ClearAllTareCommand { get; set; }

        #endregion Constructor

        #region RunTimerUpdate

        /// <summary>
        /// Start the internal timer.
        /// </summary>
        private void StartTrayControlProgress()
        {
            // The timer is created on first use and reused afterwards. Each call resets the start
            // time and the estimate, so a new run measures from now.
            Dispatcher.BeginInvoke(new Action(() =>
                                              {
                                                  //If we have stopped the timer, then restart it.
                                                  if (_runTimerUpdate == null)
                                                  {
                                                      _runTimerUpdate = new Timer();
                                                      _runTimerUpdate.Tick += runTimerUpdate_Tick;
                                                      _runTimerUpdate.Interval = 1000; //1 second.
                                                  }
                                                  _timeStarted = DateTime.Now;
                                                  // The estimate is computed from the checked pans at
                                                  // start; for example, 4 checked pans give an end
                                                  // time 640 seconds after start.
                                                  _timeToComplete = _timeStarted.AddSeconds(TrayProgressControl.Tray.CheckedItems*EstmateCycleSeconds);
                                                  _runTimerUpdate.Start();

                                                  TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.StopEnabled;
                                              }));
        }


        /// <summary>
        /// Process the timer update periodically
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void runTimerUpdate_Tick(object sender, EventArgs e)
        {
            // Each tick runs on the Dispatcher. While Processing, the timer is stopped at the
            // start and restarted at the end, so one tick's work finishes before the next begins.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Model.InstrumentService.Transducer.TareSequenceState == MercuryTareSequenceState.Processing)
                {
                    _runTimerUpdate.Stop();
                    _tickedOnce = true;
                    //Enable tray action button.
                    TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.StopEnabled;
                    // TrayLocation 0 means no pan is being tared, and pan tracking is skipped.
                    // Otherwise TareItems is indexed by location minus one.
                    var pan = (int)Model.InstrumentService.Transducer.CurrentSamplePanTaring.TrayLocation;
                    if (pan != 0)
                    {
                        if (_lastTaredPan == 0)
                        {
                            _lastTaredPan = pan;
                        }
                        // When taring moves to another pan, the previous pan is unchecked and its
                        // final state redrawn before the new pan is recorded.
                        if (_lastTaredPan != pan)
                        {
                            TrayProgressControl.Tray.Pans[_lastTaredPan - 1].SelectedState = PanState.Selectedstate.Unchecked;
                            SetTrayControlPanState(Model.InstrumentService.Transducer.TareItems[_lastTaredPan - 1]);
                            _lastTaredPan = pan;
                        }
                        SetTrayControlPanState(Model.InstrumentService.Transducer.TareItems[pan - 1]);
                    }

                    if (_timeToComplete > System.DateTime.Now)
                    {
                        TrayProgressControl.Tray.TimeRemaining = (_timeToComplete - System.DateTime.Now);
                    }
                    else
                    {
                        // Once the estimate has passed, the end time is pushed 20 seconds ahead on
                        // each tick. Remaining time then stops updating and progress stays close
                        // to the cap.
                        _timeToComplete = System.DateTime.Now.AddSeconds(20);
                    }

                    // Elapsed share of the estimated span, capped at 99 while running. For
                    // example, with a 320-second estimate, 80 seconds elapsed gives 80*100/320 =
                    // 25.
                    TrayProgressControl.Progress = (int)Math.Min(99, (System.DateTime.Now.Ticks - _timeStarted.Ticks) * 100 / (_timeToComplete.Ticks - _timeStarted.Ticks));
                    TrayProgressControl.Refresh();
                    _runTimerUpdate.Start();
                }
                else
                {
                    // First tick after a Processing run ends: the tray is cleared, Start is
                    // disabled and Progress is set to 500, which the check handlers later reset to
                    // 0. If the sequence was never seen Processing, the timer keeps ticking and
                    // nothing changes.
                    if (_tickedOnce)
                    {
                        _runTimerUpdate.Stop();
                        TrayProgressControl.Tray.SelectAll(false);
                        TrayProgressControl.Tray.ButtonState = TrayControl.StartButtonState.StartDisabled;
                        TrayProgressControl.Progress = 500;
                        TrayProgressControl.Tray.TimeRemaining = TimeSpan.FromSeconds(0);

                        // Tare items are refreshed from the transducer before redrawing, so each
                        // pan shows the final result of the run.
                        Model.InstrumentService.Transducer.RefreshTareItems();

                        foreach (var pan in Model.InstrumentService.Transducer.TareItems)
                        {
                            SetTrayControlPanState(pan);
                        }

                        TrayProgressControl.Refresh();
                        _tickedOnce = false;
                        _lastTaredPan = 0;
                    }
                }

            }));
        }

        #endregion RunTimerUpdate
        #region Private

        /// <summary>
        /// Clears all tares on the transducer, refreshes the items and redraws every pan. It does
        /// nothing when the instrument is not a TGAInstrument.
        /// </summary>
        private void OnClearAllTareCommand(object arg)
        {
            if (TgaInstrument != null)
            {
                TgaInstrument.Transducer.ClearTares();
                TgaInstrument.Transducer.RefreshTareItems();

                foreach (var item in Model.InstrumentService.Transducer.TareItems)
                {
                    SetTrayControlPanState(item);
                }

                TrayProgressControl.Refresh();
            }
        }

        private bool CanClearAll(object arg)
        {
            return !TgaInstrument.Cortex.InstrumentIsBusy;
        }

        /// <summary>
        /// Sets one pan's result icon on the Dispatcher. The pan currently being tared shows
        /// Processing regardless of its stored TareState. Other pans map TareState to an icon, and
        /// states not listed leave the icon unchanged.
        /// </summary>
        private void SetTrayControlPanState(MercuryTareStatusItem pan)
        {
            Dispatcher.BeginInvoke(new Action(()=>
                                              {
        var currentPan = Model.InstrumentService.Transducer.CurrentSamplePanTaring;

                                                  // The sequence must be Processing as well. A pan
                                                  // left in CurrentSamplePanTaring after the run would
                                                  // otherwise stay shown as Processing.
                                                  if (currentPan != null &&
                                                      Model.InstrumentService.Transducer.TareSequenceState == MercuryTareSequenceState.Processing &&
                                                      currentPan.TrayLocation == pan.TrayLocation)
                                                  {
                                                      TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState = PanState.Actionstate.Processing;

                                                      return;
                                                  }

                                                  switch (pan.TareState)
                                                  {
                                                      case MercuryTareState.NotTared:
                                                      case MercuryTareState.Cleared:
                                                          TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState = PanState.Actionstate.Unknown;
                                                          break;

                                                      case MercuryTareState.Aborted:
                                                          TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState = PanState.Actionstate.Cancelled;
                                                          break;

                                                      case MercuryTareState.Processing:
                                                          TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState = PanState.Actionstate.Processing;
                                                          break;

                                                      case MercuryTareState.Tared:
                                                          TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState = PanState.Actionstate.Passed;
                                                          break;

                                                      // An errored pan shows Unknown and is also
                                                      // unchecked, so it is not selected for the next run.
                                                      case MercuryTareState.Error:
                                                          TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].ActionState = PanState.Actionstate.Unknown;
                                                          TrayProgressControl.Tray.Pans[(int)pan.TrayLocation - 1].SelectedState = PanState.Selectedstate.Unchecked;
                                                          break;
                                                  }
                                              }));
        }




        #endregion Private

    }
}
