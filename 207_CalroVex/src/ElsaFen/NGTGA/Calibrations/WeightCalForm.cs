/*
 * Runs a TGA balance weight calibration in a manual mode and an automatic mode, and shows the live
 * weight on a gauge. The form keeps a local step that tracks the instrument's calibration mode.
 * Instrument status data sets (pan number, furnace open, short status, instrument state, tare,
 * calibration and balance status) raise change events, and the handlers advance Step. Unless
 * monitoring is set, the Step setter pushes each new step to the instrument. A 100 ms timer
 * animates the weight reading, polls for the pan extender returning home, notices visibility
 * changes and catches instrument idling. IsManual and monitoring are static, so every instance
 * shares them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.UltraGauge.Resources;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGauge;
using Infragistics.Win.UltraWinStatusBar;
using CalroVex.Common.General;
using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.ThermalGeneral.Scheduling;
using CalroVex.UIComponents;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using RealTimeSignal = CalroVex.XmlRpc.BaseInterface.RealTimeSignal;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;


namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
	/// <summary>
	/// Summary description for WeightCalForm.
	/// </summary>
	public class WeightCalForm : Form
	{
        internal enum LabelStyle
        {
            Default,
            HotTrack,
            Completed,
            Active,
            Selected,
            Error
        }

	    /// <summary>
	    /// The integer values are exchanged with the instrument's WeightCalibrationMode, and the
	    /// code depends on member order. VisibleChanged uses Step + 1 and Step + 2, Load compares
	    /// with &lt;= PlaceWeightAndEnterValue, and the InstrumentState handler compares with &lt;
	    /// WeightRangeCalibrated. Inserting or reordering members changes all of these. For
	    /// example, EmptyPanTaring + 2 is EmptyPanTared, and ZeroingRange + 2 is WeightRangeZeroed.
	    /// </summary>
	    public enum WeightCalSteps
	    {
	        Idle,
	        InitialUnloadPan,
	        InitialFurnaceOpening,
            Ready,
            TarePanLoaded,
            EmptyPanLoading,
            FurnaceClosingWithEmptyPan,
            EmptyPanLoaded,
            EmptyPanTaring,
            EmptyPanTareError,
            EmptyPanTared,
            ZeroingRange,
            ZeroRangeCalError,
            WeightRangeZeroed,
            ReadyWeightRange,
            UnloadEmptyPanFurnaceOpening,
            UnloadEmptyPan,
            PlaceWeightAndEnterValue,
            KnownWeightPlaced,
            WeightLoading,
            FurnaceClosingWithWeightPan,
            WeightLoaded,
            CaptureKnownWgt,
            CaptureKnownWgtError,
            WeightRangeCalibrated,
            WeightRangeCalError,
            Completed
	    }

	    /// <summary>
        /// Class member variables
        /// </summary>
        public static bool IsManual { get; set; }

        /// <summary>
        /// Instrument access used for remote calls, status strings and signals. When it is null,
        /// Load, VisibleChanged, the hookups and UnhookEvents return at once.
        /// </summary>
        private readonly iiAccessor accessor;
		/// <summary>
		/// Backing field for Step. Code that only reads the current step uses this field, so it
		/// skips the setter's remote call and sleep.
		/// </summary>
		private WeightCalSteps step;
        private readonly LinearGauge linearGauge;
        private readonly SegmentedDigitalGauge segmentGauge;


        /// <summary>
        /// Gap between the newest weight sample and the displayed Weight, spread evenly over the
        /// following timer ticks.
        /// </summary>
        private double deltaWt;
        /// <summary>
        /// Fast tick rate while the form is visible. timer1_Tick also uses the current interval as
        /// its memory of whether the form was last seen visible.
        /// </summary>
        private const int timerInterval100MS = 100;
        /// <summary>
        /// Slow tick rate while the form is hidden.
        /// </summary>
        private const int timerInterval1000MS = 1000;
        /// <summary>
        /// Ticks since the last weight sample; the animation ends once this passes TimerEndCount.
        /// </summary>
        private int timerCount;

		/// <summary>
		/// Change between successive weight deltas; it drives the settling needle and
		/// IsBalanceStable.
		/// </summary>
		private double deltaStability;

        /// <summary>
        /// Third gauge annotation (the "Settling" label); its text shows the translated balance
        /// state.
        /// </summary>
        readonly BoxAnnotation anotBalanceState;
        readonly BoxAnnotation _headerBoxAnnotation;

        /// <summary>
        /// True while a new sample is still being stepped into the display; the timer animates only
        /// while this is set.
        /// </summary>
        private bool newWeight;

        /// <summary>
        /// Set when the loaded pan number changes during a load or unload. The timer then polls
        /// whether the extender is home before it advances the step.
        /// </summary>
        private bool checkExtenderHome = false;
        /// <summary>
        /// Tells the unload-finished path to end with CancelWeightCalibration (back to Idle)
        /// instead of going to Ready. It is set after completion, verification or cancel.
        /// </summary>
        private bool doneOrCancelCalibration;

        /// <summary>
        /// When true, the form only mirrors the instrument. The Step setter does not send, commands
        /// and cancel are skipped, and the timer copies the instrument's step each tick.
        /// </summary>
        private static bool monitoring;


        private System.Windows.Forms.Timer timer1;
        private UltraButton btnCancel;
        private Container components;
        private ToolTip toolTip1;

	    /// <summary>
	    /// Reading returns the field. Writing while not monitoring sends the value to the
	    /// instrument, stores what the instrument echoes, then blocks the UI thread for 500 ms. So
	    /// two assignments in a row take about one second.
	    /// </summary>
	    private WeightCalSteps Step
	    {
	        get { return step; }
	        set
	        {
	            if (!monitoring)
	            {
	                // In auto mode any step except Idle is kept local and returned unchanged. A
	                // mismatched echo throws from SetWeightCalibrationState.
	                step = SetWeightCalibrationState(value, accessor);
	                Thread.Sleep(500);
	            }
	            else
	                step = value;
	            // The manual status bar shows the text for the requested value, not the echoed
	            // one, and the text is also traced.
	            if (IsManual)
	            {
                    manualStatusBar.Panels[0].Text = GetStatusText(value);
                    Trace.WriteLine("Step: " + manualStatusBar.Panels[0].Text);
	            }
	        }
	    }

        /// <summary>
        /// Displayed weight in mg. It moves toward the live signal a tenth of the gap per tick and
        /// is resynced with the signal after each animation.
        /// </summary>
        public double Weight { get; set; }

        /// <summary>
        /// Running settling value, animated in the same steps as Weight; the needle position is
        /// derived from it.
        /// </summary>
        public double Stability { get; set; }

        public int TimerIntervalMS
        {
            get { return timerInterval100MS; }
        }

        /// <summary>
        /// Ticks per animation: 1000 / 100 = 10, so each new sample is shown over about one second.
        /// </summary>
        public int TimerEndCount
        {
            get { return timerInterval1000MS / TimerIntervalMS; }
        }

        /// <summary>
        /// Stable when the latest delta change is under 0.001 mg; for example a deltaStability of
        /// 0.0004 counts as stable.
        /// </summary>
        public bool IsBalanceStable
        {
            get { return Math.Abs(deltaStability) < 0.001; }
        }

        /// <summary>
        /// Each read looks the field up again in the status block. The result is null if the field
        /// is missing or not a TAStringSet.
        /// </summary>
        public static TAStringSet TareState
        {
            get { return iiAccessor.GetObjectField("TarePreWeighStatus", iiAccessor.StatusBlockParameters) as TAStringSet; }
        }

        public static TAStringSet WeightCalState
        {
            get { return iiAccessor.GetObjectField("WeightCalStatus", iiAccessor.StatusBlockParameters) as TAStringSet; }
        }

        public TAStringSet BalanceState
        {
            get { return iiAccessor.GetObjectField("BalanceStatus", iiAccessor.StatusBlockParameters) as TAStringSet; }
        }

        public TAStringSet ShortStatus
        {
            get { return iiAccessor.GetObjectField("ShortStatus", iiAccessor.StatusBlockParameters) as TAStringSet; }
        }

        private UltraButton btnZeroCal;
        private TAAnimatedSpinPanel TAAnimateSpinControl1;
        private Label label3;
        private Label label2;
        private Label label1;
        private TextBox txtWeight;
        private Label label5;
        private Label label4;
        private Label label6;
        private UltraButton btnWeightCal;
		private TabControl tabControl1;
		#region tabpages
		private TabPage tabPage1;
		private TabPage tabPage2;
		#endregion
    	#region General Casues
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private CheckBox chkAutoVerify;
        private TextBox txtCriteria;
        private TextBox tetPan2;
        private TextBox txtDifferential;
        private TextBox txtPan1;
        private Label label8;
        private Label label10;
        private Label label9;
        private Label label7;
        private RadioButton radioVerification;
        private RadioButton radioCalibration;
        private GroupBox groupBox1;
        private TARpcDataLink PreferenceDataLink;
        private Label label12;
        private Label lbltxtCriteria;
        private Button btnStartAutoWeightCal;
        private Panel pnlVerify;
        private TAAnimatedSpinPanel taAnimatedSpinAutoWeight;
        private Panel pnlPans;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar manualStatusBar;
        private UltraGroupBox ultraGroupBox1;
        #endregion
	    private UltraStatusBar autoStatusBar;
        private Button btnSchedule;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel2;
        private UltraGauge ultraGauge1;

        /// <summary>
        /// Builds the controls and, when a container is given, embeds the form borderless. It then
        /// hooks the four status fields and the live weight signal. The gauge and annotation
        /// indexes below match the order InitializeComponent adds them in.
        /// </summary>
        public WeightCalForm(iiAccessor accessor, Control container)
		{
			this.accessor = accessor;
            InitializeComponent();
            if (container != null)
            {
                // A Form must stop being top-level before it can be added to another control's
                // Controls collection; WinForms rejects a top-level form as a child.
                SetTopLevel(false);
                // get around the limitation to parent the form into MainApp
                container.Controls.Add(this);
                FormBorderStyle = FormBorderStyle.None;
            }
            else
                FormBorderStyle = FormBorderStyle.Sizable;
            BringToFront();

			// Each hookup returns false without subscribing when the instrument is offline. A
			// status field of an unsupported type throws here.
			HookupStatusValueChengedEvent("SamplePanNumber");
            HookupStatusValueChengedEvent("FurnaceOpen");
            HookupStatusValueChengedEvent("ShortStatus");
            HookupStatusValueChengedEvent("InstrumentState");
            // Also seeds Weight from the current signal value and zeroes both deltas, so the first
            // animation starts from the real reading.
            HookupRealtimeSignalEvents();

            linearGauge = ultraGauge1.Gauges[0] as LinearGauge;
            segmentGauge = ultraGauge1.Gauges[1] as SegmentedDigitalGauge;
            _headerBoxAnnotation = ultraGauge1.Annotations[0] as BoxAnnotation;
            if (_headerBoxAnnotation != null)
            {
                _headerBoxAnnotation.Label.FormatString = Resources.Weight;
            }
            // Index 1 is the "mg" unit label, which is left as designed; index 2 is the
            // balance-state label.
            anotBalanceState = ultraGauge1.Annotations[2] as BoxAnnotation;
            // Starting at the fast interval matches Visible = true, so the first tick does not see
            // a visibility change.
            timer1.Interval = timerInterval100MS;
            Visible = true;

            RemoveBold();
        }

        /// <summary>
        /// For zh-CN and ja-JP UI cultures, swaps every box annotation's label font for a regular
        /// version of the same face and size. Other cultures keep the designer's bold fonts.
        /// </summary>
        private void RemoveBold()
        {
            if (Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" ||
                Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
            {
                foreach (var obj in ultraGauge1.Annotations)
                {
                    BoxAnnotation item = obj as BoxAnnotation;
                    if (item != null)
                    {
                        item.Label.Font = new Font(item.Label.Font, FontStyle.Regular);
                    }
                }
            }
        }

    	/// <summary>
    	/// Event handler.
    	/// </summary>
    	/// <param name="sender"></param>
    	/// <param name="e"></param>
    	private void WeightCalForm_Load(object sender, EventArgs e)
    	{
            if (accessor == null)
                return;

            // The label and needle colour start from the current balance state before any change
            // event arrives.
            if (BalanceState != null)
            {
                anotBalanceState.Label.FormatString = accessor.GetInstString(BalanceState.value);
                SetLinearGaugeMarkerColor(BalanceState.value);
                // Removing before adding keeps one subscription even if Load runs again for this
                // instance.
                BalanceState.ValueChanged -= OnBalanceStatusChanged;
                BalanceState.ValueChanged += OnBalanceStatusChanged;
            }

            if (TareState != null)
            {
                TareState.ValueChanged -= OnPreWeighTareStatusChanged;
                TareState.ValueChanged += OnPreWeighTareStatusChanged;
            }

            if (WeightCalState != null)
            {
                WeightCalState.ValueChanged -= OnWeightCalStatusChanged;
                WeightCalState.ValueChanged += OnWeightCalStatusChanged;
            }

            // Fills the preference-bound controls (pan numbers, differential, criteria, verify
            // flag) from the instrument's preferences.
            PreferenceDataLink.GetAllDataFromAccessor(accessor, accessor.InstrumentPreferences, true);

    	    // If the instrument is already mid-calibration when the form loads, this resumes it.
    	    // Both the instrument state string and a non-Idle reconciled step are required.
    	    WeightCalSteps instrumentState = GetWeightCalibrationState(accessor, this);
    	    // IsWeightCalInProgress also sets IsManual as a side effect, which
    	    // GotoCalibrationSteps and the Step setter then rely on.
    	    if (IsWeightCalInProgress() && instrumentState != WeightCalSteps.Idle)
    	    {
    	        GotoCalibrationSteps(instrumentState);
    	        UltraGroupBox uGroupBox = GetGroupBoxByStep(instrumentState);
    	        if (uGroupBox != null)
    	        {
    	            ActivateGroupBox(uGroupBox);
    	            tabControl1.SelectedTab = tabPage2;
    	            // The tare button stays disabled at or before PlaceWeightAndEnterValue, and
    	            // the weight button is enabled only at exactly that step.
    	            if (step <= WeightCalSteps.PlaceWeightAndEnterValue)
    	                btnZeroCal.Enabled = false;
    	            btnWeightCal.Enabled = (step == WeightCalSteps.PlaceWeightAndEnterValue);
    	        }
    	    }

    	    // Cancel is offered only when not monitoring and a sequence beyond Idle or Ready is
    	    // active; ActivateGroupBox applies the same rule.
    	    btnCancel.Visible = !monitoring && step != WeightCalSteps.Idle &&
    	                        step != WeightCalSteps.Ready;
    	}

        /// <summary>
        /// Treats a run as in progress when the instrument reports the manual running state or the
        /// AutoCal command. It sets IsManual true only for the manual state. Any other state,
        /// including VerifyCal, returns false and leaves IsManual unchanged.
        /// </summary>
        private bool IsWeightCalInProgress()
        {
            if (CommWeightOpForm.InstrumentState == "TGA.State.WeightCalibrationRunning" ||
                CommWeightOpForm.InstrumentState == "TGA.ControlPanel.Command.Type.AutoCal")
            {
                IsManual = CommWeightOpForm.InstrumentState == "TGA.State.WeightCalibrationRunning";
                return true;
            }
            return false;
        }

        /// <summary>
        /// want to update the weight gauge reading to only whole numbers
        /// So display weight prior and update to next weight over 1 second
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WeightCalForm_ValueChanged(object sender,
									    TADataSet<double>.DataSetValueChangedEventArgs e)
		{
            // The first sample seeds Weight, so its delta is zero. For example, with Weight
            // 100.0000 and a new sample of 100.0100, deltaWt becomes 0.0100 and each of the next
            // ten ticks adds 0.0010.
            if (double.IsNaN(Weight))
                Weight = e.NewValue;
            deltaWt = e.NewValue - Weight;
            // The needle follows how much the delta itself changed. With Stability 0.002 and
            // deltaWt 0.010, deltaStability is 0.008.
            deltaStability = deltaWt - Stability;

		    // Restarts the animation. If the form is hidden this forces the fast interval, and the
		    // next tick's visibility check puts it back to 1000 ms.
		    timerCount = 0;
		    if (timer1.Interval == timerInterval1000MS)
		        timer1.Interval = timerInterval100MS;

            // An identical value to the previous one does not animate.
            newWeight = !e.NewValue.Equals(e.OldValue);
		}

		/// <summary>
		/// Event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void timer1_Tick(object sender, EventArgs e)
		{
			// The animation runs only when not monitoring and a new sample is pending.
			if (!monitoring && newWeight)
            {
                // want to update the weight gauge reading to only whole numbers 
                // So display weight prior and update to next weight over 1 second
                double unitDeltaWt = deltaWt/TimerEndCount;
                // For example, deltaWt 0.05 over TimerEndCount 10 adds 0.005 per tick.
                Weight += unitDeltaWt;
                // The animated reading shows four decimals, while VisibleChanged shows three.
                segmentGauge.Text = Weight.ToString("F4");


                double unitDeltaStability = deltaStability/TimerEndCount;
                Stability += unitDeltaStability;

                // The needle value is Stability * 1000 / 10, which is Stability * 100. It is
                // clamped to the scale's -5..5 axis. For example, Stability 0.02 gives 2.00 and
                // Stability 0.1 gives 10, which is clamped to 5.
                double markerWidth = Stability*1000.0/TimerEndCount;
                if (markerWidth < -5.0)
                {
                    markerWidth = -5.0;
                }
                else if (markerWidth > 5.0)
                {
                    markerWidth = 5.0;
                }
                linearGauge.Scales[0].Markers[0].Value = markerWidth.ToString("F2");

                timerCount++;
                // On the eleventh tick the animation ends, and Weight is replaced by the live
                // signal so rounding in the steps does not build up.
                if (timerCount > TimerEndCount)
                {
                    newWeight = false;
                    Weight = accessor.GetRealTimeValue("Signal.TGA.WeightMg");
                }
			}

            // If the instrument drops to Idle while a sequence past Ready is active, this runs the
            // same path as pressing Cancel.
            if (step != WeightCalSteps.Idle && step != WeightCalSteps.Ready &&
                CommWeightOpForm.InstrumentState == "Common.State.Instrument.Idle")
            {
                btnCancel_Click(btnCancel, EventArgs.Empty);
            }

            // Set by the pan-number handler. Polling continues each tick until the extender
            // reports home.
            if (checkExtenderHome)
            {
                if (CommWeightOpForm.IsExtenderBackHome(accessor, 0))
                {
                    // After a load returns home, the pan is in place and the furnace closes next,
                    // so the matching closing step is set.
                    if (step == WeightCalSteps.EmptyPanLoading)
                    {
                        Step = WeightCalSteps.FurnaceClosingWithEmptyPan;
                    }
                    else if (step == WeightCalSteps.WeightLoading)
                    {
                        Step = WeightCalSteps.FurnaceClosingWithWeightPan;
                    }
                    else if (step == WeightCalSteps.UnloadEmptyPan)
                    {
                        // Only manual runs move to entering the known weight here; auto runs get
                        // their steps from the instrument.
                        if (IsManual)
                        {
                            TAAnimateSpinControl1.Stop();
                            btnZeroCal.Enabled = true;
	                        ActivateGroupBox(ultraGroupBox2);
                            Step = WeightCalSteps.PlaceWeightAndEnterValue;
                            btnWeightCal.Enabled = (step == WeightCalSteps.PlaceWeightAndEnterValue);
                        }
                    }
                    else if (step == WeightCalSteps.InitialUnloadPan)
                    {
                        // The initial unload finishes only when no pan is reported loaded.
                        // doneOrCancelCalibration decides whether the run ends at Idle or becomes
                        // Ready for a new start.
                        if (iiAccessor.LoadedSamplePanNumber == 0)
                        {
                            checkExtenderHome = true;
                            if (doneOrCancelCalibration)
                            {
                                doneOrCancelCalibration = false;
                                CancelWeightCalibration();
                            }
                            else
                            {
                                Step = WeightCalSteps.Ready;
                            }
                            btnWeightCal.Enabled = true;
                            ActivateGroupBox(ultraGroupBox1);
                            TAAnimateSpinControl1.Stop();
                        }
                    }
                    // Polling stops after the first home report, whatever the step. The pan-number
                    // handler re-arms it for the next change.
                    checkExtenderHome = false;
                }
            }

			// The interval records the last seen visibility: 100 ms means visible. A mismatch
			// means Visible changed since the last tick.
			if (Visible != (timer1.Interval == timerInterval100MS)) // change in visibility.  See whether we're visible.
			{
				timerCount = 0;
				timer1.Interval = Visible ? timerInterval100MS :  // we're now visible
					timerInterval1000MS;				// we're now invisible
				WeightCalSteps instrumentState = GetWeightCalibrationState(accessor, this);
				// If the form is hidden while the instrument sits at Ready, the step drops back to
				// Idle.
				if (!Visible && instrumentState == WeightCalSteps.Ready)
				{
					Step = WeightCalSteps.Idle;
				}
			}
            // In monitoring mode the form copies the instrument's reconciled step every tick. It
            // centres the needle and shows the live weight without animation.
            if (monitoring)
            {
                WeightCalSteps instrumentState = GetWeightCalibrationState(accessor, this);
                if (instrumentState != step)
                    Step = instrumentState;
                linearGauge.Scales[0].Markers[0].Value = "0";
                Weight = accessor.GetRealTimeValue("Signal.TGA.WeightMg");
                segmentGauge.Text = Weight.ToString("F4");
            }
		}

        /// <summary>
        /// This event could be fired in two cases: One is that the tabpage is changed (clicked)
        /// and the other is the tabcontrol is hidden and shown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void WeightCalForm_VisibleChanged(object sender, EventArgs e)
		{
            if (accessor == null)
                return;

			// Nothing is refreshed while hiding or when the balance status field is unavailable.
			if (BalanceState == null || !Visible)
				return;

            segmentGauge.Text = Weight.ToString("F3");
			anotBalanceState.Label.FormatString = accessor.GetInstString(BalanceState.value);
            SetLinearGaugeMarkerColor(BalanceState.value);

			// Visible is always true at this point, so this always selects the fast interval.
			timerCount = 0;
			timer1.Interval = Visible ? timerInterval100MS :  // we're now visible
				timerInterval1000MS;				// we're now invisible

			// This catches up on a transition missed while hidden. If the step is an opening,
			// closing or loading step and the instrument is already idle, the step moves one
			// member forward. For example, FurnaceClosingWithEmptyPan becomes EmptyPanLoaded.
			if (Step != WeightCalSteps.Idle)
			{
				string steps = Step.ToString();
				if (steps.Contains("Opening") || 
					steps.Contains("Closing") ||
					steps.Contains("Loading"))
				{
					if (ShortStatus.value == "Common.Procedure.State.Idle")
						Step = Step + 1;
				}
				else if (steps.Contains("Taring") || 
						 steps.Contains("Zeroing"))
				{
					// Step + 2 skips the error member that follows each of these steps.
					if (TareState.value == "TGA.State.Tare.NilCmd")
						Step = Step + 2;
				}
			}
		}

        /// <summary>
        /// Copies the new balance status into the data set, then updates the label text and the
        /// needle colour.
        /// </summary>
        private void OnBalanceStatusChanged(object sender,
                              TADataSet<string>.DataSetValueChangedEventArgs e)
        {
            BalanceState.value = e.NewValue;
            anotBalanceState.Label.FormatString = accessor.GetInstString(e.NewValue);

            SetLinearGaugeMarkerColor(e.NewValue);
        }

        private void OnPreWeighTareStatusChanged(object sender,
                              TADataSet<string>.DataSetValueChangedEventArgs e)
        {
            Trace.WriteLine("Preweigh Tare status: " + e.NewValue);

            // In auto mode with verification checked, tare activity and completion appear on the
            // auto status bar with a SeaShell background.
            if (IsManual == false &&
                (e.NewValue == "TGA.State.Tare.Active" || e.NewValue == "TGA.State.Tare.NilCmd") &&
                chkAutoVerify.Checked)
            {
                autoStatusBar.Panels[0].Text = accessor.GetInstString(e.NewValue);
                autoStatusBar.Appearance.BackColor2 = Color.SeaShell;
            }

            TareState.value = e.NewValue;
            // Tare results are acted on only while the step is EmptyPanTaring; at any other step
            // the status is only stored.
            if (step == WeightCalSteps.EmptyPanTaring)
            {
                if (e.NewValue != "TGA.State.Tare.Error" && IsManual)
                    manualStatusBar.Panels[0].Text = accessor.GetInstString(e.NewValue) + "...";
                // NilCmd means the tare finished. The step must become EmptyPanTared before
                // AcceptZeroRange, because that method returns unless the step is EmptyPanTared.
                if (e.NewValue == "TGA.State.Tare.NilCmd")
                {
                    Step = WeightCalSteps.EmptyPanTared;
                    AcceptZeroRange();
                }
                else if (e.NewValue == "TGA.State.Tare.Error")
                {
                    Step = WeightCalSteps.EmptyPanTareError;
                }
            }
        }

        private void OnWeightCalStatusChanged(object sender,
							    TADataSet<string>.DataSetValueChangedEventArgs e)
		{
            WeightCalState.value = e.NewValue;
            Trace.WriteLine("Cal status: " + e.NewValue);
            // Auto runs show each calibration status and pop up a message when a run finishes or
            // verification fails.
            if (IsManual == false)
            {
                autoStatusBar.Panels[0].Text = accessor.GetInstString(e.NewValue);
                if (e.NewValue == "TGA.State.WeightCalibration.DoneVerifyWgtCal")
                {
                    doneOrCancelCalibration = true;
                    TAMessageBox.Show(this, 
                        Resources.TGAAutoWeightCal,
                        Resources.VerificationCompleted, MessageBoxIcon.Asterisk);
                }
                else if (e.NewValue == "TGA.State.WeightCalibration.DoneWgtCal")
                {
                    // After a calibration that is followed by verification, the run is not marked
                    // done yet, because the verify phase still continues.
                    if (!chkAutoVerify.Checked)
                        doneOrCancelCalibration = true;
                    TAMessageBox.Show(this,
                        Resources.TGAAutoWeightCal,
                        Resources.AutoWeightCalCompleted, MessageBoxIcon.Asterisk);
                }
                else if (e.NewValue == "TGA.State.WeightCalibration.FailVerifyWgtCal")
                {
                    TAMessageBox.Show(this, Resources.VerificationFailedTitle,
                        Resources.VerificationFailed, MessageBoxIcon.Hand);
                }
            }

            // Once the empty-pan capture is done, the zero range is recorded and the empty pan is
            // unloaded. UnloadEmptyPan moves to UnloadEmptyPanFurnaceOpening.
            if (step == WeightCalSteps.ZeroingRange &&
                e.NewValue == "TGA.State.WeightCalibration.DoneEmptyPan")
            {
                Step = WeightCalSteps.WeightRangeZeroed;
                UnloadEmptyPan();
            }
            else if (step == WeightCalSteps.ZeroingRange &&
                     e.NewValue == "")
            {
                Step = WeightCalSteps.ZeroRangeCalError;
            }
            else if (step == WeightCalSteps.CaptureKnownWgt &&
                     e.NewValue == "TGA.State.WeightCalibration.DoneKnownWgt")
            {
                Step = WeightCalSteps.WeightRangeCalibrated;

                if (IsManual &&
                    WeightCalState.value != "TGA.State.WeightCalibration.Idle ")
                {
                    TAXmlRpcProxyBase.CallRemoteMethod(
                        "Instrument.Transducer.Cmd.TGAWgtCalbCalculate", accessor.Startup);
                }
            }
            else if (e.NewValue == "TGA.State.WeightCalibration.ErrorWgtCal")
            {
                if (step == WeightCalSteps.CaptureKnownWgt)
                    Step = WeightCalSteps.CaptureKnownWgtError;
                else if (step == WeightCalSteps.WeightRangeCalibrated)
                    Step = WeightCalSteps.WeightRangeCalError;
                TAMessageBox.Show(MainApp.App.MainForm, Resources.TGAWeightCalTitle,
                    Resources.WeightCalibrationError, MessageBoxIcon.Hand);
            }
            else if (step == WeightCalSteps.WeightRangeCalibrated &&
                e.NewValue == "TGA.State.WeightCalibration.DoneWgtCal")
            {

                // Completed is sent and then InitialFurnaceOpening. In manual mode each assignment
                // is a separate remote set with its own 500 ms pause. doneOrCancelCalibration
                // makes the later unload end at Idle.
                Step = WeightCalSteps.Completed;
                Step = WeightCalSteps.InitialFurnaceOpening;
                doneOrCancelCalibration = true;
                if (IsManual)
                {
                    CommWeightOpForm.ControlCommandUnload(accessor);
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.TGAManualWeightCalTitle,
                                      GetStatusText(WeightCalSteps.Completed),
                                      MessageBoxIcon.Information);
                }
                else
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.TGAWeightCalTitle,
                                      GetStatusText(WeightCalSteps.Completed),
                                      MessageBoxIcon.Information);
            
                monitoring = false;
            }
            else if (!IsManual &&  step == WeightCalSteps.CaptureKnownWgt &&
                e.NewValue == "TGA.State.WeightCalibration.DoneWgtCal")	// Done for Verification
            {
                Step = WeightCalSteps.Completed;
                Step = WeightCalSteps.InitialFurnaceOpening;
                monitoring = false;
            }
		}

        private void btnCancel_Click(object sender, EventArgs e)
        {
        	// Cancel is ignored while monitoring. Only the spinner of the active tab is stopped.
        	if (monitoring)
        		return;
            if (tabControl1.SelectedIndex == 0)
                taAnimatedSpinAutoWeight.Stop();
            else if (tabControl1.SelectedIndex == 1)
                TAAnimateSpinControl1.Stop();
		
			// stop operation of 'Calibrate' (or, at least, try to stop it) and 'Unload' (to
			// be really safe)
			TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Cmd.Stop", accessor.Startup);

            // A loaded pan must be unloaded first. The step becomes InitialUnloadPan if the
            // furnace is already open, otherwise InitialFurnaceOpening. doneOrCancelCalibration
            // makes the timer call CancelWeightCalibration once the pan is out and the extender is
            // home.
            if (iiAccessor.LoadedSamplePanNumber > 0)
            {
                ActivateGroupBox(ultraGroupBox1);
                // The furnace status is compared as the string "true".
                Step = iiAccessor.GetStatusValue("FurnaceOpen") == "true" ? WeightCalSteps.InitialUnloadPan :
                    WeightCalSteps.InitialFurnaceOpening;
	            CommWeightOpForm.ControlCommandUnload(accessor);
                doneOrCancelCalibration = true;
                if (monitoring)
                    CancelWeightCalibration();
            }
            else
            {
                // With no pan loaded, the manual state is reset at once and the auto tab's
                // controls are re-enabled.
                CancelWeightCalibration();

                btnStartAutoWeightCal.Enabled = true;
                groupBox1.Enabled = true;
                pnlPans.Enabled = true;
            }
        }

        /// <summary>
        /// Returns the manual tab to its start: the tare button is enabled, the first group box is
        /// active and the weight entry is reset. In manual mode, setting Idle also sends Idle to
        /// the instrument, and SetWeightCalibrationState sends Idle even in auto mode.
        /// </summary>
        private void CancelWeightCalibration()
        {
            btnZeroCal.Enabled = true;
            ActivateGroupBox(ultraGroupBox1);
            // The default of 100 lies inside the 10..105 range that btnWeightCal_Click accepts.
            txtWeight.Text = "100";
            txtWeight.Enabled = true;
            Step = WeightCalSteps.Idle;
        }

        /// <summary>
        /// Starts the manual sequence from the tare button. If the instrument refuses the start and
        /// a manual run is already going, Cancel is shown so the user can stop it. Starting is
        /// accepted only from Idle or Ready.
        /// </summary>
        private void OnBtnTare(object sender, EventArgs e)
        {
        	if (monitoring)
        		return;

        	// check availablity
        	string msg;
        	if (!CommWeightOpForm.IfAllowToStart(ThermalCalibrationDocumentType.WeightCalManual, out msg))
        	{
        		TAMessageBox.Show(this, Resources.InstrumentNotReadyTitle, Resources.InstrumentNotReadyMessage,
        		                  MessageBoxIcon.Warning, Resources.InstrumentNotReadyNote);
				if (CommWeightOpForm.InstrumentState == "TGA.State.WeightCalibrationRunning")
					btnCancel.Visible = true;
        		return;
        	}
			if (step != WeightCalSteps.Idle && step != WeightCalSteps.Ready)
				return;

            // IsManual must be set before any Step assignment, so the setter sends the steps to
            // the instrument.
            IsManual = true;
            btnZeroCal.Enabled = false;
			btnCancel.Visible = true;

            // When the instrument reports pan 1 as already loaded, the user is warned and the
            // normal cancel path unloads it.
            if (iiAccessor.LoadedSamplePanNumber == 1)
            {
                TAMessageBox.Show(MainApp.App.MainForm,
                                  Resources.Warning,
                                  Resources.PrepareEmptyPanAndTryAgain,
                                  MessageBoxIcon.Warning);
                btnCancel_Click(btnCancel, EventArgs.Empty);
                return;
            }
            // The timer stays off until the InstrumentState handler sees the step at
            // EmptyPanLoading and turns it back on. Step is therefore set before the load command
            // is sent.
            timer1.Enabled = false;
            Step = WeightCalSteps.EmptyPanLoading;

		    TAAnimateSpinControl1.Play();

            CommWeightOpForm.ControlCommandLoad(accessor, 0);
        }

        private void btnWeightCal_Click(object sender, EventArgs e)
        {
			if (monitoring)
				return;
			// Accepted only at PlaceWeightAndEnterValue. The weight must parse with the current
			// culture and lie in 10..105 inclusive. For example, "105" is accepted, while "9.5"
			// and "abc" show the range warning.
			if (step == WeightCalSteps.PlaceWeightAndEnterValue)
			{
				float result;
				if (!float.TryParse(txtWeight.Text, out result) || result < 10 || result > 105)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, 
                        Resources.Warning,
                        Resources.WeightOutOfRange, MessageBoxIcon.Warning);
                    return;
                }
                btnWeightCal.Enabled = false;
                txtWeight.Enabled = false;

                TAAnimateSpinControl1.Play();
                Step = WeightCalSteps.WeightLoading;

			    // The load sets off the pan-number event. The timer or ShortStatus then moves to
			    // FurnaceClosingWithWeightPan, and the furnace event moves to WeightLoaded and
			    // calls AcceptWeightRange.
			    CommWeightOpForm.ControlCommandLoad(accessor, 0);
			}
        }

		/// <summary>
		/// Enables only the given group box on the second tab and disables every other child whose
		/// name starts with "ultraGroupBox". The manual status bar and spinner are moved into the
		/// active box, and Cancel visibility is recomputed.
		/// </summary>
		private void ActivateGroupBox(UltraGroupBox grpBox)
		{
            foreach (Control control in tabControl1.TabPages[1].Controls)
			{
				if (control is UltraGroupBox &&
					control.Name.StartsWith("ultraGroupBox"))
				{
					if (grpBox.Name == control.Name)
					{
						grpBox.Enabled = true;
						manualStatusBar.Parent = grpBox;
                        TAAnimateSpinControl1.Parent = grpBox;
					}
					else control.Enabled = false;
				}
			}
            btnCancel.Visible = !monitoring && step != WeightCalSteps.Idle &&
                    step != WeightCalSteps.Ready;
		}

        /// <summary>
        /// Sends a step to the instrument's WeightCalibrationMode. In auto mode any step except
        /// Idle is returned without a call. If the echoed value differs, it throws with both
        /// values. A null reply yields Idle. For example, sending 5 (EmptyPanLoading) with an echo
        /// of 5 returns EmptyPanLoading.
        /// </summary>
        public static WeightCalSteps SetWeightCalibrationState(WeightCalSteps StepIn, iiAccessor accessor)
        {
            if (!IsManual && StepIn != WeightCalSteps.Idle)
                return StepIn;

            TAIntSet wSet = new TAIntSet((int)StepIn);
            TAIntSet resultSet = TAXmlRpcProxyBase.CallRemoteMethod(
                    "Instrument.Transducer.Cmd.WeightCalibrationMode", typeof(TAIntSet),
                    accessor.Startup, TACommandType.TASET_VALUE, wSet) as TAIntSet;
            if (resultSet == null || resultSet.value != wSet.value)
            {
                if (resultSet != null)
                {
                    throw new Exception(string.Format(Resources.WeightCalForm_SetWeightCalibrationState_, wSet.value, resultSet.value));
                }
            }
            if (resultSet != null)
                return (WeightCalSteps)resultSet.value;
            return WeightCalSteps.Idle;
        }

        /// <summary>
        /// Reads the instrument's raw mode and promotes it using pan, furnace, tare and calibration
        /// status when the instrument has already moved past that step. A null reply returns the
        /// form's current Step. thisForm must not be null, because it is used for that fallback and
        /// for the tare-error text.
        /// </summary>
        public static WeightCalSteps GetWeightCalibrationState(iiAccessor accessor, WeightCalForm thisForm)
        {
            TAIntSet resultSet = TAXmlRpcProxyBase.CallRemoteMethod(
            "Instrument.Transducer.Cmd.WeightCalibrationMode", typeof(TAIntSet), 
            accessor.Startup, TACommandType.TAGET_VALUE, null) as TAIntSet;
            if (resultSet != null)
            {
                WeightCalSteps remoteStep = (WeightCalSteps)resultSet.value;
                // Example: a raw WeightLoading with a pan loaded becomes
                // FurnaceClosingWithWeightPan. If the furnace is not open, the next check turns
                // that into WeightLoaded.
                if (iiAccessor.LoadedSamplePanNumber > 0 &&
                    remoteStep == WeightCalSteps.EmptyPanLoading)
                {
                    remoteStep = CommWeightOpForm.IfFurnaceOpened ?
                    WeightCalSteps.FurnaceClosingWithEmptyPan :
                    WeightCalSteps.EmptyPanLoaded;
                }
                else if (iiAccessor.LoadedSamplePanNumber > 0 &&
                remoteStep == WeightCalSteps.WeightLoading)
                {
                    remoteStep = WeightCalSteps.FurnaceClosingWithWeightPan;
                }

                // A closing step is finished once the furnace reports not open.
                if (!CommWeightOpForm.IfFurnaceOpened &&
                    remoteStep == WeightCalSteps.FurnaceClosingWithEmptyPan)
                    remoteStep = WeightCalSteps.EmptyPanLoaded;
                else if (!CommWeightOpForm.IfFurnaceOpened &&
                    remoteStep == WeightCalSteps.FurnaceClosingWithWeightPan)
                    remoteStep = WeightCalSteps.WeightLoaded;

                // An opening step is finished once the furnace reports open. The initial opening
                // then goes to unloading if a pan is present, or to Idle if not.
                if (CommWeightOpForm.IfFurnaceOpened &&
                    remoteStep == WeightCalSteps.UnloadEmptyPanFurnaceOpening)
                    remoteStep = WeightCalSteps.UnloadEmptyPan;
                else if (CommWeightOpForm.IfFurnaceOpened &&
                    remoteStep == WeightCalSteps.InitialFurnaceOpening)
                {
                    remoteStep = (iiAccessor.LoadedSamplePanNumber > 0) ?
                        WeightCalSteps.InitialUnloadPan : WeightCalSteps.Idle;
                }

                // With no pan loaded, an unload step is already finished.
                if (iiAccessor.LoadedSamplePanNumber == 0 &&
                    remoteStep == WeightCalSteps.UnloadEmptyPan)
                    remoteStep = WeightCalSteps.ReadyWeightRange;
                else if (iiAccessor.LoadedSamplePanNumber == 0 &&
                    remoteStep == WeightCalSteps.InitialUnloadPan)
                    remoteStep = WeightCalSteps.Ready;

                // A finished tare promotes to EmptyPanTared. A tare error only writes the failure
                // text to the status bar of the current mode, and the step stays EmptyPanTaring.
                if (remoteStep == WeightCalSteps.EmptyPanTaring)
                {
                    if (TareState.value == "TGA.State.Tare.NilCmd")
                        remoteStep = WeightCalSteps.EmptyPanTared;
                    else if (TareState.value == "TGA.State.Tare.Error")
                    {
                        if (IsManual)
                            thisForm.manualStatusBar.Panels[0].Text = Resources.WeightCalFailed;
                        else
                            thisForm.autoStatusBar.Panels[0].Text = Resources.WeightCalFailed;
                    }
                }

                // Calibration status strings promote the capture steps to their completed steps.
                if (remoteStep == WeightCalSteps.ZeroingRange &&
                    WeightCalState.value == "TGA.State.WeightCalibration.DoneEmptyPan")
                    remoteStep = WeightCalSteps.WeightRangeZeroed;
                if (remoteStep == WeightCalSteps.WeightRangeCalibrated &&
                    WeightCalState.value == "TGA.State.WeightCalibration.DoneWgtCal")
                    remoteStep = WeightCalSteps.Completed;

                if (remoteStep == WeightCalSteps.CaptureKnownWgt &&
                    WeightCalState.value == "TGA.State.WeightCalibration.DoneKnownWgt")
                    remoteStep = WeightCalSteps.WeightRangeCalibrated;

                return remoteStep;
            }
            return thisForm.Step;
        }

        /// <summary>
        /// Resumes the UI for a run found in progress. Nothing happens when the step is Idle or
        /// Ready and the instrument is idle. An AutoCal run locks the auto tab's controls and shows
        /// progress. Any other run restores the manual step and asks the user to continue. The
        /// final argument supplies a default dialog result through a provider locator. Choosing
        /// Cancel runs the normal cancel path.
        /// </summary>
        private void GotoCalibrationSteps(WeightCalSteps curState)
        {
            string instrumentState = iiAccessor.GetStatusValue("InstrumentState");

            if ((curState == WeightCalSteps.Idle || curState == WeightCalSteps.Ready) &&
                instrumentState == "Common.State.Instrument.Idle")
                return;

            if (instrumentState == "TGA.ControlPanel.Command.Type.AutoCal")
            {
                btnStartAutoWeightCal.Enabled = false;
                IsManual = false;
                taAnimatedSpinAutoWeight.Play();
                btnCancel.Visible = true;
                autoStatusBar.Visible = true;
                btnStartAutoWeightCal.Enabled = false;
                autoStatusBar.Appearance.BackColor2 = (radioVerification.Checked ? Color.SeaShell : Color.AliceBlue);
                groupBox1.Enabled = false;
                pnlPans.Enabled = false;
            }
            else
            {
                Step = curState;
                DialogResult result = TAMessageBox.Show(MainApp.App.MainForm,
                                  Resources.Warning,
                                  Resources.WeightCalInProgressOkToContinue, MessageBoxButtons.OKCancel,
                                  MessageBoxIcon.Warning,
	            ()=> ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<Thermal.Discovery.NGTGA.IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider>().ElsaFen_NGTGA_Calibrations_WeightCalForm_ComfirmWeightCalInProgress());
                if (result == DialogResult.Cancel)
                    btnCancel_Click(btnCancel, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps a step to its status bar text. PlaceWeightAndEnterValue has empty text, and so does
        /// any value outside the enum. Completed uses a different message for manual and auto runs.
        /// </summary>
        private string GetStatusText(WeightCalSteps stepIn)
        {
            string text = "";
            if (stepIn == WeightCalSteps.Idle)
                text = Resources.StringReady;
            else if (stepIn == WeightCalSteps.InitialFurnaceOpening)
                text = Resources.WeightCalForm_GetStatusText_Opening_furnance___;
            else if (stepIn == WeightCalSteps.InitialUnloadPan)
                text = Resources.WeightCalForm_GetStatusText_Unloading_an_existing_pan___;
            else if (stepIn == WeightCalSteps.Ready)
                text = Resources.StringReady;
            else if (stepIn == WeightCalSteps.TarePanLoaded)
                text = Resources.WeightCalForm_GetStatusText_The_tare_pan_has_been_loaded__Please_prepare_an_empty_pan_at_position_1_;
            else if (stepIn == WeightCalSteps.EmptyPanLoading)
                text = Resources.WeightCalForm_GetStatusText_Loading_pan___;
            else if (stepIn == WeightCalSteps.FurnaceClosingWithEmptyPan)
                text = Resources.WeightCalForm_GetStatusText_Closing_furnance___;
            else if (stepIn == WeightCalSteps.EmptyPanLoaded)
                text = Resources.WeightCalForm_GetStatusText_Pan_loaded_;
            else if (stepIn == WeightCalSteps.EmptyPanTaring)
                text = Resources.WeightCalForm_GetStatusText_Taring_the_pan___;
            else if (stepIn == WeightCalSteps.EmptyPanTareError)
                text = Resources.WeightCalForm_GetStatusText_Tare_failed__Please_click_the_Cancel_button_to_cancel_the_weight_calibration_;
            else if (stepIn == WeightCalSteps.EmptyPanTared)
                text = Resources.WeightCalForm_GetStatusText_Pan_tared_;
            else if (stepIn == WeightCalSteps.ZeroingRange)
                text = Resources.WeightCalForm_GetStatusText_The_instrument_is_calibrating_the_zero_range___;
            else if (stepIn == WeightCalSteps.WeightRangeZeroed)
                text = Resources.WeightCalForm_GetStatusText_The_zero_range_has_been_successfully_calibrated_;
            else if (stepIn == WeightCalSteps.ZeroRangeCalError)
                text = Resources.WeightCalForm_GetStatusText_Zero_range_calibration_has_failed__Please_click_the_Cancel_button_to_cancel_the_weight_calibration_;
            else if (stepIn == WeightCalSteps.UnloadEmptyPanFurnaceOpening)
                text = Resources.WeightCalForm_GetStatusText_Opening_furnance___;
            else if (stepIn == WeightCalSteps.UnloadEmptyPan)
                text = Resources.WeightCalForm_GetStatusText_Unloading_pan___;
            else if (stepIn == WeightCalSteps.ReadyWeightRange)
                text = Resources.WeightCalForm_GetStatusText_Please_unload_the_empty_pan_to_continue_the_weight_range_calibration_;
            else if (stepIn == WeightCalSteps.PlaceWeightAndEnterValue)
                text = "";
            else if (stepIn == WeightCalSteps.KnownWeightPlaced)
                text = Resources.WeightCalForm_GetStatusText_The_weight_has_been_placed_in_the_pan_;
            else if (stepIn == WeightCalSteps.WeightLoading)
                text = Resources.WeightCalForm_GetStatusText_Loading_pan___;
            else if (stepIn == WeightCalSteps.FurnaceClosingWithWeightPan)
                text = Resources.WeightCalForm_GetStatusText_Closing_furnace___;
            else if (stepIn == WeightCalSteps.WeightLoaded)
                text = Resources.WeightCalForm_GetStatusText_Pan_loaded_;
            else if (stepIn == WeightCalSteps.CaptureKnownWgt)
                text = Resources.WeightCalForm_GetStatusText_The_instrument_is_calibrating_the_weight_range___;
            else if (stepIn == WeightCalSteps.CaptureKnownWgtError)
                text = Resources.WeightCalForm_GetStatusText_Weight_value_cannot_be_accept__Please_click_the_Cancel_button_to_cancel_the_weight_calibration_;
            else if (stepIn == WeightCalSteps.WeightRangeCalibrated)
                text = Resources.WeightCalForm_GetStatusText_The_weight_range_has_been_successfully_calibrated_and_accepted;
            else if (stepIn == WeightCalSteps.WeightRangeCalError)
                text = Resources.WeightCalFailed;
            else if (stepIn == WeightCalSteps.Completed)
            {
                if (IsManual)
                {
                    text = Resources.WeightManualCalForm_GetStatusText_The_weight_calibration_has_been_completed_;
                }
                else
                {
                    text = Resources.WeightCalForm_GetStatusText_The_weight_calibration_has_been_completed_;
                }
            }
            return text;
        }

        /// <summary>
        /// Finds the live weight signal through reflection on the real-time block's SignalList
        /// field. Contains returns the signal's index, or a negative value when it is absent, in
        /// which case nothing is hooked.
        /// </summary>
        private void HookupRealtimeSignalEvents()
        {
            if (accessor == null)
                return;
            FieldInfo fieldInfo = accessor.RealTimeBlock.GetType().GetField("SignalList");
            var signalList = fieldInfo.GetValue(accessor.RealTimeBlock) as TAList<RealTimeSignal>;
            if (signalList == null)
                return;
            int signalIndex = signalList.Contains("Signal.TGA.WeightMg");
            if (signalIndex >= 0)
            {
                var signals = fieldInfo.GetValue(accessor.RealTimeBlock) as TAList<RealTimeSignal>;
                if (signals != null)
                {
                    // Names the data set after the signal and subscribes
                    // WeightCalForm_ValueChanged once.
                    signals[signalIndex].Data.Name = signalList[signalIndex].signalName;
                    signals[signalIndex].Data.ValueChanged -= WeightCalForm_ValueChanged;
                    signals[signalIndex].Data.ValueChanged += WeightCalForm_ValueChanged;
                }
                Weight = signalList[signalIndex].Data.value;
                deltaWt = 0d;
                deltaStability = 0d;
            }
        }

	    /// <summary>
	    /// Subscribes the change handler that matches the data set's type and stores statusName as
	    /// its Name. The handlers use that Name to tell the sources apart. When offline it returns
	    /// false without subscribing; any other type throws NotImplementedException.
	    /// </summary>
	    private bool HookupStatusValueChengedEvent([Localizable(false)] string statusName)
		{
			if (accessor == null || accessor.Startup.InstOffline)
				return false;

			object obj = iiAccessor.GetObjectField(statusName, iiAccessor.StatusBlockParameters);
			if (obj is TADataSet<string>)
			{
				(obj as TADataSet<string>).ValueChanged -= StatusStringValueChanged;
				(obj as TADataSet<string>).ValueChanged += StatusStringValueChanged;
                (obj as TADataSet<string>).Name = statusName;
			}
			else if (obj is TAIntSet)
			{
				(obj as TADataSet<int>).ValueChanged -= StatusIntValueChanged;
				(obj as TADataSet<int>).ValueChanged += StatusIntValueChanged;
                (obj as TADataSet<int>).Name = statusName;
			}
			else if (obj is TABoolSet)
			{
				(obj as TADataSet<bool>).ValueChanged -= StatusBooleanValueChanged;
				(obj as TADataSet<bool>).ValueChanged += StatusBooleanValueChanged;
                (obj as TADataSet<bool>).Name = statusName;
			}
			else
				throw new NotImplementedException(Resources.WeightCalForm_HookupStatusValueChengedEvent_Unimplemented_data_type);
			return true;
		}

		/// <summary>
		/// Looks up the status field through reflection on the status block's StatusParameters
		/// field. It returns false when offline or when the field does not exist. Only string and
		/// bool data sets are handled; any other type, including int, throws.
		/// </summary>
		private bool UnhookStatusValueChengedEvent(string statusName)
		{
			if (accessor.Startup.InstOffline)
				return false;

			FieldInfo fieldInfo = iiAccessor.StatusBlock.GetType().GetField("StatusParameters");
			var statusBLocks = fieldInfo.GetValue(iiAccessor.StatusBlock);
            
            if (!iiAccessor.IsObjectExist(statusName, statusBLocks,
				BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField))
				return false;

            object obj = iiAccessor.GetObjectField(statusName, statusBLocks);
			if (obj is TADataSet<string>)
			{
				(obj as TADataSet<string>).ValueChanged -= StatusStringValueChanged;
			}
			else if (obj is TABoolSet)
			{
				(obj as TADataSet<bool>).ValueChanged -= StatusBooleanValueChanged;
			}
			else
				throw new NotImplementedException(Resources.WeightCalForm_HookupStatusValueChengedEvent_Unimplemented_data_type);

			return true;
		}

		#region Events Handler of Status
		/// <summary>
		/// Runs for any hooked int status; the trace text labels it as the loaded pan number. It
		/// arms the extender-home poll when the count reaches zero during an unload step, and on
		/// any change during a loading step.
		/// </summary>
		private void StatusIntValueChanged(object sender,
							TADataSet<int>.DataSetValueChangedEventArgs e)
		{
            Trace.WriteLine("Loaded pan number changed: " + e.NewValue.ToString(CultureInfo.InvariantCulture));
			if (step == WeightCalSteps.InitialUnloadPan &&
				e.NewValue == 0)
			{
				checkExtenderHome = true;
			}
            else if (step == WeightCalSteps.UnloadEmptyPan &&
                e.NewValue == 0)
            {
                checkExtenderHome = true;
            }
		    else if (step == WeightCalSteps.EmptyPanLoading ||
		             step == WeightCalSteps.WeightLoading)
		    {
		        checkExtenderHome = true;
		    }
		}

		private void StatusBooleanValueChanged(object sender,
								TADataSet<bool>.DataSetValueChangedEventArgs e)
		{
			TADataSet<bool> obj = sender as TADataSet<bool>;
            Trace.WriteLine("Furnace opened status changed: " + e.NewValue);
			// Only the FurnaceOpen field is handled. The first if is not chained to the rest, so
			// after it sets InitialUnloadPan the later branches are tested against the new step
			// and none of them match.
			if (obj.Name == "FurnaceOpen")
			{
				if (step == WeightCalSteps.InitialFurnaceOpening &&
					e.NewValue == true)
				{
					Step = WeightCalSteps.InitialUnloadPan;
				}
				if (step == WeightCalSteps.UnloadEmptyPanFurnaceOpening &&
					e.NewValue == true)
				{
					Step = WeightCalSteps.UnloadEmptyPan;
				}
				else if (step == WeightCalSteps.FurnaceClosingWithEmptyPan ||
						(step == WeightCalSteps.EmptyPanLoading && checkExtenderHome))
				{
					Step = WeightCalSteps.EmptyPanLoaded;
					DoTare();
				}
				else if (step == WeightCalSteps.FurnaceClosingWithWeightPan ||
						(step == WeightCalSteps.WeightLoading && checkExtenderHome))
				{
					Step = WeightCalSteps.WeightLoaded;
					AcceptWeightRange();
				}
                else if (IsManual == false && e.NewValue == true &&
                    step == WeightCalSteps.EmptyPanTaring)
                    Step = WeightCalSteps.ZeroingRange;
			}
		}

		private void StatusStringValueChanged(object sender,
							TADataSet<string>.DataSetValueChangedEventArgs e)
		{
			// The current value is read from the data set, not from the event arguments.
			TADataSet<string> obj = sender as TADataSet<string>;
            // ShortStatus is used only in auto mode. It updates the status bar and, while the
            // extender poll is armed, turns a furnace Closing into the matching closing step,
            // standing in for the timer's extender check.
            if (IsManual == false && obj.Name == "ShortStatus")
            {
                if (string.IsNullOrEmpty(obj.value))
                    return;
                if (IsManual == false)
                {
                    if (obj.value == "Common.ShortStatus.Opening" ||
                        obj.value == "Common.ShortStatus.Closing")
                    {
                        autoStatusBar.Panels[0].Text = accessor.GetInstString(obj.value) + Resources.Furnace___;
                        if (checkExtenderHome && obj.value == "Common.ShortStatus.Closing")
                        {
                            checkExtenderHome = false;
                            if (step == WeightCalSteps.EmptyPanLoading)
                            {
                                Step = WeightCalSteps.FurnaceClosingWithEmptyPan;
                            }
                            else if (step == WeightCalSteps.WeightLoading)
                            {
                                Step = WeightCalSteps.FurnaceClosingWithWeightPan;
                            }
                        }
                    }
                    else if (obj.value == "Common.ShortStatus.Loading" ||
                             obj.value == "Common.ShortStatus.Unloading")
                        autoStatusBar.Panels[0].Text = accessor.GetInstString(obj.value) + Resources.Pan___;
                }
            }
            else if (obj.Name == "InstrumentState")
            {
                if (string.IsNullOrEmpty(obj.value))
                    return;
                
                // A manual run that returns to Idle before the weight range is calibrated is
                // treated as failed. The user sees the error, and the run is cancelled. For
                // example, Idle arriving during ZeroingRange triggers this.
                if (obj.value == "Common.State.Instrument.Idle" && step != WeightCalSteps.Idle &&
                    step < WeightCalSteps.WeightRangeCalibrated && IsManual)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.TGAWeightCalTitle,
                          Resources.WeightCalibrationError, MessageBoxIcon.Hand);
                    btnCancel_Click(btnCancel, EventArgs.Empty);

                    return;
                }

                Trace.WriteLine("Instrument state: " + obj.value);
                // A normal return to Idle resets whichever mode is active and hides Cancel.
                if (obj.value == "Common.State.Instrument.Idle")
                {
                    if (IsManual)
                    {
                        TAAnimateSpinControl1.Stop();
                        if (step != WeightCalSteps.Idle)
                            Step = WeightCalSteps.Idle;
                        ActivateGroupBox(ultraGroupBox1);
                    }
                    else
                    {
                        taAnimatedSpinAutoWeight.Stop();
                        btnStartAutoWeightCal.Enabled = true;
                        autoStatusBar.Appearance.BackColor2 = Color.AliceBlue;
                        groupBox1.Enabled = true;
                        pnlPans.Enabled = true;
                        autoStatusBar.Panels[0].Text = "";
                        Step = WeightCalSteps.Idle;
                    }
                    btnCancel.Visible = false;
                }
                else if (Step == WeightCalSteps.EmptyPanLoading ||
                         CommWeightOpForm.InstrumentState == "TGA.ControlPanel.Command.Type.VerifyCal")
                {
                    timer1.Enabled = true;
                }
            }
		}
		#endregion

        /// <summary>
        /// Colours the needle green when steady, red when over or under range, and blue for any
        /// other state. The blue matches the designer's starting needle colours. Nothing changes
        /// unless the needle's brush is a SimpleGradientBrushElement.
        /// </summary>
        private void SetLinearGaugeMarkerColor(string balanceState)
        {
            var solidFillBrushElement = 
                linearGauge.Scales[0].Markers[0].BrushElement as SimpleGradientBrushElement;
            if (solidFillBrushElement != null)
            {
                switch (balanceState)
                {
                    case "TGA.State.Balance.Steady":
                        solidFillBrushElement.StartColor = Color.Green;
                        solidFillBrushElement.EndColor = Color.DarkGreen;
                        break;
                    case "TGA.State.Balance.Overrange":
                    case "TGA.State.Balance.Underrange":
                        solidFillBrushElement.StartColor = Color.Red;
                        solidFillBrushElement.EndColor = Color.DarkRed;
                        break;
                    default:
                        solidFillBrushElement.StartColor = Color.FromArgb(185, 217, 231);
                        solidFillBrushElement.EndColor = Color.FromArgb(135, 189, 214);
                        break;
                }
            }
        }

		/// <summary>
		/// Valid only at EmptyPanLoaded. The step becomes EmptyPanTaring; manual runs also send the
		/// tare command to position 0, while auto runs only record the step.
		/// </summary>
		private void DoTare()
		{
			if (monitoring)
				return;

			if (Step != WeightCalSteps.EmptyPanLoaded)
				return;

			Step = WeightCalSteps.EmptyPanTaring;
            if (IsManual)
                CommWeightOpForm.ControlCommandTare(accessor, 0);
		}

		/// <summary>
		/// Records the unload and, in manual mode, sends the unload command. The furnace-open event
		/// then moves to UnloadEmptyPan.
		/// </summary>
		private void UnloadEmptyPan()
		{
			if (monitoring)
				return;

            Step = WeightCalSteps.UnloadEmptyPanFurnaceOpening; 
			if (IsManual)
                CommWeightOpForm.ControlCommandUnload(accessor);
		}

		/// <summary>
		/// Valid only at WeightLoaded. If the entered text does not parse as a double, nothing
		/// happens and the step stays WeightLoaded.
		/// </summary>
		private void AcceptWeightRange()
		{
			if (monitoring)
				return;

            if (Step != WeightCalSteps.WeightLoaded)
                return;

            double enteredWeight;
            if (double.TryParse(txtWeight.Text, out enteredWeight))
            {
                try
                {
                    TADoubleSet wtSet = new TADoubleSet(enteredWeight);
                    // The step changes to CaptureKnownWgt before the remote call, so it stays
                    // there even when the call raises TAXmlRpcException.
                    Step = WeightCalSteps.CaptureKnownWgt;
                    if (IsManual)
                        TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Transducer.Cmd.TGACaptureKnownWgt", typeof(TADoubleSet),
                            accessor.Startup, TACommandType.TASET_VALUE, wtSet);
                }
                catch (TAXmlRpcException)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.StringError, 
                        Resources.MismachedTypeTAIntSet_TADoubleSet, MessageBoxIcon.Error);
                }
            }
		}

		/// <summary>
		/// Chooses the group box to activate for a resumed step. The first two groups both return
		/// ultraGroupBox1. From WeightRangeZeroed onward, including PlaceWeightAndEnterValue, it
		/// returns ultraGroupBox2. Every enum member is listed, so null comes back only for an
		/// out-of-range value cast from the instrument.
		/// </summary>
		private UltraGroupBox GetGroupBoxByStep(WeightCalSteps theStep)
		{
		    switch (theStep)
		    {
		            // Group A of step 
		        case WeightCalSteps.Idle:
		        case WeightCalSteps.Ready:
		        case WeightCalSteps.TarePanLoaded:
		        case WeightCalSteps.InitialFurnaceOpening:
		        case WeightCalSteps.InitialUnloadPan:
		            return ultraGroupBox1;

		            // Group B of step 
		        case WeightCalSteps.EmptyPanLoading:
		        case WeightCalSteps.EmptyPanLoaded:
		        case WeightCalSteps.FurnaceClosingWithEmptyPan:
		        case WeightCalSteps.EmptyPanTared:
		        case WeightCalSteps.EmptyPanTaring:
		        case WeightCalSteps.EmptyPanTareError:
		        case WeightCalSteps.ZeroingRange:
		        case WeightCalSteps.ZeroRangeCalError:
		        case WeightCalSteps.ReadyWeightRange:
		        case WeightCalSteps.UnloadEmptyPan:
		        case WeightCalSteps.UnloadEmptyPanFurnaceOpening:
		            return ultraGroupBox1;

		        case WeightCalSteps.PlaceWeightAndEnterValue:
		        case WeightCalSteps.WeightRangeZeroed:
		            // Group C of step 
		        case WeightCalSteps.KnownWeightPlaced:
		        case WeightCalSteps.WeightLoaded:
		        case WeightCalSteps.WeightLoading:
		        case WeightCalSteps.FurnaceClosingWithWeightPan:
		        case WeightCalSteps.CaptureKnownWgt:
		        case WeightCalSteps.WeightRangeCalibrated:
		        case WeightCalSteps.Completed:
		        case WeightCalSteps.WeightRangeCalError:
		        case WeightCalSteps.CaptureKnownWgtError:
		            return ultraGroupBox2;
		    }
		    return null;
		}

	    /// <summary>
	    /// Valid only at EmptyPanTared. Manual runs send the empty-pan capture command before
	    /// moving to ZeroingRange; auto runs only move the step.
	    /// </summary>
	    private void AcceptZeroRange()
		{
			if (monitoring)
				return;

			if (Step != WeightCalSteps.EmptyPanTared)
				return;

			if (IsManual)
				TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Transducer.Cmd.TGACaptureEmptyPanWgt", accessor.Startup);
			Step = WeightCalSteps.ZeroingRange;
		}

        /// <summary>
        /// The verify checkbox is shown only for calibration. The criteria panel is shown for
        /// verification or when verify is checked. Picking verification clears the checkbox.
        /// </summary>
        private void OnAutoWeightCheckedChanged(object sender, EventArgs e)
        {
            chkAutoVerify.Visible = radioCalibration.Checked;
            pnlVerify.Visible = chkAutoVerify.Checked || radioVerification.Checked;
            if (radioVerification.Checked)
                chkAutoVerify.Checked = false;
        }

        /// <summary>
        /// Starts an automatic run after the availability check. IsManual is false, so the
        /// EmptyPanLoading step stays local. The auto tab's inputs are locked and the timer waits
        /// for the instrument state to change. Verification or calibration is then started
        /// according to the radio buttons.
        /// </summary>
        private void btnStartAutoWeightCal_Click(object sender, EventArgs e)
        {
            // check availablity
            string msg;
            if (!CommWeightOpForm.IfAllowToStart(ThermalCalibrationDocumentType.WeightCalAuto, out msg))
            {
                TAMessageBox.Show(this, Resources.InstrumentNotReadyTitle, Resources.InstrumentNotReadyMessage,
                                  MessageBoxIcon.Warning, Resources.InstrumentNotReadyNote);
                if (CommWeightOpForm.InstrumentState == "TGA.ControlPanel.Command.Type.AutoCal")
                    btnCancel.Visible = true;
                return;
            }

            IsManual = false;
            taAnimatedSpinAutoWeight.Play();
            btnCancel.Visible = true;
            autoStatusBar.Visible = true;
            btnStartAutoWeightCal.Enabled = false;
            autoStatusBar.Appearance.BackColor2 = (radioVerification.Checked ? Color.SeaShell : Color.AliceBlue);
            groupBox1.Enabled = false;
            pnlPans.Enabled = false;
            timer1.Enabled = false;
            Step = WeightCalSteps.EmptyPanLoading;
            if (radioVerification.Checked)
                ControlCommandAutoWeightVerify(accessor);
            else if (radioCalibration.Checked)
                ControlCommandAutoWeight(accessor);
        }

        /// <summary>
        /// Asks the instrument's control panel to start the AutoCal command and returns the reply
        /// cast to bool.
        /// </summary>
        internal static bool ControlCommandAutoWeight(iiAccessor accessor)
        {
            if (!(bool)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.ControlPanel.StartCommand", typeof(bool),
                                                   accessor.Startup, "TGA.ControlPanel.Command.Type.AutoCal"))
                return false;
            return true;
        }

        /// <summary>
        /// Asks the instrument's control panel to start the VerifyCal command and returns the reply
        /// cast to bool.
        /// </summary>
        internal static bool ControlCommandAutoWeightVerify(iiAccessor accessor)
        {
            if (!(bool)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.ControlPanel.StartCommand", typeof(bool),
                                                   accessor.Startup, "TGA.ControlPanel.Command.Type.VerifyCal"))
                return false;
            return true;
        }

        /// <summary>
        /// Schedules an automatic run from the four preference fields. If any field fails to parse,
        /// nothing is scheduled and no message is shown. Verification is requested when the
        /// verification radio or the verify checkbox is set.
        /// </summary>
        private void btnSchedule_Click(object sender, EventArgs e)
        {
            double criteria, differential;
            int pan1, pan2;
            if (!double.TryParse(txtCriteria.Text, out criteria) ||
                !int.TryParse(txtPan1.Text, out pan1) ||
                !int.TryParse(tetPan2.Text, out pan2) ||
                !double.TryParse(txtDifferential.Text, out differential))
                return;
            SavedWeightCal cal = new SavedWeightCal(
                radioCalibration.Checked,
                radioVerification.Checked || chkAutoVerify.Checked,
                criteria,
                pan1,
                pan2,
                differential
                );

            ScheduleForm.ScheduleSequence(cal);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				// Removes this form's handlers from the instrument data sets, so they stop calling
				// into a disposed form.
				UnhookEvents();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Reverses every subscription made by the constructor and Load. Unlike the hookup, a
		/// status field of another type is skipped rather than throwing, and a missing SignalList
		/// field ends the method quietly.
		/// </summary>
		private void UnhookEvents()
		{
			if (accessor == null)
				return;
			if (BalanceState != null)
				BalanceState.ValueChanged -= OnBalanceStatusChanged;
			if (TareState != null)
				TareState.ValueChanged -= OnPreWeighTareStatusChanged;
			if (WeightCalState != null)
				WeightCalState.ValueChanged -= OnWeightCalStatusChanged;
			foreach (string statusName in new[] { "SamplePanNumber", "FurnaceOpen", "ShortStatus", "InstrumentState" })
			{
				object obj = iiAccessor.GetObjectField(statusName, iiAccessor.StatusBlockParameters);
				if (obj is TADataSet<string>)
					(obj as TADataSet<string>).ValueChanged -= StatusStringValueChanged;
				else if (obj is TADataSet<int>)
					(obj as TADataSet<int>).ValueChanged -= StatusIntValueChanged;
				else if (obj is TADataSet<bool>)
					(obj as TADataSet<bool>).ValueChanged -= StatusBooleanValueChanged;
			}
			FieldInfo fieldInfo = accessor.RealTimeBlock.GetType().GetField("SignalList");
			var signalList = fieldInfo == null ? null : fieldInfo.GetValue(accessor.RealTimeBlock) as TAList<RealTimeSignal>;
			if (signalList == null)
				return;
			int signalIndex = signalList.Contains("Signal.TGA.WeightMg");
			if (signalIndex >= 0)
				signalList[signalIndex].Data.ValueChanged -= WeightCalForm_ValueChanged;
		}

		#region Windows Form Designer generated code
        /// <summary>
        /// Designer layout. The order in which gauges (linear, then digital) and annotations
        /// (header, unit, "Settling") are added fixes the indexes the constructor reads. The timer
        /// is enabled here, and the preference link binds the pan, differential, criteria and
        /// verify controls to instrument preference fields.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WeightCalForm));
            this.timer1 = new System.Windows.Forms.Timer(components);
            UltraStatusPanel ultraStatusPanel1 = new UltraStatusPanel();
            UltraStatusPanel ultraStatusPanel2 = new UltraStatusPanel();
            BoxAnnotation boxAnnotation1 = new BoxAnnotation();
            SolidFillBrushElement solidFillBrushElement1 = new SolidFillBrushElement();
            SolidFillBrushElement solidFillBrushElement2 = new SolidFillBrushElement();
            BoxAnnotation boxAnnotation2 = new BoxAnnotation();
            SolidFillBrushElement solidFillBrushElement3 = new SolidFillBrushElement();
            SolidFillBrushElement solidFillBrushElement4 = new SolidFillBrushElement();
            BoxAnnotation boxAnnotation3 = new BoxAnnotation();
            SolidFillBrushElement solidFillBrushElement5 = new SolidFillBrushElement();
            SolidFillBrushElement solidFillBrushElement6 = new SolidFillBrushElement();
            LinearGauge linearGauge1 = new LinearGauge();
            SimpleGradientBrushElement simpleGradientBrushElement1 = new SimpleGradientBrushElement();
            LinearGaugeScale linearGaugeScale1 = new LinearGaugeScale();
            NumericAxis numericAxis1 = new NumericAxis();
            SolidFillBrushElement solidFillBrushElement7 = new SolidFillBrushElement();
            SolidFillBrushElement solidFillBrushElement8 = new SolidFillBrushElement();
            SolidFillBrushElement solidFillBrushElement9 = new SolidFillBrushElement();
            LinearGaugeNeedle linearGaugeNeedle1 = new LinearGaugeNeedle();
            SimpleGradientBrushElement simpleGradientBrushElement2 = new SimpleGradientBrushElement();
            SolidFillBrushElement solidFillBrushElement10 = new SolidFillBrushElement();
            StrokeElement strokeElement1 = new StrokeElement();
            SolidFillBrushElement solidFillBrushElement11 = new SolidFillBrushElement();
            StrokeElement strokeElement2 = new StrokeElement();
            SimpleGradientBrushElement simpleGradientBrushElement3 = new SimpleGradientBrushElement();
            SegmentedDigitalGauge segmentedDigitalGauge1 = new SegmentedDigitalGauge();
            SimpleGradientBrushElement simpleGradientBrushElement4 = new SimpleGradientBrushElement();
            SolidFillBrushElement solidFillBrushElement12 = new SolidFillBrushElement();
            StrokeElement strokeElement3 = new StrokeElement();
            SolidFillBrushElement solidFillBrushElement13 = new SolidFillBrushElement();
            this.btnCancel = new UltraButton();
            this.manualStatusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.btnZeroCal = new UltraButton();
            this.toolTip1 = new ToolTip(components);
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.txtWeight = new TextBox();
            this.label5 = new Label();
            this.label6 = new Label();
            this.btnWeightCal = new UltraButton();
            this.label4 = new Label();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.taAnimatedSpinAutoWeight = new TAAnimatedSpinPanel();
            this.btnStartAutoWeightCal = new Button();
            this.btnSchedule = new Button();
            this.autoStatusBar = new UltraStatusBar();
            this.pnlPans = new Panel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.label7 = new Label();
            this.label12 = new Label();
            this.txtPan1 = new TextBox();
            this.txtDifferential = new TextBox();
            this.tetPan2 = new TextBox();
            this.label9 = new Label();
            this.label8 = new Label();
            this.groupBox1 = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.radioCalibration = new RadioButton();
            this.pnlVerify = new Panel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.label10 = new Label();
            this.txtCriteria = new TextBox();
            this.lbltxtCriteria = new Label();
            this.chkAutoVerify = new CheckBox();
            this.radioVerification = new RadioButton();
            this.tabPage2 = new TabPage();
            this.ultraGroupBox2 = new UltraGroupBox();
            this.ultraGroupBox1 = new UltraGroupBox();
            this.TAAnimateSpinControl1 = new TAAnimatedSpinPanel();
            this.PreferenceDataLink = new TARpcDataLink(this.components);
            this.ultraGauge1 = new UltraGauge();
            ((System.ComponentModel.ISupportInitialize)(this.manualStatusBar)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoStatusBar)).BeginInit();
            this.pnlPans.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlVerify.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // manualStatusBar
            // 
            this.manualStatusBar.BorderStylePanel = Infragistics.Win.UIElementBorderStyle.SolidAll;
            resources.ApplyResources(this.manualStatusBar, "manualStatusBar");
            this.manualStatusBar.Name = "manualStatusBar";
            ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            resources.ApplyResources(ultraStatusPanel1, "ultraStatusPanel1");
            this.manualStatusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1});
            // 
            // btnZeroCal
            // 
            resources.ApplyResources(this.btnZeroCal, "btnZeroCal");
            this.btnZeroCal.Name = "btnZeroCal";
            this.toolTip1.SetToolTip(this.btnZeroCal, resources.GetString("btnZeroCal.ToolTip"));
            this.btnZeroCal.Click += new EventHandler(this.OnBtnTare);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtWeight
            // 
            resources.ApplyResources(this.txtWeight, "txtWeight");
            this.txtWeight.Name = "txtWeight";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btnWeightCal
            // 
            resources.ApplyResources(this.btnWeightCal, "btnWeightCal");
            this.btnWeightCal.Name = "btnWeightCal";
            this.btnWeightCal.Click += new EventHandler(this.btnWeightCal_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.flowLayoutPanel2);
            this.tabPage1.Controls.Add(this.autoStatusBar);
            this.tabPage1.Controls.Add(this.pnlPans);
            this.tabPage1.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.taAnimatedSpinAutoWeight);
            this.flowLayoutPanel2.Controls.Add(this.btnStartAutoWeightCal);
            this.flowLayoutPanel2.Controls.Add(this.btnSchedule);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // taAnimatedSpinAutoWeight
            // 
            resources.ApplyResources(this.taAnimatedSpinAutoWeight, "taAnimatedSpinAutoWeight");
            this.taAnimatedSpinAutoWeight.BackColor = System.Drawing.Color.Transparent;
            this.taAnimatedSpinAutoWeight.gDC = null;
            this.taAnimatedSpinAutoWeight.HideParentWhenStopped = false;
            this.taAnimatedSpinAutoWeight.InnerRadius = 12F;
            this.taAnimatedSpinAutoWeight.IsPlaying = false;
            this.taAnimatedSpinAutoWeight.LineEndCap = System.Drawing.Drawing2D.LineCap.Round;
            this.taAnimatedSpinAutoWeight.LineStartCap = System.Drawing.Drawing2D.LineCap.Round;
            this.taAnimatedSpinAutoWeight.Name = "taAnimatedSpinAutoWeight";
            this.taAnimatedSpinAutoWeight.NumberOfSegments = 12;
            this.taAnimatedSpinAutoWeight.OuterRadius = 17F;
            this.taAnimatedSpinAutoWeight.PenColor = System.Drawing.Color.White;
            this.taAnimatedSpinAutoWeight.PenColor2 = System.Drawing.Color.Black;
            this.taAnimatedSpinAutoWeight.PenDraw = null;
            this.taAnimatedSpinAutoWeight.PenThickness = 4;
            this.taAnimatedSpinAutoWeight.SmothMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.taAnimatedSpinAutoWeight.UpdatesPerSecond = 12;
            // 
            // btnStartAutoWeightCal
            // 
            resources.ApplyResources(this.btnStartAutoWeightCal, "btnStartAutoWeightCal");
            this.btnStartAutoWeightCal.Name = "btnStartAutoWeightCal";
            this.btnStartAutoWeightCal.UseVisualStyleBackColor = true;
            this.btnStartAutoWeightCal.Click += new EventHandler(this.btnStartAutoWeightCal_Click);
            // 
            // btnSchedule
            // 
            resources.ApplyResources(this.btnSchedule, "btnSchedule");
            this.btnSchedule.Name = "btnSchedule";
            this.btnSchedule.UseVisualStyleBackColor = true;
            this.btnSchedule.Click += new EventHandler(this.btnSchedule_Click);
            // 
            // autoStatusBar
            // 
            this.autoStatusBar.BorderStylePanel = Infragistics.Win.UIElementBorderStyle.SolidAll;
            resources.ApplyResources(this.autoStatusBar, "autoStatusBar");
            this.autoStatusBar.Name = "autoStatusBar";
            this.autoStatusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel2});
            // 
            // pnlPans
            // 
            resources.ApplyResources(this.pnlPans, "pnlPans");
            this.pnlPans.Controls.Add(this.tableLayoutPanel2);
            this.pnlPans.Name = "pnlPans";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label7, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label12, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.txtPan1, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtDifferential, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.tetPan2, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.label9, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.label8, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // txtPan1
            // 
            resources.ApplyResources(this.txtPan1, "txtPan1");
            this.txtPan1.Name = "txtPan1";
            this.PreferenceDataLink.SetRpcFieldName(this.txtPan1, "Instrument.Preferences.WeightCalPanNumber1 [TAIntSet]");
            // 
            // txtDifferential
            // 
            resources.ApplyResources(this.txtDifferential, "txtDifferential");
            this.txtDifferential.Name = "txtDifferential";
            this.PreferenceDataLink.SetRpcFieldName(this.txtDifferential, "Instrument.Preferences.WeightDifferential [TADoubleSet]");
            // 
            // tetPan2
            // 
            resources.ApplyResources(this.tetPan2, "tetPan2");
            this.tetPan2.Name = "tetPan2";
            this.PreferenceDataLink.SetRpcFieldName(this.tetPan2, "Instrument.Preferences.WeightCalPanNumber2 [TAIntSet]");
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.radioCalibration, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlVerify, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkAutoVerify, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.radioVerification, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // radioCalibration
            // 
            resources.ApplyResources(this.radioCalibration, "radioCalibration");
            this.radioCalibration.Checked = true;
            this.radioCalibration.Name = "radioCalibration";
            this.radioCalibration.TabStop = true;
            this.radioCalibration.UseVisualStyleBackColor = true;
            this.radioCalibration.CheckedChanged += new EventHandler(this.OnAutoWeightCheckedChanged);
            // 
            // pnlVerify
            // 
            this.pnlVerify.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.pnlVerify, "pnlVerify");
            this.pnlVerify.Name = "pnlVerify";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label10);
            this.flowLayoutPanel1.Controls.Add(this.txtCriteria);
            this.flowLayoutPanel1.Controls.Add(this.lbltxtCriteria);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // txtCriteria
            // 
            resources.ApplyResources(this.txtCriteria, "txtCriteria");
            this.txtCriteria.Name = "txtCriteria";
            this.PreferenceDataLink.SetRpcFieldName(this.txtCriteria, "Instrument.Preferences.PanDiffRatio [TADoubleSet]");
            // 
            // lbltxtCriteria
            // 
            resources.ApplyResources(this.lbltxtCriteria, "lbltxtCriteria");
            this.lbltxtCriteria.Name = "lbltxtCriteria";
            // 
            // chkAutoVerify
            // 
            resources.ApplyResources(this.chkAutoVerify, "chkAutoVerify");
            this.chkAutoVerify.Name = "chkAutoVerify";
            this.PreferenceDataLink.SetRpcFieldName(this.chkAutoVerify, "Instrument.Preferences.WeightCalVerify [TABoolSet]");
            this.chkAutoVerify.UseVisualStyleBackColor = true;
            this.chkAutoVerify.CheckedChanged += new EventHandler(this.OnAutoWeightCheckedChanged);
            // 
            // radioVerification
            // 
            resources.ApplyResources(this.radioVerification, "radioVerification");
            this.radioVerification.Name = "radioVerification";
            this.radioVerification.UseVisualStyleBackColor = true;
            this.radioVerification.CheckedChanged += new EventHandler(this.OnAutoWeightCheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.ultraGroupBox2);
            this.tabPage2.Controls.Add(this.ultraGroupBox1);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Controls.Add(this.txtWeight);
            this.ultraGroupBox2.Controls.Add(this.label4);
            this.ultraGroupBox2.Controls.Add(this.label5);
            this.ultraGroupBox2.Controls.Add(this.btnWeightCal);
            this.ultraGroupBox2.Controls.Add(this.label6);
            resources.ApplyResources(this.ultraGroupBox2, "ultraGroupBox2");
            this.ultraGroupBox2.HeaderBorderStyle = Infragistics.Win.UIElementBorderStyle.WindowsVista;
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.TAAnimateSpinControl1);
            this.ultraGroupBox1.Controls.Add(this.label2);
            this.ultraGroupBox1.Controls.Add(this.label3);
            this.ultraGroupBox1.Controls.Add(this.manualStatusBar);
            this.ultraGroupBox1.Controls.Add(this.btnZeroCal);
            this.ultraGroupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.HeaderBorderStyle = Infragistics.Win.UIElementBorderStyle.WindowsVista;
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // TAAnimateSpinControl1
            // 
            this.TAAnimateSpinControl1.BackColor = System.Drawing.Color.Transparent;
            this.TAAnimateSpinControl1.gDC = null;
            this.TAAnimateSpinControl1.HideParentWhenStopped = false;
            this.TAAnimateSpinControl1.InnerRadius = 12F;
            this.TAAnimateSpinControl1.IsPlaying = false;
            this.TAAnimateSpinControl1.LineEndCap = System.Drawing.Drawing2D.LineCap.Round;
            this.TAAnimateSpinControl1.LineStartCap = System.Drawing.Drawing2D.LineCap.Round;
            resources.ApplyResources(this.TAAnimateSpinControl1, "TAAnimateSpinControl1");
            this.TAAnimateSpinControl1.Name = "TAAnimateSpinControl1";
            this.TAAnimateSpinControl1.NumberOfSegments = 12;
            this.TAAnimateSpinControl1.OuterRadius = 17F;
            this.TAAnimateSpinControl1.PenColor = System.Drawing.Color.White;
            this.TAAnimateSpinControl1.PenColor2 = System.Drawing.Color.Black;
            this.TAAnimateSpinControl1.PenDraw = null;
            this.TAAnimateSpinControl1.PenThickness = 4;
            this.TAAnimateSpinControl1.SmothMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.TAAnimateSpinControl1.UpdatesPerSecond = 12;
            // 
            // PreferenceDataLink
            // 
            this.PreferenceDataLink.accessor = null;
            this.PreferenceDataLink.AutoApplyData = true;
            this.PreferenceDataLink.AutoGetData = true;
            this.PreferenceDataLink.ClientInterface = "TAInstInterface";
            this.PreferenceDataLink.IncludeUnitInTextBox = false;
            this.PreferenceDataLink.InstObjNamespace = " Instrument.Preferences";
            this.PreferenceDataLink.InstType = "NGTGA";
            this.PreferenceDataLink.MainAssembly = "InstrumentControl";
            this.PreferenceDataLink.ParentForm = this;
            this.PreferenceDataLink.Tag = null;
            // 
            // ultraGauge1
            // 
            boxAnnotation1.Bounds = new System.Drawing.Rectangle(25, 22, 248, 24);
            solidFillBrushElement1.Color = System.Drawing.Color.Transparent;
            boxAnnotation1.BrushElements.Add(solidFillBrushElement1);
            solidFillBrushElement2.Color = System.Drawing.Color.Black;
            boxAnnotation1.Label.BrushElements.Add(solidFillBrushElement2);
            boxAnnotation1.Label.Font = new System.Drawing.Font("Arial", 32F, System.Drawing.FontStyle.Bold);
            boxAnnotation1.Label.FormatString = "Weight";
            boxAnnotation1.StrokeElement.Thickness = 0D;
            boxAnnotation2.Bounds = new System.Drawing.Rectangle(630, 60, 0, 0);
            solidFillBrushElement3.Color = System.Drawing.Color.Transparent;
            boxAnnotation2.BrushElements.Add(solidFillBrushElement3);
            solidFillBrushElement4.Color = System.Drawing.Color.Black;
            boxAnnotation2.Label.BrushElements.Add(solidFillBrushElement4);
            boxAnnotation2.Label.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            boxAnnotation2.Label.FormatString = "mg";
            boxAnnotation2.StrokeElement.Alignment = System.Drawing.Drawing2D.PenAlignment.Right;
            boxAnnotation3.Bounds = new System.Drawing.Rectangle(62, 60, 167, 0);
            solidFillBrushElement5.Color = System.Drawing.Color.Transparent;
            boxAnnotation3.BrushElements.Add(solidFillBrushElement5);
            solidFillBrushElement6.Color = System.Drawing.Color.Black;
            boxAnnotation3.Label.BrushElements.Add(solidFillBrushElement6);
            boxAnnotation3.Label.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            boxAnnotation3.Label.FormatString = "Settling";
            this.ultraGauge1.Annotations.Add(boxAnnotation1);
            this.ultraGauge1.Annotations.Add(boxAnnotation2);
            this.ultraGauge1.Annotations.Add(boxAnnotation3);
            this.ultraGauge1.BackColor = System.Drawing.Color.Transparent;
            linearGauge1.Bounds = new System.Drawing.Rectangle(0, 0, 100, 100);
            linearGauge1.BoundsMeasure = Measure.Percent;
            simpleGradientBrushElement1.EndColor = System.Drawing.Color.FromArgb(182, 215, 230);
            simpleGradientBrushElement1.StartColor = System.Drawing.Color.FromArgb(239, 243, 246);
            linearGauge1.BrushElements.Add(simpleGradientBrushElement1);
            linearGauge1.CornerExtent = 6D;
            numericAxis1.EndValue = 5D;
            numericAxis1.StartValue = -5D;
            linearGaugeScale1.Axes.Add(numericAxis1);
            linearGaugeScale1.EndExtent = 95D;
            solidFillBrushElement7.Color = System.Drawing.Color.Black;
            linearGaugeScale1.Labels.BrushElements.Add(solidFillBrushElement7);
            linearGaugeScale1.Labels.Extent = 10D;
            linearGaugeScale1.Labels.Font = new System.Drawing.Font("Trebuchet MS", 9F);
            linearGaugeScale1.Labels.Shadow.BrushElements.Add(solidFillBrushElement8);
            linearGaugeScale1.Labels.Shadow.Depth = 2;
            linearGaugeScale1.Labels.ZPosition = LinearTickmarkZPosition.AboveTickmarks;
            solidFillBrushElement9.Color = System.Drawing.Color.White;
            linearGaugeScale1.MajorTickmarks.BrushElements.Add(solidFillBrushElement9);
            linearGaugeScale1.MajorTickmarks.EndExtent = 35D;
            linearGaugeScale1.MajorTickmarks.EndWidth = 2;
            linearGaugeScale1.MajorTickmarks.StartExtent = 25D;
            linearGaugeScale1.MajorTickmarks.StartWidth = 2;
            linearGaugeScale1.MajorTickmarks.StrokeElement.Color = System.Drawing.Color.DimGray;
            simpleGradientBrushElement2.EndColor = System.Drawing.Color.FromArgb(135, 189, 214);
            simpleGradientBrushElement2.StartColor = System.Drawing.Color.FromArgb(185, 217, 231);
            linearGaugeNeedle1.BrushElements.Add(simpleGradientBrushElement2);
            linearGaugeNeedle1.EndExtent = 48D;
            linearGaugeNeedle1.EndWidth = 25D;
            linearGaugeNeedle1.MidExtent = 30D;
            linearGaugeNeedle1.MidWidth = 34D;
            linearGaugeNeedle1.Precision = 0D;
            solidFillBrushElement10.Color = System.Drawing.Color.FromArgb(20, 0, 0, 0);
            linearGaugeNeedle1.Shadow.BrushElements.Add(solidFillBrushElement10);
            linearGaugeNeedle1.Shadow.Depth = 3;
            solidFillBrushElement11.Color = System.Drawing.Color.Transparent;
            strokeElement1.BrushElements.Add(solidFillBrushElement11);
            linearGaugeNeedle1.Shadow.StrokeElement = strokeElement1;
            linearGaugeNeedle1.StartExtent = 42D;
            linearGaugeNeedle1.StartWidth = 0D;
            linearGaugeNeedle1.StrokeElement.Color = System.Drawing.Color.FromArgb(106, 154, 172);
            linearGaugeNeedle1.Value = 0D;
            linearGaugeScale1.Markers.Add(linearGaugeNeedle1);
            linearGaugeScale1.MinorTickmarks.EndExtent = 30D;
            linearGaugeScale1.MinorTickmarks.Frequency = 0.2D;
            linearGaugeScale1.MinorTickmarks.StartExtent = 25D;
            linearGaugeScale1.MinorTickmarks.StrokeElement.Color = System.Drawing.Color.Black;
            linearGaugeScale1.StartExtent = 5D;
            linearGauge1.Scales.Add(linearGaugeScale1);
            simpleGradientBrushElement3.EndColor = System.Drawing.Color.FromArgb(147, 194, 217);
            simpleGradientBrushElement3.StartColor = System.Drawing.Color.FromArgb(182, 215, 230);
            strokeElement2.BrushElements.Add(simpleGradientBrushElement3);
            strokeElement2.Thickness = 5D;
            linearGauge1.StrokeElement = strokeElement2;
            segmentedDigitalGauge1.Bounds = new System.Drawing.Rectangle(40, 10, 55, 30);
            segmentedDigitalGauge1.BoundsMeasure = Measure.Percent;
            simpleGradientBrushElement4.EndColor = System.Drawing.Color.FromArgb(236, 242, 245);
            simpleGradientBrushElement4.StartColor = System.Drawing.Color.FromArgb(147, 194, 217);
            segmentedDigitalGauge1.BrushElements.Add(simpleGradientBrushElement4);
            segmentedDigitalGauge1.CornerExtent = 4D;
            segmentedDigitalGauge1.Digits = 8;
            solidFillBrushElement12.Color = System.Drawing.Color.Black;
            segmentedDigitalGauge1.FontBrushElements.Add(solidFillBrushElement12);
            solidFillBrushElement13.Color = System.Drawing.Color.FromArgb(106, 154, 172);
            strokeElement3.BrushElements.Add(solidFillBrushElement13);
            segmentedDigitalGauge1.StrokeElement = strokeElement3;
            segmentedDigitalGauge1.Text = "154.0632";
            this.ultraGauge1.Gauges.Add(linearGauge1);
            this.ultraGauge1.Gauges.Add(segmentedDigitalGauge1);
            resources.ApplyResources(this.ultraGauge1, "ultraGauge1");
            this.ultraGauge1.Name = "ultraGauge1";
            this.ultraGauge1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // 
            // WeightCalForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.ultraGauge1);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "WeightCalForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.WeightCalForm_Load);
            this.VisibleChanged += new EventHandler(this.WeightCalForm_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.manualStatusBar)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoStatusBar)).EndInit();
            this.pnlPans.ResumeLayout(false);
            this.pnlPans.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnlVerify.ResumeLayout(false);
            this.pnlVerify.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ultraGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
