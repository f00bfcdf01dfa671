/*
 * Shows an instrument's temperature gauge and gap reading, a countdown display and a stop button,
 * and keeps them in step with instrument, activity, gap, temperature and calibration events.
 * Setting Instrument hooks run-state events and, while the instrument is online, gap and
 * temperature controller events, then builds the scalar helper that fills the data panel. Most
 * handlers go through ShowInstrumentState, which moves onto the UI thread and decides what the
 * stop button, data panel and countdown show. The countdown follows either the current activity
 * handler's time, polled by timer1, or a manual timer started with StartManualTimer. Disposal
 * unhooks the instrument, activity and calibration subscriptions through DisposeMain.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Asphalt;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Misc.CustomControls;
using CalroVex.Utils;

namespace CalroVex.Asphalt.Panels
{
    public class AsphaltStatusPanel : UserControl, ITimerDisplayController
    {
        private readonly AsphaltActivities _activitiesHandler;
        private IInstrument _instrument;
        /// <summary>
        /// Holds the controller object whose gap and temperature events were subscribed, so they
        /// can be removed from that same object when the instrument changes.
        /// </summary>
        private IArInstrumentControllers _hookedControllers;
        private ICalibrationBase _calibrationBase;
        /// <summary>
        /// Created on the first mouse hover that shows the MRC box and reused afterwards; it polls
        /// the pointer to decide when to hide the box.
        /// </summary>
        private Timer _mrcVisibleTimer;
        /// <summary>
        /// True while a manual timer started by StartManualTimer runs; it forces the countdown
        /// control visible whatever the activity handler reports.
        /// </summary>
        private bool _showTimerForITDC;
        /// <summary>
        /// Callback for the manual timer; it is cleared when the timer is aborted, so it runs at
        /// most once per StartManualTimer call.
        /// </summary>
        private OnTimeExpired _notifyTimeExpired;
        /// <summary>
        /// UTC moment the manual timer expires; each tick measures the remaining time against it.
        /// </summary>
        private DateTime _stopTime;
        private Timer TimerDisplayControllerTimer;

        private IContainer components;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
        private ErrorProvider errorProvider;
        private Panel panelForMRC;
        private MRCBox mrcBox1;
        private Button buttonStop;
        private PictureBox pictureBox1;
        private AsphaltAdd.TableLayoutPanelNoFlicker dataPanel;
        private Label Link_ControlGap_V;
        private LabViewControl labViewControl1;
        private Timer timer1;
        private ManagedDynamicRangerControl Link_ARTemperature_V;

        /// <summary>
        /// Used to re-post ShowInstrumentState onto the UI thread with BeginInvoke.
        /// </summary>
        private delegate void NoParametersDelegate();

        /// <summary>
        /// True only while InitializePanelHelper runs inside the Instrument setter.
        /// </summary>
        protected bool Initializing { get; set; }

        private WinFormScalarFormControlHelper ScalarPanelHelper { get; set; }

        private MainAsphaltForm MainForm { get; set; }

        /// <summary>
        /// Leaves the instrument and the activity handler unset, so no activity or instrument
        /// events are hooked.
        /// </summary>
        public AsphaltStatusPanel()
        {
            MainForm = MainApp.App.MainForm as MainAsphaltForm;
            InitializeComponent();
            Link_ControlGap_V.ForeColor = Link_ARTemperature_V.CurrentValueColor = MainAsphaltForm.PrimaryButtonColor;
        }

        /// <summary>
        /// Hooks activity changes before Instrument is assigned, so the instrument setter runs with
        /// the activity handler already stored.
        /// </summary>
        public AsphaltStatusPanel(IInstrument instrument, AsphaltActivities activitiesHandler)
        {
            MainForm = MainApp.App.MainForm as MainAsphaltForm;
            InitializeComponent();
            _activitiesHandler = activitiesHandler;
            activitiesHandler.ActivityChanged += ActivityChanged;
            Instrument = instrument;
            Link_ControlGap_V.ForeColor = Link_ARTemperature_V.CurrentValueColor = MainAsphaltForm.PrimaryButtonColor;
            Color primary = MainAsphaltForm.PrimaryButtonColor;
            // The gauge frame takes the primary colour at alpha 20 out of 255, a faint tint of it.
            Link_ARTemperature_V.FrameColor = Color.FromArgb(20, primary.R, primary.G, primary.B);
        }

        public IInstrument Instrument
        {
            get { return _instrument; }
            set
            {
                // Reassigning the same instrument returns early, so its events are not subscribed
                // twice and the helper is not rebuilt.
                if (_instrument == value)
                {
                    return;
                }

                if (_instrument != null)
                {
                    _instrument.RunStateChanged -= InstrumentRunStateChanged;
                    // Gap and temperature events are hooked only while the instrument is online.
                    // Unsubscribing does not depend on the online state, so the handlers are
                    // removed even if that state changed in between; an instrument that was
                    // offline has no controllers to create now.
                    if (_hookedControllers != null)
                    {
                        _hookedControllers.GapControl.GapMovingStateChanged -= GapControl_GapMovingStateChanged;
                        _hookedControllers.TemperatureControl.TemperatureSystemChanged -= TemperatureControl_TemperatureSystemChanged;
                        _hookedControllers = null;
                    }
                }

                _instrument = value;

                if (_instrument != null)
                {
                    _instrument.RunStateChanged += InstrumentRunStateChanged;
                    if (_instrument.IsOnline)
                    {
                        _hookedControllers = InstrumentControllers;
                        _hookedControllers.GapControl.GapMovingStateChanged += GapControl_GapMovingStateChanged;
                        _hookedControllers.TemperatureControl.TemperatureSystemChanged += TemperatureControl_TemperatureSystemChanged;
                    }
                    // Initializing stays true for the whole helper build and is reset right after
                    // it.
                    Initializing = true;
                    InitializePanelHelper();
                    Initializing = false;
                }
            }
        }

        /// <summary>
        /// Set-only: swaps the CalibrationStateChanged subscription from the old calibration object
        /// to the new one; assigning null only unsubscribes.
        /// </summary>
        public ICalibrationBase CalibrationBase
        {
            set
            {
                if (_calibrationBase == value)
                {
                    return;
                }

                if (_calibrationBase != null)
                {
                    _calibrationBase.CalibrationStateChanged -= calibrationBase_CalibrationStateChanged;
                }

                _calibrationBase = value;

                if (_calibrationBase != null)
                {
                    _calibrationBase.CalibrationStateChanged += calibrationBase_CalibrationStateChanged;
                }
            }
        }

        private IArInstrumentControllers InstrumentControllers
        {
            get
            {
                IArInstrumentControllers controllers = Instrument as IArInstrumentControllers;
                // The cast result goes through CheckParameter before use, including when the
                // instrument is not an IArInstrumentControllers.
                CheckParameter.ForAsFailure(controllers, "Instrument as IArInstrumentControllers");
                return controllers;
            }
        }

        /// <summary>
        /// When the gauge is already in a non-Normal view and the current activity is not a run,
        /// Done ends the previous ramp before the new one starts; during a run the new ramp is
        /// applied on top of the current view.
        /// </summary>
        public void RampTemperature(double targetTemperature, DynamicRangerControl.State state)
        {
            if (Link_ARTemperature_V.ViewMode != DynamicRangerControl.State.Normal
                && _activitiesHandler.CurrentActivity != AsphaltAdd.AsphaltActivityType.Run)
            {
                Link_ARTemperature_V.Done();
            }

            MainAppNotify.NotifyNoDialog(
                NotificationLevel.Information,
                10000,
                string.Format("RampTemperature {0}, current state {1}, next state {2}", targetTemperature, Link_ARTemperature_V.ViewMode, state),
                null,
                false);
            // The target is narrowed to float because the gauge works in float.
            Link_ARTemperature_V.Ramp((float)targetTemperature, state);
        }

        public void DoneRampTemperature()
        {
            Link_ARTemperature_V.Done();
        }

        public void StartManualTimer(int duration, OnTimeExpired notifyTimeExpired)
        {
            // Duration is in whole seconds; the stop time is absolute, so tick timing jitter does
            // not stretch the countdown.
            _stopTime = DateTime.UtcNow + new TimeSpan(0, 0, duration);
            _notifyTimeExpired = notifyTimeExpired;
            labViewControl1.InitialTime = (uint)duration;
            // Adding the timer to components means it is disposed with the panel. A second call
            // stops the previous timer before creating a new one.
            if (TimerDisplayControllerTimer != null)
            {
                TimerDisplayControllerTimer.Tick -= TimerDisplayController_Tick;
                TimerDisplayControllerTimer.Stop();
            }
            // Ticks every 500 ms, twice a second, so the displayed seconds change without lagging
            // a full second behind.
            TimerDisplayControllerTimer = new Timer(components) { Interval = 500 };
            TimerDisplayControllerTimer.Tick += TimerDisplayController_Tick;
            _showTimerForITDC = true;
            labViewControl1.Visible = true;
            TimerDisplayControllerTimer.Start();
        }

        /// <summary>
        /// Restarts the countdown at newDuration seconds from now and moves InitialTime by the same
        /// shift, so the elapsed part is kept. Example: InitialTime 60, RemainingTime 45 (15 s
        /// elapsed), newDuration 30 gives InitialTime 60 - 45 + 30 = 45 and RemainingTime 30.
        /// </summary>
        public void ResetDuration(int newDuration)
        {
            _stopTime = DateTime.UtcNow + new TimeSpan(0, 0, newDuration);
            if (newDuration > 0)
            {
                labViewControl1.InitialTime = labViewControl1.InitialTime - labViewControl1.RemainingTime + (uint)newDuration;
            }
            else
            {
                // A negative duration puts the stop time in the past, so the next tick sees no
                // time left and fires expiry.
                labViewControl1.InitialTime -= (uint)(-newDuration);
            }
            labViewControl1.RemainingTime = (uint)newDuration;
        }

        /// <summary>
        /// Safe to call with no timer running; it still hides the countdown and clears the
        /// manual-timer flag.
        /// </summary>
        public void AbortTimer()
        {
            if (TimerDisplayControllerTimer != null)
            {
                TimerDisplayControllerTimer.Tick -= TimerDisplayController_Tick;
                TimerDisplayControllerTimer.Stop();
                TimerDisplayControllerTimer = null;
                _notifyTimeExpired = null;
            }
            _showTimerForITDC = false;
            labViewControl1.Visible = false;
        }

        private void TimerDisplayController_Tick(object sender, EventArgs e)
        {
            TimeSpan remaining = _stopTime.Subtract(DateTime.UtcNow);
            // The cast truncates, so 0.9 s left becomes 0 and expiry fires on that tick rather
            // than one tick later.
            int remainingSeconds = (int)remaining.TotalSeconds;
            if (remainingSeconds <= 0)
            {
                if (_notifyTimeExpired != null)
                {
                    // The callback runs before AbortTimer, so the countdown is still visible while
                    // it executes.
                    _notifyTimeExpired();
                }
                AbortTimer();
                return;
            }
            labViewControl1.RemainingTime = (uint)remainingSeconds;
        }

        /// <summary>
        /// Event handlers may arrive on other threads; the call re-posts itself with BeginInvoke
        /// and returns, and the body runs only on the UI thread.
        /// </summary>
        private void ShowInstrumentState()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(ShowInstrumentState));
                return;
            }

            bool showStopButton = false;
            if (Instrument != null)
            {
                showStopButton = GetDoShowStopButton();
                if (!showStopButton)
                {
                    // A moving gap head also keeps the stop button visible, even when no activity
                    // asks for it.
                    showStopButton = GetIsHeadMoving();
                }
                // Gap and temperature readings are shown only while the instrument is online.
                dataPanel.Visible = _instrument.IsOnline;
                ShowOrHideTimeControl();
            }
            // With no instrument the button is always hidden.
            buttonStop.Visible = showStopButton;
        }

        /// <summary>
        /// A run in Conditioning, Running or Finishing shows the button; a Utilities action shows
        /// it when that action reports status. Otherwise the button shows only if the instrument is
        /// busy or running.
        /// </summary>
        private bool GetDoShowStopButton()
        {
            bool showStopButton = false;
            bool runStageDecided = false;

            if (_activitiesHandler.CurrentActivity == AsphaltAdd.AsphaltActivityType.Run)
            {
                AsphaltRun run = _activitiesHandler.ActivityHandler as AsphaltRun;
                if (run != null)
                {
                    switch (run.RunStage)
                    {
                        case AsphaltAdd.AsphaltRunStage.Conditioning:
                        case AsphaltAdd.AsphaltRunStage.Running:
                        case AsphaltAdd.AsphaltRunStage.Finishing:
                            showStopButton = true;
                            runStageDecided = true;
                            break;
                    }
                }
            }
            else if (_activitiesHandler.CurrentActivity == AsphaltAdd.AsphaltActivityType.Utilities)
            {
                AsphaltUtilities utilities = _activitiesHandler.ActivityHandler as AsphaltUtilities;
                if (utilities != null && utilities.GetActionShowsStatus(utilities.CurrentType))
                {
                    showStopButton = true;
                }
            }

            // Once a run stage has decided, the instrument's busy and running flags are not read;
            // other run stages fall through to them.
            if (!runStageDecided && (Instrument.IsBusy || Instrument.IsRunning))
            {
                showStopButton = true;
            }

            return showStopButton;
        }

        /// <summary>
        /// Clamps the handler's remaining time to the range 0 to TotalTime before showing it.
        /// Example: total 120 with remaining 130 shows 120; remaining -5 shows 0.
        /// </summary>
        private void ShowOrHideTimeControl()
        {
            bool showTime = false;
            ActivityHandlerBase handler = _activitiesHandler.ActivityHandlerBase;
            if (handler != null)
            {
                showTime = handler.DoShowTime;
                if (showTime)
                {
                    int totalTime = handler.TotalTime;
                    int remainingTime = handler.RemainingTime;
                    if (remainingTime < 0)
                    {
                        remainingTime = 0;
                    }
                    if (remainingTime > totalTime)
                    {
                        remainingTime = totalTime;
                    }
                    // InitialTime is written only when it differs, so the control is not reset on
                    // every poll.
                    if ((int)labViewControl1.InitialTime != totalTime)
                    {
                        labViewControl1.InitialTime = (uint)totalTime;
                    }
                    labViewControl1.RemainingTime = (uint)remainingTime;
                    if (!labViewControl1.Visible)
                    {
                        // timer1 keeps calling this method every 500 ms while the handler wants
                        // time shown.
                        timer1.Start();
                    }
                }
            }

            if (labViewControl1.Visible && !showTime)
            {
                // Polling stops once the handler no longer asks for time and the control was
                // visible.
                timer1.Stop();
            }

            // The manual timer always shows the control; handler time shows only while the main
            // form's own lab view is hidden.
            labViewControl1.Visible = _showTimerForITDC || (showTime && !MainForm.IsAcrossLabViewVisible);
        }

        /// <summary>
        /// Reports false when offline, when there is no instrument, or when GetState fails; only
        /// the Moving flag of the head state is tested and the five other outputs are ignored.
        /// </summary>
        private bool GetIsHeadMoving()
        {
            bool isMoving = false;
            HeadMovingState headState = default(HeadMovingState);
            bool state1 = false, state2 = false, state3 = false, state4 = false, state5 = false;
            if (Instrument != null && Instrument.IsOnline
                && InstrumentControllers.GapControl.GetState(out headState, out state1, out state2, out state3, out state4, out state5))
            {
                isMoving = (headState & HeadMovingState.Moving) != 0;
            }
            return isMoving;
        }

        /// <summary>
        /// Only the Running stage counts; Conditioning and Finishing do not.
        /// </summary>
        private bool GetIsAsphaltTestRunning()
        {
            bool isRunning = false;
            if (_activitiesHandler.CurrentActivity == AsphaltAdd.AsphaltActivityType.Run)
            {
                AsphaltRun run = _activitiesHandler.ActivityHandler as AsphaltRun;
                if (run != null)
                {
                    isRunning = run.RunStage == AsphaltAdd.AsphaltRunStage.Running;
                }
            }
            return isRunning;
        }

        private void DisposeMain()
        {
            // Assigning null goes through the setter, which unhooks run-state, gap and temperature
            // events.
            Instrument = null;
            if (_activitiesHandler != null)
            {
                _activitiesHandler.ActivityChanged -= ActivityChanged;
            }
            if (_calibrationBase != null)
            {
                _calibrationBase.CalibrationStateChanged -= calibrationBase_CalibrationStateChanged;
            }
            if (ScalarPanelHelper != null)
            {
                ((CScalarFormControlHelper)ScalarPanelHelper).Dispose();
            }
        }

        /// <summary>
        /// Builds the helper only when the instrument exposes scalars; it binds dataPanel to the
        /// instrument's control scalars and reports errors through errorProvider.
        /// </summary>
        private void InitializePanelHelper()
        {
            IInstrumentScalars scalars = Instrument as IInstrumentScalars;
            if (scalars != null && dataPanel != null)
            {
                ScalarPanelHelper = PanelHelper.InitializePanelHelper(dataPanel, scalars.ControlScalars, this, errorProvider, true, true);
            }
        }

        private bool GetIsTestOrCalibrationRunning()
        {
            return GetIsAsphaltTestRunning() || Instrument.IsBusy || Instrument.IsRunning;
        }

        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            ShowInstrumentState();
        }

        private void ActivityChanged(object sender, EventArgs e)
        {
            ShowInstrumentState();
        }

        private void calibrationBase_CalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // Only the Finished state hides the stop button; other calibration states leave it as
            // it is.
            if (e.NewState != CalibratingState.Finished)
            {
                return;
            }

            if (InvokeRequired)
            {
                // Marshals the hide onto the UI thread when raised from another thread.
                BeginInvoke(new MethodInvoker(() => buttonStop.Visible = false));
                return;
            }
            buttonStop.Visible = false;
        }

        /// <summary>
        /// Runs only for instruments that provide real-time data; refresh of the gap and
        /// temperature controls starts only when online, but the state display is updated either
        /// way.
        /// </summary>
        private void AsphaltStatusPanelLoad(object sender, EventArgs e)
        {
            if (_instrument is IRealTimeProvider)
            {
                if (_instrument.IsOnline)
                {
                    IArInstrumentControllers controllers = _instrument as IArInstrumentControllers;
                    if (controllers != null)
                    {
                        ((IArControlBase)controllers.GapControl).StartRefresh();
                        ((IArControlBase)controllers.TemperatureControl).StartRefresh();
                    }
                }
                ShowInstrumentState();
            }
        }

        private void TemperatureControl_TemperatureSystemChanged(object sender, TemperatureSystemChangedEventArgs e)
        {
            // Any change of temperature system ends the current ramp on the gauge.
            DoneRampTemperature();
        }

        private void GapControl_GapMovingStateChanged(object sender, GapMovingStateChangedEventArgs e)
        {
            ShowInstrumentState();
        }

        private void panelForMRC_MouseMove(object sender, MouseEventArgs e)
        {
            // The MRC box only pops up when the form hosting this panel is maximized. Nothing
            // happens if the box is already visible.
            if (FindForm().WindowState != FormWindowState.Maximized || mrcBox1.Visible)
            {
                return;
            }

            // The pointer counts as inside when it is right of the box's left edge and above its
            // bottom edge, measured in the box's own coordinates.
            Point position = mrcBox1.PointToClient(Control.MousePosition);
            if (position.X > 0 && position.Y < mrcBox1.Height)
            {
                mrcBox1.Visible = true;
                if (_mrcVisibleTimer == null)
                {
                    _mrcVisibleTimer = new Timer(components) { Interval = 30 };
                    _mrcVisibleTimer.Tick += mrcVisibleTimer_Tick;
                }
                _mrcVisibleTimer.Start();
            }
        }

        /// <summary>
        /// Each 30 ms tick stops the timer and restarts it only while the pointer stays inside the
        /// box on a maximized form; otherwise the box hides and polling ends.
        /// </summary>
        private void mrcVisibleTimer_Tick(object sender, EventArgs e)
        {
            _mrcVisibleTimer.Stop();
            if (!mrcBox1.Visible)
            {
                return;
            }

            Point position = mrcBox1.PointToClient(Control.MousePosition);
            if (FindForm().WindowState != FormWindowState.Maximized
                || position.X <= 0
                || position.Y >= mrcBox1.Height)
            {
                mrcBox1.Visible = false;
                return;
            }
            _mrcVisibleTimer.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            ShowOrHideTimeControl();
        }

        /// <summary>
        /// Cancels the current activity first, then stops any test, and if nothing is still busy or
        /// running but the gap head moves, sends a separate gap stop command.
        /// </summary>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            if (_activitiesHandler != null && _activitiesHandler.ActivityHandler != null)
            {
                _activitiesHandler.ActivityHandlerBase.Cancel();
            }

            if (_instrument != null)
            {
                _instrument.StopTest(false);
                // The check runs after StopTest, so a head that keeps moving without a test gets
                // its own stop.
                if (!GetIsTestOrCalibrationRunning() && GetIsHeadMoving())
                {
                    InstrumentControllers.GapControl.DoCommand(GapControlCommand.Stop);
                }
            }
        }

        /// <summary>
        /// Swaps to the pressed image on left-button press; MouseUp restores the normal image.
        /// </summary>
        private void buttonStop_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                buttonStop.Image = Properties.Resources.Stop1_Selected;
            }
        }

        private void buttonStop_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                buttonStop.Image = Properties.Resources.Stop1;
            }
        }

        /// <summary>
        /// Disposing components also disposes the timers created with it; DisposeMain runs whether
        /// or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            DisposeMain();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out four rows in tableLayoutPanel1: the MRC panel, the data panel with gauge and
        /// gap reading, the countdown control, then the stop button; timer1 ticks every 500 ms into
        /// ShowOrHideTimeControl.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AsphaltStatusPanel));
            tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            panelForMRC = new Panel();
            mrcBox1 = new MRCBox();
            dataPanel = new AsphaltAdd.TableLayoutPanelNoFlicker();
            pictureBox1 = new PictureBox();
            Link_ControlGap_V = new Label();
            Link_ARTemperature_V = new ManagedDynamicRangerControl();
            buttonStop = new Button();
            labViewControl1 = new LabViewControl();
            errorProvider = new ErrorProvider(components);
            timer1 = new Timer(components);
            tableLayoutPanel1.SuspendLayout();
            panelForMRC.SuspendLayout();
            dataPanel.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            ((ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(panelForMRC, 0, 0);
            tableLayoutPanel1.Controls.Add(dataPanel, 0, 1);
            tableLayoutPanel1.Controls.Add(buttonStop, 0, 3);
            tableLayoutPanel1.Controls.Add(labViewControl1, 0, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelForMRC
            // 
            panelForMRC.Controls.Add(mrcBox1);
            resources.ApplyResources(panelForMRC, "panelForMRC");
            panelForMRC.Name = "panelForMRC";
            panelForMRC.MouseMove += panelForMRC_MouseMove;
            // 
            // mrcBox1
            // 
            resources.ApplyResources(mrcBox1, "mrcBox1");
            mrcBox1.Name = "mrcBox1";
            // 
            // dataPanel
            // 
            resources.ApplyResources(dataPanel, "dataPanel");
            dataPanel.Controls.Add(pictureBox1, 0, 1);
            dataPanel.Controls.Add(Link_ControlGap_V, 1, 1);
            dataPanel.Controls.Add(Link_ARTemperature_V, 0, 0);
            dataPanel.Name = "dataPanel";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Image = Properties.Resources.Gap;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // Link_ControlGap_V
            // 
            resources.ApplyResources(Link_ControlGap_V, "Link_ControlGap_V");
            Link_ControlGap_V.Name = "Link_ControlGap_V";
            // 
            // Link_ARTemperature_V
            // 
            Link_ARTemperature_V.BackColor = Color.Transparent;
            dataPanel.SetColumnSpan(Link_ARTemperature_V, 3);
            Link_ARTemperature_V.CurrentValue = -20.3f;
            Link_ARTemperature_V.CurrentValueColor = Color.Empty;
            resources.ApplyResources(Link_ARTemperature_V, "Link_ARTemperature_V");
            Link_ARTemperature_V.EnableFidicuals = false;
            Link_ARTemperature_V.EnableOrigin = false;
            Link_ARTemperature_V.FrameColor = Color.Transparent;
            Link_ARTemperature_V.FrameThickness = 10;
            Link_ARTemperature_V.HiColor = Color.FromArgb(191, 255, 0, 0);
            Link_ARTemperature_V.HiNeedleColor = Color.FromArgb(255, 61, 30);
            Link_ARTemperature_V.IndicatorFont = new Font("Arial Narrow", 28f, FontStyle.Bold);
            Link_ARTemperature_V.IndicatorWidth = 20f;
            Link_ARTemperature_V.InRangeColor = Color.FromArgb(30, 255, 255, 255);
            Link_ARTemperature_V.LoColor = Color.FromArgb(191, 0, 84, 166);
            Link_ARTemperature_V.LoNeedleColor = Color.FromArgb(77, 42, 255);
            Link_ARTemperature_V.MajorTickHeight = 0.3f;
            Link_ARTemperature_V.MajorTickIncrement = 100f;
            Link_ARTemperature_V.MajorTickIncrementSecondary = 10f;
            Link_ARTemperature_V.MajorTickIncrementTertiary = 1f;
            Link_ARTemperature_V.MinorTickHeight = 0.15f;
            Link_ARTemperature_V.MinorTickIncrement = 10f;
            Link_ARTemperature_V.MinorTickIncrementSecondary = 1f;
            Link_ARTemperature_V.MinorTickIncrementTertiary = 0.1f;
            Link_ARTemperature_V.ModelInRangeCenter = 65f;
            Link_ARTemperature_V.ModelInRangeTolerance = 0.1f;
            Link_ARTemperature_V.ModelSafeMax = 45f;
            Link_ARTemperature_V.ModelSafeMin = 7f;
            Link_ARTemperature_V.Name = "Link_ARTemperature_V";
            Link_ARTemperature_V.SafeColor = Color.FromArgb(191, 17, 162, 34);
            Link_ARTemperature_V.SafeNeedleColor = Color.FromArgb(0, 181, 0);
            Link_ARTemperature_V.ScaleColor = Color.FromArgb(60, 255, 255, 255);
            Link_ARTemperature_V.ScaleLocation = -0.3f;
            Link_ARTemperature_V.ShowInRange = false;
            Link_ARTemperature_V.ShowInRangeText = false;
            Link_ARTemperature_V.Units = "°C";
            Link_ARTemperature_V.ViewMax = 150f;
            Link_ARTemperature_V.ViewMaxDefault = 150f;
            Link_ARTemperature_V.ViewMin = -25f;
            Link_ARTemperature_V.ViewMinDefault = -25f;
            Link_ARTemperature_V.ViewMode = DynamicRangerControl.State.Normal;
            // 
            // buttonStop
            // 
            resources.ApplyResources(buttonStop, "buttonStop");
            buttonStop.FlatAppearance.BorderSize = 0;
            buttonStop.FlatAppearance.MouseDownBackColor = Color.Transparent;
            buttonStop.FlatAppearance.MouseOverBackColor = Color.Transparent;
            buttonStop.Image = Properties.Resources.Stop1;
            buttonStop.Name = "buttonStop";
            buttonStop.UseVisualStyleBackColor = true;
            buttonStop.Click += buttonStop_Click;
            buttonStop.MouseDown += buttonStop_MouseDown;
            buttonStop.MouseUp += buttonStop_MouseUp;
            // 
            // labViewControl1
            // 
            resources.ApplyResources(labViewControl1, "labViewControl1");
            labViewControl1.DoFlash = false;
            labViewControl1.InitialTime = 60u;
            labViewControl1.Minimized = true;
            labViewControl1.Name = "labViewControl1";
            labViewControl1.PromptUser = false;
            labViewControl1.RemainingTime = 45u;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // timer1
            // 
            timer1.Interval = 500;
            timer1.Tick += timer1_Tick;
            // 
            // AsphaltStatusPanel
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(tableLayoutPanel1);
            DoubleBuffered = true;
            Name = "AsphaltStatusPanel";
            Load += AsphaltStatusPanelLoad;
            tableLayoutPanel1.ResumeLayout(false);
            panelForMRC.ResumeLayout(false);
            dataPanel.ResumeLayout(false);
            dataPanel.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            ((ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
        }
    }
}
