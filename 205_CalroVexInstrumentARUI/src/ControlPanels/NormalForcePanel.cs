using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.ControlPanels
{
    /// <summary>
    /// Control panel for normal force control
    /// </summary>
    public partial class NormalForcePanel : ArControlPanelBase
    {
        /// <summary>
        /// Unique tab key; just update class name here
        /// </summary>
        public new const string KeyStr = "NormalForcePanel";

        #region Constructors
        /// <summary>
        /// Constructor to create control panel from container
        /// </summary>
        /// <param name="instrument">Instrument</param>
        public NormalForcePanel(IInstrumentAr instrument)
          : base(KeyStr, instrument)
        {
            ImageName = "ConeAndPlate";
            Title = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.NormalForceControlPanelTitle;

            // Initialize designer controls
            InitializeComponent();

            // Fill in panel controls from instrument
            InitializePanelHelper(instrument, Components);

            // Both drop-down lists get the same width allowance and can only grow, never shrink.
            Link_ControlSetNormalForceActionOutsideRange_E.FixWidthGrowOnly(25);
            Link_ControlSetNormalForceTensionOrCompression_E.FixWidthGrowOnly(25);

            // Subscribed here and removed in DisposeMain; the two must stay paired or the
            // controllers keep this panel alive after it closes.
            InstrumentControllers.ControlScalars.Events.OnChanged += ScalarsChanged;

            IGeometryManager geometryManager = InstrumentGeometry.GeometryManager;
            // A geometry manager may be absent, in which case geometry changes are never tracked;
            // DisposeMain repeats the same null check when unsubscribing.
            if (geometryManager != null)
            {
                geometryManager.SelectedGeometryChanged += GeometryManagerSelectedGeometryChanged;
            }
        } // ctor

        /// <summary>
        /// Default constructor creates empty panel
        /// </summary>
        public NormalForcePanel()
          : base(KeyStr)
        {
            ImageName = "ConeAndPlate";
            Title = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.NormalForceControlPanelTitle;

            // Initialize designer controls
            InitializeComponent();
        } // ctor
        #endregion Constructors


        #region Properties
        /// <summary>
        /// Return form that serves as container for tab content
        /// </summary>
        protected override Control MasterForm
        {
            // Instrument-bound controls are looked up inside mainPanel, so the tool strip buttons
            // are handled separately in EnableControls.
            get { return mainPanel; }
        }
        #endregion Properties


        #region Methods

        /// <summary>
        /// Process button/menu click event
        /// </summary>
        /// <param name="sender">Button that was clicked</param>
        /// <param name="e">Event args</param>
        private void OnButtonClicked(object sender, EventArgs e)
        {
            GapControlCommand cmd = GapControlCommand.None;
            MotorControlCommand motorCmd = MotorControlCommand.None;

            Button button = sender as Button;

            if ((button != null) && (null != button.Tag))
            {
                // The tag is matched as a gap command first and as a motor command only when that
                // yields None, so a tag both helpers recognise always runs as a gap command.
                cmd = ArGapControlHelper.GetCommandFromTag(button.Tag.ToString());

                // If no action, could be motor command
                if (cmd == GapControlCommand.None)
                {
                    motorCmd = ArMotorControlHelper.GetCommandFromTag(button.Tag.ToString());
                }
            }
            else
            {
                // Tool strip buttons are not Buttons, so their tag is read through ToolStripItem
                // instead.
                ToolStripItem btnBase = sender as ToolStripItem;

                if ((btnBase != null) && (null != btnBase.Tag))
                {
                    cmd = ArGapControlHelper.GetCommandFromTag(btnBase.Tag.ToString());

                    // If no action, could be motor command
                    if (cmd == GapControlCommand.None)
                    {
                        motorCmd = ArMotorControlHelper.GetCommandFromTag(btnBase.Tag.ToString());
                    }
                }
            }

            // At most one command is sent per click; an unknown or missing tag sends nothing.
            if (cmd != GapControlCommand.None)
            {
                System.Diagnostics.Trace.WriteLine("Normal force OnButtonClicked gap(): " + cmd.ToString());
                InstrumentControllers.GapControl.DoCommand(cmd);
            }
            else if (motorCmd != MotorControlCommand.None)
            {
                System.Diagnostics.Trace.WriteLine("Normal force OnButtonClicked motor(): " + motorCmd.ToString());
                InstrumentControllers.MotorControl.DoCommand(motorCmd);
            }
        } // OnButtonClicked()

        /// <summary>
        /// Set up UI presets when panel is created
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void NormalForcePanelLoad(object sender, EventArgs e)
        {
            // The default constructor leaves Instrument null, so a panel created that way stays
            // empty and never starts motor refresh.
            if (Instrument != null)
            {
                EnableControls();
                // Motor refresh started here is stopped in Disconnect; keep the two calls matched.
                InstrumentControllers.MotorControl.StartRefresh();
            }
        } // NormalForcePanelLoad()

        /// <summary>
        /// Disconnect from instrument
        /// </summary>
        protected override void Disconnect()
        {
            // The base disconnect runs first, before motor refresh is stopped.
            base.Disconnect();

            if (Instrument != null)
            {
                InstrumentControllers.MotorControl.StopRefresh();
            }
        } // Disconnect()

        /// <summary>
        /// Update UI controls with instrument state
        /// </summary>
        protected override void UpdateControlsState()
        {
            EnableControls();
        } // UpdateControlsState()

        /// <summary>
        /// Adjust control states according to system state.
        /// </summary>
        private void EnableControls()
        {
            bool enableState = false;

            if (Instrument != null)
            {
                // Note: No RPA ever for Normal Force tab
                IArInstrumentControllers controllers = InstrumentControllers;
                // Busy or running disables the controls only when the controllers don't allow
                // normal-force control while busy; that flag overrides the busy check.
                bool disabled = (Instrument.IsBusy || Instrument.IsRunning) && !controllers.EnableNormalForceControlsIfBusy;
                // All four conditions must hold: this instance is master, no gap zeroing is in
                // progress, the busy rule passes, and normal-force control is allowed. The zero
                // button and the whole main panel follow this single flag.
                enableState = Instrument.IsMaster && !controllers.GapControl.ZeroingGap && !disabled && controllers.AllowControlNormalForce;
            }

            zeroNormalForceButton.Enabled = enableState;

            // Stop is enabled when gap control mode is NormalForce
            stopControlNormalForceButton.Enabled = (enableState && ArGapControlHelper.IsControlNormalForceActive(ArGapControlHelper.GetGapMonitorValue(Instrument)));

            mainPanel.Enabled = enableState;
        } // EnableControls()

        /// <summary>
        /// Cleanup here for closing
        /// </summary>
        /// <param name="disposing">True if disposing</param>
        protected override void DisposeMain(bool disposing)
        {
            // Unsubscribes only when an instrument exists, matching the subscriptions made in the
            // instrument constructor.
            if (Instrument != null)
            {
                InstrumentControllers.ControlScalars.Events.OnChanged -= ScalarsChanged;
                IGeometryManager geometryManager = InstrumentGeometry.GeometryManager;
                if (geometryManager != null)
                {
                    geometryManager.SelectedGeometryChanged -= GeometryManagerSelectedGeometryChanged;
                }
            }
            
            base.DisposeMain(disposing);
        } // Dispose()

        /// <summary>
        /// Tool strip clicks are routed through here to the same handler as the apply button.
        /// </summary>
        private void ButtonClicked(object sender, EventArgs e)
        {
            OnButtonClicked(sender, e);
        }

        /// <summary>
        /// Handles scalar changes
        /// </summary>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Scalar events can arrive off the UI thread; the handler re-posts itself
            // asynchronously so control states are only touched on the UI thread.
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new ScalarsChangedDelegate(ScalarsChanged), new object[] { sender, e });
            }
            else
            {
                ScalarPool tempPool = sender as ScalarPool;
                if (tempPool != null)
                {
                    // The pool is held in a transaction while event entries are read, so the ids
                    // are checked against a consistent pool.
                    using (Transaction transaction = Transaction.On(tempPool))
                    {
                        for (int index = 0; index < e.Count; index++)
                        {
                            Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(e[index]);
                            if (id != Guid.Empty)
                            {
                                // Only a gap-monitor mode change affects this panel, because that
                                // mode decides whether Stop is enabled.
                                if (id == ArGapControlHelper.GapMonitorModeScalarId)
                                {
                                    // Enable controls
                                    EnableControls();
                                }
                            }
                        }
                    }
                }
            }
        }

        private void GeometryManagerSelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            EnableControls();
        }

        #endregion Methods

        #region Implementation

        private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);

        #endregion Implementation
    }
}
